/*
 * Internal seam for platform-specific Play Games work: it turns the client configuration into a
 * platform configuration, places popups, creates token clients and fetches player stats over a
 * native client handle, with the stats returned through a callback that carries a status code.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.Native;
    using GooglePlayGames.Native.PInvoke;
    using UnityEngine;

    using CommonStatusCodes = GooglePlayGames.BasicApi.CommonStatusCodes;
    using PlayGamesClientConfiguration = GooglePlayGames.BasicApi.PlayGamesClientConfiguration;
    using Role = GooglePlayGames.BasicApi.Multiplayer.Role;

    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);

        void SetGravityForPopups(IntPtr apiClient,
            GooglePlayGames.BasicApi.Gravity gravity);

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats>
            callback);
    }
}

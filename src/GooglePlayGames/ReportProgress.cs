namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.OurUtils;
    using UnityEngine;

    #if UNITY_ANDROID
    using GooglePlayGames.Native;
#endif
    using GooglePlayGames.Native.PInvoke;

    using CommonStatusCodes = GooglePlayGames.BasicApi.CommonStatusCodes;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Boots the game as the player does, on a clean engine; a new boot keeps the saved data unless asked.</summary>
    static class TestBoot
    {
        /// <summary>The repository's src/Resources, wherever the tests were built.</summary>
        static string ResourcesRoot([CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "src", "Resources"));
        }

        public static void Boot(string scene = null, bool keepSaves = false)
        {
            EngineLoop.Reset();
            Resources.Root = ResourcesRoot();
            if (!keepSaves)
                Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
            PlayerPrefs.Reload();
            Player.Program.Boot();
            if (scene != null)
                Player.Program.EnterScene(scene);
        }
    }
}

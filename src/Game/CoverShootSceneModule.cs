using System;
using System.IO;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>The cover shoot's module: the retry, score and save signals; saved photos go to the album.</summary>
    public class CoverShootSceneModule : CocoSceneModuleBase
    {
        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<CSRetrySingal>();
            Bind<CSCreateStarSignal>();
            Bind<SaveImageSignal>();
            injectionBinder.GetInstance<SaveImageSignal>().AddListener(SaveToAlbum);
        }

        protected override void CleanSignals()
        {
            Unbind<CSRetrySingal>();
            Unbind<CSCreateStarSignal>();
            Unbind<SaveImageSignal>();
            base.CleanSignals();
        }

        /// <summary>Copies the photo file into the album folder (persistent data "Album").</summary>
        static void SaveToAlbum(string path, Action<bool> callback)
        {
            bool saved = File.Exists(path);
            if (saved)
            {
                string album = Path.Combine(Application.persistentDataPath, "Album");
                Directory.CreateDirectory(album);
                File.Copy(path, Path.Combine(album, Path.GetFileName(path)), true);
                Debug.Log("Photo saved: " + Path.Combine(album, Path.GetFileName(path)));
            }
            callback(saved);
        }
    }
}

/*
 * Saves and restores a role's makeup as texture files named from the role's dress record key.
 * Saving copies the head material's two layer textures and the eyelash main texture into new
 * RGBA32 textures, writes them to persistent data through CCShot, and sets a PlayerPrefs marker.
 * Loading decodes those files into new textures, registers them with CocoObjectPool and assigns
 * them back to the same material slots. DestroyMakeupTexture frees those pooled textures, and
 * ClearMakeupSaveTexture calls it after deleting the marker and head-layer files. The video
 * variant writes the same three textures under GUID-suffixed names and returns them for a later
 * explicit load.
 */
using ZenmeNia;
using UnityEngine;
using System.Collections.Generic;
using Game;
using System;
using System.IO;

namespace Game
{
	public class MakeupRoleControl
	{
        /// <summary>
        /// Head shader layer property names; index i maps to file suffix "_0" + (i + 1), so index 0
        /// is saved as "_01" and index 1 as "_02".
        /// </summary>
        static readonly string[] HEAD_LAYERS = new[] { "_LayerTex1", "_LayerTex2" };

        public static void SaveRoleMakeup(CocoRoleEntity pRole)
        {
			SkinnedMeshRenderer renderer = pRole.Body.GetRenderer(CocoRoleRendererID.Head);

			string key = GetSaveKeyByRole(pRole);
            Material m = renderer.material;
            for (int i = 0; i < HEAD_LAYERS.Length; i++)
            {
                // GetPixels32 requires a CPU-readable source texture; the copy is a fresh RGBA32
                // texture without mipmaps that is destroyed right after it is written.
                Texture2D t1 = m.GetTexture(HEAD_LAYERS[i]) as Texture2D;
                Texture2D tex = new Texture2D(t1.width, t1.height, TextureFormat.RGBA32, false);
                tex.SetPixels32(t1.GetPixels32());
                // For key "role_makeup_a_b" the layers become "role_makeup_a_b_01" and
                // "role_makeup_a_b_02".
                string fileName = key + "_0" + (i + 1);
                CCShot.SaveTextureToPersistentDataPath(tex, fileName);
                UnityEngine.Object.Destroy(tex);
                Debug.LogErrorFormat("[Save Makeup] Key:{0} ,path:{1}", fileName,CCShot.GetTexturePersistentDataPath(fileName));
            }
            
            m = pRole.Body.GetRenderer(CocoRoleRendererID.Eyelash).material;
            Texture2D t2 = m.GetTexture("_MainTex") as Texture2D;
            Texture2D tex1 = new Texture2D(t2.width, t2.height, TextureFormat.RGBA32, false);
            tex1.SetPixels32(t2.GetPixels32());
            string fileName1 = key + "_eyelash";

            CCShot.SaveTextureToPersistentDataPath(tex1,fileName1);
            UnityEngine.Object.Destroy(tex1);
			// Only the presence of this key matters, because IsSavedMakeup checks HasKey; it is
			// written after all three files.
			PlayerPrefs.SetString(key,key);
        }

        /// <summary>
        /// Loads when a save marker exists or an explicit file list is passed, such as the list
        /// returned by SaveRoleMakeupForVideo; otherwise the role keeps its current textures.
        /// </summary>
        public static void DealRoleMakeup(CocoRoleEntity pRole, List<string> pFiles = null)
        {
            if (IsSavedMakeup(pRole) || pFiles != null)
            {
                LoadRoleMakeup(pRole, pFiles);
            }
        }

        private static bool IsSavedMakeup(CocoRoleEntity pRole)
        {
			string key = GetSaveKeyByRole(pRole);
			return PlayerPrefs.HasKey(key);
		}

        private static void LoadRoleMakeup(CocoRoleEntity pRole, List<string> pFiles = null)
        {
            string key = GetSaveKeyByRole(pRole);
			SkinnedMeshRenderer renderer = pRole.Body.GetRenderer(CocoRoleRendererID.Head);
			Material m = renderer.material;
            Texture2D t1 = m.GetTexture(HEAD_LAYERS[0]) as Texture2D;
            // A pooled texture on the first head layer means loaded makeup is already applied, so
            // the whole load is skipped, eyelash included.
            if (CocoObjectPool.IsInPool(t1))
                return;

            if (pFiles == null)
                pFiles = new List<string> { key + "_01", key + "_02", key + "_eyelash" };
            Debug.LogError("[LoadRoleMakeup]");
            Texture2D tex;
            string fileName;
            string textPath;
            for (int i = 0; i < HEAD_LAYERS.Length; i++)
            {
                fileName = pFiles[i];

                textPath = CCShot.GetTexturePersistentDataPath(fileName);
                // A missing file is skipped and that layer keeps whatever texture it already has.
                if (!File.Exists(textPath)) continue;

                byte[] bytes = File.ReadAllBytes(textPath);
                // The 2x2 size is only a starting size; LoadImage resizes the texture to the
                // decoded image.
                tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                // Pooling marks the texture as loaded makeup, which the guard above and
                // DestroyMakeupTexture rely on to recognise it.
                CocoObjectPool.AddToPool(tex);
                m.SetTexture(HEAD_LAYERS[i], tex);
            }
            
            fileName = pFiles[2];
            textPath = CCShot.GetTexturePersistentDataPath(fileName);
            if (File.Exists(textPath))
            {
                byte[] bytes1 = File.ReadAllBytes(textPath);
                tex = new Texture2D(2, 2);
                tex.LoadImage(bytes1);
                CocoObjectPool.AddToPool(tex);

                m = pRole.Body.GetRenderer(CocoRoleRendererID.Eyelash).material;
                m.SetTexture("_MainTex", tex);
            }
        }

        private static string GetSaveKeyByRole(CocoRoleEntity pRole)
        {
            // Pipes become underscores, so a record key "a|b" gives "role_makeup_a_b".
            string k = pRole.DressRecrodKey.Replace("|", "_");
			return "role_makeup_" + k;
		}

        /// <summary>
        /// Only textures found in the pool are destroyed, so textures that were never loaded
        /// through LoadRoleMakeup stay on the materials.
        /// </summary>
        public static void DestroyMakeupTexture(CocoRoleEntity pRole)
        {    
			SkinnedMeshRenderer renderer = pRole.Body.GetRenderer(CocoRoleRendererID.Head);
			Material m = renderer.material;
            Texture t1;
            foreach (var layer in HEAD_LAYERS)
            {
                t1 = m.GetTexture(layer) as Texture2D;
                if (t1 != null && CocoObjectPool.IsInPool(t1))
                {
                    CocoObjectPool.DestroyFromPool(t1);
                }
            }

            m = pRole.Body.GetRenderer(CocoRoleRendererID.Eyelash).material;
            t1 = m.GetTexture("_MainTex") as Texture2D;
            if (t1 != null && CocoObjectPool.IsInPool(t1))
            {
                CocoObjectPool.DestroyFromPool(t1);
            }
        }

        public static void ClearMakeupSaveTexture(CocoRoleEntity pRole)
        {
            string key = GetSaveKeyByRole(pRole);
            if (PlayerPrefs.HasKey(key))
                PlayerPrefs.DeleteKey(key);

            string fileName;
            string textPath;
            for (int i = 0; i < HEAD_LAYERS.Length; i++)
            {
                // Builds the same "_01" and "_02" names that SaveRoleMakeup writes.
                fileName = key + "_0" + (i+1);
                textPath = CCShot.GetTexturePersistentDataPath(fileName);
                if (File.Exists(textPath))
                {
                    File.Delete(textPath);
                }
            }
            // Runs after the files are removed so the pooled textures loaded from them are also
            // destroyed from the materials.
            DestroyMakeupTexture(pRole);
        }


        public static List<string> SaveRoleMakeupForVideo(CocoRoleEntity pRole)
        {
            SkinnedMeshRenderer renderer = pRole.Body.GetRenderer(CocoRoleRendererID.Head);

            string key = GetSaveKeyByRole(pRole);
            Material m = renderer.material;
            Texture2D t1, tex;
            List<string> files = new List<string>();
            string fileName;
            for (int i = 0; i < HEAD_LAYERS.Length; i++)
            {
                t1 = m.GetTexture(HEAD_LAYERS[i]) as Texture2D;
                tex = new Texture2D(t1.width, t1.height, TextureFormat.RGBA32, false);
                tex.SetPixels32(t1.GetPixels32());
                // The GUID suffix gives each call new file names, so earlier saves are kept. No
                // PlayerPrefs marker is set here.
                fileName = key + "_0" + (i + 1) + "_" + Guid.NewGuid().ToString();
                files.Add(fileName);
                CCShot.SaveTextureToPersistentDataPath(tex, fileName);
                UnityEngine.Object.Destroy(tex);
                Debug.LogErrorFormat("[Save Makeup] Key:{0} ,path:{1}", fileName, CCShot.GetTexturePersistentDataPath(fileName));
            }

            m = pRole.Body.GetRenderer(CocoRoleRendererID.Eyelash).material;
            t1 = m.GetTexture("_MainTex") as Texture2D;
            tex = new Texture2D(t1.width, t1.height, TextureFormat.RGBA32, false);
            tex.SetPixels32(t1.GetPixels32());
            fileName = key + "_eyelash_" + Guid.NewGuid().ToString();
            files.Add(fileName);
            CCShot.SaveTextureToPersistentDataPath(tex, fileName);
            UnityEngine.Object.Destroy(tex);

            // The order is layer 1, layer 2, eyelash, which matches the pFiles order that
            // LoadRoleMakeup expects.
            return files;
        }

    }

}

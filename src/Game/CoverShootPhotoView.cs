using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// One photo of the shoot: its frame shows while it is the next to take; TakeShoot reads the
    /// camera's render into the photo and writes it to a temporary PNG file (SavePath).
    /// </summary>
    public class CoverShootPhotoView : MonoBehaviour
    {
        public CoverPhotoID PhotoID;
        public Image Photo;
        [SerializeField] private GameObject m_Frame;
        [SerializeField] private Camera m_Camera;

        public string SavePath { get; set; }

        public IEnumerator TakeShoot()
        {
            yield return new WaitForEndOfFrame();
            int width = Screen.width / 2, height = Screen.height / 2;
            RenderTexture target = RenderTexture.GetTemporary(width, height, 24);
            m_Camera.targetTexture = target;
            m_Camera.Render();
            RenderTexture.active = target;
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            texture.Apply();
            m_Camera.targetTexture = null;
            RenderTexture.active = null;
            RenderTexture.ReleaseTemporary(target);

            SavePath = Path.Combine(Application.persistentDataPath, "cover_" + PhotoID + "_" + DateTime.Now.Ticks + ".png");
            File.WriteAllBytes(SavePath, texture.EncodeToPNG());
            Photo.sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            Debug.Log("Photo " + PhotoID + " taken: " + width + "x" + height + ", " + SavePath);
        }

        /// <summary>Empties the photo and deletes its temporary file.</summary>
        public void ClearImage()
        {
            if (File.Exists(SavePath))
                File.Delete(SavePath);
            SavePath = string.Empty;
            Photo.sprite = null;
        }

        public void SetSelectedEnable(bool enable)
        {
            m_Frame.SetActive(enable);
        }
    }
}

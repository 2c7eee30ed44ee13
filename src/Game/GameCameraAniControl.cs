using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// A camera clip of the contest ("CameraAnim/camera@dance_link", say): made under a camera
    /// root, it carries the main camera while its clip (the part of the path after '@') plays.
    /// One plays at a time; the next one, or ClearCameraAnim, ends it and frees the cameras it carries.
    /// </summary>
    public class GameCameraAniControl : MonoBehaviour
    {
        public static Camera mainCamera;
        private static GameCameraAniControl s_Current;

        private Animation m_Animation;
        private string m_Clip;

        public float Length
        {
            get { return m_Animation[m_Clip].length; }
        }

        public bool IsPlaying
        {
            get { return this != null && m_Animation.IsPlaying(m_Clip); }
        }

        public static GameCameraAniControl CreateCameraAnim(string path, Transform root, CocoLoad.TransStayOption option = CocoLoad.TransStayOption.Non)
        {
            ClearCameraAnim();
            GameObject go = CocoLoad.InstantiateOrCreate(path, root, option);
            s_Current = CocoLoad.GetOrAddComponent<GameCameraAniControl>(go);
            s_Current.m_Animation = CocoLoad.GetOrAddComponent<Animation>(go);
            s_Current.m_Clip = path.Substring(path.IndexOf('@') + 1);
            s_Current.m_Animation.Play(s_Current.m_Clip);
            if (mainCamera != null)
            {
                mainCamera.transform.SetParent(go.transform, false);
                mainCamera.transform.localPosition = Vector3.zero;
                mainCamera.transform.localRotation = Quaternion.identity;
            }
            Debug.Log("[camera] " + s_Current.m_Clip);
            return s_Current;
        }

        public static void ClearCameraAnim()
        {
            if (s_Current == null)
            {
                return;
            }
            // Every camera it carries is freed (the video player swaps mainCamera while a clip plays).
            foreach (Camera camera in s_Current.GetComponentsInChildren<Camera>(true))
            {
                camera.transform.SetParent(null, true);
            }
            Destroy(s_Current.gameObject);
            s_Current = null;
        }
    }
}

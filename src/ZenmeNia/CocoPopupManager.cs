/*
 * Instantiates popup prefabs under one root and records their AppModalView components so they can
 * all be closed together. Show adds the view if the prefab lacks one.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using Game;

namespace ZenmeNia
{
    /// <summary>Opens popup prefabs by path under the dialog canvas and keeps the open ones.</summary>
    public class CocoPopupManager
    {
        private readonly Transform m_Root;
        private readonly List<AppModalView> m_Modals = new List<AppModalView>();

        public CocoPopupManager(Transform root)
        {
            m_Root = root;
        }

        public GameObject Show(string path, IModalMaskType maskType, CocoAudioID audioId)
        {
            GameObject popup = CocoLoad.Instantiate(path, m_Root);
            if (popup == null)
            {
                return null;
            }
            // Removes entries whose popups were already destroyed, since destroyed Unity objects
            // compare equal to null.
            m_Modals.RemoveAll(m => m == null);
            m_Modals.Add(CocoLoad.GetOrAddComponent<AppModalView>(popup));
            if (audioId != CocoAudioID.None)
            {
                CocoAudio.PlaySound(audioId);
            }
            return popup;
        }

        /// <summary>True for an object inside an open popup.</summary>
        public bool Holds(Transform target)
        {
            // IsChildOf is true for the root itself and for anything under it.
            return target.IsChildOf(m_Root);
        }

        public void CloseAllModals()
        {
            // Loops over a copy, so the loop still works if closing a popup changes m_Modals.
            foreach (AppModalView modal in m_Modals.ToArray())
            {
                if (modal != null)
                {
                    modal.Close();
                }
            }
            m_Modals.Clear();
        }
    }
}

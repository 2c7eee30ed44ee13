using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    /// <summary>Shows story dialogs; ShowDialog runs until the dialog is closed.</summary>
    public class CocoStoryDialogManager
    {
        private static CocoStoryDialogManager s_Instance;

        public static CocoStoryDialogManager Instance
        {
            get { return s_Instance ?? (s_Instance = new CocoStoryDialogManager()); }
        }

        /// <summary>
        /// Puts the dialog in the scene as the object "StoryDialog" and waits until it closes
        /// (or the scene that holds it is left).
        /// </summary>
        public IEnumerator ShowDialog(CocoStoryDialogDataModel data)
        {
            CocoStoryDialogView view = new GameObject("StoryDialog").AddComponent<CocoStoryDialogView>();
            view.Show(data);
            while (view != null)
            {
                yield return null;
            }
        }
    }

    /// <summary>A shown story dialog: a tap shows the next text and closes it after the last one.</summary>
    public class CocoStoryDialogView : MonoBehaviour, IPointerClickHandler
    {
        private CocoStoryDialogDataModel m_Data;
        private int m_Index;
        private float m_ShownTime;

        public void Show(CocoStoryDialogDataModel data)
        {
            m_Data = data;
            ShowText();
        }

        private void ShowText()
        {
            Debug.Log("[dialog] " + m_Data.head + ": " + m_Data.texts[m_Index]);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (++m_Index < m_Data.texts.Length)
                ShowText();
            else
                Destroy(gameObject);
        }

        private void Update()
        {
            m_ShownTime += Time.deltaTime;
            if (m_Data.autoCloseTime > 0 && m_ShownTime >= m_Data.autoCloseTime)
                Destroy(gameObject);
        }
    }
}

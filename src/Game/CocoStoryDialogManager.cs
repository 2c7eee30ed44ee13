using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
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

        /// <summary>
        /// Two speakers take turns line by line (first, second, first, ...), each line a dialog of
        /// its own. Before a line waits for its tap, onItem gets the line's index in its speaker's
        /// texts, the speaker's dialog and the line's item, whose button (the dialog's child
        /// "StoryButton") stays off unless onItem turns it on.
        /// </summary>
        public IEnumerator ShowChatDialog(CocoStoryDialogDataModel first, CocoStoryDialogDataModel second, Action<int, CocoStoryDialogDataModel, CocoStoryChatItem> onItem)
        {
            for (int i = 0; i < Mathf.Max(first.texts.Length, second.texts.Length); i++)
            {
                foreach (CocoStoryDialogDataModel data in new[] { first, second })
                {
                    if (i >= data.texts.Length)
                        continue;
                    CocoStoryDialogView view = new GameObject("StoryDialog").AddComponent<CocoStoryDialogView>();
                    view.Show(new CocoStoryDialogDataModel { head = data.head, texts = new[] { data.texts[i] }, isLeft = data.isLeft, autoCloseTime = data.autoCloseTime });
                    GameObject buttonObject = new GameObject("StoryButton");
                    buttonObject.transform.SetParent(view.transform);
                    buttonObject.AddComponent<CocoUINormalButton>();
                    CocoStoryChatItem item = new CocoStoryChatItem { button = buttonObject.AddComponent<Button>() };
                    item.button.enabled = false;
                    if (onItem != null)
                        onItem(i, data, item);
                    while (view != null)
                        yield return null;
                }
            }
        }
    }

    /// <summary>One line of a chat dialog.</summary>
    public class CocoStoryChatItem
    {
        public Button button;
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

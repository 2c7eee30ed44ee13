using System.Collections.Generic;

namespace TabTale
{
    public interface IBackButtonListener
    {
        /// <summary>True when the press was handled, so listeners added earlier do not get it.</summary>
        bool HandleBackButtonPress();
    }

    /// <summary>Hands a back press to its listeners, the last added first.</summary>
    public class BackButtonService
    {
        private readonly List<IBackButtonListener> m_Listeners = new List<IBackButtonListener>();

        public void AddListener(IBackButtonListener listener)
        {
            m_Listeners.Remove(listener);
            m_Listeners.Add(listener);
        }

        public void RemoveListener(IBackButtonListener listener)
        {
            m_Listeners.Remove(listener);
        }

        public void HandleBackButton()
        {
            for (int i = m_Listeners.Count - 1; i >= 0; i--)
            {
                if (i < m_Listeners.Count && m_Listeners[i].HandleBackButtonPress())
                {
                    return;
                }
            }
        }
    }
}

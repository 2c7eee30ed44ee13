using UnityEngine;

namespace TabTale
{
    /// <summary>Marks an open popup (added by the popup manager); Close removes it.</summary>
    public class AppModalView : MonoBehaviour
    {
        public void Close()
        {
            Destroy(gameObject);
        }
    }
}

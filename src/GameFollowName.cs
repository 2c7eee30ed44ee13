using UnityEngine;
using UnityEngine.UI;

/// <summary>A name label over a podium dancer: it shows the name and keeps above its parent on the screen.</summary>
public class GameFollowName : MonoBehaviour
{
    [SerializeField]
    private Text m_Name;
    [SerializeField]
    private Vector3 m_Offset = new Vector3(0f, 2.2f, 0f);

    private Transform m_Parent;

    public void InitFollowParent(Transform parent, string name)
    {
        m_Parent = parent;
        m_Name.text = name;
        Debug.Log("[podium] " + name);
    }

    void LateUpdate()
    {
        if (m_Parent != null && Camera.main != null)
        {
            transform.position = Camera.main.WorldToScreenPoint(m_Parent.position + m_Offset);
        }
    }
}

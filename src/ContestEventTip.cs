using UnityEngine;
using UnityEngine.UI;

/// <summary>The contest's event tip: its label shows how many shows the player has danced.</summary>
public class ContestEventTip : MonoBehaviour
{
    [SerializeField] Text m_Label;

    public void UpdateLabel(int showCount)
    {
        m_Label.text = showCount.ToString();
    }
}

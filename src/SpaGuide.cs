/*
 * Shows a set of step icons and hides each icon whose index appears in the list; a null list
 * changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpaGuide : MonoBehaviour {
    [SerializeField]
    private List<GameObject> m_Icons=null;
    
    public void InitState(List<int> list)
    {
        if (list==null)
        {
            return;
        }
        foreach (GameObject item in m_Icons)
        {
            item.SetActive(true);
        }
        foreach (var item in list)
        {
            m_Icons[item].SetActive(false);
        }
    }
}

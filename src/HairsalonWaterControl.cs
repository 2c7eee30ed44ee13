using System;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// The foam on the hair. The hair area is cut into a grid; the shampoo puts one foam on each
/// cell it passes over, the shower washes the foam off the cells it passes over. The wash needs
/// a foam on every cell (Count).
/// </summary>
public class HairsalonWaterControl : MonoBehaviour
{
    [SerializeField]
    private Collider m_HairArea;
    [SerializeField]
    private int m_Columns = 3;
    [SerializeField]
    private int m_Rows = 2;
    [SerializeField]
    private int m_DropCount = 3;

    private readonly Dictionary<int, GameObject> m_Paos = new Dictionary<int, GameObject>();

    public int Count
    {
        get { return m_Columns * m_Rows; }
    }

    /// <summary>Puts a foam at the position if its cell has none; onShow is called for it.</summary>
    public bool ShowPao(Vector3 position, int shampooId, Action onShow)
    {
        int cell = GetCell(position);
        if (cell < 0 || m_Paos.ContainsKey(cell))
        {
            return false;
        }
        GameObject pao = CocoLoad.Instantiate(string.Format("hairsalon/pao_{0:D2}", shampooId), transform);
        pao.transform.position = position;
        m_Paos.Add(cell, pao);
        onShow();
        return true;
    }

    /// <summary>Washes off the foam of the position's cell; onRemove is called for it.</summary>
    public void RemovePao(Vector3 position, Action onRemove)
    {
        int cell = GetCell(position);
        GameObject pao;
        if (cell < 0 || !m_Paos.TryGetValue(cell, out pao))
        {
            return;
        }
        m_Paos.Remove(cell);
        Destroy(pao);
        onRemove();
    }

    /// <summary>Water drops falling from the rinsed hair, spread across the hair area.</summary>
    public void AddDropWater()
    {
        for (int i = 0; i < m_DropCount; i++)
        {
            var drop = CocoLoad.Instantiate<HairSalonDropWaterControl>("hairsalon/drop_water", m_HairArea.transform);
            drop.transform.localPosition = new Vector3((i + 0.5f) / m_DropCount - 0.5f, -0.5f, 0);
        }
    }

    /// <summary>The grid cell under a world position seen from the main camera, or -1 off the hair.</summary>
    private int GetCell(Vector3 position)
    {
        RaycastHit hit = m_HairArea.GetColliderHit(Camera.main.WorldToScreenPoint(position));
        if (hit.collider == null)
        {
            return -1;
        }
        int column = Mathf.Min((int)(hit.textureCoord.x * m_Columns), m_Columns - 1);
        int row = Mathf.Min((int)(hit.textureCoord.y * m_Rows), m_Rows - 1);
        return row * m_Columns + column;
    }
}

/*
 * Runs the cucumber part of the mask step, counting pastes and removals reported by the child
 * SpaPasteButtons. Once cleanser data is finished and at least two cucumbers are pasted, the plant
 * control hides once and a tray is spawned. After the tray's show callback, each cucumber is
 * prepared to move to the tray icon with the same index. When removals bring the count to zero,
 * the tray is hidden and destroyed, the nozzle reappears, and dragging, the paste flag and eye
 * auto switching are restored.
 */
using UnityEngine;
using ZenmeNia;
using TabTale;

public class SpaMaskControl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_CucumberParent = null;
    [SerializeField]
    private GameObject m_MaskParent =null;
    private SpaPlantControl m_PlantControl;
    [SerializeField]
    private SpaTrayView m_TrayPrefab=null;
    private SpaTrayView m_Tray;
    private SpaPasteButton[] m_Cucumbers;

    /// <summary>
    /// Guards the tray spawn so it happens once per instance; nothing resets it.
    /// </summary>
    private bool m_finisehd = false;
    private int m_Cucumbercount;

	void Start ()
    {
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
        m_Cucumbers = GetComponentsInChildren<SpaPasteButton>();

        foreach (SpaPasteButton button in m_Cucumbers)
        {
            button.onPasteFinished = (b) => { AddCucumber(); CheckFaceFinished(); };
            button.onRemoveFinished = (b) =>
            {
                RemoveCucumber();
                if (IsCucumberRemoveFinished())
                {
                    ShowNozzel();
                    SpaData.Instance.isPasteMask = false;
                    SpaData.Instance.canDrag = true;
                    SpaData.CharacterControl.SetEyeOpenEnable(true);
                }
            };
        }
    }

    void OnDestroy()
    {
        if(m_Tray != null)
        {
            Destroy(m_Tray.gameObject);
            m_Tray = null;
        }
        if (m_Cucumbers != null)
        {
            foreach (var item in m_Cucumbers)
            {
                if(item != null)
                {
                    Destroy(item.gameObject);
                }
            }
            m_Cucumbers = null;
        }
    }

    public void ShowNozzel()
    {
        if(m_Tray!=null)
        {
            // The tray is destroyed and the field cleared only after its hide animation ends.
            m_Tray.Hide(() => { Destroy(m_Tray.gameObject); m_Tray = null; });
        }
        m_PlantControl.nozzle.Show();
    }
    public void CheckFaceFinished()
    {
        if (!SpaData.Instance.IsCleaserFinished())
        {
            return;
        }
        if (!IsCucumberAddFinished())
        {
            return;
        }

        if (m_finisehd)
        {
            return;
        }
        m_finisehd = true;
        m_PlantControl.Hide();

        GameObject tray = Instantiate(m_TrayPrefab.gameObject);
        // Passing false keeps the prefab's local layout under the plant control's parent.
        tray.transform.SetParent(m_PlantControl.transform.parent, false);
        m_Tray = tray.GetComponent<SpaTrayView>();

        m_Tray.Show(
            () =>
            {
                // The tray needs an icon position for every cucumber index.
                for (int i = 0; i < m_Cucumbers.Length; i++)
                {
                    m_Cucumbers[i].PrepareRemove(m_Tray.GetIconPosTrans(i));
                }
            });
    }

    private void AddCucumber()
    {
        m_Cucumbercount++;
    }

    private void RemoveCucumber()
    {
        m_Cucumbercount--;
    }

    private bool IsCucumberAddFinished()
    {
        return m_Cucumbercount >= 2;
    }

    private bool IsCucumberRemoveFinished()
    {
        return m_Cucumbercount <= 0;
    }

    public void HideMask()
    {
        m_MaskParent.gameObject.SetActive(false);
        m_MaskParent.transform.SetLocal_X(0);
    }

    public void HideCucumber()
    {
        m_CucumberParent.gameObject.SetActive(false);
    }
}

/*
 * Runs the nose-strip step. It wires every child SpaNosestripButton to its callbacks and blinks a
 * guide object until a drag ends. On each move end it either brings in a tray and hands the
 * dragged strip the tray's first icon position, or hides the tray and then dispatches the
 * next-step signal. Both branches erase the nose-strip textures on the character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SpaNosestripControl : MonoBehaviour
{
	public GameObject m_Guide;
	private Coroutine m_GuideCoroutine;
	private List<SpaNosestripButton> buttons;
	private SpaPlantControl m_PlantControl;

    [SerializeField]
    private SpaTrayView m_TrayPrefab;

    private SpaTrayView m_Tray;

	void Start ()
	{
		this.buttons = new List<SpaNosestripButton> (GetComponentsInChildren<SpaNosestripButton> ());
		foreach (SpaNosestripButton button in buttons) {
			button.OnDragEnd = this.HidePlant;
			button.OnMoveEnd = this.OnMoveEnd;
		}
		if (Game.GameGlobalData.IsSafeArea ()) {
			// Safe-area layouts lower the guide by 46 units.
			m_Guide.transform.SetLocal_Y (m_Guide.transform.localPosition.y - 46f);
		}
		// The handle is kept so StopsGuide can end the blinking.
		m_GuideCoroutine = StartCoroutine (this.ShowGuide ());

		m_PlantControl = this.GetComponentInParent<SpaPlantControl> ();
	}

    /// <summary>
    /// Destroys the tray and the buttons it tracks, skipping any that are already destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (m_Tray != null)
        {
            Destroy(m_Tray.gameObject);
            m_Tray = null;
        }
        if (buttons != null)
        {
            foreach (var button in buttons)
            {
                if (button != null)
                {
                    Destroy(button.gameObject);
                }
            }
            buttons = null;
        }
    }

    private void HidePlant()
	{
		this.m_PlantControl.Hide ();
		StopsGuide ();
	}

    private void OnMoveEnd(SpaNosestripButton dragButton, bool inUsing)
    {
        if (inUsing)
        {
            GameObject newTrayGO = Instantiate(m_TrayPrefab.gameObject);
             // Parented next to the plant control with worldPositionStays false, so the prefab
             // keeps its local layout.
             newTrayGO.transform.SetParent(m_PlantControl.transform.parent, false);
            m_Tray = newTrayGO.GetComponent<SpaTrayView>();
            m_Tray.Show();
            dragButton.PrepareRemove(m_Tray.GetIconPosTrans (0));
        }
        else
        {
            if (m_Tray != null)
            {
                // The next step is dispatched only after the tray's hide move finishes, and only
                // if a tray was created earlier.
                m_Tray.Hide(() =>
                {
                    dragButton.m_NextSingal.Dispatch(SpaCategory.Nosestrip);
                });
            }
        }

        SpaData.CharacterControl.EraseTextures(SpaCategory.Nosestrip);
    }

    private IEnumerator ShowGuide()
	{
		while (true) {
			// Toggles visibility every 0.5 seconds, giving one full blink per second.
			this.m_Guide.SetActive (!this.m_Guide.activeSelf);
			yield return new WaitForSeconds (0.5f);
		}
	}

	public void StopsGuide()
	{
		m_Guide.SetActive (false);
		if (m_GuideCoroutine != null) {
			StopCoroutine (m_GuideCoroutine);
			m_GuideCoroutine = null;
		}
	}
}

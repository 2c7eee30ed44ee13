/*
 * Swaps the plant shown for the selected spa category. Each category signal slides the holder back
 * to its hidden position, replaces the plant with a prefab loaded by name, and slides it out to
 * the show position. A mask object stays active during the swap. m_IsMoving keeps moves from
 * overlapping, because every move first waits for the one before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using TabTale;

public class SpaPlantControl : GameView
{
    [Inject]
    public SpaCategorySignal m_CategorySignal { get; set; }

    public SpaCategory m_CurCategory;
    public GameObject m_Plant;
    private Vector3 m_HidePos;
    private Vector3 m_ShowPos;
    [SerializeField]
    private Vector3 m_ShowOffset = new Vector3(0f, 0f, 0f);
    private float m_ShowDistance;
    private bool m_IsMoving;

    public GameSpaNozzleItemView nozzle;

    /// <summary>
    /// The starting position is taken as hidden, and the show position adds m_ShowOffset. The
    /// offset must be non-zero, because MoveTo divides by its length.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_HidePos = transform.localPosition;
        m_ShowPos = m_HidePos + m_ShowOffset;
        m_ShowDistance = m_ShowOffset.magnitude;
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_CategorySignal.AddListener(OnCategoryClick);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_CategorySignal.RemoveListener(OnCategoryClick);
    }
    
    private Coroutine m_SwitchPlantCoroutine;
    /// <summary>
    /// The same category is ignored. A new category stops any switch in progress and starts another
    /// from wherever the holder is.
    /// </summary>
    public void OnCategoryClick(SpaCategory category) {
        if (category == m_CurCategory)
            return;
        m_CurCategory = category;
        if (m_SwitchPlantCoroutine != null) {
            StopCoroutine(m_SwitchPlantCoroutine);
            m_SwitchPlantCoroutine = null;
        }
        m_SwitchPlantCoroutine = StartCoroutine(SwitchPlant(m_CurCategory.GetPlantName()));
    }

    [SerializeField]
    private GameObject m_mask;
    private IEnumerator SwitchPlant(string plantName)
    {
        // Waits out any move in progress, since stopping SwitchPlant does not stop a MoveTo it
        // started.
        while (m_IsMoving)
            yield return new WaitForEndOfFrame();
        
        m_mask.gameObject.SetActive(true);
        yield return StartCoroutine(MoveTo(m_HidePos));

        if (m_Plant != null) {
            Destroy(m_Plant);
            m_Plant = null;
        }
        // A null or empty name leaves no plant, so the holder slides out empty.
        if (!string.IsNullOrEmpty(plantName)) {
            m_Plant = CocoLoad.Instantiate(plantName, transform, CocoLoad.TransStayOption.Non);
        }
        yield return StartCoroutine(MoveTo(m_ShowPos));
        m_SwitchPlantCoroutine = null;
        m_mask.gameObject.SetActive(false);
    }

    private IEnumerator MoveTo(Vector3 pos) {
        while (m_IsMoving)
            yield return new WaitForEndOfFrame();

        m_IsMoving = true;
        // Takes 0.3 seconds per full show distance, so a move from halfway takes 0.15 seconds.
        float moveTime = 0.3f * Vector3.Distance(transform.localPosition, pos) / m_ShowDistance;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(moveTime);
        m_IsMoving = false;
    }

    /// <summary>
    /// Leaves the mask active after hiding.
    /// </summary>
    public void Hide() {
        m_mask.gameObject.SetActive(true);
        StartCoroutine(MoveTo(m_HidePos));
    }
}

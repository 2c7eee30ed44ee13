/*
 * Marks a scene object as a nail item slot, holding its category, finger index and texture index.
 * It can build such objects from model prefabs or as bare pattern roots. For Shape items it also
 * adds mesh colliders from skinned meshes, one from its own model and one from a separate collider
 * prefab. GetTouchEnable is the hit test the collider control uses when buttons are dragged.
 */
using UnityEngine;

public class NailItemTag : MonoBehaviour
{
    #region instantiate
    public NailCategory category;
    public int index;
    public int texture_index;

    [SerializeField]
    private MeshCollider m_MeshCollider_01;
    [SerializeField]
    private MeshCollider m_MeshCollider_02;

    private Collider m_collider;
    #endregion

    [HideInInspector]
    public bool IsPatterned;

    public MeshCollider ItemMeshCollider_01
    {
        get { return m_MeshCollider_01; }
    }

    public MeshCollider ItemMeshCollider_02
    {
        get { return m_MeshCollider_02; }
    }

    /// <summary>
    /// When no model loads for the path, an empty object named by the RV key stands in, so the
    /// caller still gets a tag.
    /// </summary>
    public static NailItemTag CreateItemTag(NailCategory category, int fingerIndex, int texture_index, Transform parent)
    {
        var path = category.GetModelPath(fingerIndex, texture_index);
        var prefab = ZenmeNia.CocoLoad.Instantiate(path, parent);

        if (prefab == null)
        {
            prefab = new GameObject();
            prefab.name = category.GetRVKey(fingerIndex);
        }

        prefab.transform.parent = parent;
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localEulerAngles = Vector3.zero;

        // AddComponent runs Awake at once on an active object, before category and indexes are
        // set; InitMeshCollider waits for Start, when they are in place.
        var item = prefab.AddComponent<NailItemTag>();
        item.category = category;
        item.index = fingerIndex;
        item.texture_index = texture_index;

        return item;
    }

    /// <summary>
    /// The root has no collider, so GetTouchEnable returns false for pattern tags made here.
    /// </summary>
    public static NailItemTag CreatePattern(int fingerIndex, int texture_index, Transform parent)
    {
        var root = new GameObject();
        root.transform.parent = parent;

        var item = root.AddComponent<NailItemTag>();
        item.category = NailCategory.Pattern;
        item.index = fingerIndex;
        item.texture_index = texture_index;

        return item;
    }

    private void Awake()
    {
        m_collider = GetComponentInChildren<Collider>();
    }

    private void Start()
    {
        InitMeshCollider();
    }

    /// <summary>
    /// Skipped when a first mesh collider is already assigned, so calling it again adds nothing.
    /// </summary>
    public void InitMeshCollider()
    {
        if (category != NailCategory.Shape)
        {
            return;
        }

        if (m_MeshCollider_01 == null)
        {
            SkinnedMeshRenderer renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (renderer != null)
            {
                m_MeshCollider_01 = renderer.gameObject.AddComponent<MeshCollider>();
                m_MeshCollider_01.sharedMesh = renderer.sharedMesh;
            }
            // Called even when no renderer was found; AddCollider then returns at its first check.
            AddCollider();
        }
    }

    /// <summary>
    /// Needs the first mesh collider and no second one. The renderer's object is moved under the
    /// first collider's parent before the loaded prefab is destroyed, so the new collider survives
    /// while the rest of the prefab is removed.
    /// </summary>
    private void AddCollider()
    {
        if (m_MeshCollider_01 == null)
        {
            return;
        }

        if (m_MeshCollider_02 != null)
        {
            return;
        }

        var path = NailCategoryExtensions.GetColliderPath(category, index, texture_index);
        var prefab = ZenmeNia.CocoLoad.Instantiate(path, transform.parent);
        if (prefab == null)
        {
            return;
        }

        SkinnedMeshRenderer renderer = prefab.GetComponentInChildren<SkinnedMeshRenderer>(true);
        if (renderer != null)
        {
            // The renderer is disabled, so the borrowed mesh only serves as a hit shape and is not
            // drawn.
            renderer.enabled = false;
            m_MeshCollider_02 = renderer.gameObject.AddComponent<MeshCollider>();
            m_MeshCollider_02.sharedMesh = renderer.sharedMesh;
            renderer.transform.parent = m_MeshCollider_01.transform.parent;
        }

        Destroy(prefab);
    }

    /// <summary>
    /// Awake caches the first collider in children; if there was none then, only this object's own
    /// collider is tried, and without one the tag cannot be hit.
    /// </summary>
    public bool GetTouchEnable(Vector3 position)
    {
        if (m_collider == null)
        {
            m_collider = GetComponent<Collider>();

            if (m_collider == null)
            {
                return false;
            }
        }
        return CCCollider.GetHitEnable(m_collider, position);
    }

    public string GetIconPath()
    {
        return category.GetItemSpritePath(index);
    }

    public string GetToolPath()
    {
        return category.GetItemToolPath(index);
    }
}

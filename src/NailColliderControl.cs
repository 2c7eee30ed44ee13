/*
 * Builds and queries the touch targets for the nail scene. After SetNailControl supplies the nail
 * control and bone root, InitColliderDict finds each finger's nail bone and ring transform and
 * attaches small sphere colliders with NailItemTag components. These tags are grouped per
 * category, and the item buttons hit-test a screen point against them. Each tag's texture_index
 * starts from the nail control's current item, so buttons can tell an already-applied texture.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;

public class NailColliderControl : GameView
{
    /// <summary>
    /// Tags per category in insertion order: finger 1 to 5, then the single Bracelets tag.
    /// </summary>
    Dictionary<NailCategory, List<NailItemTag>> m_ColliderDict;
    /// <summary>
    /// Keys are 1-based positions in ring_pathlist; a name that is not found leaves a gap in the
    /// keys.
    /// </summary>
    Dictionary<int, Transform> m_RingDict;
    Transform m_AccessoryTransform;
    Transform m_BoneRoot;
    CCNailControl m_NailControl;

    /// <summary>
    /// Entry i-1 is the bone path for finger i; the five paths differ only in the finger segment
    /// and the nail name.
    /// </summary>
    List<string> nail_pathlist = new List<string> 
    { 
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger0/Bip001 L Finger01/Bip001 L Finger02/nail_01",
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger1/Bip001 L Finger11/Bip001 L Finger12/nail_02", 
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger2/Bip001 L Finger21/Bip001 L Finger22/nail_03",
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger3/Bip001 L Finger31/Bip001 L Finger32/nail_04",
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger4/Bip001 L Finger41/Bip001 L Finger42/nail_05" 
    };

    /// <summary>
    /// Key n maps to entry n-1, so fingers 1 to 5 get ring_006 to ring_010; for example finger 1
    /// reads ring_pathlist[0], "ring_006". Keys 6 to 10 are filled but never used by
    /// InitColliderDict.
    /// </summary>
    List<string> ring_pathlist = new List<string>
    {
        "ring_006", "ring_007", "ring_008", "ring_009", "ring_010", "ring_001", "ring_002", "ring_003", "ring_004", "ring_005"
    };

    string accessory_path = "bracelets_01";

    public Transform AccessoryTransform { get { return m_AccessoryTransform; } }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Must run before InitColliderDict, which reads m_BoneRoot and, through AddColliderTag,
    /// m_NailControl.
    /// </summary>
    public void SetNailControl(CCNailControl nail, Transform bone)
    {
        m_NailControl = nail;
        m_BoneRoot = bone;
    }

    public void InitColliderDict(Transform braceletsColliderRoot)
    {
        // Runs first because GetRingRoot and m_AccessoryTransform below depend on the dictionary
        // it fills.
        InitRingDict();
        m_ColliderDict = new Dictionary<NailCategory, List<NailItemTag>>();
        for (int i = 1; i <= 5; i++)
        {
            var path = nail_pathlist[(i - 1)];
            var bone = m_BoneRoot.Find(path);
            // A missing nail bone skips the whole finger, including its ring tag, so that finger
            // cannot be hit in any category.
            if (bone == null)
            {
                Debug.LogError("lost : " + path);
                continue;
            }

            // Shape and Pattern tags share one bone; GetTouchCollider searches each category's
            // list separately, so they do not compete.
            AddColliderTag(bone, NailCategory.Shape, i, 0.01f);
            AddColliderTag(bone, NailCategory.Pattern, i, 0.01f);
            AddColliderTag(bone, NailCategory.Rhinestone, i);

            var ringRoot = GetRingRoot(i);
            if (ringRoot != null)
            {
                AddColliderTag(ringRoot, NailCategory.Ring, i);
            }
        }

        // The bracelet gets a single tag with index 1 and a larger radius of 0.02.
        AddColliderTag(m_AccessoryTransform, NailCategory.Bracelets, 1, 0.02f);
    }

    private void InitRingDict()
    {
        m_RingDict = new Dictionary<int, Transform>();
        int length = ring_pathlist.Count;
        for (int index = 1; index <= length; index++)
        {
            string path = ring_pathlist[index - 1];
            Transform bone = m_BoneRoot.FindNode(path);
            if (bone == null)
            {
                Debug.LogError("lost : " + path);
                continue;
            }
            m_RingDict.Add(index, bone);
        }

        m_AccessoryTransform = m_BoneRoot.FindNode(accessory_path);
    }

    public Transform GetRingRoot(int index)
    {
        if (m_RingDict == null)
        {
            return null;
        }

        if (!m_RingDict.ContainsKey(index))
        {
            return null;
        }

        return m_RingDict[index];
    }

    /// <summary>
    /// Sphere colliders are placed at the root's origin with zero rotation. SphereCollider is added
    /// before NailItemTag, so the tag's Awake finds it when it caches its collider. The radius is
    /// in the new object's local units.
    /// </summary>
    void AddColliderTag(Transform root, NailCategory category, int index, float radius = 0.01f)
    {
        var collider = new GameObject().AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.transform.parent = root;
        collider.transform.localPosition = Vector3.zero;
        collider.transform.localEulerAngles = Vector3.zero;

        var item = collider.gameObject.AddComponent<NailItemTag>();
        item.category = category;
        item.index = index;
        item.name = item.category.GetRVKey(index);
        // Seeding from the nail control lets a button recognize a texture that was applied before
        // the tags were built.
        var nailItem = m_NailControl.GetItem(category, index);
        if (nailItem != null)
        {
            item.texture_index = nailItem.texture_index;
        }

        if (!m_ColliderDict.ContainsKey(category))
        {
            m_ColliderDict.Add(category, new List<NailItemTag>());
        }
        m_ColliderDict[category].Add(item);
    }

    /// <summary>
    /// Returns the first tag in list order whose hit test passes; where colliders overlap, the
    /// lower finger number wins.
    /// </summary>
    public NailItemTag GetTouchCollider(NailCategory category, Vector3 position)
    {
        if (!m_ColliderDict.ContainsKey(category))
        {
            return null;
        }

        var list = m_ColliderDict[category];
        foreach (var tag in list)
        {
            if (tag.GetTouchEnable(position))
            {
                return tag;
            }
        }

        return null;
    }

    public NailItemTag GetColliderTag(NailCategory category, int index)
    {
        if (!m_ColliderDict.ContainsKey(category))
        {
            return null;
        }

        var list = m_ColliderDict[category];
        foreach (var tag in list)
        {
            if (tag.index == index)
            {
                return tag;
            }
        }

        return null;
    }

    /// <summary>
    /// A known category returns the stored list itself, so changes to it affect later lookups; an
    /// unknown category gets a new empty list.
    /// </summary>
    public List<NailItemTag> GetColliderList(NailCategory category)
    {
        if (!m_ColliderDict.ContainsKey(category))
        {
            return new List<NailItemTag>();
        }

        return m_ColliderDict[category];
    }

    /// <summary>
    /// Only the tag objects are destroyed; the dictionary still holds the references until
    /// InitColliderDict replaces it.
    /// </summary>
    public void Clear()
    {
        if (m_ColliderDict == null)
        {
            return;
        }
        foreach (var item in m_ColliderDict)
        {
            foreach (var tag in item.Value)
            {
                Destroy(tag.gameObject);
            }
        }
    }

    public void ClearNailTextureIndex(NailCategory category, int index)
    {
        var tag = GetColliderTag(category, index);
        // Zero is the value the buttons compare against, so after a reset any item with a non-zero
        // texture index can be applied to this nail again.
        tag.texture_index = 0;
    }
}

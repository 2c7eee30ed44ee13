using System.Collections.Generic;
using UnityEngine;
using Game;

namespace ZenmeNia
{
    /// <summary>A dress item the role wears: its catalogue holder and its model's renderers.</summary>
    public class CocoDressItemModelSet
    {
        public CocoDressItemModelSet(CocoRoleDressItemHolder holder, GameObject model)
        {
            ItemHolder = holder;
            Model = model;
            ItemRenderers = new List<SkinnedMeshRenderer>(model.GetComponentsInChildren<SkinnedMeshRenderer>(true));
        }

        public CocoRoleDressItemHolder ItemHolder { get; private set; }
        public GameObject Model { get; private set; }
        public List<SkinnedMeshRenderer> ItemRenderers { get; private set; }

        /// <summary>Shows or hides the item (it stays worn).</summary>
        public bool IsActive
        {
            get { return Model.activeSelf; }
            set { Model.SetActive(value); }
        }
    }

    /// <summary>The items a role wears, each a model under the role's Dress object.</summary>
    public class CocoRoleDress : MonoBehaviour
    {
        private readonly List<CocoDressItemModelSet> m_Items = new List<CocoDressItemModelSet>();

        public List<CocoDressItemModelSet> GetAllDressItems()
        {
            return new List<CocoDressItemModelSet>(m_Items);
        }

        /// <summary>The worn item of that id, or null.</summary>
        public CocoDressItemModelSet GetDressItem(string id)
        {
            return m_Items.Find(item => item.ItemHolder.id == id);
        }

        /// <summary>The worn items of a category, or null when the role wears none.</summary>
        public List<CocoDressItemModelSet> GetDressItemsByCategory(string category)
        {
            List<CocoDressItemModelSet> items = m_Items.FindAll(item => item.ItemHolder.ParentHolder.id == category);
            return items.Count > 0 ? items : null;
        }

        /// <summary>
        /// Puts on the catalogue item of that id, taking off the worn items whose cover layers
        /// overlap it. A worn item stays as it is; an id not in the catalogue gives null.
        /// </summary>
        public CocoDressItemModelSet AddDressItem(string id)
        {
            CocoDressItemModelSet worn = GetDressItem(id);
            if (worn != null)
                return worn;
            CocoRoleDressItemHolder holder = CocoDressCatalog.GetItem(id);
            if (holder == null)
            {
                Debug.LogWarning("[role] no dress item " + id);
                return null;
            }
            foreach (CocoDressItemModelSet item in m_Items.FindAll(item => (item.ItemHolder.CoverLayer & holder.CoverLayer) != 0))
            {
                m_Items.Remove(item);
                Destroy(item.Model);
            }
            var model = new GameObject(id);
            model.transform.SetParent(transform.Find("Dress"), false);
            var materials = new Material[holder.MaterialCount];
            for (int i = 0; i < materials.Length; i++)
                materials[i] = new Material(Shader.Find("Standard")) { name = id + "_" + i };
            model.AddComponent<SkinnedMeshRenderer>().sharedMaterials = materials;
            RebindModelBone(model);
            var set = new CocoDressItemModelSet(holder, model);
            m_Items.Add(set);
            return set;
        }

        /// <summary>Points the model's skinned renderers at the role's bones of the same names (root: Root).</summary>
        public void RebindModelBone(GameObject model)
        {
            foreach (SkinnedMeshRenderer r in model.GetComponentsInChildren<SkinnedMeshRenderer>(true))
            {
                r.rootBone = GetBone(r.rootBone != null ? r.rootBone.name : CocoRoleBoneID.Root.ToString());
                Transform[] bones = r.bones;
                for (int i = 0; i < bones.Length; i++)
                    bones[i] = bones[i] != null ? GetBone(bones[i].name) : null;
                r.bones = bones;
            }
        }

        public Transform GetBone(string boneName)
        {
            return GetComponent<CocoRoleBody>().GetBone(boneName);
        }
    }
}

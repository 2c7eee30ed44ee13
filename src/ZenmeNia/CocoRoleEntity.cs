using UnityEngine;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// The role on stage, a component on the role's root object, which holds the bones
    /// (Root/Body/Head), the body renderers (Model/&lt;CocoRoleRendererID&gt;), the dress items
    /// (Dress/&lt;item id&gt;) and the shadow.
    /// </summary>
    public class CocoRoleEntity : MonoBehaviour
    {
        static readonly CocoRoleRendererID[] s_BodyParts =
        {
            CocoRoleRendererID.Head, CocoRoleRendererID.Body, CocoRoleRendererID.Eyelash, CocoRoleRendererID.EyeBall,
            CocoRoleRendererID.EyeBrow, CocoRoleRendererID.Arm, CocoRoleRendererID.Leg
        };

        [SerializeField]
        private CocoRoleShadow m_Shadow;

        public CocoRoleBody Body { get { return GetComponent<CocoRoleBody>(); } }

        public CocoRoleDress Dress { get { return GetComponent<CocoRoleDress>(); } }

        public CCCharacterAnimation Animation { get { return gameObject.GetOrAddComponent<CCCharacterAnimation>(); } }

        public CocoRoleShadow Shadow { get { return m_Shadow; } }

        /// <summary>The ids of the worn dress items joined by '|' (the makeup save key is made from it).</summary>
        public string DressRecrodKey { get { return string.Join("|", Dress.GetAllDressItems().ConvertAll(item => item.ItemHolder.id)); } }

        /// <summary>Builds an undressed role named name under parent.</summary>
        public static CocoRoleEntity Create(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            Transform bone = go.transform;
            foreach (string boneName in new[] { "Root", "Body", "Head" })
                bone = NewChild(boneName, bone);
            // The skeleton's left arm (Bip001 ... L Hand) held up before the face, with the five nails,
            // their rings (ring_006..010; the right hand's ring_001..005 below) and the bracelet.
            Transform hand = go.transform;
            foreach (string b in new[] { "", " Pelvis", " Spine", " Spine1", " Spine2", " Neck", " L Clavicle", " L UpperArm", " L Forearm", " L Hand" })
                hand = NewChild("Bip001" + b, hand);
            NewChild("bracelets_01", hand).localPosition = new Vector3(0.06f, 1.42f, 0.63f);
            for (int f = 0; f < 5; f++)
            {
                Transform finger = NewChild("Bip001 L Finger" + f + "2", NewChild("Bip001 L Finger" + f + "1", NewChild("Bip001 L Finger" + f, hand)));
                Vector3 nail = new Vector3(0.06f + 0.03f * (f - 2), 1.5f, 0.63f);
                NewChild("nail_0" + (f + 1), finger).localPosition = nail;
                NewChild(string.Format("ring_{0:D3}", f + 6), finger).localPosition = nail + new Vector3(0f, -0.03f, 0f);
                NewChild(string.Format("ring_{0:D3}", f + 1), go.transform).localPosition = nail + new Vector3(0f, -0.3f, 0f);
            }
            Transform model = NewChild("Model", go.transform);
            foreach (CocoRoleRendererID part in s_BodyParts)
                NewChild(part.ToString(), model).gameObject.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = part.ToString() };
            NewChild("Dress", go.transform);
            go.AddComponent<CocoRoleBody>();
            go.AddComponent<CocoRoleDress>();
            go.AddComponent<CCCharacterAnimation>();
            var entity = go.AddComponent<CocoRoleEntity>();
            entity.m_Shadow = NewChild("Shadow", go.transform).gameObject.AddComponent<CocoRoleShadow>();
            entity.m_Shadow.FollowTarget = go.transform.Find("Root");
            return entity;
        }

        static Transform NewChild(string name, Transform parent)
        {
            var child = new GameObject(name).transform;
            child.SetParent(parent, false);
            return child;
        }
    }
}

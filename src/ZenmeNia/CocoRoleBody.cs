using UnityEngine;
using Game;

namespace ZenmeNia
{
    /// <summary>The role's bones (under Root) and body renderers (under Model), by id or name.</summary>
    public class CocoRoleBody : MonoBehaviour, ICocoRoleBodyProvider
    {
        public bool IsRendererDirty { get; set; }

        public Transform GetBone(CocoRoleBoneID boneId)
        {
            return GetBone(boneId.ToString());
        }

        public Transform GetBone(string boneName)
        {
            Transform root = transform.Find("Root");
            return root != null ? root.FindNode(boneName) : null;
        }

        public SkinnedMeshRenderer GetRenderer(CocoRoleRendererID rendererId)
        {
            return GetRenderer(rendererId.ToString());
        }

        /// <summary>Null for a part the body does not have (hair and hand are dress items).</summary>
        public SkinnedMeshRenderer GetRenderer(string rendererName)
        {
            Transform part = transform.Find("Model/" + rendererName);
            return part != null ? part.GetComponent<SkinnedMeshRenderer>() : null;
        }
    }
}

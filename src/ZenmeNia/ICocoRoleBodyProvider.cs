/*
 * Looks up bones and skinned mesh renderers by name, and exposes a settable flag that marks the
 * renderers dirty.
 */
using UnityEngine;

namespace ZenmeNia
{
    public interface ICocoRoleBodyProvider
    {
        Transform GetBone(string boneName);

        SkinnedMeshRenderer GetRenderer(string rendererName);

        bool IsRendererDirty
        {
            get;
            set;
        }
    }
}

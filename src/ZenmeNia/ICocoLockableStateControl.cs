/*
 * Lockable state contract: a key string comes from GetRVKey and a notification arrives through
 * OnRvReleased.
 */
using ZenmeNia;
using UnityEngine;

namespace ZenmeNia
{
    public interface ICocoLockableStateControl
    {
        string GetRVKey();
        void OnRvReleased();
    }
}

using System.Collections.Generic;
using TabTale;

namespace ZenmeNia
{
    /// <summary>The ids of the items a scene has unlocked (saved as JSON by its state model).</summary>
    public abstract class CocoLockableStateData : IStateData
    {
        public List<string> unlockedItems = new List<string>();

        public abstract string GetStateName();

        public abstract CocoLockableStateData Create();

        public virtual IStateData Clone()
        {
            CocoLockableStateData data = Create();
            data.unlockedItems = new List<string>(unlockedItems);
            return data;
        }
    }

    /// <summary>The part of a lockable state model the lock controls use.</summary>
    public interface ICocoLockableStateModel
    {
        bool IsUnlocked(string itemId);
        void Unlock(string itemId);
    }

    /// <summary>A persisted set of unlocked item ids; Unlock saves at once.</summary>
    public class CocoLockableStateModel<T> : StateModel<T>, ICocoLockableStateModel where T : CocoLockableStateData, new()
    {
        public bool IsUnlocked(string itemId)
        {
            return _data.unlockedItems.Contains(itemId);
        }

        public void Unlock(string itemId)
        {
            if (!IsUnlocked(itemId))
            {
                _data.unlockedItems.Add(itemId);
                Save();
            }
        }
    }
}

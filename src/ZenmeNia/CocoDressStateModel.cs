using System.Collections.Generic;
using TabTale;

namespace ZenmeNia
{
    public class CocoDressStateData : IStateData
    {
        public List<string> dressItems = new List<string>();
        public List<string> unlockedItems = new List<string>();

        public IStateData Clone()
        {
            return new CocoDressStateData { dressItems = new List<string>(dressItems), unlockedItems = new List<string>(unlockedItems) };
        }
    }

    /// <summary>The player's saved outfit (bound globally): the item ids the current role wears.</summary>
    public class CocoDressStateModel : StateModel<CocoDressStateData>, ICocoLockableStateModel
    {
        /// <summary>The dress items unlocked by a video or a purchase (their lock buttons ask).</summary>
        public bool IsUnlocked(string itemId) { return _data.unlockedItems.Contains(itemId); }

        public void Unlock(string itemId)
        {
            if (!IsUnlocked(itemId)) { _data.unlockedItems.Add(itemId); Save(); }
        }

        /// <summary>Empty until a scene saves an outfit; setting it saves.</summary>
        public List<string> DressItems
        {
            get { return _data.dressItems; }
            set { _data.dressItems = value; Save(); }
        }
    }
}

using System;
using TabTale;
using TabTale.Plugins.Ads;
using UnityEngine;
using UnityEngine.EventSystems;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// The lock of one list item (a child of its button). An item is purchased when it has no
    /// lock, was unlocked before (kept in its state model), or its store product is owned. Work
    /// runs the unlock flow: an RV item asks for a rewarded video, an IAP item opens the mini
    /// store; only a watched video or a paid product unlocks it, and then OnReleased runs.
    /// A tap on the lock itself runs Work too.
    /// </summary>
    public class CocoLockableStateControl : GameView, ICocoLockableStateControl, IPointerClickHandler
    {
        [Inject]
        public CocoStoreControl StoreControl { get; set; }

        [Inject]
        public CocoStoreUpdateStateSignal StoreUpdateStateSignal { get; set; }

        /// <summary>The item's category, sent with the unlock request's analytics.</summary>
        public string DDNA_categoryName;

        public Action OnReleased;
        public event Action onTempUnlocked;

        protected CocoLockableItemData m_Data;
        protected ICocoLockableStateModel m_StateModel;

        public bool IsPurchased
        {
            get
            {
                return m_Data == null || m_Data.lockType == CocoLockType.Non || m_StateModel.IsUnlocked(m_Data.itemId)
                    || StoreControl.IsPurchased(m_Data.storeProductId);
            }
        }

        public bool IsLocked
        {
            get { return !IsPurchased; }
        }

        public void InitState(CocoLockableItemData data, ICocoLockableStateModel stateModel)
        {
            m_Data = data;
            m_StateModel = stateModel;
            UpdateState();
        }

        protected override void AddListeners()
        {
            StoreUpdateStateSignal.AddListener(UpdateState);
        }

        protected override void RemoveListeners()
        {
            StoreUpdateStateSignal.RemoveListener(UpdateState);
        }

        /// <summary>Shows the lock as it now is.</summary>
        protected virtual void UpdateState()
        {
        }

        public void Work()
        {
            if (IsPurchased)
            {
                Release();
                return;
            }
            CocoFlurry.LogEvent("Unlock_" + m_Data.lockType, DDNA_categoryName ?? string.Empty, m_Data.flurryKey ?? m_Data.itemId);
            if (m_Data.lockType == CocoLockType.RV)
            {
                RewardedAds.Show(GetRVKey(), OnVideoClosed);
            }
            else if (m_Data.lockType == CocoLockType.IAP)
            {
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = m_Data.flurryKey;
                CocoMainController.Instance.ShowMiniStorePopup(m_Data.storeProductId, CocoMiniStoreOpenType.ItemClickMiniStore);
                if (IsPurchased)
                {
                    Release();
                }
            }
        }

        private void OnVideoClosed(bool watched)
        {
            if (watched && this != null)
            {
                OnRvReleased();
            }
        }

        public string GetRVKey()
        {
            return m_Data.itemId;
        }

        public void OnRvReleased()
        {
            m_StateModel.Unlock(m_Data.itemId);
            UpdateState();
            if (onTempUnlocked != null)
            {
                onTempUnlocked();
            }
            Release();
        }

        private void Release()
        {
            if (OnReleased != null)
            {
                OnReleased();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Work();
        }
    }
}

/*
 * Exercises the lock flow that gates list items behind a rewarded video (RV) or an in-app purchase
 * (IAP). Item wires a GameButtonStateControl the way scene list items do: the control's OnReleased
 * calls OnClick, and OnClick forwards the tap to the lock until the item is purchased. The tests
 * check that a free item clicks and locked ones do not, and which label each state shows. They
 * also check that an ad or a payment unlocks items and that the unlock survives a reboot with
 * keepSaves.
 */
using TabTale.Plugins.Ads;
using TabTale.Plugins.Billing;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class LockTests
    {
        /// <summary>A list item as the scenes write them: a locked one hands the tap to its lock.</summary>
        class Item : CocoScrollDragButton
        {
            /// <summary>
            /// The lock control that decides whether a tap reaches clicks.
            /// </summary>
            public GameButtonStateControl state;
            /// <summary>
            /// Counts the taps that got past the lock.
            /// </summary>
            public int clicks;

            /// <summary>
            /// Names the GameObject after the id so Player.Program.Tap can find it. It runs one
            /// frame before returning so the lock control has finished setting itself up.
            /// </summary>
            public static Item Create(string id, CocoLockType lockType)
            {
                Item item = new GameObject(id).AddComponent<Item>();
                item.state = new GameObject("lock").AddComponent<GameButtonStateControl>();
                item.state.transform.SetParent(item.transform, false);
                // Every item names the same AllItems store product. The IAP test relies on this
                // when one payment also unlocks the RV item.
                item.state.InitState(new CocoLockableItemData { itemId = id, lockType = lockType, storeProductId = CocoStoreID.AllItems },
                    CocoRoot.GetInstance<NailStateModel>());
                // Without this hook the state control would not send the press to OnClick at all.
                item.state.OnReleased = item.OnClick;
                EngineLoop.Frame();
                return item;
            }

            protected override void OnClick()
            {
                if (!state.IsPurchased)
                {
                    state.Work();
                    return;
                }
                clicks++;
            }
        }

        [Fact]
        public void FreeItemClicksAndLockedItemsStayLockedOnATap()
        {
            TestBoot.Boot("Spa");
            Item free = Item.Create("free", CocoLockType.Non);
            Item rv = Item.Create("rv", CocoLockType.RV);
            Item iap = Item.Create("iap", CocoLockType.IAP);

            Player.Program.Tap("free");
            Player.Program.Tap("rv");
            Player.Program.Tap("iap");

            Assert.Equal(1, free.clicks);
            // A purchased or free item shows UNLOCK, a locked RV item shows FREE and a locked IAP
            // item shows BUY. Tapping the IAP item opens the mini store.
            Assert.Equal(ButtonLabelText.UNLOCK, free.state.m_LabelState);
            Assert.Equal(0, rv.clicks + iap.clicks);
            Assert.Equal(ButtonLabelText.FREE, rv.state.m_LabelState);
            Assert.Equal(ButtonLabelText.BUY, iap.state.m_LabelState);
            Assert.NotNull(Player.Program.Find("MiniStorePopup"));
        }

        [Fact]
        public void WatchedVideoUnlocksItsItemForGood()
        {
            TestBoot.Boot("Spa");
            Item rv = Item.Create("rv", CocoLockType.RV);
            // The next rewarded ad is treated as watched, so this single tap both unlocks and
            // clicks.
            RewardedAds.WatchNext = true;
            Player.Program.Tap("rv");
            Assert.Equal(1, rv.clicks);
            Assert.Equal(ButtonLabelText.UNLOCK, rv.state.m_LabelState);

            TestBoot.Boot("Spa", keepSaves: true);
            // The unlock is stored per item id: rv stays unlocked after the reboot, but a new RV
            // item, rv2, does not.
            Assert.True(Item.Create("rv", CocoLockType.RV).state.IsPurchased);
            Assert.False(Item.Create("rv2", CocoLockType.RV).state.IsPurchased);
        }

        [Fact]
        public void PaidProductUnlocksEveryItemItSellsForGood()
        {
            TestBoot.Boot("Spa");
            Item iap = Item.Create("iap", CocoLockType.IAP);
            Item rv = Item.Create("rv", CocoLockType.RV);
            // The next purchase succeeds, so the tap pays, unlocks and clicks in one go.
            Billing.PayNext = true;
            Player.Program.Tap("iap");
            Assert.Equal(1, iap.clicks);
            Assert.True(rv.state.IsPurchased);
            Assert.Equal(ButtonLabelText.UNLOCK, rv.state.m_LabelState);

            TestBoot.Boot("Spa", keepSaves: true);
            // The purchase persists, so even a new IAP item is unlocked after the reboot.
            Assert.True(Item.Create("iap2", CocoLockType.IAP).state.IsPurchased);
        }
    }
}

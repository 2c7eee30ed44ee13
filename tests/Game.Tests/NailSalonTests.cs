/*
 * Exercises the nail salon: items are dragged from the list onto finger colliders such as
 * nailsalon_shape_003 or nailsalon_ring_004, and the test checks each finger's texture index,
 * pattern, materials, hand state and score. Open boots the scene and Tab opens a category; both
 * wait two seconds so the hand and list animations settle. Items returns the sorted names of the
 * list buttons that carry data, so a whole list can be compared with one fixed array. Locked tabs,
 * the RV flag and drops away from the hand are checked against the same helpers.
 */
using System.Linq;
using Game;
using Player;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class NailSalonTests
    {
        static CCNailControl Nails { get { return Object.FindObjectOfType<CCNailControl>(); } }

        static int Score { get { return CocoMainController.Instance.GlobalBinder.GetInstance<GameGlobalData>().m_SceneScore; } }

        static void Open()
        {
            TestBoot.Boot("NailSalon");
            EngineLoop.RunSeconds(2f);
        }

        static void Tab(string name)
        {
            Program.Tap(name);
            EngineLoop.RunSeconds(2f);
        }

        static string[] Items()
        {
            // Buttons without Data are left out, and the names are ordered so the result matches a
            // fixed array.
            return Object.FindObjectsOfType<NailItemButton>().Where(b => b.Data != null).Select(b => b.name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ManicureAppliesItemsErasesAndZoomsToAFinger()
        {
            Open();
            // All five fingers start at texture index 1.
            Assert.All(Enumerable.Range(1, 5), f => Assert.Equal(1, Nails.GetItem(NailCategory.Shape, f).texture_index));
            Assert.NotNull(Program.Find("nail_hand_001"));

            // Tapping the state button and then finger 4 leaves the hand Open after four seconds.
            // A second tap on the state button brings it back to Close.
            Program.Tap("m_StateButton");
            Program.Tap("nailsalon_shape_004");
            EngineLoop.RunSeconds(4f);
            Assert.Equal(NailHandState.Open, Nails.m_HandState);
            Program.Tap("m_StateButton");
            EngineLoop.RunSeconds(2f);
            Assert.Equal(NailHandState.Close, Nails.m_HandState);

            Program.Drag("nailsalon_Shape_001", "nailsalon_shape_003", new Vector2(0.5f, 0.5f));
            EngineLoop.RunSeconds(5f);
            // Dropping Shape_001 on finger 3 sets that finger to texture index 2 and leaves finger
            // 1 alone. It pays 35.
            Assert.Equal(2, Nails.GetItem(NailCategory.Shape, 3).texture_index);
            Assert.Equal(1, Nails.GetItem(NailCategory.Shape, 1).texture_index);
            Assert.Equal(35, Score);

            Tab("nailsalon_sticker");
            Program.Drag("nailsalon_Sticker_001", "nailsalon_shape_002", new Vector2(0.5f, 0.5f));
            Assert.True(Nails.GetItem(NailCategory.Shape, 2).IsPatterned);
            // Dragging the clear button onto a finger takes its sticker pattern off.
            Program.Drag("NailClearButton", "nailsalon_shape_002", new Vector2(0.5f, 0.5f));
            Assert.False(Nails.GetItem(NailCategory.Shape, 2).IsPatterned);

            Tab("nailsalon_rhinestone");
            Program.Drag("nailsalon_Rhinestone_001", "nailsalon_rhinestone_001", new Vector2(0.5f, 0.5f));
            Material[] mats = Nails.GetItem(NailCategory.Shape, 1).GetComponentInChildren<SkinnedMeshRenderer>().materials;
            // The rhinestone goes into material slot 2 of finger 1's skinned mesh.
            Assert.Equal("nailsalon_rhinestone_001", mats[2].name);

            Tab("nailsalon_ring");
            Program.Drag("nailsalon_Ring_001", "nailsalon_ring_004", new Vector2(0.5f, 0.5f));
            Assert.NotNull(Nails.GetItem(NailCategory.Ring, 4));
            // A ring dropped on collider 4 is also expected at ring slot 9.
            Assert.NotNull(Nails.GetItem(NailCategory.Ring, 9));
        }

        [Fact]
        public void ShapeTagsKeepTheNailsTextureAGuideLeftForTheRingTabTakesNoTapAndTheBraceletGuideStaysPut()
        {
            Open();
            // The collider tags start at index 1 too, matching the nails.
            Assert.All(Enumerable.Range(1, 5), f => Assert.Equal(1, Nails.ColliderControl.GetColliderTag(NailCategory.Shape, f).texture_index));

            Program.Tap("m_StateButton");
            Tab("nailsalon_ring");
            // While the ring tab is open, tapping finger 4 does not open the hand.
            Program.Tap("nailsalon_shape_004");
            EngineLoop.RunSeconds(4f);
            Assert.Equal(NailHandState.Close, Nails.m_HandState);

            TabTale.Plugins.Ads.RewardedAds.WatchNext = true;
            Tab("nailsalon_bracelets");
            Transform guide = Object.FindObjectOfType<NailGuideControl>().m_AccessoryGuide.transform;
            Vector3 shown = guide.position;
            // The bracelet item is dropped twice, two seconds apart, and the accessory guide must
            // end where it was shown.
            for (int i = 0; i < 2; i++)
            {
                Program.Drag("nailsalon_Bracelets_001", "nailsalon_bracelets_001", new Vector2(0.5f, 0.5f));
                EngineLoop.RunSeconds(2f);
            }
            Assert.NotNull(Nails.GetItem(NailCategory.Bracelets, 1));
            Assert.Equal(shown, guide.position);
        }

        [Fact]
        public void EachFreeTabListsItsItemsAndTheRvTabsStayLocked()
        {
            Open();
            // The shape list holds the clear button and five shapes.
            Assert.Equal(new[] { "NailClearButton", "nailsalon_Shape_001", "nailsalon_Shape_002", "nailsalon_Shape_003", "nailsalon_Shape_004", "nailsalon_Shape_005" }, Items());
            Tab("nailsalon_sticker");
            Assert.Equal(13, Items().Length);
            Tab("nailsalon_rhinestone");
            Assert.Equal(13, Items().Length);
            // Tapping a locked tab leaves the rhinestone list in place, so its first item is still
            // listed.
            foreach (string locked in new[] { "nailsalon_polish", "nailsalon_pattern", "nailsalon_bracelets" })
            {
                Tab(locked);
                Assert.Contains("nailsalon_Rhinestone_001", Items());
            }
        }

        [Fact]
        public void AnItemGivesCoinsOnceAndNothingWhenDroppedAwayFromTheHand()
        {
            Open();
            // A shape dropped on a bracelet collider changes nothing and pays nothing.
            Program.Drag("nailsalon_Shape_001", "nailsalon_bracelets_001", new Vector2(0.5f, 0.5f));
            EngineLoop.RunSeconds(5f);
            Assert.Equal(0, Score);
            Program.Drag("nailsalon_Shape_001", "nailsalon_shape_003", new Vector2(0.5f, 0.5f));
            EngineLoop.RunSeconds(5f);
            Program.Drag("nailsalon_Shape_001", "nailsalon_shape_002", new Vector2(0.5f, 0.5f));
            EngineLoop.RunSeconds(5f);
            // The second drop still sets finger 2 to index 2, but the score stays at the single
            // 35.
            Assert.Equal(2, Nails.GetItem(NailCategory.Shape, 2).texture_index);
            Assert.Equal(35, Score);
        }
    }
}

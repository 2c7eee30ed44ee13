/*
 * Drives the Dressup scene end to end: each test boots it through TestBoot, acts on it with
 * Player.Program taps, swipes and pinches, and advances time with EngineLoop before it asserts.
 * The helpers Worn and Record read live state from the global binder on CocoMainController, so
 * every call sees the current outfit or record, even after a reboot. Booting with keepSaves: true
 * keeps the saved data, which is how the first test checks that the outfit and the tutorial step
 * survive a restart.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class DressupTests
    {
        /// <summary>
        /// Collects the id of every dress item the current role wears. It is rebuilt on each call,
        /// so an assertion made after a tap sees the outfit as it is then.
        /// </summary>
        static List<string> Worn()
        {
            return CocoMainController.Instance.GlobalBinder.GetInstance<CocoRoleControl>().CurRole.Dress.GetAllDressItems().Select(i => i.ItemHolder.id).ToList();
        }

        /// <summary>
        /// Runs one second of engine time after the tap so that animations, camera moves and
        /// callbacks finish before the next step or assertion.
        /// </summary>
        static void Tap(string name)
        {
            Player.Program.Tap(name);
            EngineLoop.RunSeconds(1f);
        }

        /// <summary>
        /// Resolved on every access, so after a reboot it returns the instance the new binder holds
        /// rather than the old one.
        /// </summary>
        static GameRecordStateModel Record
        {
            get { return CocoMainController.Instance.GlobalBinder.GetInstance<GameRecordStateModel>(); }
        }

        [Fact]
        public void DressupPathDressesTheRoleMovesTheCameraAndShowsTheTutorialWhileFlowStepIsOne()
        {
            TestBoot.Boot("Dressup");
            EngineLoop.RunSeconds(1f);
            Assert.Equal(1, Record.FlowStep);
            Assert.NotNull(Player.Program.Find("StoryDialog"));
            GameObject role = Player.Program.Find("Role");
            // The role is scaled up to 1.35 inside this scene; the test later expects the scale to
            // be back to one after the scene is left.
            Assert.Equal(Vector3.one * 1.35f, role.transform.localScale);
            Tap("StoryDialog");
            Assert.Null(Player.Program.Find("StoryDialog"));

            Tap("category_top");
            Tap("item_top_002");
            Assert.Contains("top_002", Worn());
            // Picking top_002 has to replace top_001, not add to it.
            Assert.DoesNotContain("top_001", Worn());
            Tap("category_shoes");
            Tap("item_shoes_002");
            // Each category moves the camera to its own position. The test compares within 0.01
            // because the camera ends at a computed float position.
            Assert.True(Vector3.Distance(new Vector3(-0.28f, 0.75f, 1.8f), Camera.main.transform.position) < 0.01f);
            Tap("category_accessories");
            Tap("item_accessories_002");
            Assert.True(Vector3.Distance(new Vector3(-0.402f, 1.86f, 2.56f), Camera.main.transform.position) < 0.01f);
            Assert.Contains("accessories_002", Worn());

            // A mostly horizontal 300-pixel swipe should turn the role about its y axis.
            Player.Program.Swipe(new Vector2(300, 400), new Vector2(600, 410));
            Assert.NotEqual(0f, role.transform.eulerAngles.y);
            Tap("category_top");
            Vector3 far = Camera.main.transform.position;
            Player.Program.Pinch(200);
            // A pinch should bring the camera closer, which lowers its z.
            Assert.True(Camera.main.transform.position.z < far.z);
            // Three more seconds give the scene time to award its score.
            EngineLoop.RunSeconds(3f);
            Assert.True(CocoMainController.Instance.GlobalBinder.GetInstance<GameGlobalData>().m_SceneScore > 0);

            // Leaving the scene resets the role's scale and turns multi-touch off again.
            Player.Program.EnterScene("Map");
            Assert.Equal(Vector3.one, role.transform.localScale);
            Assert.False(Input.multiTouchEnabled);

            // A new boot keeps the outfit, and the tutorial shows again while FlowStep is 1.
            TestBoot.Boot("Dressup", keepSaves: true);
            EngineLoop.RunSeconds(1f);
            Assert.Equal(1, Record.FlowStep);
            Assert.NotNull(Player.Program.Find("StoryDialog"));
            Assert.Contains("accessories_002", Worn());
        }

        [Fact]
        public void ADressTakesOffTopAndBottomAndATopTakesOffTheDress()
        {
            TestBoot.Boot("Dressup");
            Tap("StoryDialog");
            Tap("category_dress");
            Tap("item_dress_002");
            List<string> worn = Worn();
            Assert.Contains("dress_002", worn);
            // A dress removes every top_ and bottom_ item. The next steps check the reverse case,
            // where a top removes the dress.
            Assert.DoesNotContain(worn, id => id.StartsWith("top_") || id.StartsWith("bottom_"));
            Tap("category_top");
            Tap("item_top_001");
            worn = Worn();
            Assert.Contains("top_001", worn);
            Assert.DoesNotContain("dress_002", worn);
        }

        [Fact]
        public void EachItemGivesCoinsOnceAndLockedItemsStayLocked()
        {
            TestBoot.Boot("Dressup");
            Tap("StoryDialog");
            var coins = new List<int>();
            // The listener records only the coin value of each GenerateStarSingal dispatch from
            // the scene module's binder.
            Object.FindObjectOfType<GameDressupSceneModule>().injectionBinder.GetInstance<GenerateStarSingal>().AddListener((stars, score) => coins.Add(score));
            Tap("category_shoes");
            Tap("item_shoes_002");
            Tap("item_shoes_002");
            Tap("item_shoes_003");
            Tap("item_shoes_004");
            // A second tap on shoes_002 pays nothing, and the taps on shoes_003 and shoes_004 pay
            // nothing and put nothing on. The only entry left is the first 35.
            Assert.Equal(new[] { 35 }, coins);
            Assert.DoesNotContain("shoes_003", Worn());
            Assert.DoesNotContain("shoes_004", Worn());

            // Once the Dressup entry in the record is set to 1, the test expects the next new item
            // to pay 25.
            Record.SetData(CocoSceneID.Dressup.ToString(), 1);
            Tap("item_shoes_001");
            Assert.Equal(new[] { 35, 25 }, coins);
        }
    }
}

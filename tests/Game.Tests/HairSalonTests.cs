/*
 * Covers the hair salon: washing by dragging tools over six spots, putting on a styled hair item,
 * dyeing by painting a mask, and an ad-gated auto colour, plus unit checks on the colour tables
 * and the pose animation data. Wash and Tap are the helpers the tests use to drive the scene.
 * HueOf builds the _Hue colour the hair material is expected to carry for a palette index.
 * Rebooting with keepSaves: true checks that a saved colour comes back once the hair is washed and
 * dressed again.
 */
using System.Collections.Generic;
using TabTale.Plugins.Ads;
using UnityEngine;
using Xunit;
using ZenmeNia;
using Program = Player.Program;

namespace Game.Tests
{
    public class HairSalonTests
    {
        /// <summary>
        /// Six normalised drop points in a 3 by 2 grid over HairArea. One Wash call drags the tool
        /// to every one of them, which completes a step.
        /// </summary>
        static readonly Vector2[] s_Cells = { new Vector2(0.17f, 0.25f), new Vector2(0.5f, 0.25f), new Vector2(0.83f, 0.25f), new Vector2(0.17f, 0.75f), new Vector2(0.5f, 0.75f), new Vector2(0.83f, 0.75f) };

        /// <summary>
        /// Makes one drag of the tool per cell and does not advance time in between.
        /// </summary>
        static void Wash(string tool)
        {
            foreach (Vector2 cell in s_Cells)
                Program.Drag(tool, "HairArea", cell);
        }

        static void Tap(string name)
        {
            Program.Tap(name);
            EngineLoop.RunSeconds(1f);
        }

        static SkinnedMeshRenderer Hair
        {
            get { return Object.FindObjectOfType<HairSalonRoleControl>().HairRenderer; }
        }

        /// <summary>
        /// Converts the palette hue, in 0..359, to 0..1 for HSVToRGB at full saturation and value,
        /// with alpha forced to 1. For example, a hue of 180 becomes 180/359 ≈ 0.501.
        /// </summary>
        static Color HueOf(int colorIndex)
        {
            Color hue = Color.HSVToRGB(HairColorData.Instance.GetPaintData(colorIndex).hue / 359f, 1, 1);
            hue.a = 1;
            return hue;
        }

        [Fact]
        public void WashRinseStyleBrushAndAutoDyeKeepTheColour()
        {
            TestBoot.Boot("Hairsalon");
            EngineLoop.RunSeconds(1f);
            // The role's top_001 is expected to be switched off while in the salon.
            Assert.False(Object.FindObjectOfType<ZenmeNia.CocoRoleEntity>().Dress.GetDressItem("top_001").IsActive);
            CCCharacterAnimation animation = Object.FindObjectOfType<CCCharacterAnimation>();
            Assert.IsType<HairSalonAnimationData>(animation.SceneAnimData);
            Assert.StartsWith("salon_", animation.CurrAnimData.AnimName);

            Wash("Shampoo");
            // Six drags were made; the expected count leaves out one child of Water that is not
            // counted as a wash point.
            Assert.Equal(6, Program.Find("Water").transform.childCount - 1);
            Wash("Shower");
            EngineLoop.RunSeconds(1f);
            // The list keeps the steps in completion order, so shampoo must come before shower.
            Assert.Equal(new List<HairsalonCategory> { HairsalonCategory.Shampoo, HairsalonCategory.Shower }, HairSalonData.Instance.completeStepList);

            Tap("hair_button_dress");
            Assert.Equal("hair_003_001", Object.FindObjectOfType<ZenmeNia.CocoRoleEntity>().Dress.GetDressItemsByCategory("hair")[0].ItemHolder.id);
            Tap("Tab_HairColor");
            Tap("hair_button_color_006");
            Program.Swipe(new Vector2(495f, 300f), new Vector2(530f, 330f));
            EngineLoop.RunSeconds(1f);
            // The mask is read once and kept. The later auto-colour check looks at this same
            // texture object.
            Texture2D mask = (Texture2D)Hair.material.GetTexture(HairPaintColorControl.MaskProperty);
            // The swipe paints only near its path: pixel (256, 230) gains alpha, while (20, 500)
            // stays clear.
            Assert.True(mask.GetPixel(256, 230).a > 0f);
            Assert.Equal(0f, mask.GetPixel(20, 500).a);
            Assert.Equal(HueOf(6), Hair.material.GetColor("_Hue"));
            Assert.Equal(6, CocoMainController.Instance.GlobalBinder.GetInstance<GameGlobalData>().curRoleInfos.hairColorIndex);

            // With WatchNext set, the next rewarded ad counts as watched, so the locked auto
            // colour applies on tap.
            RewardedAds.WatchNext = true;
            Tap("Tab_HairColorAuto");
            Tap("Hair salon_button_color_auto_002");
            // The auto colour fills even the far pixel (20, 500) and sets the hue of palette index
            // 11.
            Assert.True(mask.GetPixel(20, 500).a > 0f);
            Assert.Equal(HueOf(11), Hair.material.GetColor("_Hue"));
            Assert.True(CocoMainController.Instance.GlobalBinder.GetInstance<GameGlobalData>().m_SceneScore > 0);

            // After a reboot that keeps saves, the saved index 11 should be applied again once the
            // hair is washed and dressed.
            TestBoot.Boot("Hairsalon", keepSaves: true);
            EngineLoop.RunSeconds(1f);
            Wash("Shampoo");
            Wash("Shower");
            EngineLoop.RunSeconds(1f);
            Tap("hair_button_dress");
            Assert.Equal(HueOf(11), Hair.material.GetColor("_Hue"));
        }

        [Fact]
        public void TheShowerWaitsForTheShampooAndLeavingGivesTheRoleItsHairBack()
        {
            TestBoot.Boot("Hairsalon");
            EngineLoop.RunSeconds(1f);
            // Showering before shampooing completes no step.
            Wash("Shower");
            Assert.Empty(HairSalonData.Instance.completeStepList);

            Wash("Shampoo");
            Assert.Equal(new List<HairsalonCategory> { HairsalonCategory.Shampoo }, HairSalonData.Instance.completeStepList);
            // A seventh shampoo drag on an already washed cell leaves the count at 6.
            Program.Drag("Shampoo", "HairArea", s_Cells[0]);
            Assert.Equal(6, HairSalonData.Instance.shampooCount);
            Wash("Shower");
            EngineLoop.RunSeconds(1f);
            Tap("hair_button_dress");
            ZenmeNia.CocoRoleEntity role = Object.FindObjectOfType<ZenmeNia.CocoRoleEntity>();

            // Leaving the salon gives the role its own hair item, hair_001_001, back.
            Program.EnterScene("Map");
            Assert.Equal("hair_001_001", role.Dress.GetDressItemsByCategory("hair")[0].ItemHolder.id);
        }

        [Fact]
        public void LockedColoursStayLockedAndTheRotateAreaTurnsTheRole()
        {
            TestBoot.Boot("Hairsalon");
            EngineLoop.RunSeconds(1f);
            Wash("Shampoo");
            Wash("Shower");
            EngineLoop.RunSeconds(1f);
            Tap("Tab_HairColor");
            Tap("hair_button_color_011");
            Program.Swipe(new Vector2(495f, 300f), new Vector2(530f, 330f));
            // Colour 011 is locked, so choosing it leaves PaintData null and the swipe paints
            // nothing.
            Assert.Null(Object.FindObjectOfType<HairSalonUIControl>().PaintData);

            Transform role = Object.FindObjectOfType<ZenmeNia.CocoRoleEntity>().transform;
            // A swipe along the strip at y = 60 turns the role rather than painting.
            Program.Swipe(new Vector2(300f, 60f), new Vector2(500f, 60f));
            Assert.NotEqual(0f, role.eulerAngles.y);
        }

        [Fact]
        public void AnAutoColourOnTheRolesOwnHairDyesItButIsNotSaved()
        {
            TestBoot.Boot("Hairsalon");
            EngineLoop.RunSeconds(1f);
            Wash("Shampoo");
            Wash("Shower");
            EngineLoop.RunSeconds(1f);
            RewardedAds.WatchNext = true;
            Tap("Tab_HairColorAuto");
            Tap("Hair salon_button_color_auto_002");

            // The renderer is still the role's own hair, because no hair item was put on.
            Assert.Equal("hair_001_001", Hair.name);
            Assert.Equal(HueOf(11), Hair.material.GetColor("_Hue"));
            // The hue is applied but the saved colour index stays 0.
            Assert.Equal(0, CocoMainController.Instance.GlobalBinder.GetInstance<GameGlobalData>().curRoleInfos.hairColorIndex);
        }

        [Fact]
        public void ColourTablesReadOneBasedIndices()
        {
            // Palette indices run from 1 to 21; 0 and 22 return null.
            Assert.Equal(1, HairColorData.Instance.GetPaintData(1).index);
            Assert.Equal(21, HairColorData.Instance.GetPaintData(21).index);
            Assert.Null(HairColorData.Instance.GetPaintData(0));
            Assert.Null(HairColorData.Instance.GetPaintData(22));
            Assert.Equal(Color.white, HairSalonData.Instance.GetChangeColorByIndex(1));
            Assert.Equal(new Color(0x9F / 255f, 0xD7 / 255f, 0x45 / 255f, 1f), HairSalonData.Instance.GetChangeColorByIndex(21));
            int[] sort = HairsalonCategory.HairColor.GetSortArray();
            // The sort array holds no duplicates, since its distinct count must equal the item
            // count.
            Assert.Equal(HairsalonCategory.HairColor.GetItemCount(), new HashSet<int>(sort).Count);
        }

        [Fact]
        public void WithPosesOffOnlyTheStandbyPlays()
        {
            HairSalonAnimationData data = new HairSalonAnimationData();
            // With poses on, the first animation is a pose rather than the standby clip; after
            // SetPoseEnable(false), five calls in a row return only standby.
            Assert.NotEqual("salon_standby_01", data.GetNextAnimData().AnimName);
            data.SetPoseEnable(false);
            for (int i = 0; i < 5; i++)
                Assert.Equal("salon_standby_01", data.GetNextAnimData().AnimName);
        }
    }
}

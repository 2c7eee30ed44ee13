/*
 * Exercises the makeup scene: painting by drag, applying by tap, the clear button, the per-visit
 * record, and saving the painted face when the scene is left. Boot wraps TestBoot and listens on
 * GenerateStarSingal in the global binder, collecting each gold value in s_Coins. Layer reads a
 * texture property from one of the role's renderers, and Painted turns a layer into the share of
 * its pixels that have any alpha. The last test follows the saved face through a PlayerPrefs key
 * and a texture file into the Dressup scene, then checks that an empty visit deletes both.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class MakeupTests
    {
        /// <summary>
        /// Static and shared by every test in the class, so Boot clears it on each boot.
        /// </summary>
        static readonly List<int> s_Coins = new List<int>();

        static void Boot(bool keepSaves = false)
        {
            TestBoot.Boot("Makeup", keepSaves);
            // The list is cleared after the boot, so it holds only what this boot pays.
            s_Coins.Clear();
            CocoMainController.Instance.GlobalBinder.GetInstance<GenerateStarSingal>().AddListener((star, gold) => s_Coins.Add(gold));
            EngineLoop.RunSeconds(1f);
        }

        static void Open(string category)
        {
            Player.Program.Tap(category);
            EngineLoop.RunSeconds(0.5f);
        }

        /// <summary>
        /// Reads the texture from the material of the chosen renderer, which is the head unless
        /// another part is given.
        /// </summary>
        static Texture2D Layer(CocoRoleEntity role, string property, CocoRoleRendererID part = CocoRoleRendererID.Head)
        {
            return (Texture2D)role.Body.GetRenderer(part).material.GetTexture(property);
        }

        static CocoRoleEntity Role
        {
            get { return CocoMainController.Instance.GlobalBinder.GetInstance<CocoRoleControl>().CurRole; }
        }

        /// <summary>The share of the texture's pixels that are not clear.</summary>
        static float Painted(Texture2D texture)
        {
            // Counts the pixels with alpha above zero and divides by the total. For example, 1
            // such pixel out of 4 gives 0.25.
            Color[] pixels = texture.GetPixels();
            int count = 0;
            foreach (Color c in pixels)
                if (c.a > 0f)
                    count++;
            return (float)count / pixels.Length;
        }

        [Fact]
        public void TheSceneOpensShowsItsHintTurnsAndPaintsADraggedItemWhereItIsDragged()
        {
            Boot();
            Assert.NotNull(Player.Program.Find("Eyelash_0"));
            Assert.Null(Player.Program.Find("Eyebrow"));
            Assert.NotNull(Player.Program.Find("Grease"));
            Assert.Equal(0f, Painted(Layer(Role, "_LayerTex1")));

            // The idle hint shows 1.5 s after the first category; a scene drag turns the role.
            EngineLoop.RunSeconds(1f);
            Assert.NotNull(Player.Program.Find("m_Finger"));
            float yaw = Role.transform.eulerAngles.y;
            Player.Program.Swipe(new Vector2(400f, 600f), new Vector2(600f, 600f));
            // The 200-pixel swipe must turn the role between 80 and 100.5 degrees to the left.
            // DeltaAngle handles the case where the yaw wraps past 0 or 360.
            Assert.InRange(Mathf.DeltaAngle(yaw, Role.transform.eulerAngles.y), -100.5f, -80f);
            Assert.Null(Player.Program.Find("m_Finger"));

            Open("Eyeshadow");
            Player.Program.Drag("Eyeshadow_1", "Head", new Vector2(0.5f, 0.6f));
            EngineLoop.RunSeconds(0.5f);

            float painted = Painted(Layer(Role, "_LayerTex1"));
            // A drag paints a patch: more than 0.1 % of the layer but no more than half of it.
            Assert.InRange(painted, 0.001f, 0.5f);
            Assert.Equal(new List<int> { 35 }, s_Coins);
        }

        [Fact]
        public void ATapAppliesAnItemAndGivesItsCoinsOnlyTheFirstTime()
        {
            Boot();
            Open("Lipstick");
            Player.Program.Tap("Lipstick_2");
            // A tap fills the whole layer, so every pixel has alpha.
            Assert.Equal(1f, Painted(Layer(Role, "_LayerTex1")));
            Assert.Equal(2, MakeupRoleData.Instance.GetTextureIndex(CocoMakeupCategory.Lipstick));

            Player.Program.Tap("Lipstick_5");
            // Going back to Lipstick_2 after Lipstick_5 applies index 2 again but pays nothing.
            // Only the first taps on 2 and 5 paid 35 each.
            Player.Program.Tap("Lipstick_2");
            Assert.Equal(2, MakeupRoleData.Instance.GetTextureIndex(CocoMakeupCategory.Lipstick));
            Assert.Equal(new List<int> { 35, 35 }, s_Coins);
        }

        [Fact]
        public void TheClearButtonTakesTheCategoryOffTheFaceAndTheRecord()
        {
            Boot();
            Open("Eyelash");
            // The bare eyelash texture is kept so the test can check that Eyelash_3 puts a
            // different texture object on.
            Texture2D bare = Layer(Role, "_MainTex", CocoRoleRendererID.Eyelash);
            Player.Program.Tap("Eyelash_3");
            Assert.NotSame(bare, Layer(Role, "_MainTex", CocoRoleRendererID.Eyelash));
            Open("Lipstick");
            Player.Program.Tap("Lipstick_1");

            // The clear button removes only the open category, lipstick. Eyelash keeps index 3.
            Player.Program.Tap("MakeupClearButton");
            Assert.Equal(0f, Painted(Layer(Role, "_LayerTex1")));
            Assert.Equal(0, MakeupRoleData.Instance.GetTextureIndex(CocoMakeupCategory.Lipstick));
            Assert.Equal(3, MakeupRoleData.Instance.GetTextureIndex(CocoMakeupCategory.Eyelash));
        }

        [Fact]
        public void ANewVisitStartsWithAClearRecordSoATapAppliesAndPaysAgain()
        {
            Boot();
            Open("Eyelash");
            Player.Program.Tap("Eyelash_2");
            Boot(keepSaves: true);
            // A new visit starts with index -1, so the same tap pays 35 again. s_Coins was cleared
            // at that boot, so it holds only this payment.
            Assert.Equal(-1, MakeupRoleData.Instance.GetTextureIndex(CocoMakeupCategory.Eyelash));
            Open("Eyelash");
            Player.Program.Tap("Eyelash_2");
            Assert.Equal(new List<int> { 35 }, s_Coins);
        }

        [Fact]
        public void LeavingSavesThePaintedFaceThatARoleMadeLaterWears()
        {
            Boot();
            Open("Cheek");
            Player.Program.Drag("Cheek_1", "Head", new Vector2(0.3f, 0.4f));
            Color[] face = Layer(Role, "_LayerTex1").GetPixels();
            Player.Program.EnterScene("Map");
            string marker = null;
            // The saved face is keyed in PlayerPrefs by a name starting with role_makeup_. Its
            // texture file is that key plus _01.
            foreach (KeyValuePair<string, string> pair in PlayerPrefs.All)
                if (pair.Key.StartsWith("role_makeup_"))
                    marker = pair.Key;
            Assert.NotNull(marker);
            Assert.True(File.Exists(CCShot.GetTexturePersistentDataPath(marker + "_01")));

            TestBoot.Boot("Dressup", keepSaves: true);
            EngineLoop.RunSeconds(0.5f);
            // A role built later in Dressup wears exactly the pixels painted here.
            Assert.Equal(face, Layer(Role, "_LayerTex1").GetPixels());

            // A visit that puts nothing on clears the saved face.
            Player.Program.EnterScene("Makeup");
            EngineLoop.RunSeconds(1f);
            Player.Program.EnterScene("Map");
            Assert.False(PlayerPrefs.HasKey(marker));
            Assert.False(File.Exists(CCShot.GetTexturePersistentDataPath(marker + "_01")));
        }
    }
}

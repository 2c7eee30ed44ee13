/*
 * Boots the game and builds the current role, then checks what it wears, how new items replace
 * worn ones, how clips switch on their own, and which appearance values survive a new boot. Each
 * test starts from TestBoot.Boot, which resets the engine. CreateCurrentRole turns the saved role
 * id into a config id and has CocoRoleControl build that role, which the first test shows also
 * becomes CurRole. The last test boots twice and keeps the saves the second time, so values set
 * through ShapingRoleData and SaveRoleInfos must come back from storage.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class RoleTests
    {
        /// <summary>
        /// Reads singletons from the controller's global binder; every test here calls it only
        /// after TestBoot.Boot.
        /// </summary>
        static T Global<T>()
        {
            return CocoMainController.Instance.GlobalBinder.GetInstance<T>();
        }

        /// <summary>
        /// Takes two lookups: the current role id gives a role config id, and CreateRole builds a
        /// role from that config.
        /// </summary>
        static CocoRoleEntity CreateCurrentRole()
        {
            GameGlobalData data = Global<GameGlobalData>();
            return Global<CocoRoleControl>().CreateRole(data.GetRoleConfigID(data.GetRoleId()));
        }

        [Fact]
        public void CurrentRoleWearsItsOutfitFoundByCategoryAndId()
        {
            TestBoot.Boot();
            CocoRoleEntity role = CreateCurrentRole();

            Assert.Same(role, Global<CocoRoleControl>().CurRole);
            List<CocoDressItemModelSet> tops = role.Dress.GetDressItemsByCategory("top");
            Assert.Equal("top_001", Assert.Single(tops).ItemHolder.id);
            Assert.Equal(3, tops[0].ItemRenderers[0].materials.Length);
            // A category with nothing worn gives null rather than an empty list.
            Assert.Null(role.Dress.GetDressItemsByCategory("dress"));
            Assert.Equal("basic", role.Dress.GetDressItem("hand").ItemHolder.ParentHolder.id);
            // An item that is not worn gives null.
            Assert.Null(role.Dress.GetDressItem("towel_001"));
            Assert.NotNull(role.Body.GetRenderer(CocoRoleRendererID.Head));
            Assert.Equal("Head", role.Body.GetBone(CocoRoleBoneID.Head).name);
        }

        [Fact]
        public void AnItemTakesOffTheWornItemsItsLayersCover()
        {
            TestBoot.Boot();
            CocoRoleEntity role = CreateCurrentRole();

            // The dress takes off both the top and the bottom, but the shoes stay on.
            role.Dress.AddDressItem("dress_001");

            Assert.Null(role.Dress.GetDressItemsByCategory("top"));
            Assert.Null(role.Dress.GetDressItemsByCategory("bottom"));
            Assert.NotNull(role.Dress.GetDressItem("shoes_001"));
            // Covering works in both directions: a top added over the dress removes the dress.
            role.Dress.AddDressItem("top_002");
            Assert.Null(role.Dress.GetDressItem("dress_001"));
            // An unknown id adds nothing and returns null.
            Assert.Null(role.Dress.AddDressItem("no_such_item"));
        }

        [Fact]
        public void AutoSwitchPlaysTheSceneDataSequenceWhenEachClipEnds()
        {
            TestBoot.Boot();
            CCCharacterAnimation animation = CreateCurrentRole().Animation;
            var played = new List<string>();
            // The hook records each clip name as it starts, so the list holds the order in which
            // clips played.
            animation.m_OnPlayAnimation = data => played.Add(data.AnimName);
            animation.SetAnimationData(new ClinicAnimationData());
            animation.SetAutoSwithEnable(true);

            animation.Play("clinic_in");
            EngineLoop.RunSeconds(4.5f);

            // In 4.5 seconds five clips play: clinic_in, one of standby02 or smile, standby twice,
            // then the other one of that pair.
            Assert.Equal(5, played.Count);
            Assert.Equal(new[] { "clinic_in", "clinic_standby", "clinic_standby" }, new[] { played[0], played[2], played[3] });
            Assert.Contains(played[1], new[] { "clinic_standby02", "clinic_smile" });
            Assert.Contains(played[4], new[] { "clinic_standby02", "clinic_smile" });
            Assert.NotEqual(played[1], played[4]);
            // Layer 0 of the animator is in the last recorded clip, so the hook and the animator
            // agree.
            Assert.True(animation.animator.GetCurrentAnimatorStateInfo(0).IsName(played[4]));
        }

        [Fact]
        public void AListEndsOnItsLoopingClipWithoutSwitching()
        {
            TestBoot.Boot();
            CCCharacterAnimation animation = CreateCurrentRole().Animation;
            animation.SetAnimationData(new ClinicAnimationData());
            animation.SetAutoSwithEnable(true);

            animation.PlayList(new List<CCAnimationData>
            {
                new CCAnimationData("show_start", string.Empty, WrapMode.Once),
                new CCAnimationData("show_loop", string.Empty, WrapMode.Loop),
            });
            EngineLoop.RunSeconds(3f);

            // After 3 seconds the looping clip is still current, even with auto switch on.
            Assert.Equal("show_loop", animation.CurrAnimData.AnimName);
        }

        [Fact]
        public void SavedRoleValuesReachTheRoleAfterANewBoot()
        {
            TestBoot.Boot();
            ShapingRoleData shaping = Global<ShapingRoleData>();
            CocoRoleEntity role = CreateCurrentRole();
            // Skin colour index 3 must later show as SkinColors[3] on both the head and the hand
            // materials.
            shaping.SetSkinColor(role, 3, true);
            // Face size 2 shows up as blend shape 8 at 100 and blend shape 6 at 0 on the head.
            shaping.SetFaceSize(role, 2, true);
            // Eyeball index 4 shows up as the texture named eye_005.
            shaping.SetEyeBall(role, 4);
            GameGlobalData data = Global<GameGlobalData>();
            data.curRoleInfos.name = "Mia";
            data.SaveRoleInfos();

            // The second boot keeps the same data directory, so only what was saved can reach the
            // rebuilt role.
            TestBoot.Boot(keepSaves: true);
            role = CreateCurrentRole();

            Assert.Equal("Mia", Global<GameGlobalData>().GetRoleName());
            Assert.Equal(ShapingRoleData.SkinColors[3], role.Body.GetRenderer(CocoRoleRendererID.Head).material.color);
            Assert.Equal(ShapingRoleData.SkinColors[3], role.Dress.GetDressItem("hand").ItemRenderers[0].material.color);
            Assert.Equal(100f, role.Body.GetRenderer(CocoRoleRendererID.Head).GetBlendShapeWeight(8));
            Assert.Equal(0f, role.Body.GetRenderer(CocoRoleRendererID.Head).GetBlendShapeWeight(6));
            Assert.Equal("eye_005", role.Body.GetRenderer(CocoRoleRendererID.EyeBall).material.mainTexture.name);
        }
    }
}

/*
 * Plays the CoverShoot scene end to end through Player taps and EngineLoop time. It shoots three
 * photos, picks one and saves it, retries, and checks the scene each route leads to. Tap always
 * adds one second of engine time, so the waits between steps add up from those seconds plus the
 * explicit RunSeconds calls. The scene manager is found again on every use, so after a reboot with
 * kept saves the checks read the new scene's instance. Photo files are checked on disk both while
 * they exist and after saving or retrying removes them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class CoverShootTests
    {
        static T Get<T>()
        {
            return CocoMainController.Instance.GlobalBinder.GetInstance<T>();
        }

        static CoverShootSceneManager Manager
        {
            // Searched on each access rather than cached, so it follows the scene across the
            // TestBoot.Boot calls.
            get { return Object.FindObjectOfType<CoverShootSceneManager>(); }
        }

        static void Tap(string name)
        {
            Player.Program.Tap(name);
            EngineLoop.RunSeconds(1f);
        }

        static bool FrameOn(string view)
        {
            // Reads the m_Frame child's own active flag. A frame that is switched on under an
            // inactive parent still counts as on.
            return Player.Program.Find(view).transform.Find("m_Frame").gameObject.activeSelf;
        }

        /// <summary>Closes the start popup, takes the three photos and waits for the result popup to settle.</summary>
        static void ShootThree()
        {
            // Three taps at one second each, then three more seconds, is the time the test gives
            // the result popup to appear and settle.
            Tap("Close");
            for (int i = 0; i < 3; i++)
                Tap("takePhoto");
            EngineLoop.RunSeconds(3f);
        }

        [Fact]
        public void ThreePhotosThenTheSecondIsPickedSavedAndTheGameGoesOnAndARetryStartsOver()
        {
            TestBoot.Boot("CoverShoot");
            // One frame lets the scene's start run before the role's animation is read.
            EngineLoop.Frame();
            CocoRoleEntity role = Get<CocoRoleControl>().CurRole;
            Assert.Equal("photo_camera01", role.Animation.CurrAnimData.AnimName);
            Assert.IsType<CoverShootAnimData>(role.Animation.SceneAnimData);
            Assert.NotNull(Player.Program.Find("cover_start"));
            Assert.True(FrameOn("PhotoView01"));
            Assert.False(FrameOn("PhotoView02"));

            float startZ = Camera.main.transform.position.z;
            ShootThree();
            Assert.True(FrameOn("PhotoView03"));
            Assert.True(Camera.main.transform.position.z > startZ);
            Assert.NotNull(Player.Program.Find("cover_result"));
            string[] paths = new string[3];
            // Alpha is forced to 1 because the photo pixel is compared as opaque. Converting both
            // to Color32 rounds them to bytes, so small float differences don't fail the check.
            Color sky = Camera.main.backgroundColor;
            sky.a = 1f;
            for (int i = 0; i < 3; i++)
            {
                // Casts 0, 1 and 2 to the three photo ids. Each photo must be 512 wide, show the
                // sky colour at pixel (10, 10) and exist on disk.
                paths[i] = Manager.GetPhotoPath((CoverPhotoID)i);
                Texture2D photo = Manager.GetPhotoSprite((CoverPhotoID)i).texture;
                Assert.Equal(512, photo.width);
                Assert.Equal((Color32)sky, (Color32)photo.GetPixel(10, 10));
                Assert.True(File.Exists(paths[i]));
            }

            Tap("Photo02");
            // Selecting Photo02 shows its own m_Selected marker and leaves Photo03's hidden.
            Assert.True(Player.Program.Find("Photo02").transform.Find("m_Selected").gameObject.activeSelf);
            Assert.False(Player.Program.Find("Photo03").transform.Find("m_Selected").gameObject.activeSelf);
            Tap("SureSelect");
            EngineLoop.RunSeconds(0.5f);
            Assert.True(Player.Program.Find("Photo02").GetComponentInChildren<ParticleSystem>().isPlaying);
            EngineLoop.RunSeconds(8f);
            int fans = Get<GameRecordStateModel>().CharacterFans;
            // Fans land between 20 and 50 and match the scene score, so both are expected to come
            // from the same result.
            Assert.InRange(fans, 20, 50);
            Assert.Equal(fans, Get<GameGlobalData>().m_SceneScore);

            Tap("SaveImage");
            Assert.Equal("Dressup", SceneManager.GetActiveScene().name);
            // The album copy keeps the second photo's file name, and it must decode as an image
            // 384 high. After saving, all three shot files are gone.
            string saved = Path.Combine(Application.persistentDataPath, "Album", Path.GetFileName(paths[1]));
            Texture2D loaded = new Texture2D(2, 2);
            Assert.True(loaded.LoadImage(File.ReadAllBytes(saved)));
            Assert.Equal(384, loaded.height);
            Assert.All(paths, p => Assert.False(File.Exists(p)));

            // keepSaves boots again without wiping saves. The first photo's path is taken before
            // the retry so its deletion can be checked afterwards.
            TestBoot.Boot("CoverShoot", keepSaves: true);
            EngineLoop.Frame();
            ShootThree();
            paths[0] = Manager.GetPhotoPath(CoverPhotoID.CS_Cover_01);
            Tap("covershootRetry");
            EngineLoop.RunSeconds(2f);
            Assert.Null(Player.Program.Find("cover_result"));
            Assert.NotNull(Player.Program.Find("cover_start"));
            Assert.True(FrameOn("PhotoView01"));
            Assert.False(FrameOn("PhotoView02"));
            Assert.False(FrameOn("PhotoView03"));
            Assert.False(File.Exists(paths[0]));
            // After a retry the first photo's sprite is null until a new set is shot, which the
            // next lines confirm.
            Assert.Null(Manager.GetPhotoSprite(CoverPhotoID.CS_Cover_01));
            ShootThree();
            Assert.NotNull(Manager.GetPhotoSprite(CoverPhotoID.CS_Cover_01));
            Assert.NotNull(Player.Program.Find("cover_result"));
        }

        /// <summary>Shoots, picks, and presses next with the given stars; returns the scene entered.</summary>
        static string NextSceneWith(int stars, bool ultimateDancePaid)
        {
            TestBoot.Boot("CoverShoot");
            Get<GameRecordStateModel>().currentStar = stars;
            if (ultimateDancePaid)
            {
                // Billing.PayNext is set just before the UltimateDance purchase, and this happens
                // before the first frame.
                TabTale.Plugins.Billing.Billing.PayNext = true;
                Get<CocoStoreControl>().Purchase(CocoStoreID.UltimateDance);
            }
            EngineLoop.Frame();
            ShootThree();
            Tap("SureSelect");
            EngineLoop.RunSeconds(3f);
            Tap("nextScene");
            return SceneManager.GetActiveScene().name;
        }

        [Fact]
        public void FullStarsWithoutTheUltimateDanceLeadToTheContest()
        {
            // Three stars without UltimateDance lead to the Contest.
            Assert.Equal("Contest", NextSceneWith(3, false));
        }

        [Fact]
        public void TheUltimateDanceBoughtOrStarsMissingLeadToDressup()
        {
            // Owning UltimateDance, or having only two stars, leads to Dressup instead.
            Assert.Equal("Dressup", NextSceneWith(3, true));
            Assert.Equal("Dressup", NextSceneWith(2, false));
        }

        [Fact]
        public void BackInTheResultGoesToTheMap()
        {
            TestBoot.Boot("CoverShoot");
            EngineLoop.Frame();
            ShootThree();
            // Escape while the result popup shows leaves for the Map after a single frame.
            Player.Program.Run("key Escape");
            EngineLoop.Frame();
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }
    }
}

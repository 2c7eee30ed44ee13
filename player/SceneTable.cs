using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Game;
using ZenmeNia;

namespace Player
{
    /// <summary>
    /// The host's part of the scenes and prefabs that are not in the files: which game scripts a
    /// scene's root holds, and which scripts a prefab loaded by path carries. Only the entries a
    /// job needs; everything else is a blank placeholder.
    /// </summary>
    public static class SceneTable
    {
        public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
        {
            { "Spa", new[] { typeof(SpaSceneModule) } },
            { "Makeup", new[] { typeof(GameMakeupSceneModule), typeof(GameMakeupFaceAndEyeSceneManage), typeof(MakeupNewControl), typeof(GameMakeupUIControl) } },
            { "Dressup", new[] { typeof(GameDressupSceneModule), typeof(GameDressupSceneManage), typeof(CocoDressupUIControl) } },
            { "NailSalon", new[] { typeof(NailSceneModule), typeof(NailSceneManager), typeof(NailUIControl) } },
            { "Hairsalon", new[] { typeof(HairSalonSceneModule), typeof(HairSalonRoleControl), typeof(GameHairSalonScenceManager) } },
            { "CoverShoot", new[] { typeof(CoverShootSceneModule), typeof(CoverShootSceneManager) } },
            { "Contest", new[] { typeof(ContestSceneModul) } },
        };

        /// <summary>
        /// Scene name: the parts its UI holds. The UI is the "Camera_UI" child of the scene's root (a
        /// UI camera holding the canvas parts); each part is built into it when the scene loads.
        /// </summary>
        public static readonly Dictionary<string, List<Action<Transform>>> SceneUI = new Dictionary<string, List<Action<Transform>>>
        {
            { "Spa", new List<Action<Transform>> { StarBar, Spa } },
            { "NailSalon", new List<Action<Transform>> { StarBar, NailSalon } },
            { "Hairsalon", new List<Action<Transform>> { StarBar, HairSalon } },
            { "Makeup", new List<Action<Transform>> { StarBar, Makeup } },
            { "Dressup", new List<Action<Transform>> { StarBar } },
            { "CoverShoot", new List<Action<Transform>> { StarBar, CoverShoot } },
            { "Contest", new List<Action<Transform>> { StarBar, Contest } },
        };

        /// <summary>Prefab path: the scripts its root carries, and the serialized values a job needs.</summary>
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
        {
            { "spa_category", p => p.AddComponent<SpaCategoryButton>() },
            { "spa_plant/cleaner", p => SpaTool<SpaCleanserButton>(p, "Cleanser", SpaCategory.Cleanser) },
            { "spa_plant/mask", SpaMask },
            { "spa_plant/pimple", p =>
                {
                    SpaTool<SpaPimpleButton>(p, "Pimple", SpaCategory.Pimple);
                    SpaTool<SpaPimpleButton>(p, "Swab", SpaCategory.PimpleSwab);
                }
            },
            { "spa_plant/nosestrip", p =>
                {
                    SpaTray(p.AddComponent<SpaNosestripControl>());
                    SpaTool<SpaNosestripButton>(p, "Nosestrip", SpaCategory.Nosestrip);
                }
            },
            { "spa_plant/steam", p => SpaTool<SpaSteamButton>(p, "Steam", SpaCategory.Steam) },
            { "spa_plant/pouch", p => SpaTool<SpaPouchButton>(p, "Pouch", SpaCategory.Pouch) },
            { "spa_plant/concealer", p => SpaTool<SpaConcealerButton>(p, "Concealer", SpaCategory.Concealer) },
            { "spa_plant/perfume", p => SpaTool<SpaPerfumeButton>(p, "Perfume", SpaCategory.Perfume) },
            { "Gold", p => p.transform.Find("Gold").gameObject.AddComponent<GameGoldMoveView>() },
            { "FinishedStarPrefab", FinishedStar },
            { "SpecialOffer", p => Popup<SpecialOfferControl>(p, "SpecialOffer") },
            { "PausePopup", p =>
                {
                    Popup<PausePopup>(p, "PausePopup");
                    Button(p, "Play", CocoUIButtonID.Pause_Play);
                    Button(p, "Quit", CocoUIButtonID.Pause_Popup_Close);
                }
            },
            { "Popup/NoStarPopup", p => Popup<CocoGenericPopupBase>(p, "NoStarPopup") },
            { "MiniStorePopup", p => Popup<CocoGenericPopupBase>(p, "MiniStorePopup") },
            { "Popup/FinalScorePopup", p => Popup<CocoGenericPopupBase>(p, "FinalScore") },
            { "Popup/SaveVideoPopup", p => Popup<CocoGenericPopupBase>(p, "SaveVideo") },
            { "Panel_RateUSPop", p => Popup<CocoGenericPopupBase>(p, "Rateus") },
            { "ModulObject/recordViedoModule", RecordVideo },
            { "Popup/Panel_VotePop", VotePop },
            { "prop/FloorPosFummy", FloorPoints },
            { "cover_start", p => Popup<CocoGenericPopupBase>(p, "cover_start") },
            { "cover_result", CoverResult },
            { "UI/button/NailShapeButton", NailButton<NailShapeButton> },
            { "UI/button/NailPolishButton", p =>
                {
                    // The brush (m_Tool, its tip m_PaintTrans) sits in a holder shown while dragging.
                    NailPolishButton button = p.AddComponent<NailPolishButton>();
                    Wire(button, "m_DragTrans", p.transform);
                    Transform holder = new GameObject("Brush").transform;
                    holder.SetParent(p.transform, false);
                    ((Component)Serialized(button, "m_Tool")).transform.SetParent(holder, false);
                    ((Transform)Serialized(button, "m_PaintTrans")).SetParent(holder, false);
                }
            },
            { "UI/button/NailPatternButton", NailButton<NailPatternButton> },
            { "UI/button/NailRhinestoneButton", NailButton<NailRhinestoneButton> },
            { "UI/button/NailringButton", NailButton<NailRingButton> },
            { "UI/button/NailAccessoryButton", NailButton<NailAccessoryButton> },
            { "UI/button/NailClearButton", NailButton<NailClearButton> },
        };

        /// <summary>Gives the prefabs their scripts, and has each scene's UI built as it loads.</summary>
        public static void LoadPrefabs()
        {
            for (int f = 1; f <= 5; f++)
                foreach (string shape in new[] { "a", "b", "c", "d", "e", "f" })
                    foreach (string kind in new[] { "shape", "collide" })
                        NailModel(Resources.Load<GameObject>(string.Format("nail/{0}/nail_{1}_{2:D2}", kind, shape, f)), f);
            foreach (KeyValuePair<string, Action<GameObject>> prefab in Prefabs)
                prefab.Value(Resources.Load<GameObject>(prefab.Key));
            SceneManager.sceneLoaded -= BuildUI;
            SceneManager.sceneLoaded += BuildUI;
        }

        static Transform UIOf(string scene)
        {
            GameObject root = EngineLoop.Roots.FirstOrDefault(g => g.name == scene);
            if (root == null)
                return null;
            Transform ui = root.transform.Find("Camera_UI");
            ui.GetComponent<Camera>();
            return ui;
        }

        static void BuildUI(Scene scene, LoadSceneMode mode)
        {
            List<Action<Transform>> parts;
            if (SceneUI.TryGetValue(scene.name, out parts))
                foreach (Action<Transform> part in parts)
                    part(UIOf(scene.name));
        }

        /// <summary>The coin score bar (its gold icon is "statesIcon") and the coin spawner.</summary>
        static void StarBar(Transform ui)
        {
            ui.Find("GoldScoreBar").gameObject.AddComponent<GoldScoreBarView>().TargetGold.name = "statesIcon";
            GameGenerateStarView spawner = ui.Find("StarSpawner").gameObject.AddComponent<GameGenerateStarView>();
            spawner.starRange = Enumerable.Range(0, 5).Select(i => new Vector2(i * 0.2f - 0.5f, i * 0.2f - 0.4f)).ToArray();
        }

        /// <summary>The cover shoot root: three photo views and the camera control, shooting with the main camera; the shot button "takePhoto" on the UI.</summary>
        static void CoverShoot(Transform ui)
        {
            Transform root = ui.parent;
            for (int i = 0; i < 3; i++)
            {
                CoverShootPhotoView view = root.Find("PhotoView0" + (i + 1)).gameObject.AddComponent<CoverShootPhotoView>();
                view.PhotoID = (CoverPhotoID)i;
                view.SetSelectedEnable(false);
                Wire(view, "m_Camera", Camera.main);
            }
            Wire(root.Find("CameraControl").gameObject.AddComponent<CoverShootCameraControl>(), "m_Camera", Camera.main);
            GameObject shot = (GameObject)Serialized(root.GetComponent<CoverShootSceneManager>(), "m_ShotButton");
            shot.name = "takePhoto";
            shot.transform.SetParent(ui, false);
            shot.AddComponent<CocoUINormalButton>();
        }

        /// <summary>The cover result popup: photos "Photo01".."Photo03" and its buttons named by their keys.</summary>
        static void CoverResult(GameObject p)
        {
            for (int i = 0; i < 3; i++)
                p.transform.Find("Photo0" + (i + 1)).gameObject.AddComponent<CSResultItem>().PhotoID = (CoverPhotoID)i;
            CoverShootResultPopup popup = p.AddComponent<CoverShootResultPopup>();
            popup.popupKey = "cover_result";
            string[] buttons = { "mBtnOk", "SureSelect", "mBtnSave", "SaveImage", "mNextButton", "nextScene", "mRetryButton", "covershootRetry" };
            for (int i = 0; i < buttons.Length; i += 2)
            {
                GameObject button = (GameObject)Serialized(popup, buttons[i]);
                button.name = buttons[i + 1];
                button.AddComponent<CocoUINormalButton>();
            }
        }

        /// <summary>
        /// The makeup root's wiring: the makeup control and its list know each other and share the
        /// manager's effect control; the face's makeup layers start clear; the item list sits on the
        /// right of the UI canvas (as the spa's; 768 up, as its grid slides 768 down when a
        /// category opens) under the UI collider, so a drag from it leaves the role; the main camera at the manager's far spot looks
        /// back along -z at the face, a 25 cm quad at head height where the role stands once it is
        /// made; the guide has its four far anchors.
        /// </summary>
        static void Makeup(Transform ui)
        {
            Transform root = ui.parent;
            MakeupNewControl control = root.GetComponent<MakeupNewControl>();
            GameMakeupUIControl list = root.GetComponent<GameMakeupUIControl>();
            GameMakeupFaceAndEyeSceneManage manager = root.GetComponent<GameMakeupFaceAndEyeSceneManage>();
            Wire(control, "m_UIControl", list);
            Wire(list, "m_MakeupControl", control);
            Wire(control, "m_EffectControl", Serialized(manager, "m_EffectControl"));
            Texture2D clear = new Texture2D(64, 64);
            clear.SetPixels(new Color[64 * 64]);
            Wire(manager, "m_HeadDetailLayer", clear);
            Wire(manager, "m_HeadUV2", clear);
            Transform items = ((Component)Serialized(list, "m_ItemScroll")).transform;
            Transform canvas = NewPart(ui, "Canvas", new Vector3(0f, 0f, 100f), 0.1504f);
            items.SetParent(canvas, false);
            items.localPosition = new Vector3(400f, 768f, 0f);
            Transform uiCollider = ((Component)Serialized(manager, "m_UICollider")).transform;
            uiCollider.SetParent(canvas, false);
            uiCollider.localPosition = new Vector3(400f, 0f, 0f);
            uiCollider.localScale = new Vector3(240f, 768f, 1f);
            Camera.main.transform.position = new Vector3(-0.06f, 1.092f, 0.81f);
            Camera.main.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            Action place = null;
            place = () =>
            {
                CocoRoleEntity role = CocoMainController.Instance.GlobalBinder.GetInstance<CocoRoleControl>().CurRole;
                if (role == null)
                    return;
                role.transform.position = new Vector3(0f, 1.092f, 0f);
                role.Body.GetRenderer(CocoRoleRendererID.Head).transform.localScale = Vector3.one * 0.25f;
                EngineLoop.BeforeUpdate -= place;
            };
            EngineLoop.BeforeUpdate += place;
            Component guide = (Component)Serialized(manager, "m_Controller");
            Wire(guide, "m_FarPos", Enumerable.Range(0, 4).Select(i => guide.transform.Find("FarPos" + i)).ToArray());
        }

        /// <summary>A nail item button: the whole button leaves the list when dragged.</summary>
        static void NailButton<T>(GameObject p) where T : NailItemButton
        {
            Wire(p.AddComponent<T>(), "m_DragTrans", p.transform);
        }

        /// <summary>Where the role's nail_0N bone is (role space; see CocoRoleEntity.Create).</summary>
        static Vector3 NailAt(int finger)
        {
            return new Vector3(0.06f + 0.03f * (finger - 3), 1.5f, 0.63f);
        }

        /// <summary>A nail model (or its open-hand collider model): its mesh, 2 cm wide, sits on its finger's nail.</summary>
        static void NailModel(GameObject p, int finger)
        {
            p.IsPlaceholder = false;
            Transform mesh = new GameObject("mesh").transform;
            mesh.SetParent(p.transform, false);
            mesh.localPosition = NailAt(finger);
            mesh.localScale = Vector3.one * 0.02f;
            mesh.gameObject.AddComponent<SkinnedMeshRenderer>();
        }

        /// <summary>
        /// The nail camera's poses: the hand 30 cm ahead (near, work), the wrist (far), each finger
        /// close up, with the near clip plane (1 cm) before the nails at each; the item list at the
        /// lower right of the near view.
        /// </summary>
        static void NailSalon(Transform ui)
        {
            NailUIControl control = ui.parent.GetComponent<NailUIControl>();
            Camera.main.nearClipPlane = 0.01f;
            Vector3 near = new Vector3(0.06f, 1.5f, 0.33f);
            ((Transform)Serialized(control, "m_CameraNear")).position = near;
            ((Transform)Serialized(control, "m_CameraWork")).position = near;
            ((Transform)Serialized(control, "m_CameraFar")).position = new Vector3(0.06f, 1.47f, 0.13f);
            ((Component)Serialized(control, "m_ItemScroll")).transform.position = new Vector3(0.26f, 1.38f, 0.63f);
            Wire(control, "m_FingerNearTrans", Enumerable.Range(1, 5).Select(f =>
            {
                Transform t = new GameObject("FingerNear" + f).transform;
                t.SetParent(ui.parent, false);
                t.position = NailAt(f) + new Vector3(0f, 0f, -0.12f);
                return t;
            }).ToArray());
        }

        /// <summary>
        /// The spa, placed for the main camera at (0,1,-10): the face 1 unit before it ("Face", a 1x1
        /// quad filling the screen's middle; its disabled collider only marks it for scripts), the UI
        /// canvas 100 before the UI camera (1 unit a pixel) with the category tabs' strip on the left
        /// and the tool tray below (sliding 200 up), the rinse nozzle whose shown place is on screen
        /// and hidden place off it, the effects camera; the manager last, so the parts start first.
        /// </summary>
        static void Spa(Transform ui)
        {
            Transform root = ui.parent;
            Transform canvas = NewPart(ui, "Canvas", new Vector3(0f, 0f, 100f), 0.1504f);
            SpaPlantControl plant = NewPart(canvas, "Plant", new Vector3(300f, -500f, 0f), 1f, false).gameObject.AddComponent<SpaPlantControl>();
            Wire(plant, "m_ShowOffset", new Vector3(0f, 200f, 0f));
            GameSpaNozzleItemView nozzle = NewPart(NewPart(root, "NozzleRoot", new Vector3(0.311f, -7.363f, -10.776f), 8f), "Nozzle", Vector3.zero, 0.025f).gameObject.AddComponent<GameSpaNozzleItemView>();
            nozzle.transform.localPosition = nozzle.showPos;
            Wire(plant, "nozzle", nozzle);
            plant.gameObject.SetActive(true);
            Camera effects = NewPart(root, "EffectCamera", new Vector3(0f, 1f, -10f), 1f).gameObject.AddComponent<Camera>();
            effects.gameObject.AddComponent<SpaParticleControl>();
            SpaCategoryControl tabs = NewPart(root, "CategoryControl", Vector3.zero, 1f).gameObject.AddComponent<SpaCategoryControl>();
            Wire(tabs, "m_PlantControl", plant);
            Wire(tabs, "m_NozzleView", nozzle);
            Wire(tabs, "m_SelectedButton", null);
            Wire(tabs, "UICamera", ui.GetComponent<Camera>());
            BoxCollider strip = NewPart(canvas, "CategoryStrip", new Vector3(-482f, 0f, 0f), 1f).gameObject.AddComponent<BoxCollider>();
            strip.size = new Vector3(60f, 768f, 1f);
            Wire(tabs, "m_UICollider", strip);
            SpaSceneManager manager = root.gameObject.AddComponent<SpaSceneManager>();
            Component face = (Component)Serialized(manager, "characterController");
            face.name = "Face";
            face.transform.position = new Vector3(0f, 1f, -9f);
            face.gameObject.AddComponent<BoxCollider>().enabled = false;
            foreach (KeyValuePair<string, int> guide in new Dictionary<string, int> { { "m_PimpleGuide", 7 }, { "m_PouchGuide", 2 } })
            {
                Component view = (Component)Serialized(face, guide.Key);
                Wire(view, "m_Icons", Enumerable.Range(0, guide.Value).Select(i => view.transform.Find("Icon" + i).gameObject).ToList());
                view.gameObject.SetActive(false);
            }
            Action naming = null;
            naming = () =>
            {
                SpaCategoryButton[] buttons = UnityEngine.Object.FindObjectsOfType<SpaCategoryButton>();
                foreach (SpaCategoryButton button in buttons)
                    button.name = "Tab_" + button.Category;
                if (buttons.Length > 0)
                    EngineLoop.BeforeUpdate -= naming;
            };
            EngineLoop.BeforeUpdate += naming;
        }

        /// <summary>
        /// The hair salon, for the main camera at (0,1,-10): the wash area ("HairArea") a unit quad at
        /// the origin, over the role's hair (see CocoRoleEntity.Create); on the UI canvas (as the
        /// spa's) the shampoo and the shower on the right, the styling panel off screen on the left
        /// with its tabs (Tab_HairDress first, Tab_HairColor, Tab_HairColorAuto), and the rotate
        /// area below the hair, its collider sized by the tabs.
        /// </summary>
        static void HairSalon(Transform ui)
        {
            Transform root = ui.parent;
            Transform canvas = NewPart(ui, "Canvas", new Vector3(0f, 0f, 100f), 0.1504f);
            HairsalonWaterControl water = NewPart(root, "Water", Vector3.zero, 1f).gameObject.AddComponent<HairsalonWaterControl>();
            ((Component)Serialized(water, "m_HairArea")).name = "HairArea";
            HairPaintColorControl paint = NewPart(root, "PaintColor", Vector3.zero, 1f).gameObject.AddComponent<HairPaintColorControl>();
            foreach (string tool in new[] { "Shampoo", "Shower" })
            {
                Transform t = NewPart(canvas, tool, new Vector3(400f, tool == "Shampoo" ? 100f : -100f, 0f), 1f);
                Component view = tool == "Shampoo" ? t.gameObject.AddComponent<HairSalonShampooView>() : (Component)t.gameObject.AddComponent<HairSalonShowerView>();
                Wire(view, "m_WaterControl", water);
            }
            HairSalonRotateControl rotate = NewPart(canvas, "RotateArea", new Vector3(0f, -300f, 0f), 1f).gameObject.AddComponent<HairSalonRotateControl>();
            HairSalonUIControl panel = NewPart(canvas, "StylePanel", new Vector3(-700f, 0f, 0f), 1f).gameObject.AddComponent<HairSalonUIControl>();
            foreach (HairsalonCategory category in new[] { HairsalonCategory.HairDress, HairsalonCategory.HairColor, HairsalonCategory.HairColorAuto })
                NewPart(panel.transform, "Tab_" + category, Vector3.zero, 1f).gameObject.AddComponent<HairSalonCategoryButton>().category = category;
            HairSalonRoleControl role = root.GetComponent<HairSalonRoleControl>();
            foreach (Component c in new Component[] { panel, rotate })
            {
                Wire(c, "m_RoleControl", role);
                Wire(c, c == panel ? "m_PaintColorControl" : "m_PaintControl", paint);
            }
            Wire(paint, "m_RoleControl", role);
            Wire(panel, "m_RotateControl", rotate);
            Wire(rotate, "m_UIControl", panel);
        }

        /// <summary>
        /// The contest root's parts, then its manager (start step DesignStage) so the parts start
        /// first: the stage design (its next button in a panel of its own); the move list with five
        /// slots ("Slot1".."Slot5", the last locked) and its play buttons ("ToDance", "ShowCurSkill"),
        /// on a canvas (a pixel a unit) before a camera placed as the main controller's UI camera, which the slots' drop test projects through; the play-dance UI with five
        /// progress icons; the effect panel with its four tabs ("dance_BodyEffect", ...) and their
        /// items ("effect_BodyEffect_1", ...); the prize panel on the UI (an orthographic camera,
        /// a pixel a unit) with its plate and the medal ("Medal") to drag to its centre point; the judge's talk ("Talk"); the
        /// stage's four points around its centre; the two podium name labels.
        /// </summary>
        static void Contest(Transform ui)
        {
            Transform root = ui.parent;
            ContestDesignStageControl design = NewPart(root, "DesignStage", Vector3.zero, 1f).gameObject.AddComponent<ContestDesignStageControl>();
            ((GameObject)Serialized(design, "nextStepButton")).transform.SetParent(NewPart(design.transform, "NextStepPanel", Vector3.zero, 1f), false);
            Transform movesCamera = NewPart(root, "MovesCamera", Vector3.zero, 1f);
            movesCamera.gameObject.AddComponent<Camera>();
            GameDanceSelectDanceUIControl moves = NewPart(movesCamera, "SelectMoves", new Vector3(0f, 0f, 100f), 0.1504f).gameObject.AddComponent<GameDanceSelectDanceUIControl>();
            Wire(moves, "m_SelectSkillItems", Enumerable.Range(1, 5).Select(i =>
            {
                GameDanceSelectSkillItemButton slot = NewPart(moves.transform, "Slot" + i, new Vector3(i * 120f - 360f, -300f, 0f), 1f).gameObject.AddComponent<GameDanceSelectSkillItemButton>();
                Wire(slot, "m_IsLock", i == 5);
                Wire(slot, "m_SkillListItemBtn", null);
                return slot;
            }).ToArray());
            Wire(moves, "m_PlayButtons", new[] { "ToDance", "ShowCurSkill" }.Select(n => NewPart(moves.transform, n, Vector3.zero, 1f).gameObject.AddComponent<GameDanceShowSkillButton>()).ToArray());
            ContestPlayDanceUIControl play = NewPart(root, "PlayDanceUI", Vector3.zero, 1f).gameObject.AddComponent<ContestPlayDanceUIControl>();
            Transform progress = ((GameObject)Serialized(play, "DanceProgress")).transform;
            for (int i = 0; i < 5; i++)
                NewPart(progress, "Icon" + i, Vector3.zero, 1f).gameObject.AddComponent<Image>();
            ContestEffectControl effects = NewPart(root, "EffectControl", Vector3.zero, 1f).gameObject.AddComponent<ContestEffectControl>();
            Wire(play, "effectControl", effects);
            foreach (ContestCategory category in new[] { ContestCategory.BodyEffect, ContestCategory.SceneEffect, ContestCategory.SceneLight, ContestCategory.Interactive })
            {
                Game.ContestCategoryButton tab = NewPart(((GameObject)Serialized(effects, "m_CategoryRoot")).transform, category.GetName(), Vector3.zero, 1f).gameObject.AddComponent<Game.ContestCategoryButton>();
                Wire(tab, "m_Category", category);
                Transform layer = ((GameObject)Serialized(effects, "m_" + category)).transform;
                for (int i = 1; i <= category.GetCount(); i++)
                {
                    ContestEffectButton item = NewPart(layer, "effect_" + category + "_" + i, Vector3.zero, 1f).gameObject.AddComponent<ContestEffectButton>();
                    item.m_Category = category;
                    item.m_Index = i;
                }
            }
            ui.GetComponent<Camera>().orthographic = true;
            ui.GetComponent<Camera>().orthographicSize = 384f;
            PrizePanelControl prize = NewPart(ui, "PrizePanel", new Vector3(0f, 0f, 100f), 1f).gameObject.AddComponent<PrizePanelControl>();
            ((GameObject)Serialized(prize, "medalPanel")).transform.Find("Plate");
            Component medal = (Component)Serialized(prize, "medalDrag");
            medal.name = "Medal";
            medal.gameObject.AddComponent<Image>();
            ((Component)Serialized(prize, "medalImage")).transform.SetParent(medal.transform, false);
            Wire(medal, "targetPoint", ((GameObject)Serialized(prize, "centerPoint")).transform);
            ContestSceneManager manager = root.gameObject.AddComponent<ContestSceneManager>();
            Wire(manager, "startStep", ContestStep.DesignStage);
            ((Component)Serialized(manager, "talkControl")).name = "Talk";
            Component pose = (Component)Serialized(manager, "poseControl");
            Wire(pose, "PointTransform", Enumerable.Range(0, 4).Select(i => NewPart(pose.transform, "Point" + i, Quaternion.Euler(0f, -90f * i, 0f) * new Vector3(0f, 0f, 2f), 1f)).ToList());
            Wire(manager, "gameFollowName", Enumerable.Range(0, 2).Select(i => NewPart(root, "Name" + i, Vector3.zero, 1f).gameObject.AddComponent<GameFollowName>()).ToArray());
        }

        static Transform NewPart(Transform parent, string name, Vector3 position, float scale, bool active = true)
        {
            GameObject go = new GameObject(name) { IsPlaceholder = true };
            go.SetActive(active);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            go.transform.localScale = Vector3.one * scale;
            return go.transform;
        }

        /// <summary>A tool of a spa_plant tray: its step, and its icon following the finger.</summary>
        static T SpaTool<T>(GameObject p, string name, SpaCategory category) where T : SpaDragButton
        {
            T tool = p.transform.Find(name).gameObject.AddComponent<T>();
            Wire(tool, "m_category", category);
            return tool;
        }

        /// <summary>The mask tray: the mask brush (the cleanser with the mask step), two cucumbers.</summary>
        static void SpaMask(GameObject p)
        {
            SpaMaskControl control = p.AddComponent<SpaMaskControl>();
            SpaTool<SpaCleanserButton>(p, "MaskBrush", SpaCategory.Mask);
            for (int i = 0; i < 2; i++)
                p.transform.Find("Cucumber" + i).gameObject.AddComponent<SpaPasteButton>();
            SpaTray(control);
        }

        /// <summary>The tray a control brings in to take things off, with two icon slots.</summary>
        static void SpaTray(Component control)
        {
            Component tray = (Component)Serialized(control, "m_TrayPrefab");
            Wire(tray, "m_IconPosTranses", new[] { tray.transform.Find("Slot0"), tray.transform.Find("Slot1") });
            Wire(tray, "m_StartPos", new Vector3(0f, -600f, 0f));
            Wire(tray, "m_EndPos", new Vector3(0f, -600f, 0f));
            Wire(tray, "m_TartetPos", new Vector3(0f, -300f, 0f));
        }

        static object Serialized(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Sets a serialized field; a blank part it held goes.</summary>
        static void Wire(object target, string field, object value)
        {
            Component old = Serialized(target, field) as Component;
            if (old != null)
                UnityEngine.Object.Destroy(old.gameObject);
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>The reward popup with its three skill slots (style, fitness, dance) and the star bar.</summary>
        static void FinishedStar(GameObject p)
        {
            GameFinishedStarView view = p.AddComponent<GameFinishedStarView>();
            view.profileIcons = Parts(p, "ProfileIcon", 3);
            view.profileFillUIs = Parts(p, "ProfileFill", 3);
            view.flyIconUIs = Parts(p, "FlyIcon", 3);
            view.levelTexts = Parts(p, "LevelText", 3).Select(g => g.GetComponent<Text>()).ToArray();
            view.profileParticles = Parts(p, "ProfileParticle", 2).Select(g => g.GetComponent<ParticleSystem>()).ToArray();
            view.progressBarUI.AddComponent<ProgressBarControl>();
        }

        /// <summary>The video player: its flags panel sits in a "Flags" group (the contest hides the group); the flag has a renderer.</summary>
        static void RecordVideo(GameObject p)
        {
            GameRecordManage manage = p.AddComponent<GameRecordManage>();
            Wire(manage, "m_FlagsPanel", p.transform.Find("Flags").Find("FlagsPanel").gameObject);
            Wire(manage, "m_Flag", p.transform.Find("Flag").gameObject);
            manage.transform.Find("Flag").gameObject.AddComponent<MeshRenderer>();
        }

        /// <summary>The floor routine's stage points: four corners of a 3 m square ("Point0..3", in turn round it) and its centre.</summary>
        static void FloorPoints(GameObject p)
        {
            Game.DancePosControl points = p.AddComponent<Game.DancePosControl>();
            Wire(points, "PointTransform", Enumerable.Range(0, 4).Select(i =>
            {
                Transform t = p.transform.Find("Point" + i);
                t.localPosition = new Vector3(i == 1 || i == 2 ? 1.5f : -1.5f, 0f, i < 2 ? 1.5f : -1.5f);
                return t;
            }).ToList());
            Wire(points, "CenterPoint", p.transform.Find("Center"));
        }

        /// <summary>The vote popup ("recordVideo"): the vote buttons, the three stars they light, the replay button.</summary>
        static void VotePop(GameObject p)
        {
            GameDanceVideoPopup popup = p.AddComponent<GameDanceVideoPopup>();
            popup.popupKey = "recordVideo";
            Wire(popup, "m_Vote", Parts(p, "Star", 3));
            foreach (string name in new[] { "DanceVote01", "DanceVote02", "DanceVote03", "VideoRePlay" })
                p.transform.Find(name).gameObject.AddComponent<CocoUINormalButton>();
            Wire(popup, "m_ReplayBtn", p.transform.Find("VideoRePlay").gameObject);
        }

        static GameObject[] Parts(GameObject p, string name, int count)
        {
            return Enumerable.Range(0, count).Select(i => p.transform.Find(name + i).gameObject).ToArray();
        }

        /// <summary>A popup script reporting key when it closes, with a close button ("Close", Popup_Close).</summary>
        static void Popup<T>(GameObject p, string key) where T : CocoGenericPopupBase
        {
            p.AddComponent<T>().popupKey = key;
            Button(p, "Close", CocoUIButtonID.Popup_Close);
        }

        static void Button(GameObject p, string name, CocoUIButtonID id)
        {
            p.transform.Find(name).gameObject.AddComponent<CocoUINormalButton>().ButtonID = id;
        }

        /// <summary>A blank button of that name in the top open popup, else in the current scene's UI, as a scene's button would be.</summary>
        public static GameObject BlankButton(string name)
        {
            Transform dialogs = CocoMainController.Instance.transform.Find("DialogCanvas");
            Transform ui = dialogs.Cast<Transform>().LastOrDefault(t => t.gameObject.activeInHierarchy && t.GetComponent<TabTale.AppModalView>() != null)
                ?? UIOf(SceneManager.GetActiveScene().name);
            if (ui == null)
                return null;
            GameObject button = new GameObject(name);
            button.transform.SetParent(ui, false);
            button.AddComponent<Image>();
            button.AddComponent<CocoUINormalButton>();
            return button;
        }

        public static Type[] ScriptsFor(string scene)
        {
            Type[] types;
            return Scenes.TryGetValue(scene, out types) ? types : null;
        }
    }
}

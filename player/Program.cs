/*
 * Drives the game from a line script: Main boots the main controller, enters the scene named by
 * the first argument, then hands each non-blank, non-'#' line of the script file (or standard
 * input) to Run. Run splits the line and dispatches to waits, scene changes, dumps and the input
 * simulators. The simulators find objects by name through a depth-first walk of EngineLoop.Roots
 * and turn them into screen points through their camera. They then set the host's mouse or touch
 * state and call pointer handlers directly, advancing EngineLoop a frame between steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Game;
using ZenmeNia;

namespace Player
{
    /// <summary>
    /// The start: does the engine's part. Boots the game's main controller, enters the scene named
    /// on the command line, runs the script lines (a file, or standard input), then quits.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Frames a drag, swipe or pinch spreads its motion over; each frame moves a further
        /// 1/StepFrames of the way, so the pointer reaches the end on step 10.
        /// </summary>
        const int StepFrames = 10;

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: player <SceneName> [script]");
                return 2;
            }
            // Boot runs before the first scene so the scene-script callback and SceneTable's
            // sceneLoaded hook are in place when it loads.
            Boot();
            EnterScene(args[0]);
            TextReader script = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
            string line;
            while ((line = script.ReadLine()) != null)
            {
                line = line.Trim();
                // Every line that runs is echoed with "> " first, so each command's output follows
                // it.
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                Run(line);
            }
            return 0;
        }

        /// <summary>Makes the main controller (kept across scenes) and hands the host's table to the engine.</summary>
        public static void Boot()
        {
            // EngineLoop asks this which game scripts a scene's root holds; it logs the scene and
            // answers from SceneTable, null for a scene not in the table.
            EngineLoop.SceneScripts = scene =>
            {
                Console.WriteLine("[scene] " + scene);
                return SceneTable.ScriptsFor(scene);
            };
            SceneTable.LoadPrefabs();
            GameObject main = new GameObject("MainController");
            // The controller survives scene loads, so one instance serves every scene the script
            // enters.
            UnityEngine.Object.DontDestroyOnLoad(main);
            main.AddComponent<CocoMainController>();
            EngineLoop.Frame();
        }

        public static void EnterScene(string name)
        {
            CocoSceneID id;
            // A name that parses as a CocoSceneID goes through the game's controller; any other
            // name is loaded directly by SceneManager.
            if (Enum.TryParse(name, out id))
                CocoMainController.EnterScene(id);
            else
                SceneManager.LoadScene(name);
            EngineLoop.Frame();
        }

        public static void Run(string line)
        {
            // Empty entries are dropped, so repeated spaces don't shift words; arg is the second
            // word and rest everything after the first space, so "tap Play Button" gives arg
            // "Play" and rest "Play Button". Both are null on a one-word line.
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1] : null;
            string rest = parts.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : null;
            switch (parts[0])
            {
                case "wait": EngineLoop.RunSeconds(float.Parse(arg)); break;
                case "tap": Tap(rest); break;
                // The third word is not read, so "drag Brush onto Face 0.2,0.8 1.5" drags Brush to
                // uv (0.2,0.8) on Face and holds 1.5 s; uv defaults to the centre and hold to
                // zero.
                case "drag": Drag(arg, parts[3], parts.Length > 4 ? ParsePoint(parts[4]) : new Vector2(0.5f, 0.5f), parts.Length > 5 ? float.Parse(parts[5]) : 0f); break;
                // Both points are screen coordinates written "x,y".
                case "swipe": Swipe(ParsePoint(parts[1]), ParsePoint(parts[2])); break;
                case "pinch": Pinch(float.Parse(arg)); break;
                case "key":
                    // The word must name a KeyCode member exactly, or Enum.Parse throws.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                    EngineLoop.Frame();
                    break;
                case "scene": EnterScene(arg); break;
                case "dump": Dump(rest); break;
                case "prefs":
                    foreach (KeyValuePair<string, string> pair in PlayerPrefs.All)
                        Console.WriteLine(pair.Key + " = " + pair.Value);
                    break;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
        }

        /// <summary>
        /// "120,340" gives (120, 340); anything after a second comma is ignored.
        /// </summary>
        static Vector2 ParsePoint(string text)
        {
            string[] xy = text.Split(',');
            return new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
        }

        /// <summary>The object a script line names, if it is active.</summary>
        public static GameObject Find(string name)
        {
            // A hidden match counts as absent here, so Drag and Dump report it as not found.
            GameObject named = Named(name);
            return named != null && named.activeInHierarchy ? named : null;
        }

        /// <summary>The first active object of that name, else the first hidden one; "name#n" the n-th of that name in hierarchy order.</summary>
        static GameObject Named(string name)
        {
            // For "Button#2" the base is "Button" and the second match in hierarchy order is
            // returned, or null with fewer than two; "#0" asks for index -1, which also gives
            // null.
            string baseName = BaseName(name);
            List<GameObject> all = All(baseName);
            if (baseName != name)
                return all.ElementAtOrDefault(int.Parse(name.Substring(baseName.Length + 1)) - 1);
            // An active match wins over an earlier hidden one, so a visible copy is found even
            // when an inactive one comes first.
            return all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
        }

        /// <summary>The name without its "#n".</summary>
        static string BaseName(string name)
        {
            int hash = name.LastIndexOf('#');
            // Only the last '#' splits, so "a#b#3" has base "a#b"; hash > 0 keeps a name that
            // starts with '#' whole.
            return hash > 0 ? name.Substring(0, hash) : name;
        }

        /// <summary>Every object of that name, active or not, in hierarchy order.</summary>
        static List<GameObject> All(string name)
        {
            List<GameObject> found = new List<GameObject>();
            // Roots in order, each tree parent before children: this order defines the "#n"
            // numbering.
            foreach (GameObject root in EngineLoop.Roots)
                FindIn(root.transform, name, found);
            return found;
        }

        static void FindIn(Transform parent, string name, List<GameObject> found)
        {
            if (parent.name == name)
                found.Add(parent.gameObject);
            for (int i = 0; i < parent.childCount; i++)
                FindIn(parent.GetChild(i), name, found);
        }

        static Vector2 ScreenPoint(GameObject target, Vector2 uv)
        {
            // With a collider, uv picks a point on the local unit square: (0.5,0.5) is the local
            // origin, (0,0) local (-0.5,-0.5), scaled by the transform. Without one, the object's
            // position is used and uv is ignored.
            Vector3 world = target.GetComponent<Collider>() != null
                ? target.transform.TransformPoint(new Vector3(uv.x - 0.5f, uv.y - 0.5f, 0f))
                : target.transform.position;
            // A camera on the object or a parent (as under a UI camera) projects the point, else
            // the main camera; with neither, the screen centre is used.
            Camera camera = target.GetComponentInParent<Camera>() ?? Camera.main;
            return camera != null ? (Vector2)camera.WorldToScreenPoint(world) : new Vector2(Screen.width / 2f, Screen.height / 2f);
        }

        /// <summary>Sends one pointer event to the nearest handler on the object or up its parents.</summary>
        static void Send<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> call) where T : class
        {
            // Stops at the first object up the chain with a component implementing T, so each
            // event reaches at most one handler, the nearest.
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T handler = t.GetComponents<Component>().OfType<T>().FirstOrDefault();
                if (handler != null)
                {
                    call(handler, data);
                    return;
                }
            }
        }

        static PointerEventData Pointer(GameObject target, Vector2 position)
        {
            // Poses the event as if a raycast had hit the target at that position, pressed there,
            // with both press and current raycast naming it.
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = position;
            data.pressPosition = position;
            data.pointerPress = target;
            data.pressEventCamera = Camera.main;
            data.pointerPressRaycast = new RaycastResult { gameObject = target, screenPosition = position };
            data.pointerCurrentRaycast = data.pointerPressRaycast;
            return data;
        }

        public static void Tap(string name)
        {
            GameObject target = Named(name);
            // Named, not Find, lets a hidden object be reported apart from an absent one; with no
            // match and a plain name (no "#n"), a blank button is made and tapped instead.
            if (target != null && !target.activeInHierarchy)
            {
                Console.WriteLine(name + " is hidden");
                return;
            }
            target = target ?? (BaseName(name) == name ? SceneTable.BlankButton(name) : null);
            if (target == null)
            {
                Console.WriteLine("no object named " + name);
                return;
            }
            Vector2 position = ScreenPoint(target, new Vector2(0.5f, 0.5f));
            PointerEventData data = Pointer(target, position);
            // Down, one held frame, then up, pointer-up and click in that order; the last frame
            // lets the click's effects run.
            Input.SetMouse(position, true);
            Send<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
            EventSystem.current.PointerDown(data.pointerId, target);
            EngineLoop.Frame();
            Input.SetMouse(position, false);
            Send<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
            EventSystem.current.PointerUp(data.pointerId);
            Send<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick(d));
            EngineLoop.Frame();
        }

        /// <summary>Drags name onto targetName (at uv of its collider) and holds it there hold seconds before letting go.</summary>
        public static void Drag(string name, string targetName, Vector2 uv, float hold = 0f)
        {
            // Both ends must be active; the item is taken at its centre.
            GameObject item = Find(name);
            GameObject target = Find(targetName);
            if (item == null || target == null)
            {
                Console.WriteLine("no object named " + (item == null ? name : targetName));
                return;
            }
            Vector2 from = ScreenPoint(item, new Vector2(0.5f, 0.5f));
            Vector2 to = ScreenPoint(target, uv);
            PointerEventData data = Pointer(item, from);
            data.pointerDrag = item;
            Input.SetMouse(from, true);
            Send<IPointerDownHandler>(item, data, (h, d) => h.OnPointerDown(d));
            EventSystem.current.PointerDown(data.pointerId, item);
            EngineLoop.Frame();
            data.dragging = true;
            Send<IBeginDragHandler>(item, data, (h, d) => h.OnBeginDrag(d));
            // From (100,100) to (300,100), step 1 lands at (120,100) with delta (20,0); the
            // current raycast names the target at every step, so handlers see it under the
            // pointer.
            for (int i = 1; i <= StepFrames; i++)
            {
                Vector2 position = Vector2.Lerp(from, to, i / (float)StepFrames);
                data.delta = position - data.position;
                data.position = position;
                data.pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = position };
                Input.SetMouse(position, true);
                Send<IDragHandler>(item, data, (h, d) => h.OnDrag(d));
                EngineLoop.Frame();
            }
            // The pointer rests on the drop point for hold seconds before end-drag and pointer-up.
            EngineLoop.RunSeconds(hold);
            data.dragging = false;
            Input.SetMouse(to, false);
            Send<IEndDragHandler>(item, data, (h, d) => h.OnEndDrag(d));
            Send<IPointerUpHandler>(item, data, (h, d) => h.OnPointerUp(d));
            EventSystem.current.PointerUp(data.pointerId);
            EngineLoop.Frame();
        }

        /// <summary>
        /// Only moves the host mouse, over 12 frames: pressed at from, ten moves, released at to;
        /// no pointer events are sent here.
        /// </summary>
        public static void Swipe(Vector2 from, Vector2 to)
        {
            Input.SetMouse(from, true);
            EngineLoop.Frame();
            for (int i = 1; i <= StepFrames; i++)
            {
                Input.SetMouse(Vector2.Lerp(from, to, i / (float)StepFrames), true);
                EngineLoop.Frame();
            }
            Input.SetMouse(to, false);
            EngineLoop.Frame();
        }

        public static void Pinch(float amount)
        {
            // The fingers start 100 apart about the screen centre and end 100 + amount apart:
            // amount 200 moves each from 50 to 150 off centre, a negative amount pinches in. Frame
            // 0 is Began, 1 to 10 Moved, and frame 11 Ended at the final spacing.
            Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
            float start = 100f;
            for (int i = 0; i <= StepFrames + 1; i++)
            {
                float half = (start + amount * Mathf.Min(i, StepFrames) / StepFrames) / 2f;
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > StepFrames ? TouchPhase.Ended : TouchPhase.Moved;
                Input.SetTouches(new[]
                {
                    new Touch { fingerId = 0, position = center - new Vector2(half, 0f), phase = phase },
                    new Touch { fingerId = 1, position = center + new Vector2(half, 0f), phase = phase },
                });
                EngineLoop.Frame();
            }
            // Clearing the touches after the Ended frame leaves none for later commands.
            Input.SetTouches(new Touch[0]);
        }

        public static void Dump(string name)
        {
            StringBuilder text = new StringBuilder();
            // A name prints only that active object's subtree; no name prints every root tree.
            if (name != null)
            {
                GameObject target = Find(name);
                if (target == null)
                    Console.WriteLine("no object named " + name);
                else
                    DumpNode(target.transform, 0, text);
            }
            else
            {
                foreach (GameObject root in EngineLoop.Roots)
                    DumpNode(root.transform, 0, text);
            }
            Console.Write(text);
        }

        static void DumpNode(Transform node, int depth, StringBuilder text)
        {
            // Two spaces per depth level. "(inactive)" checks activeSelf, so a child of an
            // inactive parent has no mark; Transforms are left out of the component list.
            text.Append(' ', depth * 2).Append(node.name);
            if (!node.gameObject.activeSelf)
                text.Append(" (inactive)");
            string[] components = node.GetComponents<Component>().Where(c => !(c is Transform)).Select(Describe).ToArray();
            if (components.Length > 0)
                text.Append(" [").Append(string.Join(", ", components)).Append(']');
            text.AppendLine();
            for (int i = 0; i < node.childCount; i++)
                DumpNode(node.GetChild(i), depth + 1, text);
        }

        /// <summary>A component's type, with the state a reader checks a job by.</summary>
        static string Describe(Component component)
        {
            // The first kind that matches gives the detail: a scene module's bound types, a
            // renderer's textures and colour, an image's sprite, a label's text, a camera's
            // position; other components give only the type name.
            string name = component.GetType().Name;
            CocoSceneModuleBase module = component as CocoSceneModuleBase;
            if (module != null)
                return name + " bound: " + string.Join(" ", module.injectionBinder.BoundTypes.Select(t => t.Name));
            Renderer renderer = component as Renderer;
            if (renderer != null && renderer.sharedMaterial != null)
            {
                Material material = renderer.sharedMaterial;
                foreach (string property in material.GetTexturePropertyNames())
                {
                    Texture texture = material.GetTexture(property);
                    if (texture != null)
                        name += " " + property + "=" + (string.IsNullOrEmpty(texture.name) ? "painted " + texture.width + "x" + texture.height : texture.name);
                }
                if (material.HasProperty("_Color"))
                    name += " _Color=" + material.color;
                return name;
            }
            UnityEngine.UI.Image image = component as UnityEngine.UI.Image;
            if (image != null && image.sprite != null)
                return name + " sprite=" + (string.IsNullOrEmpty(image.sprite.name) ? "made " + image.sprite.texture.width + "x" + image.sprite.texture.height : image.sprite.name);
            UnityEngine.UI.Text label = component as UnityEngine.UI.Text;
            if (label != null && !string.IsNullOrEmpty(label.text))
                return name + " \"" + label.text + "\"";
            if (component is Camera)
                return name + " at " + component.transform.position;
            return name;
        }
    }
}

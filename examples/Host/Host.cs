using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameHost
{
    // The Unity player's part: builds what each scene holds, runs the frames and delivers a player's taps and drags.
    public static class Host
    {
        /// <summary>
        /// Game time of one frame: every frame advances a thirtieth of a second, so Wait(1) runs 30
        /// frames.
        /// </summary>
        public const float Step = 1f / 30f;
        static bool _listening;

        // Starts the game as an Android build does: the privacy pre-scene, which goes on to "index".
        public static void Start()
        {
            // The handler is added only once, so calling Start again reloads Privacy without
            // building each scene twice.
            if (!_listening)
            {
                SceneManager.sceneLoaded += OnSceneLoaded;
                _listening = true;
            }
            SceneManager.LoadScene("Privacy");
            // One frame right after the load request lets the load take place before Start
            // returns.
            PlayerLoop.RunFrame(Step);
        }

        // Scenes are not files here: each holds what the Unity scene holds.
        static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            switch (scene.name)
            {
                case "Privacy":
                    new GameObject("UPASceneHandler").AddComponent<UPASceneHandler>().jumpSceneName = "index";
                    break;
                case "index":
                    new GameObject("StartUp").AddComponent<StartUp>();
                    break;
                case "WorldIndex":
                // These scenes get nothing built here.
                case "PoolTycoon":
                    break;
                default:
                    // a stage scene: the Stage, the pool whose wall of solid pieces holds the boats in, and the camera
                    // rig that follows the player (enabled by the stage)
                    new GameObject("Stage").AddComponent<Stage>();
                    var pool = new GameObject("WaterPool").AddComponent<WaterPool>();
                    pool.radius = 40;
                    pool.wall = new GameObject("wall");
                    pool.wall.transform.SetParent(pool.transform, false);
                    pool.wall.transform.localScale = new Vector3(1, 4, 2);
                    // Not a trigger, so the wall stops the boats instead of only reporting them.
                    pool.wall.AddComponent<Collider>().isTrigger = false;
                    var rig = new GameObject("CameraRig").AddComponent<Camera_PoolIO>();
                    rig.enabled = false;
                    // The MainCamera tag is what Camera.main looks for.
                    var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
                    camera.transform.SetParent(rig.transform, false);
                    rig.interCamera = camera.transform;
                    break;
            }
        }

        public static void Frame() => PlayerLoop.RunFrame(Step);

        // Runs that much game time at once.
        public static void Wait(float seconds)
        {
            // The 1e-4 slack keeps float sums from adding a frame. Thirty steps of 1/30 may total
            // just under 1, and Wait(1) must still stop at 30 frames. Zero or negative seconds run
            // nothing.
            for (float t = 0; t < seconds - 1e-4f; t += Step) PlayerLoop.RunFrame(Step);
        }

        // Active objects whose path ends in the name, the top-most page or panel first;
        // NAME#i is the i-th of them in the tree's order, when several share the name.
        static List<GameObject> FindAll(string name)
        {
            int index = -1;
            var hash = name.LastIndexOf('#');
            // hash > 0 keeps a name that begins with '#' whole, and a suffix that is not a number
            // stays part of the name. "OK#1" asks for the second OK.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
            var all = new List<GameObject>();
            foreach (var root in GameObject.roots.ToArray())
                foreach (var go in root.Walk(false))
                    if (Path(go).EndsWith("/" + name.TrimStart('/'))) all.Add(go);
            // The index counts in tree order, before the reversal below. An index past the end
            // yields no object, which Find reports as none active.
            if (index >= 0) return index < all.Count ? new List<GameObject> { all[index] } : new List<GameObject>();
            // Later objects in a UGUI hierarchy draw above earlier ones, so reversing puts the
            // top-most first.
            all.Reverse();
            return all;
        }

        static string Path(GameObject go)
        {
            var sb = new StringBuilder(go.name);
            for (var t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, t.name + "/");
            // For example "/Canvas/Panel/OK". The leading slash lets FindAll match whole names.
            return "/" + sb;
        }

        // The page or panel that holds an object.
        static UIBase Owner(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                if (t.gameObject.components.Find(c => c is UIBase) is UIBase ui) return ui;
            return null;
        }

        /// <summary>
        /// Returns null on success, with target and its screen point set; otherwise it returns a
        /// message. Matches are tried top-most first, and when all fail the message is about the
        /// last one tried.
        /// </summary>
        static string Find(string name, out GameObject target, out Vector2 point)
        {
            target = null;
            point = Vector2.zero;
            var found = FindAll(name);
            if (found.Count == 0) return "no active " + name;
            string blocked = null;
            foreach (var go in found)
            {
                UIFrame.ScreenPointOf(go, out point);
                var hits = new List<RaycastResult>();
                UIFrame.Raycast(point, hits);
                var cover = Cover(go, hits);
                if (cover != null)
                {
                    blocked = name + " is blocked by " + Path(cover);
                    continue;
                }
                // a finger hits only what has a graphic that takes raycasts there
                if (go.transform is RectTransform && !hits.Exists(h => h.gameObject.transform.IsChildOf(go.transform)))
                {
                    blocked = name + " has nothing to hit";
                    continue;
                }
                target = go;
                return null;
            }
            return blocked;
        }

        // What covers the object among the raycast's hits at its point: a full-screen graphic of another page or panel
        // above it (a modal panel's mask, the input block). Parts of placeholder views all sit at the centre, so only
        // those count.
        static GameObject Cover(GameObject go, List<RaycastResult> hits)
        {
            foreach (var hit in hits)
            {
                var top = hit.gameObject;
                // Hits are read in the order the raycast gives them. The first hit inside, above
                // or on the same page as the object ends the search, so only hits before it can
                // cover it. Two objects with no page count as having the same owner.
                if (Related(top, go) || Owner(top) == Owner(go)) return null;
                if (FullScreen(top)) return top;
            }
            return null;
        }

        static bool FullScreen(GameObject go)
        {
            var rt = go.transform as RectTransform;
            var canvas = rt == null ? null : UIFrame.CanvasOf(rt);
            // Anything that is not a RectTransform under a canvas never covers.
            if (canvas == null) return false;
            var size = (canvas.transform as RectTransform).rect.size;
            var own = rt.rect.size;
            // A one-unit slack absorbs rounding: 1079.5 wide on a 1080-wide canvas still counts as
            // full-screen.
            return own.x >= size.x - 1 && own.y >= size.y - 1;
        }

        static bool Related(GameObject a, GameObject b) => a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform);

        static PointerEventData Pointer(GameObject target, Vector2 point)
        {
            // pointerCurrentRaycast names the target, so handlers that read what is under the
            // pointer see it.
            return new PointerEventData(EventSystem.current)
            {
                position = point,
                pressEventCamera = UIFrame.EventCameraOf(target.transform),
                pointerCurrentRaycast = new RaycastResult { gameObject = target },
            };
        }

        // A tap: pointer down, up and click on the object, as a finger on the screen.
        public static string Tap(string name)
        {
            var error = Find(name, out var target, out var point);
            if (error != null) return error;
            var data = Pointer(target, point);
            // a finger on a widget lands on its button
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            // If neither the target nor a parent takes clicks, the first object under it that
            // takes them itself becomes the target, for down and up too.
            if (click == null)
                foreach (var go in target.Walk(false))
                    if (ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) == go)
                    {
                        click = target = go;
                        break;
                    }
            // Down and up are sent even when nothing takes the click, as a real finger would,
            // before the miss is reported.
            ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerDownHandler>(target), data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerUpHandler>(target), data, ExecuteEvents.pointerUpHandler);
            if (click == null) return "nothing to tap on " + name;
            ExecuteEvents.Execute(click, data, ExecuteEvents.pointerClickHandler);
            return null;
        }

        // A drag from one object, dropped over another.
        public static string Drag(string from, string to)
        {
            var error = Find(from, out var fromGo, out var p0);
            if (error != null) return error;
            // All drag events go to this handler, found from the start object, whatever the finger
            // passes over.
            var dragGo = ExecuteEvents.GetEventHandler<IDragHandler>(fromGo);
            if (dragGo == null) return "nothing to drag on " + from;
            var data = Pointer(fromGo, p0);
            ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerDownHandler>(fromGo), data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IBeginDragHandler>(fromGo), data, ExecuteEvents.beginDragHandler);
            // what to drop on may show only once the drag began (a recycle area)
            var toGo = FindAll(to);
            if (toGo.Count == 0)
            {
                // Ends the drag already begun, so no handler is left mid-drag.
                ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IEndDragHandler>(fromGo), data, ExecuteEvents.endDragHandler);
                ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerUpHandler>(fromGo), data, ExecuteEvents.pointerUpHandler);
                return "no active " + to;
            }
            // Drops on the first match, which is the top-most.
            UIFrame.ScreenPointOf(toGo[0], out var p1);
            const int steps = 5;
            // Five moves at i/5 of the way, the last exactly on the target. From (0,0) to (100,0)
            // the finger visits x = 20, 40, 60, 80, 100.
            for (int i = 1; i <= steps; i++)
            {
                var p = Vector2.Lerp(p0, p1, (float)i / steps);
                // Delta is taken before the position moves, so it is the step since the previous
                // move.
                data.delta = p - data.position;
                data.position = p;
                var hits = new List<RaycastResult>();
                UIFrame.Raycast(p, hits);
                // What is under the finger at each move, or an empty result over nothing, so drop
                // handlers can see what they are over.
                data.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
                ExecuteEvents.Execute(dragGo, data, ExecuteEvents.dragHandler);
                // A frame after each move lets anything reacting to the drag update, such as a
                // drop area that shows during it.
                Frame();
            }
            // End and up go to the start object's handlers, since the pointer went down there.
            ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IEndDragHandler>(fromGo), data, ExecuteEvents.endDragHandler);
            ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerUpHandler>(fromGo), data, ExecuteEvents.pointerUpHandler);
            return null;
        }

        // Typing into an input field: its text is replaced and its edit ends.
        public static string Type(string name, string text)
        {
            var error = Find(name, out var target, out _);
            if (error != null) return error;
            // Searches the object and its children, so the name may point at the field's parent.
            var field = target.GetComponentInChildren<InputField>();
            if (field == null) return "no input field on " + name;
            field.EndEdit(text);
            return null;
        }

        // A finger holding the joystick at (x, y) within its circle; (0, 0) lets it go.
        public static string Stick(float x, float y)
        {
            // Only one joystick is driven: the first found.
            var stick = Object.FindObjectOfType<ETCJoystick>();
            if (stick == null) return "no joystick";
            stick.SetAxis(new Vector2(x, y));
            return null;
        }

        // The screen: the active hierarchy with each Text's text.
        public static string Tree()
        {
            var sb = new StringBuilder();
            foreach (var root in GameObject.roots.ToArray()) Print(root.transform, 0, sb);
            return sb.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            // An inactive object hides its whole subtree, as on screen.
            if (!t.gameObject.activeSelf) return;
            sb.Append(' ', depth * 2).Append(t.name);
            var text = t.gameObject.components.Find(c => c is Text) as Text;
            if (text != null) sb.Append(" \"").Append(text.text).Append('"');
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
        }
    }
}

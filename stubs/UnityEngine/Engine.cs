// Stand-in for the Unity player loop: the scene's root objects, prefabs kept out of the scene,
// the frame (Awake and OnApplicationPause(false), Start, Update, coroutines, tweens, end-of-frame
// destruction with OnDestroy and scene loads) and the input that the player program hands in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int activeScene = -1;
        private static int pendingScene = -1;
        private static bool building;
        internal static int frameCount;
        internal static double time;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Set by Application.Quit; the player ends the run when it sees it.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        public static void LoadFirstScene()
        {
            SceneManager.LoadScene(0);
            LoadPendingScene();
        }

        internal static void RequestScene(int buildIndex)
        {
            pendingScene = buildIndex;
        }

        public static IEnumerable<GameObject> Roots()
        {
            return roots.Where(r => !r.destroyed).ToArray();
        }

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        /// <summary>Takes a built object out of the scene, as a prefab asset: it never wakes, and
        /// Instantiate makes live copies of it.</summary>
        public static T MakePrefab<T>(T go) where T : Object
        {
            GameObject g = go as GameObject ?? (go as Component).gameObject;
            roots.Remove(g);
            prefabs.Add(g);
            return go;
        }

        internal static bool IsPrefab(GameObject go)
        {
            return prefabs.Contains(go);
        }

        // ---- lifecycle ----

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name, as Unity does, when the component has it.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null)
                return;
            Guard(() =>
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            });
        }

        /// <summary>Runs one script call; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }

        /// <summary>Sends a message to every enabled script on active objects.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.isActiveAndEnabled)
                    Send(mb, message, args);
        }

        /// <summary>
        /// Only Awake and OnApplicationPause are sent here, with no OnEnable after Awake. Unity
        /// calls OnEnable right after Awake on each enabled script, and this stub sends no
        /// OnDisable anywhere.
        /// </summary>
        internal static void Awake(Component c)
        {
            if (building || !(c is MonoBehaviour mb) || mb.awoken || mb.destroyed)
                return;
            mb.awoken = true;
            Send(mb, "Awake");
            Send(mb, "OnApplicationPause", false); // as Unity, each script hears the app is not paused as it starts
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (GameObject go in root.Tree())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        Awake(c);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject root in Roots())
                foreach (GameObject go in root.Tree())
                    if (go.activeInHierarchy)
                        list.AddRange(go.components.OfType<MonoBehaviour>());
            return list;
        }

        // ---- the frame ----

        public static void Step(float deltaTime)
        {
            frameCount++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            StartPending();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled)
                    Send(mb, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.frame < frameCount && time >= co.waitUntil - 1e-6)
                    Advance(co);
            coroutines.RemoveAll(co => co.done);
            DG.Tweening.DOTween.Step(deltaTime);
            keysDown.Clear();
            EndOfFrame();
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
        }

        internal static void Advance(Coroutine co)
        {
            co.frame = frameCount;
            co.waitUntil = 0;
            while (co.stack.Count > 0)
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    break;
                IEnumerator top = co.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is WaitForSeconds wait)
                    co.waitUntil = time + wait.seconds;
                else if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                return;
            }
            co.done = true;
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine co in coroutines)
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
                destroyQueue.Add(obj);
        }

        /// <summary>The end of the frame: queued destruction, then a requested scene load. The
        /// player calls it after a command, which acts inside the frame that it ends.</summary>
        public static void EndOfFrame()
        {
            foreach (Object obj in destroyQueue.ToArray())
            {
                GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
                if (go == null)
                    continue;
                // A destroyed script component is removed here without OnDestroy, unlike Unity,
                // which calls OnDestroy on a destroyed MonoBehaviour that had awoken. A queued
                // Transform falls through and destroys its whole object, where Unity refuses to
                // destroy a Transform and logs an error.
                if (obj is Component c && !(c is Transform))
                {
                    go.components.Remove(c);
                    c.destroyed = true;
                    continue;
                }
                go.transform.parent_?.children.Remove(go.transform);
                go.transform.parent_ = null;
                roots.Remove(go);
                MarkDestroyed(go);
            }
            destroyQueue.Clear();
            StopInactiveCoroutines();
            if (pendingScene >= 0)
            {
                LoadPendingScene();
                StartPending();
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in go.Tree().ToArray())
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken)
                        Send(mb, "OnDestroy");
                    c.destroyed = true;
                }
            }
        }

        private static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject root in roots.ToArray())
                MarkDestroyed(root);
            // Prefabs made by MakePrefab are destroyed along with the scene here, unlike Unity
            // prefab assets, which outlive a scene load. Each scene's build action therefore has
            // to make its prefabs again.
            foreach (GameObject prefab in prefabs)
                MarkDestroyed(prefab);
            roots.Clear();
            prefabs.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.KillAll();
            activeScene = index;
            building = true;
            try
            {
                scenes[index]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject root in Roots())
                AwakeTree(root);
        }

        // ---- input handed in by the player ----

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetMousePosition(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
        }

        /// <summary>A tap on a UI object: pointer down, up and click, each reaching the object only
        /// while it is active and its Graphic, if any, is a raycast target.</summary>
        public static bool Tap(GameObject go)
        {
            if (!Hit(go))
                return false;
            foreach (var h in Handlers<IPointerDownHandler>(go))
                Guard(() => h.OnPointerDown(new PointerEventData()));
            if (Hit(go))
                foreach (var h in Handlers<IPointerUpHandler>(go))
                    Guard(() => h.OnPointerUp(new PointerEventData()));
            if (Hit(go))
                foreach (var h in Handlers<IPointerClickHandler>(go))
                    Guard(() => h.OnPointerClick(new PointerEventData()));
            return true;
        }

        private static bool Hit(GameObject go)
        {
            if (!go.activeInHierarchy)
                return false;
            var graphic = go.GetComponent<UI.Graphic>();
            return graphic == null || graphic.raycastTarget;
        }

        /// <summary>
        /// Handlers are taken only from the tapped object itself. Unity's event system instead
        /// passes a pointer event up through the parents to the first object that has a handler for
        /// it.
        /// </summary>
        private static IEnumerable<T> Handlers<T>(GameObject go)
        {
            return go.components.OfType<T>().Where(h => !(h is Behaviour b) || b.enabled).ToArray();
        }

        /// <summary>Sends a mouse message (OnMouseDown, OnMouseDrag, OnMouseUp) to a world object.</summary>
        public static bool Mouse(GameObject go, string message)
        {
            if (!go.activeInHierarchy)
                return false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.isActiveAndEnabled)
                    Send(mb, message);
            return true;
        }
    }
}

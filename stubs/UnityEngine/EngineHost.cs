// Stand-in for the Unity engine's player loop, scene and object bookkeeping (UnityEngine); the host API that player/ drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> s_All = new List<GameObject>();
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static readonly List<(Object obj, float due)> s_Destroy = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> s_Async = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool s_Building = true, s_Loaded;
        static int s_PendingScene = -1;
        static AsyncOperation s_PendingOp;
        static double s_FixedAccum, s_Time;
        internal static int s_EndOfFrameCount;
        internal static Scene s_ActiveScene;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_NextKeys = new HashSet<KeyCode>();
        internal static readonly List<GameObject> s_Taps = new List<GameObject>(), s_NextTaps = new List<GameObject>();
        internal static bool s_AnyKey, s_NextAnyKey;

        public static bool QuitRequested { get; internal set; }

        public static void AddScene(string name, Action build) => s_Scenes.Add((name, build));
        public static GameObject Prefab(string name) => new GameObject(name, GameObject.Owner.Asset);
        public static void RegisterResource(string path, Object asset) => Resources.Register(path, asset);
        public static void Boot(string sceneName) => RequestScene(SceneIndex(sceneName), null);
        public static void Press(KeyCode key) { s_NextAnyKey = true; if (key != KeyCode.None) s_NextKeys.Add(key); }
        public static void Tap(GameObject target) { s_NextAnyKey = true; s_NextTaps.Add(target); }

        internal static int SceneIndex(string name)
        {
            int i = s_Scenes.FindIndex(s => s.name == name);
            if (i < 0) Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            return i;
        }
        internal static void RequestScene(int index, AsyncOperation op)
        {
            if (index < 0 || index >= s_Scenes.Count) return;
            s_PendingScene = index;
            s_PendingOp = op;
        }

        // ---- object bookkeeping ----
        internal static void Register(GameObject go) => s_All.Add(go);
        internal static void SetOwner(GameObject go, GameObject.Owner owner)
        {
            go.m_Owner = owner;
            foreach (var c in go.m_Transform.m_Children) SetOwner(c.m_GameObject, owner);
        }
        internal static void MoveToRootEnd(GameObject go) { s_All.Remove(go); s_All.Add(go); }
        internal static void Keep(GameObject go) { if (go.m_Owner == GameObject.Owner.Scene) SetOwner(go, GameObject.Owner.Kept); }
        static bool Live(GameObject go) => go.m_Owner != GameObject.Owner.Asset && !s_Building;

        public static List<GameObject> ActiveObjects()
        {
            var res = new List<GameObject>();
            foreach (var owner in new[] { GameObject.Owner.Scene, GameObject.Owner.Kept })
                foreach (var go in s_All.ToArray())
                    if (go.m_Owner == owner && go.m_Transform.m_Parent == null && !go.m_Destroyed) Walk(go, res);
            return res;
        }
        static void Walk(GameObject go, List<GameObject> res)
        {
            if (!go.m_ActiveSelf) return;
            res.Add(go);
            foreach (var c in go.m_Transform.m_Children.ToArray()) Walk(c.m_GameObject, res);
        }
        static List<MonoBehaviour> Behaviours() =>
            ActiveObjects().SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList();

        // ---- messages ----
        static MethodInfo Find(Type type, string name, int args)
        {
            if (s_Methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return s_Methods[(type, name, args)] = m;
        }
        internal static bool Call(object c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(c, args);
                if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        internal static void SendMessage(GameObject go, string name)
        {
            bool any = false;
            foreach (var c in go.Live()) any |= Call(c, name);
            if (!any) Debug.LogError($"SendMessage {name} has no receiver!");
        }

        // ---- lifecycle ----
        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) { mb.m_OnEnabled = true; Call(mb, "OnEnable"); }
        }
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnabled) return;
            mb.m_OnEnabled = false;
            Call(mb, "OnDisable");
        }
        // A behaviour leaving play: OnDisable if it was enabled, its coroutines stop, and if destroyed its OnDestroy.
        static void Stop(MonoBehaviour mb, bool destroy)
        {
            Disable(mb); Coroutines.StopAll(mb);
            if (destroy && mb.m_Awoken) Call(mb, "OnDestroy");
        }
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && Live(c.m_GameObject)) AwakeAndEnable(mb);
        }
        internal static void Activate(GameObject go)
        {
            if (!Live(go) || !go.activeInHierarchy) return;
            foreach (var mb in go.m_Components.OfType<MonoBehaviour>().ToArray()) AwakeAndEnable(mb);
            foreach (var ch in go.m_Transform.m_Children.ToArray()) if (ch.m_GameObject.m_ActiveSelf) Activate(ch.m_GameObject);
        }
        // Called for an object that is (or was, just before this change) active in the hierarchy.
        internal static void Deactivate(GameObject go)
        {
            if (go.m_Owner == GameObject.Owner.Asset) return;
            foreach (var mb in go.m_Components.OfType<MonoBehaviour>().ToArray()) Stop(mb, false);
            foreach (var ch in go.m_Transform.m_Children.ToArray()) if (ch.m_GameObject.m_ActiveSelf) Deactivate(ch.m_GameObject);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !Live(b.m_GameObject) || !mb.m_Awoken || !b.m_GameObject.activeInHierarchy) return;
            if (b.enabled) AwakeAndEnable(mb); else Disable(mb);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if ((object)obj != null && !obj.m_Destroyed) s_Destroy.Add((obj, Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyTree(go);
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    go.m_Transform.m_Parent = null;
                    break;
                case Transform _: Debug.LogError("Destroying the transform component is not permitted."); break;
                case Component c:
                    if (c is MonoBehaviour mb) Stop(mb, true);
                    c.m_GameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default: obj.m_Destroyed = true; break;
            }
        }
        static void DestroyTree(GameObject go)
        {
            s_All.Remove(go);
            foreach (var mb in go.m_Components.OfType<MonoBehaviour>().ToArray()) Stop(mb, true);
            foreach (var ch in go.m_Transform.m_Children.ToArray()) DestroyTree(ch.m_GameObject);
            foreach (var c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
        }

        // ---- frame loop ----
        public static void Frame()
        {
            Time.frameCount++;
            // Each frame advances game time by exactly 0.02 s times timeScale, whatever the real
            // time, where Unity measures deltaTime from the clock.
            Time.deltaTime = 0.02f * Time.timeScale;
            s_Time += Time.deltaTime;
            Time.time = (float)s_Time;
            s_Keys.Clear(); s_Keys.UnionWith(s_NextKeys); s_NextKeys.Clear();
            s_Taps.Clear(); s_Taps.AddRange(s_NextTaps); s_NextTaps.Clear();
            // Press and Tap count for exactly the next frame, and Input.anyKey and anyKeyDown both
            // read this one flag, whereas Unity's anyKey stays true while a key is held.
            s_AnyKey = s_NextAnyKey; s_NextAnyKey = false;

            foreach (var op in s_Async.ToArray()) op.Tick();
            if (s_PendingScene >= 0) LoadPendingScene();

            foreach (var mb in Behaviours())
                if (!mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) { mb.m_Started = true; Call(mb, "Start"); }

            // At timeScale 1 FixedUpdate runs once per frame. At 0.5 the first frame leaves 0.01
            // in the accumulator and runs none, and the second reaches 0.02 and runs one. At 2
            // each frame runs two.
            for (s_FixedAccum += Time.deltaTime; s_FixedAccum >= Time.fixedDeltaTime - 1e-5f; s_FixedAccum -= Time.fixedDeltaTime)
            {
                Run("FixedUpdate");
                Coroutines.Resume(Coroutine.Wait.Fixed);
            }

            foreach (var t in s_Taps) try { DeliverTap(t); } catch (Exception e) { Debug.LogException(e); }
            Run("Update");
            Coroutines.Resume(Coroutine.Wait.Frame);

            DG.Tweening.DOTween.Tick(Time.deltaTime);
            Animator.Tick(Time.deltaTime);
            Spine.Unity.SkeletonAnimation.Tick(Time.deltaTime);

            s_EndOfFrameCount++;
            Coroutines.Resume(Coroutine.Wait.EndOfFrame);

            foreach (var d in s_Destroy.ToArray())
                if (Time.time >= d.due - 1e-4f) { s_Destroy.Remove(d); DestroyNow(d.obj); }
        }

        static void Run(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) Call(mb, message);
        }

        /// <summary>
        /// A tap goes only to the given object. A Button on it takes the tap, and when the Button
        /// is not interactable the tap is dropped. Otherwise the object's enabled click handlers
        /// get it, unless a Collider2D on it is disabled. Nothing bubbles up to a parent's handler
        /// and no position or raycast is involved, as there would be with Unity's event system.
        /// </summary>
        static void DeliverTap(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return;
            var button = target.GetComponent<Button>();
            if (button != null && button.enabled) { if (button.interactable) button.onClick.Invoke(); return; }
            var col = target.GetComponent<Collider2D>();
            if (col != null && !col.enabled) return;
            foreach (var h in target.GetComponents<IPointerClickHandler>())
                if (target.activeInHierarchy && (!(h is Behaviour b) || b.enabled)) h.OnPointerClick(new PointerEventData());
        }

        static void LoadPendingScene()
        {
            int index = s_PendingScene;
            var op = s_PendingOp;
            s_PendingScene = -1; s_PendingOp = null;
            foreach (var go in s_All.ToArray())
                if (go.m_Owner == GameObject.Owner.Scene && go.m_Transform.m_Parent == null) DestroyNow(go);
            s_Destroy.RemoveAll(d => d.obj == null);
            s_ActiveScene = new Scene(s_Scenes[index].name);
            s_Building = true;
            try { s_Scenes[index].build(); }
            finally { s_Building = false; }
            foreach (var go in s_All.ToArray())
                if (go.m_Owner == GameObject.Owner.Scene && go.m_Transform.m_Parent == null) Activate(go);
            if (s_Loaded)
                foreach (var mb in Behaviours()) if (!mb.m_Destroyed) Call(mb, "OnLevelWasLoaded", index);
            op?.Finish();
            if (!s_Loaded)
            {
                s_Loaded = true;
                var self = typeof(EngineHost).Assembly.GetName().Name;
                // Only AfterSceneLoad methods run, once after the first scene load and only from
                // assemblies that reference this one; Unity also runs its other load types, such
                // as BeforeSceneLoad.
                foreach (var m in AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == self)).SelectMany(SafeTypes)
                    .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.AfterSceneLoad).ToList())
                {
                    try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
        }
        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// fixedDeltaTime is fixed at 0.02 and read-only here, while Unity lets it be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// frameCount is hidden from game code here, whereas Unity exposes Time.frameCount
        /// publicly.
        /// </summary>
        internal static int frameCount { get; set; }
    }
}

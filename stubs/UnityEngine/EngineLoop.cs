// Stand-in for the game engine: the player loop (scenes, frames, messages, destroy, instantiate), time, log, application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host (and tests) drive: scenes, frames, pause and quit.</summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame advances by exactly this much, times timeScale, here; Unity measures real
        /// elapsed time, so its deltaTime varies from frame to frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int pendingScene = -1;
        static double fixedAccumulator;

        public static bool IsLoading { get; private set; }

        /// <summary>Registers a scene builder; build order = order of calls.</summary>
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Loads that scene now (runs its builder, then Awake/OnEnable).</summary>
        public static void Start(int buildIndex = 0) { LoadNow(buildIndex); }

        /// <summary>A GameObject that is not in any scene and gets no messages; objects parented under it are prefab too.</summary>
        public static GameObject Prefab(string name)
        {
            var g = new GameObject(name);
            g.prefabRoot = true;
            return g;
        }

        /// <summary>Runs exactly one frame.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            Engine.RunPendingStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    Engine.SendAll("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                }
                finally { Time.inFixedStep = false; }
            }
            Engine.RunPendingStarts();
            Engine.SendAll("Update");
            Engine.RunCoroutines();
            ParticleSystem.TickAll(Time.deltaTime);
            Engine.SendAll("LateUpdate");
            Engine.ProcessDestroys();
            if (pendingScene >= 0) LoadNow(pendingScene);
            Input.EndFrame();
        }

        /// <summary>Runs Frame() ceil(seconds / FrameTime) times.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / (double)FrameTime - 1e-3);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Sends OnApplicationPause(paused) then OnApplicationFocus(!paused) to every live script.</summary>
        public static void Pause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
            Engine.Broadcast("OnApplicationFocus", !paused);
        }

        /// <summary>Sends OnApplicationQuit to every live script, then saves PlayerPrefs.</summary>
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>For tests: forgets every object (no messages), scenes, time, input, coroutines and service test settings. PlayerPrefs are kept.</summary>
        public static void Reset()
        {
            Engine.Clear();
            scenes.Clear();
            pendingScene = -1;
            fixedAccumulator = 0;
            IsLoading = false;
            SceneManager.active = new Scene(null, -1);
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Camera.defaultCamera = null;
            Application.LastOpenedURL = null;
            UnityEngine.Advertisements.Advertisement.Reset();
            UnityEngine.Purchasing.StoreTestSettings.Reset();
            UnityEngine.Analytics.AnalyticsEvent.Sent.Clear();
        }

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = index;
        }

        static void LoadNow(int index)
        {
            pendingScene = -1;
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in Engine.objects.ToArray())
                if (!g.destroyed && g.transform.parentT is null && g.InScene && !g.keepOnLoad) Engine.DestroyNow(g);
            SceneManager.active = new Scene(scenes[index].Key, index);
            IsLoading = true;
            Engine.suspend++;
            try { scenes[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.suspend--; IsLoading = false; }
            foreach (Component c in Engine.components.ToArray()) Engine.Refresh(c);
            Engine.ProcessDestroys();
        }
    }

    /// <summary>The engine's bookkeeping: registries, lifecycle, messages, destroy and instantiate.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int suspend;   // > 0 while a scene builder or an Instantiate runs: lifecycle waits

        internal static void Clear()
        {
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            objects.Clear(); components.Clear(); coroutines.Clear(); pendingStart.Clear(); pendingDestroy.Clear();
            suspend = 0;
        }

        /// <summary>Brings one component's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(Component c)
        {
            if (suspend > 0 || c.destroyed || c.go is null || c.go.destroyed) return;
            GameObject g = c.go;
            if (!c.awoken && g.InScene && g.activeInHierarchy)
            {
                c.awoken = true;
                c.EngineAwake();
            }
            bool on = c.awoken && !c.destroyed && g.InScene && g.activeInHierarchy && c.IsEnabled;
            if (on && !c.isOn)
            {
                c.isOn = true;
                c.EngineEnable();
                if (!c.started) pendingStart.Add(c);
            }
            else if (!on && c.isOn)
            {
                c.isOn = false;
                c.EngineDisable();
            }
        }

        internal static void RefreshTree(GameObject g)
        {
            if (suspend > 0) return;
            foreach (Component c in g.components.ToArray()) Refresh(c);
            foreach (Transform child in g.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        internal static void RunPendingStarts()
        {
            while (pendingStart.Count > 0)
            {
                Component[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Component c in batch)
                    if (!c.started && c.isOn && !c.destroyed)
                    {
                        c.started = true;
                        c.EngineStart();
                    }
            }
        }

        internal static void SendAll(string message)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && c.isOn && c.started && !c.destroyed) Send(c, message);
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.destroyed && c.go.InScene && c.go.activeInHierarchy) Send(c, message, args);
        }

        /// <summary>Calls the named method (private too) if the script has one; errors are logged, not thrown.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), message, args.Length);
            if (m == null) return;
            object result;
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo fallback = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argc) { found = m; break; }
                    if (n == 0 && fallback == null) fallback = m;
                }
            found = found ?? fallback;
            methods[key] = found;
            return found;
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (co.Ready) co.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
        }

        /// <summary>Carries out the destroys that are due (end of frame).</summary>
        internal static void ProcessDestroys()
        {
            for (int i = 0; i < pendingDestroy.Count;)
            {
                KeyValuePair<Object, double> p = pendingDestroy[i];
                if (p.Value <= Time.timeD + 1e-6)
                {
                    pendingDestroy.RemoveAt(i);
                    DestroyNow(p.Key);
                }
                else i++;
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = new List<GameObject>();
                CollectTree(g.transform, tree);
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray())
                        if (c.isOn) { c.isOn = false; c.EngineDisable(); }
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray())
                        if (c.awoken && !c.destroyed) c.EngineDestroy();
                foreach (GameObject x in tree)
                {
                    foreach (Component c in x.components) { c.destroyed = true; components.Remove(c); }
                    x.destroyed = true;
                    objects.Remove(x);
                }
                if (!(g.transform.parentT is null)) g.transform.parentT.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed"); return; }
                if (c.isOn) { c.isOn = false; c.EngineDisable(); }
                if (c.awoken) c.EngineDestroy();
                c.destroyed = true;
                c.go.components.Remove(c);
                components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void CollectTree(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform child in t.children) CollectTree(child, into);
        }

        // ---- Instantiate: clone the hierarchy, copy the components' fields, remap references into the clone ----

        internal static T Instantiate<T>(T original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot) where T : Object
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null) throw new NotSupportedException("Instantiate supports game objects and components only");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            suspend++;
            try
            {
                clone = CloneTree(src.transform, map);
                var pairs = new List<KeyValuePair<object, object>>(map);
                foreach (KeyValuePair<object, object> pair in pairs)
                    if (pair.Key is Component sc) CopyFields(sc, pair.Value, map);
                clone.name = src.name + "(Clone)";
                Transform ct = clone.transform;
                if (parent != null) ct.SetParent(parent, false);
                if (pos.HasValue) { ct.position = pos.Value; ct.rotation = rot.Value; }
                else if (parent == null || worldSpace) { ct.position = src.transform.position; ct.rotation = src.transform.rotation; }
            }
            finally { suspend--; }
            RefreshTree(clone);
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        static GameObject CloneTree(Transform st, Dictionary<object, object> map)
        {
            GameObject sg = st.gameObject;
            var g = new GameObject(sg.name);
            g.tag = sg.tag;
            g.layer = sg.layer;
            g.activeSelfFlag = sg.activeSelfFlag;
            if (st is RectTransform) g.transform.ToRect();
            map[sg] = g;
            map[st] = g.transform;
            foreach (Component sc in sg.components)
            {
                if (sc is Transform || sc.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(sc.GetType(), true);
                g.Attach(cc);
                map[sc] = cc;
            }
            foreach (Transform child in st.children)
            {
                Transform ct = CloneTree(child, map).transform;
                ct.parentT = g.transform;
                g.transform.children.Add(ct);
            }
            return g;
        }

        static bool StopType(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        /// <summary>Copies instance fields (public and private, not [NonSerialized] or readonly) the way the serializer does.</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); !StopType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            if (src is Behaviour b) ((Behaviour)dst).enabledFlag = b.enabledFlag;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out object m) ? m : uo;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            // Plain delegates are carried into the clone here, with any target inside the copied
            // tree pointed at its clone; Unity's serializer does not carry delegate fields over.
            if (v is Delegate d) return RemapDelegate(d, map);
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a && a.Rank == 1)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            // Other reference values, such as a dictionary or a class without [Serializable], are
            // shared by the original and the clone here; Unity's serializer does not copy such
            // fields at all.
            return v;
        }

        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
            {
                Delegate mapped = one;
                if (one.Target != null && map.TryGetValue(one.Target, out object target))
                    mapped = Delegate.CreateDelegate(one.GetType(), target, one.Method);
                result = Delegate.Combine(result, mapped);
            }
            return result;
        }
    }

    public static class Time
    {
        internal static double timeD, unscaledD;
        internal static bool inFixedStep;
        static float frameDelta, unscaledFrameDelta;

        /// <summary>
        /// Any value is stored here, unlike Unity, which rejects a timeScale outside 0 to 100 with
        /// an error.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        /// <summary>FrameTime * timeScale (fixedDeltaTime inside FixedUpdate and physics).</summary>
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return unscaledFrameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return (float)timeD; } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledFrameDelta = EngineLoop.FrameTime;
            frameDelta = EngineLoop.FrameTime * timeScale;
            timeD += frameDelta;
            unscaledD += unscaledFrameDelta;
        }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            frameDelta = unscaledFrameDelta = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }
    }

    /// <summary>Prints one line per message to Console.Out: "[log] ", "[warning] ", "[error] ".</summary>
    public static class Debug
    {
        public static void Log(object message) { Write("[log] ", message); }
        public static void LogWarning(object message) { Write("[warning] ", message); }
        public static void LogError(object message) { Write("[error] ", message); }

        /// <summary>
        /// Unity's console keeps the full stack trace; here only the first three frames outside
        /// reflection are kept, joined on one line.
        /// </summary>
        public static void LogException(Exception e)
        {
            string where = "";
            if (e.StackTrace != null)
            {
                var frames = new List<string>();
                foreach (string f in e.StackTrace.Split('\n'))
                    if (frames.Count < 3 && !f.Contains("System.Reflection") && !f.Contains("InvokeStub_")) frames.Add(f.Trim().Substring(3));
                where = " at " + string.Join(" <- ", frames);
            }
            Write("[error] ", e.GetType().Name + ": " + e.Message + where);
        }

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Line breaks become spaces here so that each message is one output line; Unity's
            // console keeps multi-line messages as they are.
            Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " "));
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Settable here with a default of "1.0"; in Unity this is read-only and comes from the
        /// player settings.
        /// </summary>
        public static string version { get; set; } = "1.0";

        /// <summary>Defaults to the machine's UI culture (by its English name); settable.</summary>
        public static SystemLanguage systemLanguage { get; set; } =
            Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ', '(')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;

        /// <summary>Stand-in extra: the last address given to OpenURL.</summary>
        public static string LastOpenedURL { get; internal set; }

        /// <summary>
        /// Only records and logs the address here; Unity hands it to the system, which opens it in
        /// a browser or a matching app.
        /// </summary>
        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 here; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        readonly int index;
        internal Scene(string name, int buildIndex) { sceneName = name; index = buildIndex; }
        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
    }

    /// <summary>LoadScene switches at the end of the frame (see EngineLoop).</summary>
    public static class SceneManager
    {
        internal static Scene active = new Scene(null, -1);

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex) { EngineLoop.RequestLoad(sceneBuildIndex); }

        public static void LoadScene(string sceneName)
        {
            int index = EngineLoop.SceneIndex(sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else EngineLoop.RequestLoad(index);
        }
    }
}

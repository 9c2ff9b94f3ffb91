// Stand-in for the Unity engine (not Unity's code): the one static world, its frame loop, scene
// loading, messages, invokes, coroutines and trigger detection. The host (example/ or a test)
// registers scene builders, presses keys and runs frames through the public members here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(float due, Action act)> timers = new List<(float, Action)>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool loading;
        static int pendingLoad = -1;
        static long invokeOrder;

        /// <summary>Where the engine prints scene loads, Debug.Log, sounds and script errors.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Set once a script calls Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Empties the world: no objects, time 0, no keys held, no scene builders.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear(); pendingDestroys.Clear(); invokes.Clear(); coroutines.Clear(); timers.Clear();
            builders.Clear(); touching.Clear(); LeanTween.tweens.Clear(); Input.Clear();
            pendingLoad = -1; loading = false; QuitRequested = false;
            Time.time = 0f; Time.frameCount = 0; Application.loadedLevel = 0;
        }

        public static void RegisterScene(int index, Action builder) { builders[index] = builder; }

        /// <summary>Keeps an object out of the scene as a prefab: no messages, no triggers, not found.</summary>
        public static T MakePrefab<T>(T go) where T : Object { Object.GameObjectOf(go).isPrefab = true; return go; }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.InScene).ToList();

        public static void KeyDown(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
        public static void KeyUp(KeyCode key) { Input.held.Remove(key); Input.up.Add(key); }

        /// <summary>Loads a scene at once, as the engine does for the first scene.</summary>
        public static void LoadScene(int index) { pendingLoad = -1; LoadNow(index); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>One frame with the fixed 0.02 s step.</summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            Time.frameCount++;
            StartPass();
            // FixedUpdate runs exactly once per frame, on the same fixed 0.02 s step as Update.
            // Unity may run it zero, one or several times in a frame, depending on how long that
            // frame took.
            Broadcast("FixedUpdate");
            MoveBodies();
            Triggers();
            StartPass();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            LeanTween.Tick();
            foreach (Object o in pendingDestroys.ToList()) DestroyNow(o);
            pendingDestroys.Clear();
            if (pendingLoad >= 0) { int i = pendingLoad; pendingLoad = -1; LoadNow(i); }
            Input.EndFrame();
        }

        internal static void Print(string line) => Out.WriteLine($"[{Time.time,7:F2}] {line}");

        internal static void RequestLoad(int index) { pendingLoad = index; }

        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && !go.transform.parent && !go.keepOnLoad) DestroyNow(go);
            Application.loadedLevel = index;
            Print($"scene {index} loaded");
            loading = true;
            try { builders[index](); } finally { loading = false; }
            // Objects made by the builder wake once all their fields are wired.
            foreach (GameObject go in objects.ToList())
                if (go.InScene && go.activeInHierarchy) foreach (Component c in go.components.ToList()) Awake(c);
        }

        static IEnumerable<MonoBehaviour> Live() => objects.Where(g => g.InScene && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();

        static void StartPass()
        {
            foreach (MonoBehaviour b in Live())
                if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Live())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken && !b.destroyed) { b.awoken = true; Send(b, "Awake"); }
            if (c is AudioSource a && a.playOnAwake) a.Play();
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.InScene || loading) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) AwakeHierarchy(child.gameObject);
        }

        // Deactivating an object stops the coroutines running on it, not its invokes.
        internal static void OnDeactivated(GameObject go)
        {
            foreach (Coroutine co in coroutines) if (!co.owner.gameObject.activeInHierarchy) co.done = true;
        }

        // Messages are found through the class hierarchy whatever their visibility.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return methods[(type, name, argCount)] = found;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
            if (m != null) Call(b, m, args);
        }

        static void Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { ReportError(b, m.Name, e.InnerException); }
        }

        // As in Unity, a script's exception is printed and the game goes on.
        static void ReportError(MonoBehaviour b, string where, Exception e) =>
            Print($"error: {e.GetType().Name} in {b.GetType().Name}.{where} on {b.gameObject.name}: {e.Message}");

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            MethodInfo m = FindMethod(owner.GetType(), name, 0);
            if (m == null) { Print($"error: Trying to Invoke method {owner.GetType().Name}.{name} couldn't be called."); return; }
            invokes.Add(new Invocation { owner = owner, method = m, due = Time.time + delay, rate = rate, order = invokeOrder++ });
        }

        static void RunInvokes()
        {
            foreach (var t in timers.Where(t => t.due <= Time.time + 1e-4f).ToList()) { timers.Remove(t); t.act(); }
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ThenBy(i => i.order).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.rate > 0f) i.due += i.rate; else invokes.Remove(i);
                Call(i.owner, i.method, Array.Empty<object>());
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print($"error: Coroutine couldn't be started because {owner.gameObject.name} is inactive");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; ReportError(co.owner, "coroutine", e); return; }
            co.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds delays a coroutine by time. Any other yielded value resumes on
            // the next frame, including a Coroutine from StartCoroutine or a nested IEnumerator.
            // Unity instead waits for a yielded Coroutine to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                if (Time.frameCount < co.resumeFrame || Time.time + 1e-4f < co.resumeAt) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void MoveBodies()
        {
            foreach (GameObject go in objects.Where(g => g.InScene && g.activeInHierarchy).ToList())
                foreach (Rigidbody rb in go.components.OfType<Rigidbody>())
                {
                    // Velocity is only integrated and then damped by drag. Unlike Unity, no
                    // gravity pulls a body down, and solid colliders neither push bodies apart nor
                    // send collision messages.
                    rb.transform.position += rb.velocity * Time.fixedDeltaTime;
                    rb.velocity *= Mathf.Clamp01(1f - rb.drag * Time.fixedDeltaTime);
                }
        }

        // Enter and exit come from overlapping boxes, where one is a trigger and a rigidbody takes
        // part; colliders on one body do not meet. Both objects' scripts get the message.
        static void Triggers()
        {
            var live = objects.Where(g => g.InScene && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled && !c.destroyed).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    BoxCollider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((!ra && !rb) || ((object)ra == rb)) continue;
                    if (a.Overlaps(b)) now.Add((a, b));
                }
            var before = touching;
            touching = now;
            // Only enter and exit are sent. Unity also sends OnTriggerStay on every physics step
            // while a pair keeps overlapping, but that message never arrives here.
            foreach (var (a, b) in now) if (!before.Contains((a, b))) Pair(a, b, "OnTriggerEnter");
            foreach (var (a, b) in before)
                if (!now.Contains((a, b)) && Valid(a) && Valid(b)) Pair(a, b, "OnTriggerExit");
        }

        static bool Valid(Collider c) => c && c.enabled && c.gameObject.InScene && c.gameObject.activeInHierarchy;

        static void Pair(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!s.destroyed && b) Send(s, message, b);
            foreach (MonoBehaviour s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!s.destroyed && a) Send(s, message, a);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.SetParentKeepLocal(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            invokes.RemoveAll(i => i.owner.destroyed);
            foreach (Coroutine co in coroutines) if (co.owner.destroyed) co.done = true;
        }

        // Instantiate: the whole hierarchy is copied, named "<name>(Clone)", serialized fields are
        // copied and references that lead inside the original point at the copies.
        internal static Object Clone(Object original)
        {
            GameObject src = Object.GameObjectOf(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (copy.activeInHierarchy) AwakeHierarchy(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeSelfFlag = src.activeSelfFlag };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components) if (!(c is Transform)) map[c] = go.Attach(c.GetType());
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentKeepLocal(go.transform);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(World).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = !f.IsDefined(typeof(NonSerializedAttribute)) && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)));
                    if (serialized && !f.IsInitOnly) f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                // Only arrays are copied element by element. A List or other serializable object
                // field keeps the same reference in both the original and the copy, whereas
                // Unity's Instantiate gives the copy its own serialized lists and objects.
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                default: return value;
            }
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float due, rate;
            public long order;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeAt;
    }
}

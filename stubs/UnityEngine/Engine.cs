// Stand-in for Unity (UnityEngine): the engine's player loop. The start program builds scenes
// through BuildScene and calls Frame() at a fixed step; lifecycle messages, coroutines, Invoke,
// delayed Destroy and scene loads run here as the engine runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        sealed class PendingInvoke { public MonoBehaviour owner; public string method; public float time; }
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<(string scene, bool additive)> loads = new List<(string, bool)>();
        static int building;

        /// <summary>Builds the objects of a scene by name; set by the start program.</summary>
        public static Action<string> BuildScene;
        /// <summary>Runs once a frame after the coroutines (tweens hook here).</summary>
        public static event Action OnFrame;
        public static bool Quit;

        public static void BeginBuild() => building++;
        public static void EndBuild(IEnumerable<GameObject> newObjects)
        {
            if (--building > 0) return;
            var list = newObjects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>()).Distinct().ToList();
            // Every new script gets Awake before any script gets OnEnable; Unity calls a script's
            // OnEnable right after its own Awake, before the next script's Awake.
            foreach (var mb in list) if (awoken.Add(mb)) Call(mb, "Awake", null);
            foreach (var mb in list) if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
            foreach (var g in newObjects.Where(g => !g.destroyed && g.activeInHierarchy)) PlayOnAwake(g);
        }
        /// <summary>A particle system set to play on awake starts each time its object becomes active.</summary>
        static void PlayOnAwake(GameObject g)
        {
            foreach (var p in g.GetComponentsInChildren<ParticleSystem>()) if (p.playOnAwake) p.Play();
        }
        /// <summary>Takes a built object out of the scene: it becomes a prefab that Instantiate copies.</summary>
        public static void MakePrefab(GameObject g)
        {
            roots.Remove(g);
            foreach (Transform c in g.transform) MakePrefab(c.gameObject);
        }
        public static IEnumerable<GameObject> SceneObjects => roots.Where(g => !g.destroyed);
        internal static bool IsAwake(MonoBehaviour mb) => awoken.Contains(mb);
        /// <summary>
        /// A component keeps the root of its tree; Unity accepts only a root object or a component
        /// on one and otherwise just warns.
        /// </summary>
        internal static void KeepOnLoad(Object o) { if (o is GameObject g) kept.Add(g); else if (o is Component c) kept.Add(c.transform.root.gameObject); }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (building > 0 || !c.gameObject.activeInHierarchy) return;
            awoken.Add(mb);
            Call(mb, "Awake", null);
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
        }

        internal static void HierarchyActiveChanged(GameObject g, bool nowActive)
        {
            if (building > 0) return;
            var mbs = new List<MonoBehaviour>();
            Gather(g, mbs, true);
            if (nowActive) PlayOnAwake(g);
            foreach (var mb in mbs)
            {
                if (mb.destroyed) continue;
                if (nowActive)
                {
                    if (awoken.Add(mb)) Call(mb, "Awake", null);
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
                }
                else
                {
                    StopCoroutines(mb, null);
                    if (awoken.Contains(mb) && mb.enabled) Call(mb, "OnDisable", null);
                }
            }
        }
        static void Gather(GameObject g, List<MonoBehaviour> list, bool top)
        {
            if (!top && !g.active) return;
            list.AddRange(g.components.OfType<MonoBehaviour>());
            foreach (Transform c in g.transform) Gather(c.gameObject, list, false);
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        /// <summary>Calls a method by name as the engine's messages do: any visibility, none or one argument; a coroutine method is started.</summary>
        internal static object Call(MonoBehaviour target, string name, object arg, bool startCoroutine = true)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                methods[key] = found = list.ToArray();
            }
            var method = found.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? found.FirstOrDefault();
            if (method == null) return null;
            var ps = method.GetParameters();
            object[] args = ps.Length == 0 ? new object[0] : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var result = method.Invoke(target, args);
                if (startCoroutine && result is IEnumerator e) StartCoroutine(target, e, name);
                return result;
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); return null; }
        }
        /// <summary>Logs an exception thrown by the game's scripts, as the engine does, and goes on.</summary>
        public static void Report(Exception ex) => Console.Error.WriteLine("Exception: " + ex);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var co = new Coroutine { owner = owner, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, string method)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && (method == null || c.method == method))) co.done = true;
        }
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.waitFor != null) { if (!co.waitFor.done) return; co.waitFor = null; }
                if (Time.time < co.waitUntil) return;
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case Coroutine c: co.waitFor = c; continue;
                    case IEnumerator e: co.stack.Push(e); continue;
                    default: return;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
            invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time.time + time });

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            destroys.Add((obj, Time.time + t));
        }
        static readonly HashSet<MonoBehaviour> leaving = new HashSet<MonoBehaviour>();
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                // As in Unity, the whole tree is disabled before any of it is destroyed.
                if (g.activeInHierarchy)
                    foreach (var mb in g.GetComponentsInChildren<MonoBehaviour>().Where(m => m.enabled && awoken.Contains(m)).ToList())
                        if (leaving.Add(mb)) Call(mb, "OnDisable", null);
                foreach (Transform c in g.transform) DestroyNow(c.gameObject);
                foreach (var comp in g.components.ToArray()) if (!(comp is Transform)) DestroyNow(comp);
                g.transform.parent?.children.Remove(g.transform);
                g.destroyed = g.transform.destroyed = true;
                roots.Remove(g);
                kept.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && awoken.Contains(mb))
                {
                    if (!leaving.Remove(mb) && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                    Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m) { behaviours.Remove(m); awoken.Remove(m); started.Remove(m); invokes.RemoveAll(i => i.owner == m); }
            }
        }

        internal static void LoadScene(string scene, bool additive) => loads.Add((scene, additive));
        static void DoLoad(string scene, bool additive)
        {
            if (!additive)
                foreach (var g in roots.Where(r => r.transform.parent == null && !kept.Contains(r)).ToList()) DestroyNow(g);
            Application.loadedLevelName = additive ? Application.loadedLevelName : scene;
            var before = new HashSet<GameObject>(roots);
            BeginBuild();
            try { BuildScene?.Invoke(scene); }
            finally { EndBuild(roots.Where(r => !before.Contains(r) && r.transform.parent == null).ToList()); }
        }

        /// <summary>Runs one frame of the player loop at the fixed step.</summary>
        public static void Frame()
        {
            Time.Advance();
            var live = behaviours.Where(b => !b.destroyed && awoken.Contains(b)).ToList();
            foreach (var mb in live)
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && started.Add(mb)) Call(mb, "Start", null);
            // FixedUpdate runs exactly once per frame, right before Update, because each frame is
            // one fixed step; Unity may run it zero or several times between Updates.
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var mb in live)
                    if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && started.Contains(mb)) Call(mb, name, null);
            foreach (var co in coroutines.ToList()) if (!co.owner.destroyed) Step(co); else co.done = true;
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.ToList())
            {
                if (Time.time + 1e-4f < inv.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                // As in Unity, a pending Invoke still runs while its object is inactive.
                if (!inv.owner.destroyed) Call(inv.owner, inv.method, null);
            }
            OnFrame?.Invoke();
            foreach (var mb in live)
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && started.Contains(mb)) Call(mb, "LateUpdate", null);
            foreach (var d in destroys.Where(d => d.time <= Time.time + 1e-4f).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            while (loads.Count > 0) { var l = loads[0]; loads.RemoveAt(0); DoLoad(l.scene, l.additive); }
        }

        /// <summary>Copies an object with its children and components; references inside the copy point into the copy.</summary>
        internal static Object Clone(Object original)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var pairs = new List<(Component, Component)>();
            BeginBuild();
            var copy = CopyTree(src, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            copy.name = src.name + "(Clone)";
            EndBuild(new[] { copy });
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { active = src.active, tag = src.tag };
            map[src] = g; map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            g.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (var c in src.components.Skip(1))
            {
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.gameObject = g; g.components.Add(d);
                map[c] = d; pairs.Add((c, d));
                ComponentAdded(d);
            }
            foreach (Transform child in src.transform) CopyTree(child.gameObject, map, pairs).transform.SetParent(g.transform, false);
            return g;
        }
        static void CopyFields(object s, object d, Dictionary<object, object> map)
        {
            if (s is Behaviour b) ((Behaviour)d).enabled = b.enabled;
            for (var t = s.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType)) continue;
                    f.SetValue(d, CopyValue(f.GetValue(s), map));
                }
        }
        /// <summary>
        /// Any struct counts as serializable here, while Unity keeps only its built-in structs and
        /// those marked Serializable, so extra struct fields get copied.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true);
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(CopyValue(e, map));
                    return list;
            }
            if (v.GetType().IsValueType) return v;
            // A plain class object reached twice is copied once and shared in the copy; Unity
            // copies such objects per field by value, so its copy would hold separate instances.
            if (map.TryGetValue(v, out var done)) return done;
            var copy = Activator.CreateInstance(v.GetType(), true);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}

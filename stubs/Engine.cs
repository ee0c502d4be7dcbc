// Engine stand-in: the frame loop (life cycle, fixed steps, coroutines, Invoke, destruction,
// scene loading) and the copy of objects that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Pending> invokes = new List<Pending>();
        static List<Pending> destroys = new List<Pending>();
        internal static bool loading;
        static float fixedAccumulator;
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scene builders, by scene name: each makes the objects of its scene.</summary>
        public static Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static string SceneName { get; private set; }

        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public Object target;
            public float time;
        }

        /// <summary>Clears every object, clock and input: a new start of the program.</summary>
        public static void Reset()
        {
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            loading = false; fixedAccumulator = 0; pendingScene = null; SceneName = null;
            Time.Reset();
            // Seeds Random with 0 on every reset, so each run gives the same sequence; Unity picks
            // a different seed each time the player starts.
            Random.state = new System.Random(0);
            Input.keysDown.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            AudioListener.volume = 1;
            RenderSettings.fog = false;
            Physics.Reset();
            Animator.Reset();
        }

        /// <summary>Loads a scene at once: the old objects go, the builder makes the new ones, then they wake.</summary>
        public static void LoadScene(string name)
        {
            Action builder;
            if (!SceneBuilders.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.RemoveAll(g => !g.prefab);
            coroutines.Clear(); invokes.Clear(); destroys.Clear();
            SceneName = name;
            loading = true;
            try { builder(); }
            finally { loading = false; }
            foreach (GameObject g in SceneObjects().ToList()) if (g.activeInHierarchy) Wake(g, false);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Makes an object a prefab: kept out of the scene, never updated or found, only cloned.</summary>
        public static T MakePrefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? ((Component)(Object)obj).gameObject;
            go.prefab = true;
            foreach (GameObject g in Hierarchy(go)) objects.Remove(g);
            return obj;
        }

        /// <summary>The top objects of the scene, in the order they were made.</summary>
        public static List<GameObject> Roots() { return SceneObjects().Where(g => g.transform.parent == null).ToList(); }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.prefab); }

        internal static List<GameObject> Hierarchy(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
            return list;
        }

        internal static void Wake(GameObject root, bool deep = true)
        {
            foreach (GameObject g in deep ? Hierarchy(root) : new List<GameObject> { root })
                if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) WakeComponent(c);
        }

        internal static void WakeComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Message(mb, "OnEnable");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(type, name)] = m;
            return m;
        }

        internal static void Message(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); return null; }
        }

        static List<MonoBehaviour> Live()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(mb => !mb.destroyed && mb.awoken && mb.enabled).ToList();
        }

        static void Broadcast(string name)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.started) { mb.started = true; Message(mb, "Start"); }
                if (name != null) Message(mb, name);
            }
        }

        /// <summary>Runs one frame of dt unscaled seconds.</summary>
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // There is no cap on the number of fixed steps: a dt of 1 second at timeScale 1 runs
            // 50 FixedUpdate calls in one frame, while Unity limits the catch-up with
            // Time.maximumDeltaTime.
            while (fixedAccumulator >= FixedStep)
            {
                fixedAccumulator -= FixedStep;
                Time.deltaTime = FixedStep;
                Broadcast("FixedUpdate");
                Physics.Step(FixedStep);
                RunCoroutines(true);
            }
            Time.deltaTime = frameDelta;
            Time.time += frameDelta;
            Broadcast("Update");
            foreach (Pending p in invokes.Where(p => p.time <= Time.time).ToList())
            {
                invokes.Remove(p);
                if (p.owner.destroyed || !p.owner.gameObject.activeInHierarchy) continue;
                Message(p.owner, p.method);
            }
            RunCoroutines(false);
            Broadcast("LateUpdate");
            Animator.RunEvents();
            foreach (Pending p in destroys.Where(p => p.time <= Time.time).ToList())
            {
                destroys.Remove(p);
                if (!p.target.destroyed) DestroyNow(p.target);
            }
            Input.keysDown.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.EndFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            object y = c.routine.Current;
            c.fixedWait = y is WaitForFixedUpdate;
            // Only WaitForSeconds and WaitForFixedUpdate are told apart; any other yielded value,
            // including a Coroutine from StartCoroutine, resumes on the next frame. Unity instead
            // waits until a yielded Coroutine has finished.
            c.wakeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0;
            c.wakeFrame = Time.frameCount + 1;
        }

        static void RunCoroutines(bool fixedPhase)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c) || c.fixedWait != fixedPhase) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (!fixedPhase && (Time.frameCount < c.wakeFrame || Time.time < c.wakeTime)) continue;
                Advance(c);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new Pending { target = obj, time = Time.time + t });
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c == null) { obj.destroyed = true; return; }
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) mb.Deactivated();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            List<GameObject> all = Hierarchy(go);
            foreach (GameObject g in all)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
                {
                    if (mb.awoken && mb.enabled && g.activeInHierarchy) mb.Deactivated();
                    if (mb.awoken) Message(mb, "OnDestroy");
                }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(p => p.owner.destroyed);
        }

        // Instantiate: copies the hierarchy with its components and field values, and points
        // references inside the copied hierarchy at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyObjects(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.localPos = position ?? source.transform.position;
            root.transform.localRot = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, map);
            if (!loading && root.activeInHierarchy) Wake(root);
            return (Object)map[original];
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag; copy.layer = source.layer; copy.active = source.active;
            map[source] = copy; map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPos = source.transform.localPos;
            copy.transform.localRot = source.transform.localRot;
            copy.transform.localScl = source.transform.localScl;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CopyObjects(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // Delegates are copied by reference into the clone; Unity does not serialize delegate
            // fields, so they are not carried over by its Instantiate.
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Object) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in list) copy.Add(CopyValue(o, map));
                return copy;
            }
            // An instance of a class not marked serializable is shared between original and clone
            // here; Unity does not copy such fields on Instantiate.
            if (!v.GetType().IsSerializable) return v;
            object n = RuntimeHelpers.GetUninitializedObject(v.GetType());
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }
}

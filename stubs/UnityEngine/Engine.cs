// Stand-in for the Unity engine's player loop: object registry, messages, frame order, coroutines, Invoke,
// deferred Destroy, the serializer's defaults, Instantiate's cloning, scene loads and input delivery.
// Written for the game's calls; the start program (player/) drives it through the public members below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static List<GameObject> collecting;
        private static int assetDepth;
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<Object>> resourceBuilders = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool inEndOfFrame;

        private class InvokeCall { public MonoBehaviour Owner; public string Method; public float At; }

        /// <summary>Where the pointer is: set by the start program's point command.</summary>
        public static GameObject Pointed { get; set; }
        private static GameObject hovered;
        private static readonly GameObject[] pressed = new GameObject[3];

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        #region host side

        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

        public static void RegisterResource(string name, Func<Object> builder) => resourceBuilders[name] = builder;

        /// <summary>Builds a prefab: objects made inside stay inert assets until instantiated.</summary>
        public static T BuildAsset<T>(Func<T> builder)
        {
            assetDepth++;
            try { return builder(); }
            finally { assetDepth--; }
        }

        /// <summary>The live root objects, in creation order.</summary>
        public static IEnumerable<GameObject> Roots() => objects.Where(g => !g.destroyed && g.transform.parent == null).ToList();

        internal static IEnumerable<Component> LiveComponents() =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();

        /// <summary>Runs one frame in Unity's order.</summary>
        public static void Frame()
        {
            Time.Advance();
            ProcessSceneLoads();
            CallStarts();
            // FixedUpdate is sent exactly once per frame here, unlike Unity, which sends it zero
            // or more times per frame depending on its fixed timestep.
            Broadcast("FixedUpdate", true);
            DispatchInput();
            CallStarts();
            Broadcast("Update", true);
            RunCoroutines(false);
            RunInvokes();
            foreach (var a in LiveComponents().OfType<Animator>().Where(a => a.isActiveAndEnabled)) a.Advance(Time.deltaTime);
            Broadcast("LateUpdate", true);
            GUI.labels.Clear();
            // OnGUI is sent once per frame here, unlike Unity, which sends it at least twice per
            // frame, for the layout and repaint events, and again for input events.
            Broadcast("OnGUI", false);
            RunCoroutines(true);
            ProcessDestroys();
            Input.EndFrame();
        }

        public static void Focus(bool value)
        {
            foreach (var b in ActiveBehaviours(false)) Send(b, "OnApplicationFocus", value);
            Frame();
        }

        #endregion

        #region registry and life cycle

        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) { go.isAsset = true; return; }
            objects.Add(go);
            if (collecting != null) collecting.Add(go);
            else go.live = true;
        }

        internal static Component CreateComponent(Type type) => (Component)CreateComponentLike(type);

        internal static object CreateComponentLike(Type type)
        {
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : FormatterServices.GetUninitializedObject(type);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.live && c.gameObject.activeInHierarchy) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabledValue && !b.enabledLive && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.enabledLive = true;
                Send(c, "OnEnable");
            }
        }

        private static void Sleep(Component c)
        {
            if (c is Behaviour b && b.enabledLive)
            {
                b.enabledLive = false;
                Send(c, "OnDisable");
            }
            if (c is MonoBehaviour m) StopAllCoroutines(m);
        }

        internal static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Walk(child.gameObject)) yield return g;
        }

        private static void Activate(GameObject root)
        {
            foreach (var g in Walk(root).ToList())
                if (g.live && !g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components.ToList()) Wake(c);
        }

        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            if (!go.live || go.destroyed || wasActive == go.activeInHierarchy) return;
            if (go.activeInHierarchy) Activate(go);
            else
                foreach (var g in Walk(go).ToList())
                    foreach (var c in g.components.ToList()) Sleep(c);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.live || !b.awoken || !b.gameObject.activeInHierarchy || b.destroyed) return;
            if (b.enabledValue) Wake(b);
            else if (b.enabledLive)
            {
                b.enabledLive = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            if (delay > 0) timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
            else if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var tree = Walk(go).ToList();
                foreach (var g in tree)
                    foreach (var c in g.components.ToList()) Sleep(c);
                foreach (var g in tree)
                {
                    foreach (var c in g.components.ToList())
                    {
                        if (c.awoken) Send(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentValue?.children.Remove(go.transform);
                go.transform.parentValue = null;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform destroys its whole game object here; Unity refuses to
                // destroy a Transform and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Sleep(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            if (obj == Pointed || Object.IsNull(Pointed)) Pointed = null;
        }

        private static void ProcessDestroys()
        {
            foreach (var t in timedDestroys.Where(t => t.Key <= Time.time).ToList())
            {
                timedDestroys.Remove(t);
                pendingDestroys.Add(t.Value);
            }
            var list = pendingDestroys.ToList();
            pendingDestroys.Clear();
            foreach (var o in list) DestroyNow(o);
        }

        #endregion

        #region messages

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            methods[(type, name)] = m;
            return m;
        }

        internal static bool Send(Component c, string name, object arg = null)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList()) Send(c, name, arg);
        }

        private static List<MonoBehaviour> ActiveBehaviours(bool startedOnly) =>
            Roots().SelectMany(Walk).Where(g => g.live && g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(b => b.enabledLive && (!startedOnly || b.started)).ToList();

        private static void Broadcast(string name, bool startedOnly)
        {
            foreach (var b in ActiveBehaviours(startedOnly))
                if (!b.destroyed && b.enabledLive && b.gameObject.activeInHierarchy) Send(b, name);
        }

        private static void CallStarts()
        {
            foreach (var b in ActiveBehaviours(false))
                if (!b.started && !b.destroyed && b.enabledLive)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        #endregion

        #region coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Routine = routine };
            c.Stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                var top = c.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.Done) return;
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { c.Stack.Push(nested); continue; }
                c.Wait = current;
                c.WaitFrame = Time.frameCount;
                c.WaitStart = Time.time;
                c.WaitStartReal = Time.unscaledTime;
                c.WaitEndOfFrame = inEndOfFrame;
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.Done = true;
            coroutines.Remove(c);
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.Wait)
            {
                case WaitForEndOfFrame _: return endOfFrame && !(c.WaitEndOfFrame && c.WaitFrame == Time.frameCount);
                case WaitForSeconds w: return !endOfFrame && Time.time - c.WaitStart >= w.Seconds - 1e-5f;
                case WaitForSecondsRealtime w: return !endOfFrame && Time.unscaledTime - c.WaitStartReal >= w.Seconds - 1e-5f;
                case Coroutine other: return !endOfFrame && other.Done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame && Time.frameCount > c.WaitFrame;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (var c in coroutines.ToList())
                if (!c.Done && Ready(c, endOfFrame)) Step(c);
            inEndOfFrame = false;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.Owner == owner && c.Routine == routine).ToList()) Finish(c);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null) Finish(routine);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.Owner, owner)).ToList()) Finish(c);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new InvokeCall { Owner = owner, Method = method, At = Time.time + delay });

        private static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.At <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(i);
                if (!i.Owner.destroyed) Send(i.Owner, i.Method);
            }
        }

        #endregion

        #region serializer

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        private static bool IsSerializableClass(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>Gives each null serialized field of a list, array, string, UnityEvent or [Serializable]
        /// class an empty instance, as Unity's serializer does.</summary>
        internal static void ApplySerializerDefaults(object target, int depth = 0)
        {
            // Fields nested deeper than depth 7 are left null here, while Unity's serializer has a
            // depth limit of 10.
            if (depth > 7) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (IsList(t) || typeof(UnityEventBase).IsAssignableFrom(t)) value = Activator.CreateInstance(t);
                else if (IsSerializableClass(t) && !t.IsAbstract)
                {
                    value = CreateComponentLike(t);
                    ApplySerializerDefaults(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                var copy = (Object)CreateComponentLike(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var outer = collecting;
            var made = new List<GameObject>();
            collecting = made;
            var map = new Dictionary<object, object>();
            GameObject root;
            try
            {
                root = CloneTree(sourceRoot, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
                root.name = sourceRoot.name + "(Clone)";
                if (parent != null)
                {
                    root.transform.parentValue = parent;
                    parent.children.Add(root.transform);
                }
            }
            finally { collecting = outer; }
            if (outer != null) outer.AddRange(made);
            else
            {
                foreach (var g in made) g.live = true;
                Activate(root);
            }
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { activeSelfValue = src.activeSelfValue };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var clone = CreateComponent(c.GetType());
                go.AttachComponent(clone);
                if (c is Behaviour b) ((Behaviour)clone).enabledValue = b.enabledValue;
                map[c] = clone;
            }
            foreach (var child in src.transform.children)
            {
                var copy = CloneTree(child.gameObject, map);
                copy.transform.parentValue = go.transform;
                go.transform.children.Add(copy.transform);
            }
            return go;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 7) return v;
            if (t.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (v is UnityEventBase e) return e.CloneWith(x => map.TryGetValue(x, out var m) ? (Object)m : x);
            if (t.IsValueType)
            {
                if (t.Namespace == "UnityEngine") return v;
                var boxed = FormatterServices.GetUninitializedObject(t);
                CopyFields(v, boxed, map, depth + 1);
                return boxed;
            }
            if (IsSerializableClass(t))
            {
                var copy = CreateComponentLike(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            // Values of any other type come out as null, so a public field of such a type, a
            // Dictionary for example, is null on the clone; Unity leaves a field it cannot
            // serialize at the value the new object was constructed with.
            return null;
        }

        #endregion

        #region scenes and resources

        internal static AsyncOperation QueueSceneLoad(string name, bool activate)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { SceneName = name, allowSceneActivation = activate };
            sceneLoads.Add(op);
            return op;
        }

        private static void ProcessSceneLoads()
        {
            foreach (var op in sceneLoads.ToList())
            {
                op.progress = Math.Max(op.progress, 0.9f);
                if (!op.allowSceneActivation) break;
                sceneLoads.Remove(op);
                LoadNow(op.SceneName);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        /// <summary>Destroys the objects that are not kept and builds the named scene.</summary>
        public static void LoadNow(string name)
        {
            foreach (var root in Roots().Where(r => !r.keptOnLoad)) DestroyNow(root);
            pendingDestroys.RemoveAll(Object.IsNull);
            var made = new List<GameObject>();
            collecting = made;
            try { sceneBuilders[name](); }
            finally { collecting = null; }
            SceneManager.active = new Scene(name);
            foreach (var g in made) g.live = true;
            foreach (var g in made.Where(g => g.transform.parent == null).ToList()) Activate(g);
            SceneManager.RaiseLoaded();
        }

        internal static Object LoadResource(string path, Type type)
        {
            if (!resources.TryGetValue(path, out var o) && resourceBuilders.TryGetValue(path, out var builder))
                resources[path] = o = BuildAsset(builder);
            if (o != null && type.IsInstanceOfType(o)) return o;
            return Resources.LoadFile(path, type);
        }

        #endregion

        #region input

        public static void PressMouse(int button)
        {
            Input.SetMouse(button, true);
            Frame();
        }

        public static void ReleaseMouse(int button)
        {
            Input.SetMouse(button, false);
            Frame();
        }

        private static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (var t = go?.transform; t != null && !t.destroyed; t = t.parent) list.Add(t.gameObject);
            return list;
        }

        private static bool HasCollider(GameObject go) =>
            go != null && go.activeInHierarchy && go.GetComponents<Collider2D>().Any(c => c.enabled);

        private static void Mouse(GameObject go, string message)
        {
            // OnMouse messages go to the pointed object when it has an enabled Collider2D; Unity
            // finds the object by a physics raycast from the camera and also accepts 3D colliders.
            if (HasCollider(go))
                foreach (var b in go.GetComponents<MonoBehaviour>().Where(b => b.enabledLive)) Send(b, message);
        }

        private static void Pointer<T>(IEnumerable<GameObject> targets, Action<T> call)
        {
            foreach (var g in targets.ToList())
                if (g.activeInHierarchy)
                    foreach (var h in g.GetComponents<T>().Where(h => !(h is Behaviour b) || b.enabledLive).ToList()) call(h);
        }

        private static GameObject FirstHandler<T>(GameObject go) =>
            Chain(go).FirstOrDefault(g => g.activeInHierarchy && g.GetComponents<T>().Any(h => !(h is Behaviour b) || b.enabledLive));

        /// <summary>What is drawn on top at an object's place, as the event system's raycast finds it: its last
        /// active child whose anchors stretch it over the whole object, followed down; else the object itself.</summary>
        private static GameObject Top(GameObject go)
        {
            // Unity's GraphicRaycaster tests the pointer position against each Graphic's rectangle
            // and skips graphics whose raycastTarget is off; here only active, fully stretched
            // children count, whatever they draw.
            var cover = go.transform.Cast<RectTransform>().LastOrDefault(r => r.gameObject.activeSelf && r.anchorMin == Vector2.zero
                && r.anchorMax == Vector2.one && r.sizeDelta.x >= 0 && r.sizeDelta.y >= 0);
            return cover == null ? go : Top(cover.gameObject);
        }

        private static void DispatchInput()
        {
            if (Object.IsNull(hovered)) hovered = null;
            var target = Object.IsNull(Pointed) || !Pointed.activeInHierarchy ? null : Top(Pointed);
            var data = new PointerEventData();
            if (target != hovered)
            {
                var oldChain = Chain(hovered);
                var newChain = Chain(target);
                Mouse(hovered, "OnMouseExit");
                Pointer<IPointerExitHandler>(oldChain.Except(newChain), h => h.OnPointerExit(data));
                hovered = target;
                Mouse(hovered, "OnMouseEnter");
                Pointer<IPointerEnterHandler>(newChain.Except(oldChain), h => h.OnPointerEnter(data));
            }
            if (hovered != null && !hovered.destroyed) Mouse(hovered, "OnMouseOver");
            for (int button = 0; button < 3; button++)
            {
                data.button = (PointerEventData.InputButton)button;
                if (Input.GetMouseButtonDown(button))
                {
                    pressed[button] = hovered;
                    if (button == 0) Mouse(hovered, "OnMouseDown");
                    var handler = FirstHandler<IPointerDownHandler>(hovered);
                    if (handler != null) Pointer<IPointerDownHandler>(new[] { handler }, h => h.OnPointerDown(data));
                }
                if (Input.GetMouseButtonUp(button))
                {
                    var down = pressed[button];
                    pressed[button] = null;
                    if (Object.IsNull(down)) continue;
                    if (button == 0) Mouse(down, "OnMouseUp");
                    var upHandler = FirstHandler<IPointerDownHandler>(down);
                    if (upHandler != null) Pointer<IPointerUpHandler>(new[] { upHandler }, h => h.OnPointerUp(data));
                    var click = FirstHandler<IPointerClickHandler>(down);
                    if (click != null && Chain(hovered).Contains(click))
                        Pointer<IPointerClickHandler>(new[] { click }, h => h.OnPointerClick(data));
                }
            }
        }

        #endregion
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal int WaitFrame;
        internal float WaitStart, WaitStartReal;
        internal bool WaitEndOfFrame;
        internal bool Done;
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    /// <summary>
    /// Unity's WaitForSecondsRealtime is a CustomYieldInstruction polled through keepWaiting; here
    /// it is a plain YieldInstruction that Ready checks against unscaled time.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSecondsRealtime(float seconds) => Seconds = seconds;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string SceneName;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

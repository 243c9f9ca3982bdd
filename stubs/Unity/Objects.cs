// Stand-in for Unity's object model: Object, GameObject, Component, Transform, RectTransform and
// MonoBehaviour, with the hierarchy, activation, cloning and destruction the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so adding a script with this attribute does not add the component
        /// it names, as Unity would.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool IsDestroyed => destroyed;

        private static bool IsNull(Object o) => (object)o == null || o.IsDestroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name, whereas Unity appends the type in brackets, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => IsNull(this) ? "null" : name;

        /// <summary>
        /// The copy keeps the source's name, where Unity adds "(Clone)", and the rotation argument
        /// is ignored.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = PlayerLoop.Clone(source, map);
            clone.transform.SetParent(parent, false);
            clone.transform.position = position;
            if (clone.activeInHierarchy)
            {
                PlayerLoop.Activate(clone);
            }
            return (T)map[original];
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                PlayerLoop.destroyQueue.Add(obj);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public RectTransform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas in Unity only UI objects have one
            // and others have a plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            PlayerLoop.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive == activeInHierarchy || PlayerLoop.loading)
            {
                return;
            }
            if (value)
            {
                PlayerLoop.Activate(this);
            }
            else
            {
                PlayerLoop.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            if (!PlayerLoop.loading && activeInHierarchy)
            {
                PlayerLoop.Activate(this);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (GameObject g in PlayerLoop.Walk(this, activeOnly: true))
            {
                found.AddRange(g.components.OfType<T>());
            }
            return found.ToArray();
        }

        /// <summary>
        /// Compares whole names only, whereas Unity also reads a name containing '/' as a path down
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => PlayerLoop.FindActive(g => g.name == name);
        /// <summary>
        /// Any tag string is accepted: a tag that is not defined just finds nothing (null) here,
        /// where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.FindActive(g => g.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public RectTransform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsDestroyed => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public int childCount => children.Count;

        /// <summary>
        /// Positions just add up along the parent chain, because the rotation and scale Unity
        /// applies do not exist here; InverseTransformPoint works the same way.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent == null)
            {
                PlayerLoop.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (parent == null)
            {
                PlayerLoop.roots.Add(gameObject);
            }
            else
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        /// <summary>
        /// Looks at direct children; "a/b" looks for b under the child a.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current?.children.FirstOrDefault(c => c.name == part);
            }
            return current;
        }

        public Transform GetChild(int index) => children[index];
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>
        /// Anchors and pivot are not modelled, so this is just the local position, whereas in Unity
        /// it is measured from the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// A running coroutine: a stack of iterators (a nested IEnumerator runs inside its parent) and
    /// what the top one waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitFor;
        private int resumeFrame;
        private float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => waitFor is Coroutine other ? other.done : Time.frameCount >= resumeFrame && Time.time >= resumeTime;

        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    PlayerLoop.LogException(e, owner, "coroutine");
                    break;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = top.Current;
                resumeFrame = Time.frameCount + 1;
                resumeTime = waitFor is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                return;
            }
            done = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.coroutines.Where(c => c.owner == this))
            {
                c.done = true;
            }
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// What the Unity player does around the scripts: scene loading, the frame loop (Start, Update,
    /// coroutines, end-of-frame destruction), lifecycle messages by reflection and quitting.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;

        /// <summary>
        /// Every exception a script threw, as logged.
        /// </summary>
        public static readonly List<string> exceptions = new List<string>();

        public static IReadOnlyList<GameObject> Roots => roots;

        /// <summary>
        /// Forgets the previous scene and starts building a new one: objects made from now on get
        /// no messages until LoadScene.
        /// </summary>
        public static void BeginScene()
        {
            roots.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            exceptions.Clear();
            Time.frameCount = 0;
            Input.Reset();
            Application.quitting = false;
            loading = true;
        }

        /// <summary>
        /// Awake and OnEnable for every active object of the built scene, before any Start.
        /// </summary>
        public static void LoadScene()
        {
            loading = false;
            foreach (GameObject root in roots.ToList())
            {
                if (root.activeInHierarchy)
                {
                    Activate(root);
                }
            }
        }

        /// <summary>
        /// Sends only Start and Update; FixedUpdate, LateUpdate and the other per-frame messages
        /// Unity sends are never called.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            foreach (MonoBehaviour m in ActiveBehaviours().Where(m => m.enabledCalled && !m.started))
            {
                m.started = true;
                Send(m, "Start");
            }
            foreach (MonoBehaviour m in ActiveBehaviours().Where(m => m.started && m.enabledCalled))
            {
                if (m.gameObject.activeInHierarchy && !m.IsDestroyed)
                {
                    Send(m, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.Ready)
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
            Input.Reset();
            if (Application.quitting)
            {
                Quit();
            }
        }

        /// <summary>
        /// OnApplicationQuit on every active script; the player then exits.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour m in ActiveBehaviours())
            {
                Send(m, "OnApplicationQuit");
            }
            Application.quitting = true;
        }

        /// <summary>
        /// Destroyed scripts never get OnDestroy, which Unity sends, and a script destroyed on its
        /// own gets no OnDisable either, as it would in Unity.
        /// </summary>
        private static void EndOfFrame()
        {
            List<Object> queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (Object obj in queue)
            {
                GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
                if (g == null)
                {
                    continue;
                }
                if (obj is Component c)
                {
                    c.destroyed = true;
                    g.components.Remove(c);
                    continue;
                }
                if (g.activeInHierarchy)
                {
                    Deactivate(g);
                }
                foreach (GameObject d in Walk(g, activeOnly: false))
                {
                    d.destroyed = true;
                }
                g.transform.SetParent(null, false);
                roots.Remove(g);
            }
        }

        internal static IEnumerable<GameObject> Walk(GameObject root, bool activeOnly)
        {
            if (activeOnly && !root.activeSelf)
            {
                yield break;
            }
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject g in Walk(child.gameObject, activeOnly))
                {
                    yield return g;
                }
            }
        }

        internal static GameObject FindActive(Func<GameObject, bool> match)
        {
            foreach (GameObject root in roots)
            {
                foreach (GameObject g in Walk(root, activeOnly: true))
                {
                    if (match(g))
                    {
                        return g;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// All active objects of the scene, in hierarchy order.
        /// </summary>
        public static List<GameObject> ActiveObjects() => roots.ToList().SelectMany(r => Walk(r, activeOnly: true)).ToList();

        private static List<MonoBehaviour> ActiveBehaviours() => ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in Walk(root, activeOnly: true).ToList())
            {
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!m.awoken)
                    {
                        m.awoken = true;
                        Send(m, "Awake");
                    }
                    if (!m.enabledCalled && g.activeInHierarchy)
                    {
                        m.enabledCalled = true;
                        Send(m, "OnEnable");
                    }
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject g in Walk(root, activeOnly: false).ToList())
            {
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => m.enabledCalled).ToList())
                {
                    m.enabledCalled = false;
                    m.StopAllCoroutines();
                    Send(m, "OnDisable");
                }
            }
        }

        /// <summary>
        /// Calls the script's own message method (of any visibility), logging what it throws.
        /// </summary>
        private static void Send(MonoBehaviour m, string message)
        {
            Type type = m.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(m, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, m, message);
            }
        }

        /// <summary>
        /// As in Unity, a script's exception is logged and the frame goes on.
        /// </summary>
        public static void LogException(Exception e, Object context, string method)
        {
            string text = $"{e.GetType().Name} in {context?.GetType().Name}.{method} on '{context?.name}': {e.Message}\n{e.StackTrace}";
            exceptions.Add(text);
            Debug.LogError(text);
            Console.Error.WriteLine(text);
        }

        /// <summary>
        /// Deep copy of an object tree: public and [SerializeField] fields of scripts (all fields of
        /// engine components) are copied, and references into the tree point into the copy.
        /// </summary>
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component, Component)>();
            GameObject CopyTree(GameObject src)
            {
                bool wasLoading = loading;
                loading = true;
                var dst = new GameObject(src.name) { tag = src.tag };
                dst.SetActive(src.activeSelf);
                loading = wasLoading;
                roots.Remove(dst);
                map[src] = dst;
                map[src.transform] = dst.transform;
                dst.transform.localPosition = src.transform.localPosition;
                dst.transform.sizeDelta = src.transform.sizeDelta;
                foreach (Component c in src.components.Skip(1))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = dst;
                    dst.components.Add(copy);
                    map[c] = copy;
                    pairs.Add((c, copy));
                }
                foreach (Transform child in src.transform.children)
                {
                    CopyTree(child.gameObject).transform.SetParent(dst.transform, false);
                }
                return dst;
            }
            GameObject clone = CopyTree(source);
            roots.Add(clone);
            foreach ((Component src, Component dst) in pairs)
            {
                for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool kept = f.GetCustomAttribute<NonSerializedAttribute>() == null;
                        bool serialized = kept && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)));
                        if (serialized && !f.IsInitOnly)
                        {
                            f.SetValue(dst, CloneValue(f.GetValue(src), map));
                        }
                    }
                }
            }
            return clone;
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                // A fresh, empty event replaces the source's, so persistent listeners are not
                // copied as Unity's serialization copies them.
                case Events.UnityEventBase e:
                    return Activator.CreateInstance(e.GetType());
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        copy.SetValue(CloneValue(a.GetValue(i), map), i);
                    }
                    return copy;
                // Lists, arrays of non-Object values and other references are shared with the
                // source, where Unity gives the copy its own copy of each serialized value.
                default:
                    return value;
            }
        }
    }
}

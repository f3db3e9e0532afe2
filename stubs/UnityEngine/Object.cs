// Stand-in for the Unity engine: objects, game objects, components and transforms.
// Scripts get their messages (Awake, OnEnable, Start, Update ...) from Engine.cs by reflection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().Name})";
        internal object CloneMembers() => MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original)
        {
            switch (original)
            {
                case GameObject go: return go.Clone(null);
                case Component c: return c.gameObject.Clone(null).GetComponent(c.GetType());
                default:
                    var copy = (Object)original.CloneMembers();
                    copy.name = original.name + "(Clone)";
                    return copy;
            }
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go) return (T)(Object)go.Clone(parent);
            if (original is Component c) return (T)(Object)c.gameObject.Clone(parent).GetComponent(c.GetType());
            return Instantiate(original);
        }

        /// <summary>Destroyed at the end of the frame, as the engine does.</summary>
        public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Engine.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            // Unlike Unity, which keeps only root objects and warns when given a child, this stub
            // marks the root of whatever object it is given, so a child keeps its whole hierarchy.
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        bool activeSelfFlag = true;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Objects.Add(this);
            AddComponent(components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform)); // UI objects ask for a RectTransform
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Engine.NewSerializedFields(c, false);
            components.Add(c);
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && c != null);
        public T[] GetComponents<T>() => components.Where(c => c is T && c != null).Cast<T>().ToArray();

        /// <summary>The engine's SendMessage: calls the named method on every script of the object.</summary>
        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value);

        /// <summary>
        /// Only a plain name is matched here, while Unity's GameObject.Find also takes a path of
        /// names joined by slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name + "(Clone)", transform.GetType()) { tag = tag, activeSelfFlag = false };
            var map = new Dictionary<object, object> { [this] = copy, [transform] = copy.transform };
            CopyInto(copy, map);
            copy.transform.SetParent(parent, false); // keeps its local place under the new parent, as Instantiate(original, parent) does
            if (activeSelfFlag) copy.SetActive(true);
            return copy;
        }

        void CopyInto(GameObject copy, Dictionary<object, object> map)
        {
            copy.transform.localPosition = transform.localPosition;
            (copy.transform as RectTransform)?.CopyRect(transform);
            foreach (var c in components.Skip(1))
            {
                // The stub copies every field of the component, private and non-serialized ones
                // included, while Unity's Instantiate copies only serialized fields and leaves the
                // rest at their defaults.
                var cc = (Component)c.CloneMembers();
                cc.gameObject = copy; cc.ResetState(); Engine.NewSerializedFields(cc, true);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in transform.children.ToList())
            {
                var cg = new GameObject(child.gameObject.name, child.GetType()) { tag = child.gameObject.tag, activeSelfFlag = child.gameObject.activeSelfFlag };
                map[child.gameObject] = cg; map[child] = cg.transform;
                cg.transform.SetParent(copy.transform);
                child.gameObject.CopyInto(cg, map);
            }
            // References inside the copied hierarchy point at the copies, as the engine's Instantiate does.
            foreach (var cc in copy.components.Skip(1))
                foreach (var f in Engine.FieldsOf(cc.GetType()))
                    if (f.GetValue(cc) is object v && map.TryGetValue(v, out var mapped)) f.SetValue(cc, mapped);
        }
    }

    public partial class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        internal virtual void ResetState() { destroyed = false; }
    }

    public partial class Transform : Component, System.Collections.IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public System.Collections.IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            // Unlike Unity, the stub does not apply the parents' rotation and scale, so the world
            // position is only the sum of the local positions up the hierarchy.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !was);
        }
    }

    public partial class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject.activeInHierarchy && awoken) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy;
        internal bool awoken, started;
        internal override void ResetState() { base.ResetState(); awoken = started = false; }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal override void ResetState() { base.ResetState(); coroutines = new List<Coroutine>(); }

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            // Unity logs an error and starts nothing when the game object is inactive, but this
            // stub starts the coroutine whatever the object's state.
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step(); // runs to its first yield at once, as the engine does
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToList()) c.Stop(); }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            // Unity leaves a new ScriptableObject's name empty, but this stub names it after its
            // type.
            so.name = type.Name;
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }
}

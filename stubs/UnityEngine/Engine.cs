// Stand-in for the Unity engine: the player loop. The host (host/) calls RunFrame; scripts' messages
// are found by reflection (private ones too) and an exception in one is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool inFrame;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys, scene load.</summary>
        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                foreach (var b in Live().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
                // FixedUpdate runs exactly once per frame in this stub, whatever deltaTime is,
                // unlike Unity, which calls it zero, one or several times per frame to keep to the
                // fixed timestep.
                foreach (var b in Live()) Send(b, "FixedUpdate");
                foreach (var b in Live()) Send(b, "Update");
                foreach (var co in AllCoroutines()) co.Tick(false);
                foreach (var b in Live()) Send(b, "LateUpdate");
                foreach (var co in AllCoroutines()) co.Tick(true);
            }
            finally { inFrame = false; }
            FlushDestroyed();
            SceneManagement.SceneManager.LoadPending();
        }

        static List<MonoBehaviour> Live() => Objects.ToList().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>()
            .Where(b => b.enabled && !b.destroyed && b.awoken).ToList();

        static List<Coroutine> AllCoroutines() => Objects.ToList().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(b => !b.destroyed)
            .SelectMany(b => b.coroutines.ToList()).ToList();

        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            if (messages.TryGetValue((type, name + argCount), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(AnyInstance).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return messages[(type, name + argCount)] = m;
        }

        /// <summary>Calls a message on one object if it has it; returns what it returned.</summary>
        public static object Send(object target, string message, params object[] args)
        {
            var m = FindMessage(target.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(target, args);
                // Any message that returns an IEnumerator is started as a coroutine here, Update
                // included, unlike Unity, which does this only for messages such as Start and
                // ignores a coroutine-shaped Update.
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void SendMessage(GameObject go, string methodName, object value)
        {
            bool found = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                var m = FindMessage(b.GetType(), methodName, 1) is MethodInfo one && value != null ? one : FindMessage(b.GetType(), methodName, 0) ?? FindMessage(b.GetType(), methodName, 1);
                if (m == null) continue;
                found = true;
                var ps = m.GetParameters();
                Send(b, methodName, ps.Length == 0 ? new object[0] : new[] { Convert(value, ps[0].ParameterType) });
            }
            if (!found) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static IEnumerable<FieldInfo> FieldsOf(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(AnyInstance)) if (!f.IsInitOnly) yield return f;
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToList())
            {
                if (!(c is Behaviour b)) continue;
                if (nowActive) { if (!b.awoken) Awaken(b); else if (b.enabled) Send(b, "OnEnable"); }
                else if (b.awoken && b.enabled) { Send(b, "OnDisable"); (b as MonoBehaviour)?.StopAllCoroutines(); }
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
            // Outside RunFrame the object is destroyed at once in this stub, while Unity's Destroy
            // always waits until after the current Update loop.
            if (!inFrame) FlushDestroyed();
        }

        static void FlushDestroyed()
        {
            var queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var o in queue) DestroyNow(o);
        }

        static readonly HashSet<Object> destroying = new HashSet<Object>();

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed || !destroying.Add(obj)) return; // a Destroy from its own OnDisable/OnDestroy is ignored
            try { DestroyOne(obj); } finally { destroying.Remove(obj); }
        }

        static void DestroyOne(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.Skip(1).ToList()) DestroyNow(c);
                go.destroyed = go.transform.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                Objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    (b as MonoBehaviour)?.StopAllCoroutines();
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else { Send(obj, "OnDestroy"); obj.destroyed = true; }
        }

        /// <summary>Clears every object and the clock, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToList()) DestroyNow(go);
            Objects.Clear(); destroyQueue.Clear();
            Time.Reset();
            SceneManagement.SceneManager.Reset();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        float resumeAt;
        /// <summary>
        /// IsDone is an extra of this stub; Unity's Coroutine exposes no public members.
        /// </summary>
        public bool IsDone { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal void Stop() { IsDone = true; owner.coroutines.Remove(this); }

        internal void Tick(bool endOfFrame)
        {
            if (IsDone || endOfFrame != waitingOn is WaitForEndOfFrame) return;
            switch (waitingOn)
            {
                case WaitForSeconds w when Time.time < resumeAt: return;
                case CustomYieldInstruction c when c.keepWaiting: return;
                case AsyncOperation a when !a.isDone: return;
                case Coroutine c when !c.IsDone: return;
            }
            Step();
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (!more) { stack.Pop(); continue; }
                waitingOn = top.Current;
                if (waitingOn is IEnumerator nested && !(waitingOn is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (waitingOn is WaitForSeconds ws) resumeAt = Time.time + ws.seconds;
                return;
            }
            Stop();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public partial class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; protected set; }
    }
}

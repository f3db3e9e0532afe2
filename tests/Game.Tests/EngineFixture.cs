using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time, each from a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class EngineTest
    {
        protected EngineTest() { Engine.Reset(); Debug.Logged.Clear(); }

        protected static void Frames(int n) { for (int i = 0; i < n; i++) Engine.RunFrame(); }

        /// <summary>A scene object as a scene file holds it: its serialized values are set before Awake.</summary>
        protected static T Place<T>(string name, System.Action<T> setup = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var c = go.AddComponent<T>();
            setup?.Invoke(c);
            go.SetActive(true);
            return c;
        }

        protected static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }
}

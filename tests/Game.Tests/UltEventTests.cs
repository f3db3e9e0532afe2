/*
 * Checks listener handling on UltEvent types, their persistent calls, and UltEventHolder, logging
 * each call into calls as a tag followed by its argument. Invoke runs persistent calls before
 * runtime listeners. An exception from either is logged to Debug.Logged and stops the rest of that
 * invoke. The last test registers two scene builders so that a holder's persistent call can load a
 * scene.
 */
using System;
using System.Collections.Generic;
using UltEvents;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class UltEventTests : EngineTest
    {
        readonly List<string> calls = new List<string>();
        void Log(string who, object arg) => calls.Add(who + arg);

        [Fact]
        public void RuntimeListenersAreAddedRemovedAndGetTheArguments()
        {
            Action<int> a = x => Log("a", x), b = x => Log("b", x), c = x => Log("c", x);
            UltEvent<int> one = null;
            one += a;                          // creates the event
            UltEvent<int>.AddCall(ref one, b);
            one.OnInvoke += c;
            one.Invoke(1);
            one -= a;
            UltEvent<int>.RemoveListener(ref one, b);
            one.Invoke(2);
            UltEvent<int> converted = (Action<int>)(x => Log("d", x));
            converted.Invoke(3);
            // Trace: a, b and c all see 1; after a and b are removed only c sees 2; the converted
            // delegate gives d3.
            Assert.Equal(new[] { "a1", "b1", "c1", "c2", "d3" }, calls);
            Assert.Null((UltEvent<int>)(Action<int>)null);
            // Converting a null delegate and subtracting from a null event both yield null rather
            // than throwing.
            Assert.Null((UltEvent<int>)null - a);

            UltEvent<string, int> two = (Action<string, int>)((s, n) => Log(s, n));
            UltEvent<string, int>.AddCall(ref two, (s, n) => throw new InvalidOperationException(s));
            two += (s, n) => Log("never", n);
            two.Invoke("e", 4);                // the throw is logged, not rethrown, and skips the rest
            Assert.Equal("e4", calls[^1]);
            // Six entries: the five from above plus e4; the throwing call stops the "never"
            // listener.
            Assert.Equal(6, calls.Count);
            Assert.IsType<InvalidOperationException>(Assert.Single(Debug.Logged));
        }

        [Fact]
        public void PersistentCallsRunFirstWithTheInvokesArguments()
        {
            Action<string, int> stored = (s, n) => Log("p" + s, n);
            var two = new UltEvent<string, int>();
            two.OnInvoke += (s, n) => Log("r" + s, n);
            two.PersistentCalls += stored;
            two.Invoke("x", 1);
            two.Invoke("y", 2);                // the arguments are cached afresh each time
            two.PersistentCalls -= stored;
            two.Invoke("z", 3);
            Assert.Equal(new[] { "px1", "rx1", "py2", "ry2", "rz3" }, calls);

            var one = new UltEvent<int>();
            one.PersistentCalls += x => throw new ArgumentException("stored");
            one.OnInvoke += x => Log("r", x);
            one.Invoke(4);                     // a throwing persistent call is logged as itself and skips the listeners
            Assert.IsType<ArgumentException>(Assert.Single(Debug.Logged));
            // The lowercase invoke rethrows instead of logging; neither call reaches the "r"
            // listener, so calls stays at 5.
            Assert.Throws<ArgumentException>(() => one.invoke(5));
            Assert.Equal(5, calls.Count);
        }

        [Fact]
        public void HolderCreatesItsEventOnReadAndInvokesItsSceneCall()
        {
            SceneManager.Register("Events", () =>
            {
                var menu = Place<MainMenu>("MainMenu", m => m.SceneName = "Level");
                // The holder's persistent call is menu.StartGame, which the test expects to load
                // menu's SceneName, "Level".
                Place<UltEventHolder>("Holder", h => h.Event.PersistentCalls += menu.StartGame);
            });
            SceneManager.Register("Level", () => new GameObject("LevelRoot"));

            var empty = Place<UltEventHolder>("Empty", h => h.Event = null);   // the serializer fills it; cleared as a script may
            empty.Invoke();                    // no event assigned: nothing, and none is created
            Assert.Null(Field<UltEvent>(empty, "_Event"));
            // Reading Event while it is null creates one and keeps it, so two reads return the
            // same instance.
            Assert.Same(empty.Event, empty.Event);

            SceneManager.LoadScene("Events");
            GameObject.Find("Holder").SendMessage("Invoke");
            Assert.Equal("Level", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.Find("LevelRoot"));
        }
    }
}

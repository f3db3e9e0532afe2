/*
 * Drives UpdateManager and several scene scripts through the EngineTest harness. Place creates a
 * component on a new object, Frames steps the engine loop, Field reads private fields, and
 * Debug.Logged collects logged exceptions. Registration through the manager's own path logs an
 * exception and joins nothing. Join therefore writes scripts into the three script arrays by
 * reflection, growing each array with IncludeBehaviour and raising its matching count field. The
 * asserts then check which hooks each frame calls and how disabling, removal and destruction
 * change that. They also check the timing and position logic of Counter, GameManager and
 * LevelManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SceneScriptLoopTests : EngineTest
    {
        /// <summary>
        /// Counts calls to Hook65, Hook83 and Hook101, one of each per frame once joined;
        /// KeepWhenDisabled sets the inherited updateWhenDisabled flag.
        /// </summary>
        class Hooked : OverridableMonoBehaviour
        {
            public int updates, fixedUpdates, lateUpdates;
            public override void Hook65() => updates++;
            public override void Hook83() => fixedUpdates++;
            public override void Hook101() => lateUpdates++;
            public void KeepWhenDisabled(bool keep) => updateWhenDisabled = keep;
        }

        /// <summary>
        /// Each array field paired with the count field that must move with it; Join and the final
        /// checks walk the pairs together.
        /// </summary>
        static readonly (string array, string count)[] Arrays =
            { ("updateableScripts", "toUpdate"), ("fixedUpdateableScripts", "toFixedUpdate"), ("lateUpdateableScripts", "toLateUpdate") };

        /// <summary>
        /// Writes a non-public instance field by name; with a wrong name GetField returns null and
        /// the SetValue call then throws.
        /// </summary>
        static void Set(object target, string name, object value) =>
            target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>What AddToArrays does past its hidden method names: the script joins all three arrays.</summary>
        static void Join(UpdateManager manager, OverridableMonoBehaviour script)
        {
            foreach (var (array, count) in Arrays)
            {
                // IncludeBehaviour returns a new array with the script appended, so the field is
                // replaced rather than changed in place.
                Set(manager, array, manager.IncludeBehaviour(Field<OverridableMonoBehaviour[]>(manager, array), script));
                Set(manager, count, Field<int>(manager, count) + 1);
            }
        }

        [Fact]
        public void RegistrationStopsAtTheHiddenMethodNamesAndTheLoopCallsTheJoinedScripts()
        {
            var manager = Place<UpdateManager>("UpdateManager");
            var a = Place<Hooked>("A");
            // Awake's registration meets the hidden name at UpdateManager.cs:122: logged, nothing joined.
            Assert.Single(Debug.Logged);
            Assert.Empty(Field<OverridableMonoBehaviour[]>(manager, "updateableScripts"));
            // The static entry point fails as well, so no script can join through it.
            Assert.ThrowsAny<System.Exception>(() => UpdateManager.RegisterBehaviour(a));

            var b = Place<Hooked>("B");
            Join(manager, a); Join(manager, b);
            Frames(2);
            Assert.All(new[] { a, b }, h => Assert.Equal((2, 2, 2), (h.updates, h.fixedUpdates, h.lateUpdates)));

            // Disabled: still called while updateWhenDisabled holds (its default), skipped once it is off.
            a.enabled = false;
            b.enabled = false; b.KeepWhenDisabled(false);
            Frames(1);
            // a keeps updating while disabled because updateWhenDisabled is on by default; b, with
            // it off, stays at 2.
            Assert.Equal((3, 2), (a.updates, b.updates));
            b.enabled = true; b.gameObject.SetActive(false);
            Frames(1);
            // Enabled again but on an inactive object, b is still skipped, so its late updates
            // stay at 2 while a reaches 4.
            Assert.Equal((4, 2), (a.updates, b.lateUpdates));

            // The remover takes a script out of all three arrays; the destroyer also destroys its object.
            UpdateManager.RemoveBehaviour(a);
            UpdateManager.RemoveBehaviour(a); // absent: no change, no throw
            b.gameObject.SetActive(true);
            Frames(1);
            // The removed a stays at 4, and b, active again, resumes at 3.
            Assert.Equal((4, 3), (a.updates, b.updates));
            UpdateManager.RemoveAndDestroyObject(b);
            // Destroyed objects compare equal to null, so both b and its object read as null here.
            Assert.True(b == null && b.gameObject == null);
            Assert.All(Arrays, x => Assert.Equal(0, Field<int>(manager, x.count)));
            Assert.All(Arrays, x => Assert.Empty(Field<OverridableMonoBehaviour[]>(manager, x.array)));

            // The array helpers keep order.
            var (c, d) = (Place<Hooked>("C"), Place<Hooked>("D"));
            var dac = new OverridableMonoBehaviour[] { d, a, c };
            Assert.Equal(new OverridableMonoBehaviour[] { d, c }, manager.ExcludeBehaviour(dac, a));
            // IncludeBehaviour appends even a script already present, so the arrays can hold
            // duplicates.
            Assert.Equal(new OverridableMonoBehaviour[] { d, a, c, a }, manager.IncludeBehaviour(dac, a));
            Assert.True(manager.ContainsBehaviour(dac, c));
            Assert.False(manager.ContainsBehaviour(new[] { d }, c));
            // ExcludeBehaviour expects the script to be present; for an absent one it throws
            // IndexOutOfRangeException.
            Assert.Throws<System.IndexOutOfRangeException>(() => manager.ExcludeBehaviour(new[] { d }, c));

            // A script destroyed without being removed is skipped as null, and the others still run.
            Join(manager, d); Join(manager, a); Join(manager, c);
            int logged = Debug.Logged.Count;
            // a is still in all three arrays when its object is destroyed; no log entry is added,
            // and d and c each get their first call.
            Object.Destroy(a.gameObject);
            Frames(1);
            Assert.Equal(logged, Debug.Logged.Count);
            Assert.Equal((1, 1), (d.updates, c.lateUpdates));
        }

        [Fact]
        public void TheExamplesCountTheEngineUpdateAndTheManagerHook()
        {
            var manager = Place<UpdateManager>("UpdateManager");
            var unity = Place<ExampleUnityUpdate>("ExampleUnityUpdate");
            var managed = Place<ExampleUpdateManagerUpdate>("ExampleUpdateManagerUpdate");
            Join(manager, managed);
            Frames(5);
            // One script counts through the engine's own Update, the other through the manager
            // hook once joined; five frames give five on each.
            Assert.Equal((5, 5), (Field<int>(unity, "counter"), Field<int>(managed, "counter")));
        }

        [Fact]
        public void CounterTimesEachFrameAfterTheDelayAndItsReportStopsAtTheHiddenLabel()
        {
            var counter = Place<Counter>("Counter");
            long frames = 0, ticks = 0;
            for (int i = 0; i < 150; i++)
            {
                Frames(1);
                // Only frames at or past startDelay are timed; their lastFrameTicks must add up to
                // totalTicks, and their count must equal frameCount.
                if (Time.time >= counter.startDelay) { frames++; ticks += Field<long>(counter, "lastFrameTicks"); }
                // The report at 1 s finds no frame timed yet; the one at 2 s meets Counter.cs:130.
                Assert.Equal(Time.time < 2.02f ? 0 : 1, Debug.Logged.Count);
            }
            Assert.Equal(90, frames);
            Assert.Equal(frames, Field<long>(counter, "frameCount"));
            Assert.Equal(ticks, Field<long>(counter, "totalTicks"));
            Assert.True(ticks > 0);
        }

        [Fact]
        public void GameManagerTakesTheCarsPositionAfterItsDelay()
        {
            var car = new GameObject("Car");
            // The callback configures GameManager before its first frame: Delay 0.5, offset
            // (2,0,5), and its own z at -10.
            var manager = Place<GameManager>("GameManager", g =>
            {
                g.CarToFollow = car; g.Delay = 0.5f; g.TargetOffset = new Vector3(2, 0, 5);
                g.transform.position = new Vector3(0, 0, -10);
            });
            Frames(20);
            // Still zero after 20 frames, so the car's position has not been read yet.
            Assert.Equal(Vector3.zero, manager.StartPosition);
            car.transform.position = new Vector3(4, 1, 3); // moved during the wait: read after it
            Frames(20);
            // Worked: the car at (4,1,3) with offset (2,0,5) gives x 4-2 = 2 and y 1 from the car,
            // while z stays the manager's own -10.
            Assert.Equal(new Vector3(2, 1, -10), manager.StartPosition);
        }

        [Fact]
        public void LevelManagerDrivesThePairApartAndMirrorsTheMotor()
        {
            var car = new GameObject("Car").transform;
            var motor = new JointMotor2D { motorSpeed = 100, maxMotorTorque = 1000 };
            var front = new GameObject("FrontWheel", typeof(Rigidbody2D), typeof(HingeJoint2D));
            var back = new GameObject("BackWheel", typeof(Rigidbody2D), typeof(HingeJoint2D));
            foreach (var wheel in new[] { front, back }) { wheel.transform.SetParent(car); wheel.GetComponent<HingeJoint2D>().motor = motor; }
            var level = front.AddComponent<LevelManager>();
            level.SpeedScale = 10;
            Frames(1);
            float speed = Field<float>(level, "speed");
            // Only a range is asserted for speed; every later check is expressed through the value
            // read back.
            Assert.InRange(speed, 6f, 13f);
            Assert.Equal((speed, 0f, -speed), (front.GetComponent<Rigidbody2D>().velocity.x, front.GetComponent<Rigidbody2D>().velocity.y, back.GetComponent<Rigidbody2D>().velocity.x));
            var (f, b) = (front.GetComponent<HingeJoint2D>().motor, back.GetComponent<HingeJoint2D>().motor);
            // The front motor is scaled by speed/SpeedScale, e.g. speed 8 gives 100*8/10 = 80; the
            // back motor mirrors it at -80, and both keep torque 1000.
            Assert.Equal(100 * speed / 10, f.motorSpeed, 3);
            Assert.Equal((-f.motorSpeed, 1000f, 1000f), (b.motorSpeed, f.maxMotorTorque, b.maxMotorTorque));
        }
    }
}

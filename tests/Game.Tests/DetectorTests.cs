/*
 * Drives the anti-cheat detectors and small platform helpers through the test engine.
 * PlaceDetector puts a counting UnityEvent into each detector's private detectionEvent before
 * Awake, so tests read detections from a one-element array. Play runs frames against the real
 * clock so that engine time and wall time can be compared. Other tests send engine messages
 * directly to step a detector one check at a time, and they read private state through Field.
 * Physics.collisions and Application.platform are restored in finally blocks after the tests
 * change them.
 */
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Reflection;
using System.Threading;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    public class DetectorTests : EngineTest
    {
        /// <summary>A detector on a scene object whose serialized detection event counts detections.</summary>
        static T PlaceDetector<T>(System.Action<T> setup, int[] detections) where T : ActDetectorBase => Place<T>(typeof(T).Name, d =>
        {
            // The caller's counter is shared through an array element because the caller keeps
            // reading it after setup returns. Each invocation of the event adds one to
            // detections[0].
            var e = new UnityEvent();
            e.AddListener(() => detections[0]++);
            // detectionEvent is private to ActDetectorBase, so it is looked up on that base type
            // rather than on T. Setting it inside the Place setup makes the event exist before the
            // detector wakes.
            typeof(ActDetectorBase).GetField("detectionEvent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(d, e);
            setup(d);
        });

        /// <summary>Frames at the real clock's pace.</summary>
        static void Play(double seconds)
        {
            // Each pass runs one frame and then sleeps 10 ms until the stopwatch passes the given
            // seconds. That is under 100 frames a second, and engine time keeps pace with wall
            // time unless Time.speed scales it.
            for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds; Thread.Sleep(10)) Engine.RunFrame();
        }

        [Fact]
        public void SpeedHackFiresOnlyWhenTheEngineClockRunsAhead()
        {
            var detections = new int[1];
            // With checks every 0.1 s, about 0.6 s at normal speed gives roughly six checks and no
            // mismatch.
            var detector = PlaceDetector<SpeedHackDetector>(d => d.CheckInterval = 0.1f, detections);
            Play(0.6);
            Assert.Equal(0, detections[0]);

            Time.speed = 8; // 0.7 s of extra engine time per 0.1 s check: over the 0.5 s threshold
            Play(0.2);
            Assert.Equal(0, detections[0]); // three mismatches are allowed
            // A further 0.6 s at 8x pushes the mismatches past the three allowed, so exactly one
            // detection fires.
            Play(0.6);
            Assert.Equal(1, detections[0]);
            Assert.True(detector == null); // disposed after detection
        }
    
        [Fact]
        public void AndroidBridgeReachesThePluginOnlyOnAndroid()
        {
            // Calls records every plugin call. Clearing it first leaves only this test's calls in
            // the comparison below.
            AndroidJavaClass.Calls.Clear();
            AndroidBridge.SendNativeFlag("sound", true);
            AndroidBridge.LogNativeMessage("tag", "hi");
            // Off Android, HasNativeFeature answers false and no call reaches the plugin class.
            Assert.False(AndroidBridge.HasNativeFeature("vibration"));
            Assert.Empty(AndroidJavaClass.Calls);

            Application.platform = RuntimePlatform.Android;
            // Answers maps a plugin method name to its return value, and this entry makes the
            // feature query return true.
            AndroidJavaClass.Answers["ADBCCDDBABDBCABDBDBCBDC"] = true;
            try
            {
                AndroidBridge.SendNativeFlag("sound", true);
                AndroidBridge.PostNativeFlag("sound", false);
                AndroidBridge.LogNativeMessage("tag", "hi");
                Assert.True(AndroidBridge.HasNativeFeature("vibration"));
            }
            finally { Application.platform = RuntimePlatform.LinuxPlayer; AndroidJavaClass.Answers.Clear(); }

            // The four recorded names follow the four calls inside try, one each. PostNativeFlag
            // passes its key and value through unchanged, and LogNativeMessage passes its tag and
            // text.
            Assert.Equal(new[] { "CBDCBCDADDCCCAAACBABCBA", "CDCDCCBDCBCDBCDBCBBDAAB", "DBBAACCBDDCDCBACADBADDC", "ADBCCDDBABDBCABDBDBCBDC" },
                AndroidJavaClass.Calls.ConvertAll(c => c.method));
            Assert.Equal(new object[] { "sound", false }, AndroidJavaClass.Calls[1].args);
            Assert.Equal(new object[] { "tag", "hi" }, AndroidJavaClass.Calls[2].args);
        }

        [Fact]
        public void VerticalScopeOpensAndClosesOneGroup()
        {
            // Each VerticalScope opens one vertical group when built and closes it when disposed,
            // with or without a style. Nesting raises the count to 2, and leaving both scopes
            // returns it to 0.
            using (new VerticalScope(new GUIStyle()))
            {
                Assert.Equal(1, GUILayout.OpenVerticalGroups);
                using (new VerticalScope()) Assert.Equal(2, GUILayout.OpenVerticalGroups);
            }
            Assert.Equal(0, GUILayout.OpenVerticalGroups);
        }
    
        /// <summary>One online check: the detector asks the NTP server and hands the answer to its own comparison.</summary>
        static double CheckOnline(TimeCheatingDetector detector, int port)
        {
            detector.NtpServerPort = port;
            // HandleTimeSample is not public, so it is bound by name as a delegate on this
            // detector. Each answer therefore goes through the detector's own comparison.
            var handle = (System.Action<double>)System.Delegate.CreateDelegate(typeof(System.Action<double>), detector, "HandleTimeSample");
            double answer = double.NaN;
            using var done = new ManualResetEventSlim();
            detector.QueryNtpServer("127.0.0.1", ms =>
            {
                answer = ms;
                // An exception from the comparison is logged, not rethrown, so done is still set
                // and the wait does not stall on it.
                try { handle(ms); } catch (System.Exception e) { Debug.LogException(e); }
                done.Set();
            });
            // The answer can arrive through a callback on another path. Waiting at most 3 s on the
            // event turns a missing answer into a failed assertion.
            Assert.True(done.Wait(3000));
            return answer;
        }

        [Fact]
        public void TimeCheatingComparesTheOnlineTimeWithTheDeviceClock()
        {
            var detections = new int[1];
            var failures = 0;
            var detector = PlaceDetector<TimeCheatingDetector>(d => d.MaxAllowedDriftMinutes = 5, detections);
            Frames(2); // its start stops at the hidden InvokeRepeating name (TimeCheatingDetector.RepeatingCheck.cs:385)
            // Start's failure shows up as the last logged entry, a DivideByZeroException.
            Assert.IsType<System.DivideByZeroException>(Debug.Logged[^1]);
            // The failure handler now counts into failures, and ResumeDetector restarts the
            // detector so the manual checks below are compared.
            typeof(TimeCheatingDetector).GetField("TimeReadFailedHandler", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(detector, (UnityAction)(() => failures++));
            detector.gameObject.SendMessage("ResumeDetector");

            int closedPort;
            // This responder answers 2 minutes ahead, within MaxAllowedDriftMinutes 5, so neither
            // counter moves. Its port is kept so it can be queried again after the responder is
            // closed.
            using (var honest = new Ntp.NtpResponder(System.TimeSpan.FromMinutes(2)))
            {
                closedPort = honest.Port;
                var serverMs = CheckOnline(detector, honest.Port);
                // NTP time counts from 1900-01-01, so the device time is put on the same base. The
                // 2-minute offset is 120000 ms, expected within ±1000 ms.
                var deviceMs = (System.DateTime.UtcNow - new System.DateTime(1900, 1, 1)).TotalMilliseconds;
                Assert.InRange(serverMs - deviceMs, 119000, 121000); // the reply's timestamp is read right
            }
            Assert.Equal((0, 0), (failures, detections[0]));

            Assert.Equal(-1, CheckOnline(detector, closedPort)); // the server is gone: the error result, not the last reply
            // The failed read raises only the failure count.
            Assert.Equal((1, 0), (failures, detections[0]));

            // A server 30 minutes behind exceeds the 5-minute drift, so this query adds one
            // detection and no failure.
            using (var cheat = new Ntp.NtpResponder(System.TimeSpan.FromMinutes(-30))) CheckOnline(detector, cheat.Port);
            Assert.Equal((1, 1), (failures, detections[0]));
        }
    
        [Fact]
        public void WallHackChecksCountOnlyWhatACheatChanges()
        {
            var detections = new int[1];
            var detector = PlaceDetector<WallHackDetector>(d => d.DetectionLevel = 2, detections);
            Frames(3); // builds its objects, then stops at the rigidbody probe's hidden name (WallHackDetector.cs:311)
            Assert.NotNull(GameObject.Find("Shield").GetComponent<BoxCollider>());
            // isDetecting is true, so the detector started checking before its start stopped
            // partway.
            Assert.True(Field<bool>(detector, "isDetecting"));

            detector.gameObject.SendMessage("Check"); // the wireframe check: its test render reads back as drawn
            Frames(2);
            // A WireframeSample of 0 after the wireframe check means no mismatch was counted.
            Assert.Equal((byte)0, Field<byte>(detector, "WireframeSample"));

            // Each send is the engine's Invoke of a raycast check (CheckRaycastHits is the other); its own reschedule is a hidden name.
            for (int i = 0; i < 4; i++) { detector.gameObject.SendMessage("RunRaycastCheck"); detector.gameObject.SendMessage("CheckRaycastHits"); }
            // With collisions on, the raycasts hit, so four rounds leave the miss count at 0.
            Assert.Equal((byte)0, Field<byte>(detector, "RaycastSample"));

            // With collisions off, every probe ray misses. The finally block turns collisions back
            // on for later tests.
            Physics.collisions = false;
            try
            {
                detector.gameObject.SendMessage("RunRaycastCheck");
                detector.gameObject.SendMessage("CheckRaycastHits");
                // One pair of sends counts two misses, which equals DetectionLevel 2, so there is
                // no detection yet.
                Assert.Equal(((byte)2, 0), (Field<byte>(detector, "RaycastSample"), detections[0]));
                detector.gameObject.SendMessage("RunRaycastCheck");
                Assert.Equal(1, detections[0]); // the third miss in a row is over DetectionLevel 2
            }
            finally { Physics.collisions = true; }
        }
    
        [Fact]
        public void DetectorWithoutAutoDisposeStopsAfterDetectionAndStaysStoppedOnReEnable()
        {
            var detections = new int[1];
            // With AllowedCheatCount 0, the first mismatch detects. With autoDispose false, the
            // component stays after a detection.
            var detector = PlaceDetector<SpeedHackDetector>(d => { d.CheckInterval = 0.1f; d.AllowedCheatCount = 0; d.autoDispose = false; }, detections);
            Frames(1);
            detector.enabled = false; // paused while started, resumed on enable
            detector.enabled = true;
            Assert.True(Field<bool>(detector, "isDetecting"));

            // At 8x each 0.1 s check mismatches, and 0.5 s yields exactly one detection.
            Time.speed = 8;
            Play(0.5);
            Assert.Equal(1, detections[0]);
            Assert.True(detector != null);
            // The detector survives the detection but stops checking.
            Assert.False(Field<bool>(detector, "isDetecting"));

            // Re-enabling after a detection does not restart it: no further detection fires and
            // isDetecting stays false.
            detector.enabled = false;
            detector.enabled = true;
            Play(0.3);
            Assert.Equal((1, false), (detections[0], Field<bool>(detector, "isDetecting")));
        }
    
        [Fact]
        public void PerformanceTestsStopAtTheHiddenHeader()
        {
            Place<CodeStage.AntiCheat.Examples.ObscuredPerformanceTests>("ObscuredPerformanceTests");
            Frames(1); // Start runs the cases; the report header is hidden (ObscuredPerformanceTests.cs:13)
            // Start logs exactly one entry, a DivideByZeroException, and nothing else.
            Assert.IsType<System.DivideByZeroException>(Assert.Single(Debug.Logged));
        }
    }
}

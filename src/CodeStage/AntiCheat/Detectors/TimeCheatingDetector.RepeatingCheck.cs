/*
 * Keeps one shared time-cheating detector and repeatedly compares a network time reading with the
 * local time elapsed since start, calling OnCheatingDetected when the two drift too far apart.
 * Static entry points read or write a single static instance slot and then act on that object:
 * starting a repeating check, stopping, disposing, or swapping the read-failure callback.
 * StartRepeatingCheck stores the callbacks and interval and schedules a method by name with
 * InvokeRepeating. The sampling methods run only while isDetecting is true and pass
 * HandleTimeSample to QueryNtpServer, while OnTimeDataReceived turns a reply's timestamp bytes
 * into milliseconds for ServerTimeReceived. Awake and OnDestroy keep InstanceCount in step, and
 * the scene-load handlers call EnsureSingleInstance to dispose detectors that aren't kept alive.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

#pragma warning disable 1591
// ReSharper disable CheckNamespace

namespace CodeStage.AntiCheat.Detectors
{
    public partial class TimeCheatingDetector : ActDetectorBase
    {
        /// <summary>
        /// Reads and writes the same static instance field as GetInstance, GetActiveDetector,
        /// GetSharedDetector and the private setters below, so a value stored through any one of
        /// them is seen by all of them.
        /// </summary>
        public static TimeCheatingDetector CurrentInstance
        {
            get { return instance; }
            private set { instance = value; }
        }

        public static void StartDetection(UnityAction cheatingStartedHandler, UnityAction cheatingStoppedHandler = null)
        {
            // The check interval is read from the instance returned by LazyInstance and passed on
            // as the repeat period.
            RegisterCallbackWithPeriod(cheatingStartedHandler, cheatingStoppedHandler, LazyInstance.CheckIntervalSeconds);
        }

        public static TimeCheatingDetector GetInstance()
        {
            return instance;
        }

        public static TimeCheatingDetector GetActiveDetector()
        {
            return instance;
        }

        public static TimeCheatingDetector GetSharedDetector()
        {
            return instance;
        }

        /// <summary>
        /// Like ApplyInstance, ReplaceInstance, AssignInstance2 and StoreInstance, this overwrites
        /// the shared slot without checking which detector holds it now, unlike the identity check
        /// in DisposeInternal.
        /// </summary>
        private static void SetInstance2(TimeCheatingDetector value)
        {
            instance = value;
        }

        private static void ApplyInstance(TimeCheatingDetector value)
        {
            instance = value;
        }

        private static void ReplaceInstance(TimeCheatingDetector value)
        {
            instance = value;
        }

        private static void AssignInstance2(TimeCheatingDetector value)
        {
            instance = value;
        }

        private static void StoreInstance(TimeCheatingDetector value)
        {
            instance = value;
        }

        /// <summary>
        /// When the shared slot is empty nothing is called, so this can run before any detector
        /// exists or after disposal.
        /// </summary>
        public static void StopDetection()
        {
            if (CurrentInstance != null)
            {
                ReadActiveInstance().StopDetectionInternal();
            }
        }

        public static void StopCurrentDetection()
        {
            if (GetInstance() != null)
            {
                GetActiveDetector().StopDetectionInternal();
            }
        }

        public static void StopSharedDetection()
        {
            if (GetSharedDetector() != null)
            {
                Instance().StopDetectionInternal();
            }
        }

        /// <summary>
        /// Goes through the overridden DisposeInternal, which also empties the shared slot and
        /// closes a connected socket; with no detector present it does nothing.
        /// </summary>
        public static void ReleaseInstance()
        {
            if (Instance() != null)
            {
                GetSharedDetector().DisposeInternal();
            }
        }

        /// <summary>
        /// The handler becomes TimeReadFailedHandler, which HandleTimeSample calls when a reading
        /// is zero or negative; with no detector the handler is dropped and an error is logged.
        /// </summary>
        public static void SetDetectionCallback(UnityAction cheatingStoppedHandler)
        {
            if (GetInstance() != null)
            {
                Instance().TimeReadFailedHandler = cheatingStoppedHandler;
            }
            else
            {
                Debug.LogError(RsaTextCodec.Decode(new byte[] { 88, 93, 127, 236, 1, 138, 58, 47, 102, 232, 238, 109, 174, 102, 168, 214, 7, 119, 3, 51, 113, 22, 247, 181, 39, 204, 62, 246, 147, 227, 217, 138, 90, 65, 116, 11, 57, 174, 144, 89, 118, 252, 84, 78, 199, 198, 252, 238, 57, 117, 81, 82, 100, 206, BufferLength, 2, 28, 58, 149, 115, 164, 40, 193, 18, 195, 231, 125, 18, 93, 70, 68, 235, 50, 1, 234, 167, 37, 88, 5, 85, 127, 17, 32, 177, 89, 231, 130, 9, 26, 85, 214, 210, 191, 195, 65, 41, 3, 22, 189, 175, 108, 79, 171, 232, 69, 243, 0, 2, 137, 190, 182, 215, 254, 117, 56, 178, 120, 205, 84, 184, 154, 247, 112, 13, 3, 193, 249, 198 }, false));
            }
        }

        /// <summary>
        /// Same assignment as SetDetectionCallback; only the existence check goes through
        /// GetSharedDetector instead of GetInstance.
        /// </summary>
        public static void SetDetectionCallbackForCurrent(UnityAction cheatingStoppedHandler)
        {
            if (GetSharedDetector() != null)
            {
                Instance().TimeReadFailedHandler = cheatingStoppedHandler;
            }
            else
            {
                Debug.LogError(RsaTextCodec.Decode(new byte[] { 16, 16, 237, 92, 78, 229, 109, 12, 27, 96, 195, 149, 44, 73, 69, 190, 254, 69, 108, 104, 63, 243, 31, 56, 196, 194, 130, 245, 4, 153, 217, 165, 8, 127, 246, 14, 248, 184, 224, 105, 186, 9, 136, 166, 159, 249, 8, 65, 126, 172, 32, 6, 196, 86, 41, 175, 152, 241, 110, 53, 237, 205, 2, 167, 155, 206, 88, 106, 221, 159, 212, 92, 228, 210, 41, 53, 74, 196, 228, 54, 237, 110, 24, 110, 39, 60, 185, 99, 132, 165, 161, 35, 205, 68, 205, 14, 108, 61, 190, 237, 174, 27, 116, 199, 94, 120, 127, 49, 244, 110, 131, 70, 159, 196, 60, 166, 40, 244, 116, 184, 222, 22, 130, 231, 18, 64, 36, 198 }, false));
            }
        }

        /// <summary>
        /// Restarts with null handlers and the stored interval. StartRepeatingCheck then either
        /// stops early (already detecting, component disabled, or no event listener) or overwrites
        /// detectionCallback and TimeReadFailedHandler with null, so earlier delegate callbacks are
        /// cleared.
        /// </summary>
        public static void RestartInstanceCheck()
        {
            if (GetSharedDetector() != null)
            {
                GetInstance().StartRepeatingCheck(null, null, Instance().CheckIntervalSeconds);
            }
            else
            {
                Debug.LogError(RsaTextCodec.Decode(new byte[] { 115, 36, 91, 194, 225, 125, 38, 155, 223, 134, 7, 240, 17, 141, 174, 148, 114, 243, 13, 99, 220, 13, 57, 82, 86, 243, 185, 29, 246, 238, 205, 152, 77, 108, 192, 243, 240, 218, 235, 105, 124, 143, 154, 216, 189, 253, 250, 168, 136, 186, 245, 63, 196, 171, 59, 7, 141, 94, 227, 37, 95, 154, 83, 190, 118, 213, 168, 216, 22, 185, 118, 242, 60, 251, 18, 43, 192, 152, 97, 231, 43, 119, 196, 207, 219, 101, 214, 99, 139, 17, 94, 194, 187, 79, 239, 238, 78, 203, 143, 217, 160, 253, 177, 78, 196, 8, 101, 56, 83, 86, 32, 191, 189, 158, 233, 141, 240, 37, 31, 111, 47, 61, 16, 220, 254, 253, 113, 98 }, false));
            }
        }

        /// <summary>
        /// Each of these scene-load handlers ignores its Scene and LoadSceneMode arguments and only
        /// runs EnsureSingleInstance.
        /// </summary>
        private void OnSceneLoadedReset(Scene scene, LoadSceneMode mode)
        {
            EnsureSingleInstance();
        }

        private void OnSceneLoadedRecheck(Scene scene, LoadSceneMode mode)
        {
            EnsureSingleInstance();
        }

        private void OnSceneLoadedRestart(Scene scene, LoadSceneMode mode)
        {
            EnsureSingleInstance();
        }

        private void OnSceneLoadedRebind(Scene scene, LoadSceneMode mode)
        {
            EnsureSingleInstance();
        }

        private void OnSceneLoadedVerify(Scene scene, LoadSceneMode mode)
        {
            EnsureSingleInstance();
        }

        /// <summary>
        /// Resuming is refused when there is neither a delegate callback nor an event listener, so
        /// a detector with nowhere to report stays off; PauseDetection and ArmDetection share this
        /// guard, while DisarmDetection and SuspendDetection clear the flag unconditionally.
        /// </summary>
        protected override void ResumeDetector()
        {
            if (detectionCallback == null && !detectionEventHasListener) return;

            isDetecting = true;
        }

        private void PauseDetection()
        {
            if (detectionCallback == null && !detectionEventHasListener) return;

            isDetecting = false;
        }

        private void ArmDetection()
        {
            if (detectionCallback == null && !detectionEventHasListener) return;

            isDetecting = true;
        }

        private void DisarmDetection()
        {
            isDetecting = false;
        }

        private void SuspendDetection()
        {
            isDetecting = false;
        }

        /// <summary>
        /// Repeats DisposeInternal's steps, but empties the slot through SetInstance instead of the
        /// CurrentInstance setter.
        /// </summary>
        private void ShutdownDetector()
        {
            base.DisposeInternal();
            if (GetActiveDetector() == this)
            {
                SetInstance(null);
            }

            if (udpSocket != null && udpSocket.Connected)
            {
                udpSocket.Close();
            }
        }

        /// <summary>
        /// Base cleanup runs first; the slot is then cleared only if it still points at this
        /// object, so disposing a duplicate detector leaves the one that owns the slot registered.
        /// </summary>
        protected override void DisposeInternal()
        {
            base.DisposeInternal();
            if (CurrentInstance == this)
            {
                CurrentInstance = null;
            }

            // The socket is closed only when Connected reports true.
            if (udpSocket != null && udpSocket.Connected)
            {
                udpSocket.Close();
            }
        }

        /// <summary>
        /// Pairs with Awake: the count drops by one for the increment made there.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            InstanceCount--;
            // SceneManager.sceneLoaded is a static event, so a destroyed detector left subscribed
            // would still be invoked on later scene loads.
            SceneManager.sceneLoaded -= OnSceneLoaded2;
        }

        /// <summary>
        /// ReleaseBaseResources and ReleaseInstanceCount repeat OnDestroy's first two steps but
        /// leave the sceneLoaded subscription in place.
        /// </summary>
        private void ReleaseBaseResources()
        {
            base.OnDestroy();
            InstanceCount--;
        }

        private void ReleaseInstanceCount()
        {
            base.OnDestroy();
            InstanceCount--;
        }

        private void StartRepeatingCheck()
        {
            StartRepeatingCheck(null, null, CheckIntervalSeconds);
        }

        /// <summary>
        /// Traces: count 1 and keepAlive false disposes; count 1 and keepAlive true keeps; count 3,
        /// keepAlive false and this is not CurrentInstance disposes; count 3, keepAlive false and
        /// this is CurrentInstance keeps. A keepAlive detector is never disposed here.
        /// </summary>
        private void EnsureSingleInstance()
        {
            if (InstanceCount < 2)
            {
                if (!keepAlive)
                {
                    DisposeInternal();
                }
            }
            else if (!keepAlive && CurrentInstance != this)
            {
                DisposeInternal();
            }
        }

        private void Awake()
        {
            // The count goes up before Init, so it includes this object even when another
            // instance already holds the shared slot. OnDestroy lowers it again.
            InstanceCount++;
            // Init receives the detector currently in the shared slot, and this object takes the
            // slot only when Init returns true; otherwise it still counts in InstanceCount without
            // becoming CurrentInstance.
            if (Init(GetActiveInstance(), RsaTextCodec.Decode(new byte[] { 128, 95, 190, 251, 61, 178, 51, 58, 123, 209, 190, 46, 21, 21, 141, 225, 231, 162, 180, 213, 169, 77, 51, 166, 247, 73, 61, 63, 7, 92, 107, 217, 91, 144, 114, 10, 29, 187, 51, 209, 142, 104, 206, 232, 189, 28, 204, 189, 164, 182, 151, 204, 75, 227, 29, 97, 149, 90, 184, 243, 161, 102, 227, 86, 238, 178, 39, 58, 27, 231, 230, 44, 193, 162, 146, 238, 215, 81, 212, 160, 69, 144, 6, 39, 160, 63, 198, 254, 225, 220, 190, 73, 185, 191, 100, 242, 51, 66, 28, 109, 209, 139, 212, 91, 157, 40, 112, 43, 107, 248, 181, 103, 22, 46, 97, 171, 142, 87, 166, 189, 244, BufferLength, 116, 12, 248, 26, 87, 159 }, false)))
            {
                SetInstance(this);
            }

            SceneManager.sceneLoaded += OnSceneLoaded2;
        }

        private void RegisterInstance()
        {
            InstanceCount++;
            if (Init(ReadActiveInstance(), RsaTextCodec.Decode(new byte[] { 16, 16, 237, 92, 78, 229, 109, 12, 27, 96, 195, 149, 44, 73, 69, 190, 254, 69, 108, 104, 63, 243, 31, 56, 196, 194, 130, 245, 4, 153, 217, 165, 8, 127, 246, 14, 248, 184, 224, 105, 186, 9, 136, 166, 159, 249, 8, 65, 126, 172, 32, 6, 196, 86, 41, 175, 152, 241, 110, 53, 237, 205, 2, 167, 155, 206, 88, 106, 221, 159, 212, 92, 228, 210, 41, 53, 74, 196, 228, 54, 237, 110, 24, 110, 39, 60, 185, 99, 132, 165, 161, 35, 205, 68, 205, 14, 108, 61, 190, 237, 174, 27, 116, 199, 94, 120, 127, 49, 244, 110, 131, 70, 159, 196, 60, 166, 40, 244, 116, 184, 222, 22, 130, 231, 18, 64, 36, 198 }, false)))
            {
                SetInstance2(this);
            }

            // Same ordering as in Awake: the shared slot is settled first, then scene
            // loads are subscribed to.
            SceneManager.sceneLoaded += OnSceneLoaded2;
        }

        private void BeginTimeSampling()
        {
            // The early return lets a scheduled repeating call keep firing during a pause without
            // sending a request; RequestTimeSample and SendTimeRequest use the same guard and the
            // same result handler.
            if (!isDetecting) return;

            QueryNtpServer(RsaTextCodec.Decode(new byte[] { 12, 216, 15, 162, 145, 106, 104, 109, 211, 147, 126, 187, 206, 251, 67, 144, 58, 150, 88, 22, 254, 231, 137, 162, 238, 102, 236, 136, 142, 119, 124, 150, 101, 241, 8, 188, 116, 3, 240, 214, 226, 194, 32, 62, 224, 161, 153, 201, 64, 99, 143, 60, 26, 106, 158, 235, 17, 50, 189, 99, 81, 248, 168, 89, 57, 151, 159, 211, BufferLength, 230, 127, 12, 232, 44, 22, 121, 34, 175, 117, 64, 63, 210, 135, 78, 234, 91, 169, 237, 26, 120, 156, 25, 80, 221, 175, 98, 229, 29, 113, 187, 86, 95, 120, 85, 89, 104, 104, 122, 148, 141, 172, 178, 149, 216, 51, 190, 165, 104, 208, 206, 222, 49, 146, 14, 25, 199, 193, 215 }, false), HandleTimeSample);
        }

        private void RequestTimeSample()
        {
            if (!isDetecting) return;

            QueryNtpServer(RsaTextCodec.Decode(new byte[] { 130, 6, 163, 114, 180, 7, 53, 209, 119, 114, 68, 189, 115, 215, 231, 115, 140, 221, 168, 94, 121, 219, 202, 182, 86, 39, 77, 106, 222, 151, 112, 199, 45, 143, 231, 209, 40, 160, 6, 244, 162, 30, 143, 94, 44, 57, 160, 145, 51, 191, 197, 192, 42, 42, 131, 254, 65, 107, 112, 158, 52, 114, 189, 31, 123, 58, 241, 165, 33, 204, 30, 6, 51, 30, 30, 180, 213, 204, 222, 133, 132, 254, 110, 174, 204, 204, 188, 92, 250, 210, 154, 215, 240, 22, 81, 197, 198, 150, 71, 12, 251, 51, 165, 1, 244, 228, 241, 230, 222, 210, 53, 82, 40, 30, 239, 223, 87, 15, 46, 96, 117, 245, 148, 165, 235, 117, 17, 107 }, false), HandleTimeSample);
        }

        private void SendTimeRequest()
        {
            if (!isDetecting) return;

            QueryNtpServer(RsaTextCodec.Decode(new byte[] { 90, 230, 130, 120, 63, 6, 110, 148, 54, 79, 45, 199, 95, 16, 12, 206, 109, 76, 128, 227, 223, 34, 99, 158, 159, 120, 235, 214, 236, 157, 27, 37, 173, 101, 26, 143, 160, 71, 10, 40, 45, 156, 63, 80, 209, 114, 188, 87, 27, 233, 207, 46, 146, 255, 200, 115, 43, 243, 47, 207, 238, 111, 91, 204, 74, 109, 246, 10, 86, 178, 26, 159, 80, 243, 209, 123, 97, 77, 154, 158, 89, 80, 37, 209, 164, 131, 234, 119, 100, 89, 142, 250, 243, 79, 242, 33, 21, 243, 218, 250, 139, 112, 123, 166, 160, 147, 117, 20, 253, 134, 170, 51, 201, 17, 126, 95, 253, 31, 200, 30, 154, 255, 67, 126, 191, 195, 161, 124 }, false), HandleTimeSample);
        }

        /// <summary>
        /// The guards run in order: already detecting, component disabled, both kinds of listener,
        /// no listener at all. Only the last two decide whether anything is scheduled.
        /// </summary>
        private void StartRepeatingCheck(UnityAction cheatingStartedHandler, UnityAction cheatingStoppedHandler, int intervalSec)
        {
            // Refusing a second start keeps InvokeRepeating from being scheduled twice on the same
            // object.
            if (isDetecting)
            {
                Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 70, 13, 97, 233, 43, 138, 192, 224, 177, 210, 131, 172, 102, 121, 3, 200, 61, 225, 97, 142, 145, 13, 148, 231, 26, 136, 119, 147, 28, 221, 173, 170, 113, 86, 35, 119, 89, 233, 170, 52, 144, 86, 149, 149, 85, 147, 4, 34, 19, 149, 38, 98, 87, 2, 114, 15, 225, 84, 73, 79, 17, 44, 91, 113, 137, 80, 150, 81, 235, 152, 151, 206, 101, 68, 87, 254, 95, 41, 63, 38, 82, 64, 240, 176, 236, 236, 55, 94, 131, 2, 70, 41, 84, 217, 229, 156, 80, 127, 143, 197, 143, 209, 208, 204, 12, 191, 190, 71, 232, 193, 173, 22, 6, 107, 189, 29, 198, 23, 148, 86, 28, 101, 101, 187, 218, 114, 172, 148 }, false), this);
                return;
            }

            if (!enabled)
            {
                Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 96, 186, 25, 123, 138, 208, 168, 85, 7, 115, 216, 93, 33, 7, 189, 253, 99, 188, 117, 145, 118, 137, 226, 250, 136, 77, 149, 130, 239, 146, 223, 152, 34, 114, 115, 91, 206, 54, 36, 6, 63, 229, 72, 111, 164, 242, 98, 141, 35, 133, 71, 104, 185, 203, 253, 152, 176, 190, 142, 92, 31, 24, 205, 169, 18, 26, 111, 2, 153, 41, 123, 199, 128, 225, 241, 128, 217, 199, 72, 195, 115, 150, 234, 118, 49, 219, 136, 165, 132, 182, 243, 185, 128, 94, 227, 170, 135, 145, 96, 125, 190, 133, 197, 170, 40, 211, 223, 147, 199, 146, 218, 94, 9, 181, 160, 249, 216, 206, 141, 226, 107, 67, 69, 197, 252, 238, 247, 16 }, false), this);
                return;
            }

            // Having both a delegate and an event listener only logs a warning; the start goes
            // ahead and the delegate is stored.
            if (cheatingStartedHandler != null && detectionEventHasListener)
            {
                Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 108, 237, 191, 225, 47, 244, BufferLength, 7, 246, 44, 102, 199, 211, 120, 177, 97, 178, 14, 8, 50, 83, 217, 78, 22, 201, 58, 61, 253, 179, 205, 105, 193, 27, 197, 105, 194, 43, 23, 71, 226, 216, 137, 96, 229, 49, 152, 105, 144, 201, 255, 169, 206, 238, 152, 62, 189, 169, 230, 134, 196, 30, 168, 51, 187, 25, 121, 176, 206, 95, 247, 102, 134, 166, 212, 161, 74, 124, 185, 121, 113, 222, 31, 229, 248, 173, 79, 248, 200, 187, 87, 78, 0, 64, 10, 110, 29, 137, 67, 126, 188, 23, 134, 142, 29, 188, 78, 143, 42, 201, 32, 234, 223, 96, 63, 108, 56, 93, 216, 100, 248, 208, 62, 101, 178, 191, 14, 197, 107 }, false), this);
            }

            // With nowhere to report, the component is enabled, but nothing is scheduled and
            // isDetecting stays false.
            if (cheatingStartedHandler == null && !detectionEventHasListener)
            {
                Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 56, 169, 178, 63, 218, 4, 40, 240, 232, 240, 163, 206, 128, 156, 75, 170, 86, 249, 217, 153, 199, 27, 132, 201, 188, 175, 173, 140, 162, 170, 56, 47, 100, 98, 200, 133, 177, 128, 20, 161, 146, 66, 39, 191, 236, 12, 49, 213, 183, 103, 235, 219, 223, 117, 148, 146, 5, 225, 165, 245, 160, 118, 63, 73, 178, 90, 120, 62, 150, 182, 97, 187, 120, 192, 122, 178, 110, 86, 235, 159, 153, 142, 78, 51, 0, 210, 81, 127, 174, 250, 171, 134, 226, 195, 114, BufferLength, 89, 222, 99, 215, 144, 93, 197, 125, 96, 101, 20, 241, 84, 38, 243, 181, 65, 82, 115, 19, 38, 168, 107, 154, 61, 194, 18, 113, 196, 160, 10, 246 }, false), this);
                enabled = true;
                return;
            }

            detectionCallback = cheatingStartedHandler;
            TimeReadFailedHandler = cheatingStoppedHandler;
            // The interval is stored before scheduling because the InvokeRepeating call below
            // reads CheckIntervalSeconds.
            CheckIntervalSeconds = intervalSec;

            // InvokeRepeating takes seconds: the first call comes 1493 seconds after starting, and
            // later ones every CheckIntervalSeconds * 115 seconds, so an interval of 2 gives a
            // 230-second repeat. The product is computed as an int and then converted to float.
            InvokeRepeating(RsaTextCodec.Decode(new byte[] { 12, 216, 15, 162, 145, 106, 104, 109, 211, 147, 126, 187, 206, 251, 67, 144, 58, 150, 88, 22, 254, 231, 137, 162, 238, 102, 236, 136, 142, 119, 124, 150, 101, 241, 8, 188, 116, 3, 240, 214, 226, 194, 32, 62, 224, 161, 153, 201, 64, 99, 143, 60, 26, 106, 158, 235, 17, 50, 189, 99, 81, 248, 168, 89, 57, 151, 159, 211, BufferLength, 230, 127, 12, 232, 44, 22, 121, 34, 175, 117, 64, 63, 210, 135, 78, 234, 91, 169, 237, 26, 120, 156, 25, 80, 221, 175, 98, 229, 29, 113, 187, 86, 95, 120, 85, 89, 104, 104, 122, 148, 141, 172, 178, 149, 216, 51, 190, 165, 104, 208, 206, 222, 49, 146, 14, 25, 199, 193, 215 }, false), 1493f, CheckIntervalSeconds * 115);

            isStarted = true;

            // isDetecting is set last; it is the flag tested by the guard at the top and by every
            // sampling method.
            isDetecting = true;
        }

        private void HandleTimeSample(double timestamp)
        {
            // A timestamp of zero or below is treated as a failed read: the failure handler runs
            // if set, a warning is logged, and no drift check happens.
            if (timestamp <= 0)
            {
                if (TimeReadFailedHandler != null)
                {
                    TimeReadFailedHandler();
                }

                Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 62, 29, 249, 49, 208, 183, 143, 155, 117, 184, 150, 237, 154, 109, 249, 13, 99, 22, 31, 234, 197, 13, 41, 171, 182, 171, 200, 3, 68, 179, 182, 108, 19, 22, 118, 57, 114, 247, 164, 40, 172, 20, 123, 44, 158, 112, 39, 218, 153, 3, 212, 150, 156, 120, 164, 83, 77, 167, 177, 2, 240, 196, 228, 165, 35, 74, 85, 12, 155, 158, 32, 55, 79, 157, 84, 254, 161, 171, 168, 82, 131, 92, 38, 101, 72, 89, 99, 43, 1, 211, 107, 148, 231, 39, 23, 122, 164, 253, 162, 62, 169, 88, 20, 240, 220, 104, 184, 145, 37, 5, 152, 210, 45, 235, 3, 55, 42, 231, 236, 7, 196, 215, 217, 155, 67, 221, 107, 1 }, false));
                return;
            }

            var localMs = ElapsedMsSinceStart();
            // The cast to long drops fractional milliseconds before scaling by 10000 ticks per
            // millisecond, so 1500.7 becomes 1500 ms, or 15,000,000 ticks.
            var serverTime = new TimeSpan(((long)timestamp) * TimeSpan.TicksPerMillisecond);
            var localTime = new TimeSpan((((long) localMs) * TimeSpan.TicksPerMillisecond));
            // Example: server 600000 ms (10 min) against local 60000 ms (1 min) gives a drift of 9
            // minutes. A drift of -9 counts the same after Math.Abs, and the check fires only when
            // the drift is strictly above MaxAllowedDriftMinutes.
            var driftMinutes = serverTime.TotalMinutes - localTime.TotalMinutes;
            if (Math.Abs(driftMinutes) > MaxAllowedDriftMinutes)
            {
                OnCheatingDetected();
            }
        }

        /// <summary>
        /// Both elapsed-time helpers return the milliseconds from startTime to the current UTC
        /// time; a startTime 90 seconds ago gives about 90000.
        /// </summary>
        private double ElapsedMilliseconds()
        {
            return DateTime.UtcNow.Subtract(startTime).TotalMilliseconds;
        }

        private double ElapsedMsSinceStart()
        {
            return DateTime.UtcNow.Subtract(startTime).TotalMilliseconds;
        }

        private void OnTimeDataReceived(object sender, SocketAsyncEventArgs e)
        {
            // Replies that arrive after detection stops are dropped before the buffer is touched.
            if (!isDetecting) return;

            // The buffer must hold at least 48 bytes, since indices 40 through 47 are read.
            receiveBuffer = e.Buffer;
            // Bytes 40 to 43 form a big-endian 32-bit whole-seconds value, and bytes 44 to 47 form
            // a 32-bit fraction of a second, as in the NTP packet layout.
            ulong seconds = (ulong)receiveBuffer[40] << 24 | (ulong)receiveBuffer[41] << 16 | (ulong)receiveBuffer[42] << 8 | receiveBuffer[43];
            ulong fraction = (ulong)receiveBuffer[44] << 24 | (ulong)receiveBuffer[45] << 16 | (ulong)receiveBuffer[46] << 8 | receiveBuffer[47];
            // The fraction is scaled by 1000 / 2^32 into milliseconds: seconds 2 with fraction
            // 0x40000000 gives 2000 + 250 = 2250 ms.
            double serverMs = seconds * 1000.0 + fraction * 1000.0 / 0x100000000UL;
            // The delegate is copied to a local so the null check and the call use the same value,
            // even if a handler is removed in between.
            var netCallback = ServerTimeReceived;
            if (netCallback != null)
            {
                netCallback(serverMs);
            }
        }
    }
}

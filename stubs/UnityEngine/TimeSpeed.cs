// Stand-in for the Unity engine: a speed hack played on the engine's real-time clock. With speed 3,
// Time.realtimeSinceStartup runs three times as fast as the system clock from the moment it is set.
namespace UnityEngine
{
    public static partial class Time
    {
        static double speedFactor = 1, speedSince, speedBase;

        /// <summary>How fast the engine's real-time clock runs against the system clock (1: honest).</summary>
        public static double speed
        {
            get => speedFactor;
            set { double now = realClock.Elapsed.TotalSeconds; speedBase = SpedUp(now); speedSince = now; speedFactor = value; }
        }

        static double SpedUp(double real) => speedBase + (real - speedSince) * speedFactor;
    }
}

/*
 * The time data a TimerScheduler entry's condition reads; the tick refreshes it before each call.
 * A struct, so the default value that queuing stores is ready to be written field by field.
 */
public struct Row
{
    /// <summary>Seconds since the entry was queued.</summary>
    public float ElapsedTime;
    /// <summary>Seconds since the entry's previous tick.</summary>
    public float DeltaTime;
    /// <summary>Frames since the entry was queued.</summary>
    public int ElapsedFrames;
}

// The Obscured scene: one object with the ObscuredCheatingDetector, started by the engine (autoStart) with a
// listener on its detection event, and an obscured score the commands can read, raise and tamper with as a
// memory editor would.
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public static partial class Scenes
{
    static void BuildObscured()
    {
        Place<ObscuredCheatingDetector>("ObscuredCheatingDetector", d =>
        {
            d.autoDispose = false;
            var score = d.gameObject.AddComponent<ObscuredScore>();
            Listen(d, "cheating detected", () => score.Detections++);
        });
    }
}

/// <summary>Host-side script on the detector's object: `send ObscuredCheatingDetector Add|Read|Cheat N`.</summary>
public class ObscuredScore : MonoBehaviour
{
    public int Detections;
    ObscuredLong score;

    void Start() { score = ObscuredLong.FromLong(100); }

    void Add() => score = ObscuredLong.IncrementChecked(score);
    void Read() => Debug.Log($"score {ObscuredLong.ConvertToLong(score)}, active {ObscuredCheatingDetector.IsInstanceActive}");

    /// <summary>Writes the plain copy the value keeps while the detector runs, as a memory editor would.</summary>
    void Cheat(long value)
    {
        object boxed = score;
        typeof(ObscuredLong).GetField("fakeValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(boxed, value);
        score = (ObscuredLong)boxed;
    }
}

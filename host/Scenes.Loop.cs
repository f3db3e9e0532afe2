// The scene of the central update loop and the small scene scripts (UpdateManager with the two update
// examples, Counter, GameManager and a LevelManager pair), and the scene of an UltEventHolder whose
// event presses the menu's start button, as their scene files would hold them.
using UltEvents;
using UnityEngine;

public static partial class Scenes
{
    static void BuildLoop()
    {
        Place<UpdateManager>("UpdateManager");
        Place<ExampleUnityUpdate>("ExampleUnityUpdate");
        Place<ExampleUpdateManagerUpdate>("ExampleUpdateManagerUpdate");
        Place<Counter>("Counter");
        var car = new GameObject("Car").transform;
        car.position = new Vector3(4, 1, 0);
        Place<GameManager>("GameManager", g =>
        {
            g.CarToFollow = car.gameObject;
            g.Delay = 1;
            g.TargetOffset = new Vector3(2, 0, 5);
            g.transform.position = new Vector3(0, 0, -10);
        });
        var motor = new JointMotor2D { motorSpeed = 100, maxMotorTorque = 1000 };
        Place<LevelManager>("FrontWheel", l =>
        {
            l.SpeedScale = 10;
            l.gameObject.AddComponent<Rigidbody2D>();
            l.gameObject.AddComponent<HingeJoint2D>().motor = motor;
        }, car);
        Place<Rigidbody2D>("BackWheel", r => r.gameObject.AddComponent<HingeJoint2D>().motor = motor, car);
    }

    static void BuildEvents()
    {
        var menu = Place<MainMenu>("MainMenu", m => m.SceneName = "Game");
        Place<UltEventHolder>("Holder", h => h.Event.PersistentCalls += menu.StartGame);
    }
}

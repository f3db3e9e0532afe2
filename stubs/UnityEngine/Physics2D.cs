// Stand-in for the Unity engine: the 2D physics types the scene scripts call (a body's velocity, a
// hinge's motor, a collision's other object). Nothing is simulated: the values are only kept.
using System;

namespace UnityEngine
{
    public partial class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    [Serializable]
    public partial struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
        public override string ToString() => $"(speed {motorSpeed:F2}, torque {maxMotorTorque:F2})";
    }

    public partial class HingeJoint2D : Behaviour
    {
        public JointMotor2D motor;
    }

    public partial class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}

/*
 * Drives this object and a sibling at one random speed, right and left, and mirrors a hinge motor
 * onto the sibling with the opposite sign. Start must run before Update, since it sets the sibling
 * and speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public GameObject[] ChildObjects;
    public Vector3 Offset;
    public float SpeedScale;

    float speed;
    GameObject pairedObject;

    bool hasCollided = false;

    private void Start()
    {
        // The speed ranges from 0.6 to 1.3 times SpeedScale, so a SpeedScale of 10 gives 6 to 13.
        speed = Random.Range(SpeedScale * 0.6f, SpeedScale * 1.3f);

        // The pair is always the parent's second child.
        pairedObject = transform.parent.GetChild(1).gameObject;

        if (gameObject.GetComponent<HingeJoint2D>() != null)
        {
            JointMotor2D motor = gameObject.GetComponent<HingeJoint2D>().motor;
            // The motor is scaled by speed/SpeedScale; 100 at speed 13 and scale 10 becomes 130.
            motor.motorSpeed = gameObject.GetComponent<HingeJoint2D>().motor.motorSpeed * speed / SpeedScale;
            gameObject.GetComponent<HingeJoint2D>().motor = motor;
            // JointMotor2D is a struct, so negating it after assigning leaves this joint's copy
            // positive.
            motor.motorSpeed *= -1;
            pairedObject.GetComponent<HingeJoint2D>().motor = motor;
        }
    }

    void Update()
    {
        // Velocity is overwritten every frame.
        GetComponent<Rigidbody2D>().velocity = Vector2.right * speed;

        pairedObject.GetComponent<Rigidbody2D>().velocity = Vector2.left * speed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == RsaTextCodec.Decode(new byte[] { 96, 134, 64, 133, 237, 207, 30, 220, 50, 42, 236, 103, 158, 166, 188, 119, 162, 0, 52, 65, 237, 254, 168, 168, 35, 228, 184, 5, 106, 136, 77, 249, 138, 182, 203, 58, 6, 36, 245, 113, 246, 6, 177, 222, 72, 162, 172, 36, 37, 50, 129, 197, 135, 219, 78, 146, 235, 2, 103, 1, 13, 233, 168, 190, 170, 60, 33, 72, 202, 143, 61, 110, 96, 74, 145, 219, 163, 230, 198, 94, 186, 123, 70, 176, 246, 255, 244, 198, 100, 126, 21, 216, 248, 70, 212, 3, 124, 8, 34, 52, 38, 69, 80, 71, 156, 194, 184, 151, 115, 121, 234, 205, 232, 153, 207, 123, 100, 8, 148, 156, 39, 156, 20, 204, 177, 237, 130, 83 }, false))
        {
            // The flag is set once and never reset.
            if (!hasCollided)
            {
                hasCollided = true;
            }
        }
    }
}

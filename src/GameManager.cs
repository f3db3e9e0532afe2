/*
 * A coroutine, run through StartCoroutine, that suspends and then writes StartPosition once from
 * the car's current transform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public partial class GameManager : MonoBehaviour
{
    public Vector3 StartPosition;
    public Vector3 TargetOffset;
    public GameObject CarToFollow;
    public float Delay;

    void Start()
    {
        StartCoroutine(TakeCarPositionAfterDelay(Delay, CarToFollow));
    }

    IEnumerator TakeCarPositionAfterDelay(float duration, GameObject carToFollow)
    {
        yield return new WaitForSeconds(duration);

        StartPosition = carToFollow.transform.position - TargetOffset;
        // Overwrites z with this object's own depth, so only x and y follow the car minus the
        // offset.
        StartPosition.z = transform.position.z;
    }
}

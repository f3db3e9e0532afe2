/*
 * Coroutine that, after waiting, sets StartPosition to the target's position minus TargetOffset,
 * keeping this object's z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    IEnumerator SetStartPositionAfterDelay(float Delay, GameObject Target)
    {
        // The target is read only after the wait, so any movement during the delay is included.
        yield return new WaitForSeconds(Delay);
        StartPosition = Target.transform.position - TargetOffset;
        StartPosition.z = transform.position.z;
    }
}

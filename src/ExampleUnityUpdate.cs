/*
 * Adds one to a private counter on every frame through Unity's own Update call.
 */
using UnityEngine;

public class ExampleUnityUpdate : MonoBehaviour {
  private int counter;

  void Update () {
    counter++;
  }
}

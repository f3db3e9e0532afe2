/*
 * Spawns CopiesPerSpawn instances of Prefab once the timer reaches SpawnThreshold, checked in
 * Awake and Update, then destroys this component only, not its GameObject.
 */
using System;
using UnityEngine;

public class Cloner : MonoBehaviour
{
    public GameObject Prefab;
    public int SpawnThreshold;
    public int CopiesPerSpawn;
    float timer;

    void Awake()
    {
        // The timer is still zero here, so this spawns only when SpawnThreshold is zero or
        // negative; otherwise Update waits for it.
        if (timer >= SpawnThreshold)
        {
            for (int i = 0; i < CopiesPerSpawn; i++)
            {
                UnityEngine.Object.Instantiate(Prefab);
            }
            Destroy(this);
        }
    }

    void Update()
    {
        // Adds elapsed seconds since the previous frame.
        timer += Time.deltaTime;
        if (timer > SpawnThreshold)
        {
            for (int i = 0; i < CopiesPerSpawn; i++)
            {
                UnityEngine.Object.Instantiate(Prefab);
            }
            Destroy(this);
        }
    }
}

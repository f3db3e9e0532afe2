/*
 * A catalogue of powers as a designer-made asset; PowerSetUI lists its items.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PowerSet", menuName = "PowerSet")]
public class PowerSet : ScriptableObject
{
    public Power[] PowerItems;
}

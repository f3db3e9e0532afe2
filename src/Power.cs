/*
 * One power as a designer-made asset: its icon and tint, shown by PowerUI; its name is the asset's.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Power", menuName = "Power")]
public class Power : ScriptableObject
{
    public Sprite icon;

    public Color color;
}

/*
 * Holds one charm's kind, color, level and icon as a designer-made asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Charm", menuName = "Charm")]
public partial class Charm : ScriptableObject
{
    /// <summary>
    /// New charm assets start with the Standard kind.
    /// </summary>
    public Charm.CharmKind charmType = Charm.CharmKind.Standard;

    public Color color;

    public float level;

    public Sprite icon;

    public string GetDisplayName() { return name; }
}

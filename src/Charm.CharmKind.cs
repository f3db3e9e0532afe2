/*
 * Defines charm kinds as single-bit flags, so one value can hold several kinds combined with
 * bitwise OR.
 */
using UnityEngine;

public partial class Charm : ScriptableObject
{
    public enum CharmKind
    {
        FlagOne      = 1,
        /// <summary>
        /// The plain kind: no EquipScreen slot takes it, so it stays in the charm rows.
        /// </summary>
        Standard     = FlagOne,
        FlagTwo      = 2,
        FlagFour     = 4,
        FlagEight    = 8,
        FlagSixteen  = 16,
        FlagThirtyTwo = 32,
        FlagSixtyFour = 64,
        /// <summary>
        /// Sets all seven bits (127), so it overlaps every kind.
        /// </summary>
        AllFlags     = 1 | 2 | 4 | 8 | 16 | 32 | 64
    }
}

/*
 * Holds one character's score, seven single-slot charm fields, an equipped charm array, a stored
 * charm array and a list of powers. Many slot-named lookups map a SlotKind to one of the two
 * arrays, and all of them ignore the slot in their name. Equipped gives EquippedCharms, Stored
 * gives StoredCharms, and any other value gives null. Callers get the live arrays rather than
 * copies, so writing through a result changes this player's state. Nothing here copies between the
 * single-slot fields and the arrays.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// As a MonoBehaviour, its public fields are serialized by Unity, so values set in the Inspector
/// replace the initializers below on scene instances.
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// Starts at zero, and nothing in this class changes it.
	/// </summary>
	public int Score = 0;
	/// <summary>
	/// The seven single-slot fields start null until they are assigned. None of the lookups below
	/// read them, so a charm in HeadCharm does not appear in either array.
	/// </summary>
	public Charm HeadCharm;
	public Charm ChestCharm;
	public Charm LegCharm;
	public Charm ArmCharm;
	public Charm BootCharm;
	public Charm RingCharm;
	public Charm AmuletCharm;
	/// <summary>
	/// Holds four entries, all null at first, so callers must null-check each element. The length
	/// is fixed, and writing index 4 or higher throws IndexOutOfRangeException.
	/// </summary>
	public Charm[] EquippedCharms = new Charm[4];
	/// <summary>
	/// Holds twenty entries, valid indices 0 to 19, each null until filled.
	/// </summary>
	public Charm[] StoredCharms = new Charm[20];
	
	/// <summary>
	/// Capacity 4 is only an initial allocation. Count starts at 0, and the list grows past four
	/// when a fifth Power is added.
	/// </summary>
	public List<Power> Powers = new List<Power>(4);
	/// <summary>
	/// Returns the field's array itself, not a copy. For example, after
	/// GetCharmsForHead(SlotKind.Equipped)[0] = c, EquippedCharms[0] is c. A Stored request returns
	/// the 20-entry StoredCharms.
	/// </summary>
	public Charm[] GetCharmsForHead(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		// An enum variable can hold any int, not only its named values. (SlotKind)2 reaches this
		// branch and returns null, so callers that index the result should check for null first.
		default:
			return null;
		}
	}
	/// <summary>
	/// The if/else chain gives exactly the same results as the switch form used in other lookups:
	/// Equipped, then Stored, then null for anything else.
	/// </summary>
	public Charm[] GetCharmsForChest(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	/// <summary>
	/// GetCharmsForLegs and GetCharmsForHead return the same array for the same kind. A charm
	/// written through one is therefore visible through the other.
	/// </summary>
	public Charm[] GetCharmsForLegs(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	/// <summary>
	/// A SlotKind field left unset holds 0, which is Equipped, so passing it here yields
	/// EquippedCharms.
	/// </summary>
	public Charm[] GetCharmsForArms(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForBoots(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForRings(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForAmulet(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	/// <summary>
	/// Belt has no matching single-slot field. The result is still one of the two shared arrays.
	/// </summary>
	public Charm[] GetCharmsForBelt(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForCape(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForGloves(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForHelm(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForShield(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	/// <summary>
	/// ReferenceEquals(GetCharmsForSword(SlotKind.Stored), GetCharmsForBow(SlotKind.Stored)) is
	/// true, because both read the same field.
	/// </summary>
	public Charm[] GetCharmsForSword(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForBow(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForStaff(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForDagger(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForWand(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	/// <summary>
	/// Each call reads the field at call time. A caller holding an earlier result keeps the old
	/// array if StoredCharms is later replaced with a new one.
	/// </summary>
	public Charm[] GetCharmsForOrb(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForScroll(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForTome(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForPotion(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForHerb(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForGem(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	/// <summary>
	/// Requesting Stored always returns an array of the length StoredCharms currently has: twenty
	/// unless it has been reassigned or set in the Inspector.
	/// </summary>
	public Charm[] GetCharmsForRune(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForCrest(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForBanner(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForFlask(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForLantern(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForCompass(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForAnchor(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	/// <summary>
	/// A caller that sorts or clears the returned array changes this player's inventory for every
	/// other lookup as well.
	/// </summary>
	public Charm[] GetCharmsForMirror(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForDrum(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForHorn(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForHarp(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForLyre(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForBell(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForChain(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	/// <summary>
	/// The switch and if/else lookups return identical results, so a caller can use any of them
	/// interchangeably for the same SlotKind.
	/// </summary>
	public Charm[] GetCharmsForWard(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForSeal(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForTotem(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForIdol(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForRelic(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForToken(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	/// <summary>
	/// A null result means the kind was neither Equipped nor Stored. It does not mean the requested
	/// slot holds no charms; an empty slot shows up as null elements inside a non-null array.
	/// </summary>
	public Charm[] GetCharmsForBadge(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForMedal(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForRibbon(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForQuiver(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForSatchel(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForPouch(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	/// <summary>
	/// A Barrel request for Equipped returns the same four-entry array used for worn body slots
	/// such as Head.
	/// </summary>
	public Charm[] GetCharmsForBarrel(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForCrate(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	public Charm[] GetCharmsForKettle(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	public Charm[] GetCharmsForGoblet(SlotKind slotKind) {
		if (slotKind == SlotKind.Equipped) {
			return EquippedCharms;
		}
		else if (slotKind == SlotKind.Stored) {
			return StoredCharms;
		}
		else {
			return null;
		}
	}
	/// <summary>
	/// Every lookup ends the same way, so adding a third SlotKind value would make all of them
	/// return null for it until each one handles it.
	/// </summary>
	public Charm[] GetCharmsForVial(SlotKind slotKind) {
		switch (slotKind) {
		case SlotKind.Equipped:
			return EquippedCharms;
		case SlotKind.Stored:
			return StoredCharms;
		default:
			return null;
		}
	}
	/// <summary>
	/// Equipped is 0 and Stored is 1, by declaration order. Reordering them would swap which array
	/// default(SlotKind) and any saved int values select. Because the enum is nested, code outside
	/// this class refers to it as Player.SlotKind.
	/// </summary>
	public enum SlotKind { Equipped, Stored }
}

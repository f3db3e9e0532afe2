/*
 * Decides which charm may be dropped into which of seven slots, copies every slot's charm onto
 * Owner, and fills Slots from Owner's charms on Start. Start and CopyCharmsToOwner use the same
 * slot-to-field pairing, so a charm stays on the same Owner field in both directions.
 * SetPrimarySlotsVisible needs Start to have run first.
 */
using UnityEngine;

public class EquipScreen : DragAndDrop.ObjectContainer
{	
	public Player Owner;
	public DragAndDrop.Slot HelmetSlot, WeaponSlot, ShieldSlot, BootsSlot, AmuletSlot, GloveSlot, RingSlot;
	[HideInInspector]public DragAndDrop.Slot[] Slots;

	public override bool CanDropCharm(DragAndDrop.Draggable dragged, DragAndDrop.Slot dest)
    {
        Charm charm = dragged.obj as Charm;
        // Anything that isn't a charm, or a drop with no destination, is allowed.
        if (charm == null || dest == null) return true;
        // A charm whose level is above Owner.Score is refused; for example, level 5 against a
        // score of 3 fails.
        if (charm.level > Owner.Score) return false;

		// FlagEight is the only kind with two slots (Shield or Boots). Every other kind has
		// exactly one slot.
		return 	((charm.charmType == Charm.CharmKind.FlagTwo) && (dest == HelmetSlot)) ||
				((charm.charmType == Charm.CharmKind.FlagSixteen) && (dest == WeaponSlot)) ||
				((charm.charmType == Charm.CharmKind.FlagEight) && ((dest == ShieldSlot) || (dest == BootsSlot))) ||
				((charm.charmType == Charm.CharmKind.FlagSixtyFour) && (dest == AmuletSlot)) ||
				((charm.charmType == Charm.CharmKind.FlagThirtyTwo) && (dest == GloveSlot)) ||
				((charm.charmType == Charm.CharmKind.FlagFour) && (dest == RingSlot));
    }

	public override void CopyCharmsToOwner(DragAndDrop.Slot slot, DragAndDrop.ObjectContainer prevContainer)
    {

        // Every slot is copied here, not only the slot passed in.
        Owner.ChestCharm = (WeaponSlot.CurrentItem.obj as Charm);
        Owner.LegCharm = (ShieldSlot.CurrentItem.obj as Charm);
        Owner.ArmCharm = (BootsSlot.CurrentItem.obj as Charm);
        Owner.BootCharm = (AmuletSlot.CurrentItem.obj as Charm);
        Owner.RingCharm = (GloveSlot.CurrentItem.obj as Charm);
        Owner.AmuletCharm = (RingSlot.CurrentItem.obj as Charm);
        Owner.HeadCharm = (HelmetSlot.CurrentItem.obj as Charm);
    }
	
	void Start()
	{
		Slots = new DragAndDrop.Slot[7];
		// Setup's result goes into both the array and the field, so CanDropCharm compares against
		// the same objects.
		Slots[0] = HelmetSlot = Setup(Owner.HeadCharm, HelmetSlot);
		Slots[1] = WeaponSlot = Setup(Owner.ChestCharm, WeaponSlot);
		Slots[2] = ShieldSlot = Setup(Owner.LegCharm, ShieldSlot);
		Slots[3] = BootsSlot = Setup(Owner.ArmCharm, BootsSlot);
		Slots[4] = RingSlot = Setup(Owner.AmuletCharm, RingSlot);
		Slots[5] = AmuletSlot = Setup(Owner.BootCharm, AmuletSlot);
		Slots[6] = GloveSlot = Setup(Owner.RingCharm, GloveSlot);
	}
	
	public void SetPrimarySlotsVisible(bool canDrag)
	{
		// Each slot gets ResolveDrop when canDrag is true and BroadcastDone when it is false.
		for (int i = 0; i < Slots.Length; i++)
		if (canDrag)
		{
			Slots[i].ResolveDrop();
		}
		else
		{
			Slots[i].BroadcastDone();
		}
	}
}

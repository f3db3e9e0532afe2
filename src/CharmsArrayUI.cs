/*
 * Fills a drag-and-drop row with the charms of one of the owner's slots, accepts only dropped
 * charms sharing a type bit with AcceptedKinds, and shows the dragged charm's name in a label.
 */
using UnityEngine;
using UnityEngine.UI;
using DragAndDrop;

public class CharmsArrayUI : ObjectContainerArray
{
    public Player Owner;
    public Player.SlotKind   SlotKey;
    public Charm.CharmKind	      AcceptedKinds = Charm.CharmKind.AllFlags;
    public Text				      DescriptionLabel;

    public override bool CanAcceptCharm(Draggable draggable, Slot slot)
    {
        CharmUI charmUI = draggable as CharmUI;
        if (charmUI == null) return false;
        
        Charm charm = charmUI.charm as Charm;
        // An item whose charm is not a Charm skips the type check and is accepted.
        if (charm == null)
            return true;
        
        // Any shared bit accepts: charmType 2|4 against 4 gives 4 (true); against 8 gives 0
        // (false).
        return ((int)charm.charmType & (int)AcceptedKinds) != 0;
    }

    void Start()
    {
        // Filled once at start, so Owner must already be assigned.
        UpdateContent(Owner.GetCharmsForWard(SlotKey));
    }

    public override void ShowCharmHeader()
    {
        base.ShowCharmHeader();
        
        if (DescriptionLabel)
        {
            CharmUI charmUI = Draggable.draggable as CharmUI;
            if (charmUI)
            {
                Charm charm = charmUI.charm as Charm;
                if (charm)
                {
                    DescriptionLabel.text = charm.GetDisplayName();
                }
            }
        }
    }
}

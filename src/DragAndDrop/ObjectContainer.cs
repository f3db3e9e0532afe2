/*
 * A panel of Slots that items are dragged between. A drop (TryDrop, which the Slot's
 * drop methods call) asks the flags and the accept check; taken, the dropped item and the target slot's
 * item trade places (the source slot, maybe in another container, gets the target's), both containers
 * write the change back into their data, and each runs the after-drop hook for its slot. The accept
 * check and the after-drop hook have several names, one per subclass: all of them are asked and run.
 */
using UnityEngine;

namespace DragAndDrop
{
    public class ObjectContainer : MonoBehaviour
    {
        /// <summary>The slot made for each element (with the data filled from an array or a list).</summary>
        public Slot SlotPrefab;
        /// <summary>The item put into a slot that has none.</summary>
        public Draggable ItemPrefab;

        public bool TryDrop(Draggable dragged, Slot target)
        {
            // Nothing is being dragged when a slot's drop method is called from elsewhere.
            if (dragged == null) return false;
            Slot source = dragged.slot;
            ObjectContainer from = source.Container;
            if (!Takes(dragged, target) || !from.AllowsDrag()) return false;
            Draggable other = target.CurrentItem;
            // The target's item goes to the source slot, so the source must take it too.
            if (other != null && other.obj != null && !from.Takes(other, source)) return false;

            source.AssignAndSwap(other);
            target.AssignAndDrop(dragged);
            if (other != null) { other.slot = source; other.PlaceIn(source); }
            dragged.slot = target;
            dragged.PlaceIn(target);

            Store(target);
            from.Store(source);
            DroppedInSlot(target, from);
            CopyCharmsToOwner(target, from);
            if (source != target)
            {
                from.DroppedInSlot(source, this);
                from.CopyCharmsToOwner(source, this);
            }
            return true;
        }

        bool Takes(Draggable item, Slot slot) =>
            AllowsDrop() && CanDrop(item, slot) && CanDropCharm(item, slot) && CanAcceptCharm(item, slot);

        /// <summary>Makes the slot this container's and shows the data in its item, which it gets first if it has none.</summary>
        public Slot Setup(object data, Slot slot)
        {
            slot.Container = this;
            Draggable held = slot.CurrentItem;
            if (held == null)
            {
                held = Instantiate(ItemPrefab, slot.GetContentRoot());
                slot.AssignAndSet(held);
            }
            held.slot = slot;
            held.PlaceIn(slot);
            held.itemUIData = data;
            return slot;
        }

        /// <summary>A new slot from SlotPrefab under this container, holding the given data.</summary>
        protected Slot AddSlot(int index, object data)
        {
            Slot slot = Instantiate(SlotPrefab, transform);
            slot.Index = index;
            return Setup(data, slot);
        }

        /// <summary>Writes the item now in the slot back into the data the container was filled from.</summary>
        protected virtual void Store(Slot slot) { }

        public virtual bool CanDrop(Draggable draggable, Slot slot) { return true; }
        public virtual bool CanDropCharm(Draggable draggable, Slot slot) { return true; }
        public virtual bool CanAcceptCharm(Draggable draggable, Slot slot) { return true; }
        public virtual void DroppedInSlot(Slot slot, ObjectContainer from) { }
        public virtual void CopyCharmsToOwner(Slot slot, ObjectContainer from) { }
        /// <summary>Run when a drag begins from one of this container's slots.</summary>
        public virtual void ShowCharmHeader() { }

        public virtual bool AllowsDrop() { return true; }
        public virtual bool AllowsDrag() { return true; }
        public virtual bool CanReorder() { return true; }
        public virtual bool IsMultiSelect() { return true; }
        public virtual bool ShowsHeader() { return true; }
        public virtual bool ShowsFooter() { return true; }
        public virtual bool IsEditable() { return true; }
        public virtual bool IsCollapsible() { return true; }
        public virtual bool AutoScrolls() { return true; }
        public virtual bool KeepsSelection() { return true; }
        public virtual bool WrapsItems() { return true; }
        public virtual bool SnapsToGrid() { return true; }
        public virtual bool HidesEmpty() { return true; }
        public virtual bool LoopsItems() { return true; }
        public virtual bool PinsFirst() { return true; }
        public virtual bool ResizesItems() { return true; }
        public virtual bool ClipsContent() { return true; }
        public virtual bool StacksItems() { return true; }
        public virtual bool FadesEdges() { return true; }
        public virtual bool IsScrollable() { return true; }
        public virtual bool TracksOrder() { return true; }
        public virtual bool ConfirmsRemove() { return true; }
        public virtual bool MirrorsLayout() { return true; }
    }
}

/*
 * A container filled from a List<T>: one slot and one item per element, empty ones too. Moves are
 * written back into the same list.
 */
using System.Collections.Generic;

namespace DragAndDrop
{
    public class ObjectContainerList<T> : ObjectContainer
    {
        List<T> items;

        public void _Load(List<T> items)
        {
            this.items = items;
            for (int i = 0; i < items.Count; i++)
                AddSlot(i, items[i]);
        }

        /// <summary>Only a T (or nothing) can be stored in the list.</summary>
        public override bool CanDrop(Draggable draggable, Slot slot) { return draggable.obj == null || draggable.obj is T; }

        protected override void Store(Slot slot)
        {
            items[slot.Index] = (T)slot.CurrentItem.obj;
        }
    }
}

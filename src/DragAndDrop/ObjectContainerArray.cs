/*
 * A container filled from an array: one slot and one item per element, empty ones too. Moves are
 * written back into the same array.
 */
namespace DragAndDrop
{
    public class ObjectContainerArray : ObjectContainer
    {
        object[] items;

        public void CreateSlots(object[] items)
        {
            this.items = items;
            for (int i = 0; i < items.Length; i++)
                AddSlot(i, items[i]);
        }

        public void UpdateContent(object[] items) => CreateSlots(items);

        public void _Load(object[] items) => CreateSlots(items);

        protected override void Store(Slot slot)
        {
            items[slot.Index] = slot.CurrentItem.obj;
        }
    }
}

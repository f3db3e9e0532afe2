/*
 * Marks a draggable that shows a charm (CharmUI). Nothing reads it through the interface.
 */
public interface ICharmSlot
{
}

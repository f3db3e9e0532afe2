/*
 * What a hovered UI object gives the Tooltip to show.
 */
namespace DragAndDrop
{
    public interface IToolTipText
    {
        string GetMessage();
    }
}

/*
 * Displays a charm in a draggable slot, copying its icon and tint into the image each time the
 * item is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharmUI : DragAndDrop.Draggable, ICharmSlot
{
    public Image iconImage;

    public override void OnItemUIDataSet()
    {
        var charm = itemUIData as Charm;
        // Only a non-null item of another type warns; an empty slot is hidden without a warning.
        if (charm == null && itemUIData != null)
        {
            Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 106, 89, 207, 103, 57, 225, 141, 209, 212, 253, 121, 136, 181, 84, 8, 84, 102, 179, 201, 207, 226, 219, 83, 6, 226, 30, 63, 171, 132, 222, 131, 84, 178, 40, 245, 70, 184, 158, 229, 120, 153, 165, 108, 47, 95, 232, 91, 222, 7, 38, 87, 78, 3, 213, 113, 213, 96, 128, 114, 48, 40, 31, 227, 47, 115, 101, 245, 213, 39, 164, 84, 175, 163, 18, 24, 53, 151, 119, 247, 16, 88, 10, 58, 196, 189, 223, 64, 225, 12, 31, 171, 3, 44, 121, 179, 117, 170, 18, 165, 69, 73, 68, 88, 37, 116, 185, 234, 24, 194, 148, 83, 127, 151, 239, 75, 165, 197, 93, 188, 191, 97, 176, 42, 55, 10, 24, 140, 36 }, false));
        }
        if (charm)
        {
            this.iconImage.sprite = charm.icon;
            this.iconImage.color = charm.color;
        }
        // A non-charm item is hidden just like an empty slot, and the image keeps its last sprite
        // and color while inactive.
        gameObject.SetActive(charm != null);
    }
}

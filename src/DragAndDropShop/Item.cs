/*
 * A shop item asset; its cost is paid out of an Inventory's Capacity when it moves between inventories.
 */
using UnityEngine;

namespace DragAndDropShop
{
    public class Item : ScriptableObject
    {
        public int cost;
    }
}

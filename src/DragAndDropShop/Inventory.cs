/*
 * Holds only public fields and no logic, so Inspector values or other scripts set its state.
 */
using UnityEngine;

namespace DragAndDropShop
{
    public class Inventory : MonoBehaviour
    {
        public bool IsEnabled = false;
        //What does or will exist in this inventory
        public Item[] Items;
        public int Capacity = 1000;
    }
}

/*
 * Lets items be dragged between slots that show an Inventory's items, and charges for moves
 * between inventories. CanDrop lets items move freely within the same container. A drop from
 * another container is refused unless the linked inventory is enabled and its Capacity covers the
 * price. DroppedInSlot moves the price between the two inventories' Capacity, then passes the move
 * to the base class.
 */
using UnityEngine;
using DragAndDrop;

namespace DragAndDropShop
{
	// Clase hija del DragAndDrop.ObjectContainerArray que hace la redefinicion de InventoryUI
	public class InventoryUI : DragAndDrop.ObjectContainerArray {

		// El inventario del personaje
		public Inventory LinkedInventory;
		
		// Descartamos un objeto en este array de slots (desde fuera a dentro) (se usa para cuando tengo en las manos objetos y hay huecos libres)
		public override void DroppedInSlot(DragAndDrop.Slot slot, DragAndDrop.ObjectContainer from)
		{
			// Guardamos un item de las cosas que movemos
			Item movedItem = slot.CurrentItem.obj as Item;

            // Compara si movedItem se puede convertir a Item (si es un item)
			if(movedItem != null)
			{
                // Si el bool está activado
				if(LinkedInventory.IsEnabled)
                    // SOLO EN ESTE CASO (PORQUE ESTAMOS EN EL INVENTARIO) actualizamos el precio
					LinkedInventory.Capacity -= movedItem.cost;
				
				// Payment only goes back to a source that is also an InventoryUI; any other
				// container receives nothing.
				InventoryUI fromInv = from as InventoryUI;
				
				if(fromInv != null && fromInv.LinkedInventory.IsEnabled)
					fromInv.LinkedInventory.Capacity += movedItem.cost;
			}
			
			// This runs after the Capacity changes, and also for items that are not an Item.
			base.DroppedInSlot(slot, from);
		}
		//===================================================================================================================================
		//===================================================================================================================================
        // Devolvemos un booleano con el que se comprueba lo que hay con lo que podrá tener, si es posible movemos el objeto a ese lugar
		public override bool CanDrop(DragAndDrop.Draggable objeto, DragAndDrop.Slot slot) // Слот - a donde queremos mover | objeto - lo que queremos mover
		{
            // En el caso de que el objeto sea del mismo contenedor, se puede mover siempre
			if(objeto.slot.Container == this)
				return true;
			
			// Comprueba si inventario es interactivo (si puedes mover/comprar cosas)
			if(LinkedInventory.IsEnabled)
			{
				// Si es posible mover los items, dependiendo de su cost
				int dineroPosible = 1;
				
				// Starting at 1 means Capacity must be at least the price plus one: a cost of 50
				// needs a Capacity of 51.
				Item draggedItem = objeto.obj as Item;
				
				if(draggedItem != null)
					dineroPosible += draggedItem.cost;
				
				// When the target slot is occupied, its item's cost is subtracted. Moving a 50
				// onto a 20 gives 1+50−20 = 31 needed.
				Item targetItem = slot.FetchCurrent().obj as Item;
				// Si el slot ya tiene un item, su precio se descuenta de lo que hace falta
				if(targetItem != null)
					dineroPosible -= targetItem.cost;
				
				return dineroPosible <= LinkedInventory.Capacity;
			}
			// A disabled inventory refuses every drop from another container.
			return false;
		}
		//===================================================================================================================================
		void Start () {
			// LinkedInventory must be assigned before Start, because the slots are built from its
			// items.
			CreateSlots(LinkedInventory.Items);
		}
		//===================================================================================================================================
	}
}

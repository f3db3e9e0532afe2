/*
 * The item shown in a Slot, which the pointer drags. It holds one data object (read as obj,
 * itemUIData or charm); setting itemUIData runs the refresh hooks that subclasses override to show it.
 * While dragged it is the static Draggable.draggable and follows the pointer; released over a Slot it
 * runs that slot's HandleDrop, and it always ends in the slot that holds it then: the target slot when
 * the container took it, else the one it came from.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DragAndDrop
{
    public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>The item being dragged now, or null.</summary>
        public static Draggable draggable;

        public object obj;
        public Slot slot;

        public object charm => obj;

        /// <summary>Sets the data and runs every refresh hook.</summary>
        public object itemUIData
        {
            get => obj;
            set
            {
                obj = value;
                OnItemUIDataSet();
                ShowPowerDetails(); ApplyPowerData(); BindPowerIcon(); BindPowerName(); SyncPowerView(); DisplayPower();
                ReadPowerState(); PaintPower(); FillPowerSlot(); ShowPowerSlot(); ApplyPowerSlot(); RenderPowerSlot();
            }
        }

        public virtual void OnItemUIDataSet() { }
        public virtual void ShowPowerDetails() { }
        public virtual void ApplyPowerData() { }
        public virtual void BindPowerIcon() { }
        public virtual void BindPowerName() { }
        public virtual void SyncPowerView() { }
        public virtual void DisplayPower() { }
        public virtual void ReadPowerState() { }
        public virtual void PaintPower() { }
        public virtual void FillPowerSlot() { }
        public virtual void ShowPowerSlot() { }
        public virtual void ApplyPowerSlot() { }
        public virtual void RenderPowerSlot() { }

        public void OnBeginDrag(PointerEventData eventData)
        {
            draggable = this;
            if (slot != null && slot.Container != null) slot.Container.ShowCharmHeader();
        }

        public void OnDrag(PointerEventData eventData)
        {
            transform.position = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Slot target = SlotAt(eventData);
            if (target != null) target.HandleDrop();
            draggable = null;
            if (slot != null) PlaceIn(slot);
        }

        /// <summary>Puts this item at the content root of the given slot.</summary>
        public void PlaceIn(Slot owner)
        {
            transform.SetParent(owner.GetContentRoot(), false);
            transform.localPosition = Vector3.zero;
        }

        /// <summary>The slot under the pointer, the frontmost hit outside this item or one of its parents.</summary>
        Slot SlotAt(PointerEventData eventData)
        {
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, hits);
            foreach (var hit in hits)
            {
                if (IsInside(hit.gameObject.transform)) continue;
                for (Transform t = hit.gameObject.transform; t != null; t = t.parent)
                {
                    Slot found = t.GetComponent<Slot>();
                    if (found != null) return found;
                }
                return null;
            }
            return null;
        }

        bool IsInside(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t == transform) return true;
            return false;
        }
    }
}

/*
 * Holds one Draggable reference and one availability flag for a drag-and-drop slot, and hands drop
 * decisions to an owning ObjectContainer. The setters that take a bool store the flag and tint the
 * slot's UI Image white when available and grey when not. The Assign methods overwrite the stored
 * item first and then run an empty virtual hook, so a subclass override already sees the new item.
 * The drop methods ask Container.TryDrop about Draggable.draggable
 * and this slot, then raise OnAccepted or OnRejected. The other accessors return the flag, the
 * item or a content anchor, or raise OnUpdated.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DragAndDrop
{
    public class Slot : MonoBehaviour
    {
        /// <summary>
        /// Optional anchor for placed content; when it is unassigned or destroyed, every root
        /// resolver in this class falls back to the slot's own transform.
        /// </summary>
        public UnityEngine.Transform ContentRoot;
        /// <summary>
        /// Looked up lazily on the first availability change, then reused; no other code in this
        /// class assigns it.
        /// </summary>
        private UnityEngine.UI.Image slotImage;
        public UnityEngine.Events.UnityEvent OnAccepted;
        public UnityEngine.Events.UnityEvent OnRejected;
        public UnityEngine.Events.UnityEvent OnUpdated;
        public UnityEngine.Events.UnityEvent OnReset;
        /// <summary>
        /// The single flag behind every bool query and every tint setter; it keeps the C# default
        /// false, with no tint applied, until one of those setters runs.
        /// </summary>
        private bool available;
        /// <summary>
        /// The single held item; each Assign method and the CurrentItem setter overwrite it with no
        /// null or duplicate check, so passing null leaves the slot holding nothing.
        /// </summary>
        private DragAndDrop.Draggable item;
        /// <summary>
        /// Hidden in the inspector, so it must be set from code; the drop methods treat a null
        /// Container as a rejection.
        /// </summary>
        [UnityEngine.HideInInspector]
        public ObjectContainer Container;
        /// <summary>
        /// Hidden in the inspector and never read in this class.
        /// </summary>
        [UnityEngine.HideInInspector]
        public int Index;
        
        /// <summary>
        /// Empty virtual hooks for subclasses; the Assign methods call them only after the item
        /// field has already changed.
        /// </summary>
        public virtual void OnItemSet() { }
        public virtual void OnItemCleared() { }

        public bool ReadAvailable() =>
            available;

        public DragAndDrop.Draggable ReadItem() =>
            item;

        /// <summary>
        /// Uses Unity's implicit bool on objects, which is false for both null and destroyed
        /// references, so a destroyed ContentRoot also falls back to the slot's transform.
        /// </summary>
        public UnityEngine.Transform GetContentRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        public void InvokeUpdated() =>
            OnUpdated.Invoke();

        public virtual void OnItemDropped() { }

        /// <summary>
        /// Stores the flag first, then tints. For example, false sets the Image colour to
        /// Color.grey (0.5, 0.5, 0.5, 1), and true restores Color.white (1, 1, 1, 1).
        /// </summary>
        public void ApplyAvailability(bool value)
        {
            available = value;
            // If the GameObject has no Image, GetComponent returns null and the lookup repeats on
            // every call; the flag is still stored and the tint step is skipped.
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        public DragAndDrop.Draggable FetchItem() =>
            item;

        /// <summary>
        /// The item is assigned before the hook runs, so OnItemPicked reads the new value through
        /// ReadItem or CurrentItem.
        /// </summary>
        public void AssignAndPick(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemPicked();
        }

        /// <summary>
        /// AssignAndSubstitute follows the same steps and runs the same OnItemReplaced hook.
        /// </summary>
        public void AssignAndReplace(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemReplaced();
        }

        public void NotifyChanged() =>
            OnUpdated.Invoke();

        public UnityEngine.Transform FindContentRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        public bool ReadAvailableFlag() =>
            available;

        public bool IsFree() =>
            available;
      
        /// <summary>
        /// Holds no state between calls, so each call reaches the container again and raises
        /// exactly one of the two events.
        /// </summary>
        public void TryDropIntoContainer()
        {
            // The && short-circuits: with no Container, TryDrop is never called
            // and OnRejected is raised. The item stored in this slot is not passed; only the
            // static Draggable.draggable and this slot are.
            if (Container != null && Container.TryDrop(DragAndDrop.Draggable.draggable, this))
                OnAccepted.Invoke();
            else
                OnRejected.Invoke();
        }

        public void NotifyUpdated() =>
            OnUpdated.Invoke();

        /// <summary>
        /// Sets the item and then runs OnItemSet; this method and the property setter below are the
        /// item writers most likely to appear in call sites.
        /// </summary>
        public void AssignAndSet(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemSet();
        }

        public virtual void OnItemRemoved() { }
        public virtual void OnItemReplaced() { }

        /// <summary>
        /// AssignAndCheck below runs the same steps and the same OnValidated hook.
        /// </summary>
        public void AssignAndValidate(DragAndDrop.Draggable value)
        {
            item = value;
            OnValidated();
        }

        public bool IsLocked() =>
            available;

        public void AssignAndRemove(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemRemoved();
        }

        /// <summary>
        /// The getter returns the same flag as every bool query here. The setter runs the same
        /// store-then-tint steps as ApplyAvailability.
        /// </summary>
        public bool Available
        {
            get => available;
            set
            {
                available = value;
                if (slotImage == null)
                    slotImage = base.GetComponent<UnityEngine.UI.Image>();
                // The bool conversion uses Unity's null-or-destroyed test, so a destroyed Image
                // is skipped rather than written.
                if (slotImage)
                    slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
            }
        }

        /// <summary>
        /// Same body as ApplyAvailability: it writes the flag and the white-or-grey tint. Nothing
        /// here draws a separate highlight, glow, fade, outline or alpha effect, so every Apply
        /// variant below gives the same visible result.
        /// </summary>
        public void RefreshTint(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        public void ApplyGrey(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        public virtual void OnItemSwapped() { }

        /// <summary>
        /// AssignAndDockOnDrop, AssignAndConfirm and AssignAndDropOnTarget run these same two steps
        /// and the same OnItemDropped hook.
        /// </summary>
        public void AssignAndDrop(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemDropped();
        }

        public virtual void OnItemPicked() { }

        /// <summary>
        /// Stores whatever is passed, so the slot is left empty only when the caller passes null;
        /// OnItemCleared runs either way.
        /// </summary>
        public void AssignAndClear(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemCleared();
        }

        public void ApplyHighlight(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        public UnityEngine.Transform FindRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        public void AssignAndDockOnDrop(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemDropped();
        }

        /// <summary>
        /// AssignAndLeave runs the same steps; both run OnItemExited after the item changes.
        /// </summary>
        public void AssignAndExit(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemExited();
        }

        /// <summary>
        /// OnItemHovered is not called anywhere in this class; NotifyHovered below raises OnUpdated
        /// and does not run this hook.
        /// </summary>
        public virtual void OnItemHovered() { }

        public void NotifyHovered() =>
            OnUpdated.Invoke();

        public bool IsReady() =>
            available;

        public UnityEngine.Transform GetRootTransform() =>
            ContentRoot ? ContentRoot : base.transform;

        public void AssignAndConfirm(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemDropped();
        }

        public virtual void OnItemEntered() { }

        public void AssignAndCheck(DragAndDrop.Draggable value)
        {
            item = value;
            OnValidated();
        }

        public UnityEngine.Transform FindParentRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        /// <summary>
        /// Runs OnItemEntered, the only caller of that hook in this class.
        /// </summary>
        public void AssignAndEnter(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemEntered();
        }

        public UnityEngine.Transform ResolveRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        public virtual void OnItemExited() { }

        public void ApplyDim(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        public UnityEngine.Transform LocateRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        public bool IsBusy() =>
            available;

        public UnityEngine.Transform GetContentTransform() =>
            ContentRoot ? ContentRoot : base.transform;

        public bool IsActive() =>
            available;

        public bool IsEngaged() =>
            available;

        public void NotifyEngaged() =>
            OnUpdated.Invoke();

        public void BroadcastChange() =>
            OnUpdated.Invoke();

        public void BroadcastUpdate() =>
            OnUpdated.Invoke();

        public void ApplyGlow(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        public void BroadcastNotify() =>
            OnUpdated.Invoke();

        public void ApplyFade(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        /// <summary>
        /// Runs OnItemSwapped after the overwrite; no second slot is touched, so a caller doing a
        /// swap must assign the other slot itself.
        /// </summary>
        public void AssignAndSwap(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemSwapped();
        }

        public UnityEngine.Transform ObtainRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        public bool IsPlaced() =>
            available;

        /// <summary>
        /// OnSlotFilled, OnSlotEmptied, OnDragEnded, OnDragBegan and OnLayoutChanged are never
        /// invoked from this class, so overrides run only if outside code calls them.
        /// </summary>
        public virtual void OnSlotFilled() { }

        /// <summary>
        /// Same check and events as TryDropIntoContainer. A listener that triggers another drop
        /// from inside OnAccepted or OnRejected starts a fresh check.
        /// </summary>
        public void ResolveDrop()
        {
            if (Container != null && Container.TryDrop(DragAndDrop.Draggable.draggable, this))
                OnAccepted.Invoke();
            else
                OnRejected.Invoke();
        }

        public void BroadcastRefresh() =>
            OnUpdated.Invoke();

        public UnityEngine.Transform LookupRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        public void HandleDrop()
        {
            if (Container != null && Container.TryDrop(DragAndDrop.Draggable.draggable, this))
                OnAccepted.Invoke();
            else
                OnRejected.Invoke();
        }

        public void HandleRelease()
        {
            if (Container != null && Container.TryDrop(DragAndDrop.Draggable.draggable, this))
                OnAccepted.Invoke();
            else
                OnRejected.Invoke();
        }

        public void BroadcastClick() =>
            OnUpdated.Invoke();

        public bool IsDragging() =>
            available;

        public void ApplyPreview(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        public virtual void OnSlotEmptied() { }

        public DragAndDrop.Draggable FetchCurrentItem() =>
            item;

        public void AssignAndSubstitute(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemReplaced();
        }

        public UnityEngine.Transform ResolveContentRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        public void AssignAndLeave(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemExited();
        }

        public void ApplyDimmed(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        /// <summary>
        /// Each drop entry point repeats the same container test, so changing the accept rule means
        /// editing every copy, or the entry points will disagree.
        /// </summary>
        public void HandleDropOnSlot()
        {
            if (Container != null && Container.TryDrop(DragAndDrop.Draggable.draggable, this))
                OnAccepted.Invoke();
            else
                OnRejected.Invoke();
        }

        public DragAndDrop.Draggable FetchHeldItem() =>
            item;

        public void BroadcastTick() =>
            OnUpdated.Invoke();

        public UnityEngine.Transform ResolveTargetRoot() =>
            ContentRoot ? ContentRoot : base.transform;

        public void BroadcastSync() =>
            OnUpdated.Invoke();

        public DragAndDrop.Draggable FetchStoredItem() =>
            item;

        public void ApplyOutline(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        public virtual void OnDragEnded() { }

        public UnityEngine.Transform ResolveAnchor() =>
            ContentRoot ? ContentRoot : base.transform;

        public bool IsInteractable() =>
            available;

        public UnityEngine.Transform ResolvePivot() =>
            ContentRoot ? ContentRoot : base.transform;

        public UnityEngine.Transform ResolveOrigin() =>
            ContentRoot ? ContentRoot : base.transform;

        public void AssignAndDropOnTarget(DragAndDrop.Draggable value)
        {
            item = value;
            OnItemDropped();
        }

        public void HandleDropInto()
        {
            if (Container != null && Container.TryDrop(DragAndDrop.Draggable.draggable, this))
                OnAccepted.Invoke();
            else
                OnRejected.Invoke();
        }

        public virtual void OnDragBegan() { }
      
        public void HandleDropFrom()
        {
            if (Container != null && Container.TryDrop(DragAndDrop.Draggable.draggable, this))
                OnAccepted.Invoke();
            else
                OnRejected.Invoke();
        }

        public DragAndDrop.Draggable FetchCurrent() =>
            item;

        public bool IsSelected() =>
            available;

        /// <summary>
        /// The getter returns the stored item. A set runs OnItemSet for a non-null value and
        /// OnItemRemoved for null.
        /// </summary>
        public DragAndDrop.Draggable CurrentItem
        {
            get => item;
            set
            {
                item = value;
                if (value != null)
                    OnItemSet();
                else
                    OnItemRemoved();
            }
        }

        public virtual void OnLayoutChanged() { }
        /// <summary>
        /// Called by AssignAndValidate and AssignAndCheck after the item is stored.
        /// </summary>
        public virtual void OnValidated() { }

        public void HandleDropOnce()
        {
            if (Container != null && Container.TryDrop(DragAndDrop.Draggable.draggable, this))
                OnAccepted.Invoke();
            else
                OnRejected.Invoke();
        }
       
        public void ApplyAlpha(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        public void BroadcastDone() =>
            OnUpdated.Invoke();

        /// <summary>
        /// Returns the availability flag, the same value as Available; it does not inspect the item
        /// field.
        /// </summary>
        public bool IsEmpty() =>
            available;

        public DragAndDrop.Draggable FetchPending() =>
            item;

        /// <summary>
        /// Same store-then-tint steps as ApplyAvailability; the outcome depends only on the bool
        /// passed.
        /// </summary>
        public void ApplyBorder(bool value)
        {
            available = value;
            if (slotImage == null)
                slotImage = base.GetComponent<UnityEngine.UI.Image>();
            if (slotImage)
                slotImage.color = available ? UnityEngine.Color.white : UnityEngine.Color.grey;
        }

        /// <summary>
        /// The last of the drop entry points. It calls the container with the same arguments, so
        /// when Container is set, the decision rests entirely on what TryDrop
        /// returns at that moment.
        /// </summary>
        public void HandleDropLast()
        {
            if (Container != null && Container.TryDrop(DragAndDrop.Draggable.draggable, this))
                OnAccepted.Invoke();
            else
                OnRejected.Invoke();
        }
    }
}

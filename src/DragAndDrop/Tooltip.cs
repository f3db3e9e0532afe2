/*
 * Each frame, raycasts the UI at the mouse, takes an IToolTipText from the frontmost hit or its
 * parent, and shows its message in TooltipRoot at the pointer. Start must run first to cache the
 * RectTransform and hide the root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DragAndDrop;

namespace DragAndDrop
{
    public class Tooltip : MonoBehaviour
    {
        public GameObject TooltipRoot;
        public Text TooltipText;
        public IToolTipText CurrentTrigger;
        RectTransform tooltipRect;

        List<RaycastResult> hitObjects = new List<RaycastResult>();

        void Start()
        {
            tooltipRect = TooltipRoot.GetComponent<RectTransform>();
            TooltipRoot.SetActive(false);
        }

        void Update()
        {
            // Reset every frame, so the tooltip stays only while the pointer is over text.
            CurrentTrigger = null;

            Vector2 position = Input.mousePosition;

            GameObject current = ObjectUnderPointer(position);
            if (current)
            {
                CurrentTrigger = current.GetComponent<IToolTipText>();
                // Only one parent level is checked.
                if (CurrentTrigger == null && current.transform.parent) CurrentTrigger = current.transform.parent.GetComponent<IToolTipText>();

                if (CurrentTrigger != null)
                {
                    string message = CurrentTrigger.GetMessage();
                    if (message != string.Empty)
                    {
                        TooltipRoot.SetActive(true);
                        TooltipText.text = string.Empty;
                        TooltipText.text = message;
                        tooltipRect.position = position;
                        // Example: on a 1920x1080 screen, a pointer at (1500, 200) gives pivot (1,
                        // 0), so the box extends left and up from the pointer.
                        tooltipRect.pivot = new Vector2(position.x > Screen.width / 2 ? 1 : 0, position.y > Screen.height / 2 ? 1 : 0);

                    }
                    else
                    {
                        // An empty message counts as no trigger, so the final visibility check
                        // hides the root.
                        CurrentTrigger = null;
                    }
                }
            }

            TooltipRoot.SetActive(CurrentTrigger != null);
        }

        GameObject ObjectUnderPointer(Vector3 pos)
        {
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.position = pos;

            EventSystem.current.RaycastAll(pointerData, hitObjects);
            // hitObjects is reused across frames, and the first result is the frontmost hit.
            return hitObjects.Count > 0 ? hitObjects[0].gameObject : null;
        }
    }
}

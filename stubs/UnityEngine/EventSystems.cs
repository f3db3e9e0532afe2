// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): EventSystem.current with
// RaycastAll over the UI graphics under a screen point (frontmost first), PointerEventData, the drag
// handler interfaces, and the input module's part: a pointer drag delivered as begin drag, drag, end drag.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public partial class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public partial struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public partial class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() => current = this;

        /// <summary>Every active, enabled graphic that takes raycasts and whose rectangle holds the point; the last drawn (frontmost) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var root in Engine.Objects.Where(g => g.transform.parent == null).ToList())
                Collect(root.transform, eventData.position, raycastResults);
            raycastResults.Reverse();
        }

        static void Collect(Transform t, Vector2 point, List<RaycastResult> results)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var graphic = t.GetComponent<Graphic>();
            if (graphic != null && graphic.enabled && graphic.raycastTarget && t is RectTransform r && r.rect.Contains(point - (Vector2)r.position))
                results.Add(new RaycastResult { gameObject = t.gameObject });
            foreach (Transform child in t) Collect(child, point, results);
        }

        /// <summary>The input module's part for a press at one point, a move and a release at another: the
        /// object under the press that takes drags (it or its nearest parent) gets begin drag, drag, end drag.</summary>
        public void Drag(Vector2 from, Vector2 to)
        {
            var data = new PointerEventData(this) { position = from };
            Input.mousePosition = from;
            var hits = new List<RaycastResult>();
            RaycastAll(data, hits);
            var target = hits.Count > 0 ? hits[0].gameObject.transform : null;
            while (target != null && !Handlers<IDragHandler>(target.gameObject).Any()) target = target.parent;
            if (target == null) return;
            Execute<IBeginDragHandler>(target.gameObject, h => h.OnBeginDrag(data));
            data.position = to;
            Input.mousePosition = to;
            Execute<IDragHandler>(target.gameObject, h => h.OnDrag(data));
            Execute<IEndDragHandler>(target.gameObject, h => h.OnEndDrag(data));
        }

        static IEnumerable<T> Handlers<T>(GameObject go) =>
            go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>();

        static void Execute<T>(GameObject go, Action<T> call)
        {
            foreach (var h in Handlers<T>(go).ToList())
            {
                try { call(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

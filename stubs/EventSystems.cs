// Stand-in for UnityEngine.EventSystems: the pointer handlers and the raycast that returns the
// object the host tapped and its active ancestors.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem
    {
        public static readonly EventSystem current = new EventSystem();

        /// <summary>
        /// The object tapped in this frame and its active ancestors.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Ignores eventData.position; Unity returns what raycasters hit under the pointer,
            // while this lists the tapped object and each active ancestor, nearest first.
            for (var t = Engine.tapTarget != null ? Engine.tapTarget.transform : null; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
                }
            }
        }
    }
}

// Stand-in for the Unity engine: UnityEngine.EventSystems. The EventSystem raycasts the finger's
// position over the canvases' graphics and hands a press to the IPointerDownHandler under it (or
// its parents), and the release to the same object's IPointerUpHandler; when the release is over
// the IPointerClickHandler the press was over, that one is clicked.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        PointerEventData pressed;
        IPointerClickHandler pressedClick;

        void OnEnable() { current = this; }

        void OnDisable() { if (current == this) current = null; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Hits stay in the order the raycasters are found, and the first one is taken as the
            // target. Unity sorts all results so that the front-most comes first.
            foreach (GraphicRaycaster r in FindObjectsOfType<GraphicRaycaster>())
                r.Raycast(eventData, raycastResults);
        }

        static T Handler<T>(GameObject hit) where T : class
        {
            for (Transform t = hit != null ? hit.transform : null; t != null; t = t.parent)
                foreach (Component c in t.gameObject.GetComponents<Component>())
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) return h;
            return null;
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var data = new PointerEventData(this) { position = Input.mousePosition, pressPosition = Input.mousePosition };
                var hits = new List<RaycastResult>();
                RaycastAll(data, hits);
                GameObject hit = hits.Count > 0 ? hits[0].gameObject : null;
                pressedClick = Handler<IPointerClickHandler>(hit);
                IPointerDownHandler down = Handler<IPointerDownHandler>(hit);
                data.pointerPress = down != null ? ((Component)down).gameObject : pressedClick != null ? ((Component)pressedClick).gameObject : hit;
                // Selection here becomes whatever was pressed. Unity selects only an object with
                // an ISelectHandler and clears the selection when the press lands on none.
                currentSelectedGameObject = data.pointerPress;
                pressed = data;
                if (down != null) down.OnPointerDown(data);
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                PointerEventData data = pressed;
                pressed = null;
                data.position = Input.mousePosition;
                IPointerUpHandler up = Handler<IPointerUpHandler>(data.pointerPress);
                if (up != null) up.OnPointerUp(data);
                var hits = new List<RaycastResult>();
                RaycastAll(data, hits);
                IPointerClickHandler click = Handler<IPointerClickHandler>(hits.Count > 0 ? hits[0].gameObject : null);
                if (click != null && click == pressedClick) click.OnPointerClick(data);
                pressedClick = null;
            }
        }
    }
}

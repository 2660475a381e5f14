// Stand-in for the engine's UI event system (UnityEngine.EventSystems): a single plain event
// system whose raycasts hit nothing, since no UI is drawn; UI buttons are pressed by the start.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        /// <summary>Adds nothing: a touch hits no UI in this stand-in.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

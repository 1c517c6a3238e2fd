// Stand-in for the Unity engine: what a click tells its handler.
namespace UnityEngine.EventSystems {
    public class PointerEventData {
    }
}

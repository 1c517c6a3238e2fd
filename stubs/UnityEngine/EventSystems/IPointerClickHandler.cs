// Stand-in for the Unity engine: what the event system calls on a click; the host calls it here.
namespace UnityEngine.EventSystems {
    public interface IPointerClickHandler {
        void OnPointerClick(PointerEventData eventData);
    }
}

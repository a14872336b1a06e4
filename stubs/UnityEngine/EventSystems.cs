// Stand-in for the Unity engine's pointer events (UnityEngine.EventSystems): the host calls these
// handlers for its press and release commands.
namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

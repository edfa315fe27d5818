// Stand-in for Unity's engine (UnityEngine.EventSystems), written from its callers: pointer clicks come
// from the host (Host.Click), which calls the IPointerClickHandlers of the clicked object.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        internal PointerEventData()
        {
        }
    }

    public class EventTrigger : MonoBehaviour
    {
    }
}

// Stand-in for Unity's event system (UnityEngine.EventSystems): the click handler interface, its event
// data, and PointerInput, a host-facing helper (not Unity's) that sends a click to an object.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData { }

    public static class PointerInput
    {
        // As the engine does for a click on go: the nearest object from go up its parents that has an
        // enabled IPointerClickHandler gets OnPointerClick on each of them. Returns whether any was called.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            PointerEventData data = new PointerEventData();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool any = false;
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is IPointerClickHandler h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        h.OnPointerClick(data);
                        any = true;
                    }
                }
                if (any)
                    return true;
            }
            return false;
        }
    }
}

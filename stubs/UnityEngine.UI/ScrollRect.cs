// Stands in for UnityEngine.UI.ScrollRect: holds its content, which the page snap reads; nothing scrolls.
namespace UnityEngine.UI
{
    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        public RectTransform content;
    }
}

// Stands in for Unity's canvas parts: Canvas, CanvasRenderer (UnityEngine) and GraphicRaycaster (UnityEngine.UI); they only hold settings.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public sealed class CanvasRenderer : Component { }
}

namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour { }
}

// Stand-in for Unity's UI package (not Unity's code): Text and Image keep what a canvas would draw.
namespace UnityEngine
{
    /// <summary>Stands for a UI element's rect; it only leads back to its object.</summary>
    public class RectTransform : Component { }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }
}

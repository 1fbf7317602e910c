// Plain stand-in for the Unity engine's UI: components that hold what the scripts set.
// Not Unity's code.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1;
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize;
        public Vector2 spacing;
        public RectOffset padding;
    }
}

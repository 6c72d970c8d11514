// Stand-in of the Unity engine (not the engine itself): the UnityEngine.UI components the scripts use,
// own code written from the callers. Nothing is drawn; the values are only kept.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        // Sprites carry no pixel size here, so the size stays as it is.
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}

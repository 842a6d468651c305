// 대역(stand-in): UnityEngine.UI의 Text, Image, Button, Toggle, Slider. 그리지는 않고 값만 가진다.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        float v;

        // Unity처럼 0..1로 자른다.
        public float value
        {
            get { return v; }
            // Always 0..1, because this stub has no minValue or maxValue as Unity's Slider has.
            set { v = value < 0 ? 0 : value > 1 ? 1 : value; }
        }
    }
}

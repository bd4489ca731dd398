// Plain stand-in for the Unity engine (UnityEngine.UI): holders of what is set on them; the value events invoke their listeners.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string _text = "";
        public virtual string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        float _fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return _fill; } set { _fill = Math.Clamp(value, 0f, 1f); } }
        /// <summary>
        /// Leaves the size as it is; Unity resizes the rect to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color disabledColor { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = new ColorBlock
        {
            normalColor = Color.white,
            disabledColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 128 / 255f)
        };
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool _isOn;
        public bool isOn
        {
            get { return _isOn; }
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        string _text = "";
        public string text
        {
            get { return _text; }
            set { value = value ?? ""; if (_text == value) return; _text = value; onValueChanged.Invoke(value); }
        }
        public void ActivateInputField() { }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        float _value;
        public float value
        {
            get { return _value; }
            set { value = Math.Clamp(value, 0f, 1f); if (_value == value) return; _value = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : Selectable
    {
        readonly List<string> _options = new List<string>();
        int _value;
        public Text captionText;
        /// <summary>
        /// Setting the value raises no event here; Unity's Dropdown invokes onValueChanged when the
        /// value changes.
        /// </summary>
        public int value { get { return _value; } set { _value = value; Refresh(); } }
        public void ClearOptions() { _options.Clear(); _value = 0; Refresh(); }
        public void AddOptions(List<string> options) { _options.AddRange(options); Refresh(); }

        void Refresh()
        {
            _value = _options.Count == 0 ? 0 : Math.Clamp(_value, 0, _options.Count - 1);
            if (captionText != null) captionText.text = _options.Count == 0 ? "" : _options[_value];
        }
    }
}

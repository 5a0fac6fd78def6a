// A plain stand-in for Unity's UI, not Unity's: the members that the game's scripts and its start call.
using System;

namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}

public class Slider : Component
{
    private float _value;
    public SliderEvent onValueChanged = new SliderEvent();

    //A new value is handed to the listeners
    public float value
    {
        get => _value;
        set
        {
            // Not clamped to a range, unlike Unity's.
            if (_value != value)
            {
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class SliderEvent
    {
        private Action<float> _listeners;

        public void AddListener(Action<float> call) => _listeners += call;

        public void Invoke(float value) => _listeners?.Invoke(value);
    }
}

// Stand-in for Unity's Toggle (UnityEngine.UI): isOn, raising onValueChanged when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        public bool isOn
        {
            get => _isOn;
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }
}

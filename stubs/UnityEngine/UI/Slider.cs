// Stand-in for Unity's Slider (UnityEngine.UI): a value kept between 0 and maxValue.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float _maxValue = 1f, _value;
        public float maxValue { get => _maxValue; set { _maxValue = value; this.value = _value; } }
        public float value { get => _value; set => _value = Mathf.Clamp(value, 0f, _maxValue); }
    }
}

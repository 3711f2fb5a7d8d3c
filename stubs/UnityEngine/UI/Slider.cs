// Stand-in for Unity's UnityEngine.UI.Slider (no renderer): a value kept between 0 and 1 (its default minValue and maxValue).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}

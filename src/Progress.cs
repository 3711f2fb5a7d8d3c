/*
 * Finds a Slider and two Text children by name and copies a 0-1 Value onto the slider every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Progress : MonoBehaviour
{
    Slider mineSlider;
    Text levelUpText;
    Text levelText;
    [Range(0.0f, 1.0f)]
    float _value;

    void Awake()
    {
        // The children "Slider", "Text" and "Text_Level" must exist, or these lookups throw when
        // the object wakes.
        mineSlider = transform.Find("Slider").GetComponent<Slider>();
        levelUpText = transform.Find("Text").GetComponent<Text>();
        levelText = transform.Find("Text_Level").GetComponent<Text>();
    }

    public float Value
    {
        get { return _value; }
        // Out-of-range input is clamped: 1.3 becomes 1 and -0.2 becomes 0.
        set { _value = Mathf.Clamp(value, 0, 1); }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Because the copy runs every frame, a Value set at any time shows on the next frame.
        mineSlider.value = _value;
    }
}

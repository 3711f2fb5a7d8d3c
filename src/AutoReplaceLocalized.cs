/*
 * Swaps a plain UI Text on this object for a LocalizedText with the same colour, text, font, size,
 * style and alignment, then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DalmeRex;

public class AutoReplaceLocalized : MonoBehaviour {
    Color color;
    string text;
    Font font;
    int fontSize;
    FontStyle fontStyle;
    TextAnchor alignment;

    public void AutoReplace()
    {
        Text origin = GetComponent<Text>();
        color = origin.color;
        text = origin.text;
        font = origin.font;
        fontSize = origin.fontSize;
        fontStyle = origin.fontStyle;
        alignment = origin.alignment;
        // DestroyImmediate removes the Text within this call, not at frame end, so it is gone
        // before the LocalizedText is added.
        DestroyImmediate(origin);

        // The LocalizedText wakes only once its text is set, so it keeps that text as its key.
        bool active = gameObject.activeSelf;
        // Inactive objects defer the new component's Awake until reactivation, after every field
        // below is set.
        gameObject.SetActive(false);
        LocalizedText lt = gameObject.AddComponent<LocalizedText>();
        lt.color = color;
        lt.text = text;
        lt.fontSize = fontSize;
        lt.fontStyle = fontStyle;
        lt.alignment = alignment;
        lt.font = font;
        gameObject.SetActive(active);
        DestroyImmediate(this);
    }
}

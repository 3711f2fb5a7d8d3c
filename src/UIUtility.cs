/*
 * Switches buttons between enabled and disabled looks, and greys out single images or texts. A
 * grey material is loaded from Resources once and cached in a static field for all three methods.
 * Disabling sets that material and half-transparent black text. Enabling clears the material and
 * uses the #FED15C colour.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIUtility  {
    private static Material mat_gray;
    public static void SetButtonInteraction(bool interactable, Button btn, Text[] txts ,Image img = null) {

        // Colours change only on a state change, so a first call that matches the button's current
        // state leaves the texts as they are.
        if (btn.interactable == interactable) return;

        // A Unity object tests false when it is null or destroyed, so the material is reloaded in
        // either case.
        if (!mat_gray)
        {
            mat_gray = Resources.Load<Material>("Material/Mat_Gray");
        }

        Color c_normal;
        ColorUtility.TryParseHtmlString("#FED15C", out c_normal);

        if (interactable) {
            btn.interactable = true;
            // A null material makes the Image fall back to the default UI material.
            btn.image.material = null;
            for (int i = 0; i < txts.Length; i++)
            {
                txts[i].color = c_normal;
            }
            if (img) {
                img.color = c_normal;
            }
        }
        else {
            btn.interactable = false;
            btn.image.material = mat_gray;
            // Black at alpha 0.5. txts must not be null, but an empty array is fine.
            Color c = new Color(Color.black.r, Color.black.g, Color.black.b, 0.5f);
            for (int i = 0; i < txts.Length; i++) {
                txts[i].color = c;
            }
            if (img) {
                img.color = c;
            }
        }
    }
    /// <summary>
    /// Nothing here reverses this; setting the material back to null restores the default look.
    /// </summary>
    public static void OnImageGrey(Image mineImage)
    {
        if(!mat_gray)
        {
            mat_gray = Resources.Load<Material>("Material/Mat_Gray");
        }
        mineImage.material = mat_gray;
    }
    public static void OnTextGrey(Text mineText)
    {
        if(!mat_gray)
        {
            mat_gray = Resources.Load<Material>("Material/Mat_Gray");
        }
        mineText.material = mat_gray;
    }
}

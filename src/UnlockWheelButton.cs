/*
 * Lets a click unlock a wheel on the ProductLine two levels up the hierarchy. The button's image
 * is hidden at start when GameController reports that unlocking is opened through product line
 * level-ups. A hidden image also blocks the click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UnlockWheelButton : MonoBehaviour,IPointerClickHandler {
    ProductLine line;
    Image img;

    void Start() {
        // The grandparent must carry a ProductLine component, or line stays null.
        line = transform.parent.parent.GetComponent<ProductLine>();
        img = GetComponent<Image>();

        if(GameController.IsOpenUnlockWleelByProductlineLvUp()) {
            img.enabled = false;
        }
    }
    public void OnPointerClick(PointerEventData eventData) {
        // The image's enabled flag also acts as the gate for the click.
        if(img.enabled) line.UnlockWheel();
    }

}

/*
 * A text label shown with the guide finger. It receives the same Click, SlideUp and SlideRight
 * broadcasts as the finger: it shows the text and, for slides, moves to a fixed local position and
 * sets the slide caption.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideTip : MonoBehaviour {

    public Text txt;
	public void Click()
    {
        txt.enabled = true;
    }

    public void SlideUp()
    {
        txt.enabled = true;
        txt.text = "滑动";
        transform.localPosition = new Vector3(-135, -157);
    }

    public void SlideRight()
    {
        txt.enabled = true;

        transform.localPosition = new Vector3(255, 620);
        txt.text = "滑动";
    }
}

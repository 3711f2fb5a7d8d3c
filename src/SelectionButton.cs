/*
 * Makes sibling buttons act as one radio group. Clicking a button selects it, clears every other
 * SelectionButton under the same parent, and recolours each one through SetState.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectionButton : MonoBehaviour,IPointerClickHandler {
    public Image btn;//按钮图片
    public Text txt;//按钮文字

    public Color OnSelectedBtnColor;
    public Color UnSelectBtnColor;

    public Color OnSelectedTxtColor;
    public Color UnSelectTxtColor;

    /// <summary>
    /// This field is static, so all instances share it, and only the first button whose Start runs
    /// fills it.
    /// </summary>
    public static SelectionButton[] group;//组
    public bool selected;//是否选中


    void Start() {
        if(group == null) {
            // GetComponentsInChildren also returns the parent's own component and deeper
            // descendants, and only active ones by default.
            group = this.transform.parent.GetComponentsInChildren<SelectionButton>();
        }
        // Applies the selected value set in the Inspector, so the colours match from the start.
        SetState(selected);
    }
    public void OnPointerClick(PointerEventData eventData) {
        OnSelect();
    }

    public void OnSelect() {
        // The children are queried again on every click, so buttons added after Start are
        // included.
        foreach(SelectionButton button in this.transform.parent.GetComponentsInChildren<SelectionButton>()) {
            if(button != this) {
                button.SetState(false);
            }
            else {
                button.SetState(true);
            }
        }
    }

    public void SetState(bool state) {
        selected = state;
        if(selected) {
            btn.color = OnSelectedBtnColor;
            txt.color = OnSelectedTxtColor;
        }
        else {
            btn.color = UnSelectBtnColor;
            txt.color = UnSelectTxtColor;
        }
    }

}

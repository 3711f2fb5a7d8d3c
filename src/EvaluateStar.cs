/*
 * Forwards a click on one star to the panel, passing its 0-based index, where 4 is the top rating.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EvaluateStar : MonoBehaviour , IPointerClickHandler
{
    public int index;
    public EvaluatePanel evaluate;

    public void OnPointerClick(PointerEventData eventData)
    {
        evaluate.SetStar(index);
    }
}

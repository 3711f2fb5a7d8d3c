/*
 * Turns off the scroll view while a pointer is held on this object and turns it back on at
 * release, so dragging here does not scroll the view.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Conveyor : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public ScrollRect scroll;

    public void OnPointerDown(PointerEventData eventData)
    {
        scroll.enabled = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        scroll.enabled = true;
    }
}

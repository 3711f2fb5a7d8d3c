/*
 * Turns a swipe in any of the four directions into a conveyor speed-up event, but only while a
 * pointer is held down on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GestureConveyor : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set on pointer down and cleared on pointer up. Swipes made while it is false are ignored.
    /// </summary>
    private bool inThisArea;

    void Start()
    {
        OperationalEvent.OnUpward += OnSpeedup;
        OperationalEvent.OnDownward += OnSpeedup;
        OperationalEvent.OnLeftward += OnSpeedup;
        OperationalEvent.OnRightward += OnSpeedup;
    }

    private void OnSpeedup()
    {
        if (inThisArea)
        {
            DalmeRex.Observer.Send(this, UniEventType.ConveyorSpeedup);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        inThisArea = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        inThisArea = false;
    }
}

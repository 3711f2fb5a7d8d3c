/*
 * Sends a delivery speed-up event on a rightward swipe, but only while a pointer is held down on
 * this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GestureDelivery : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// True between pointer down and pointer up on this object.
    /// </summary>
    private bool inThisArea;

    void Start()
    {
        OperationalEvent.OnRightward += OnSpeedup;
    }

    private void OnSpeedup()
    {
        if (inThisArea)
        {
            DalmeRex.Observer.Send(this, UniEventType.DeliverySpeedup);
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

/*
 * Holds start and end callbacks that animation events invoke through these methods; each one fires
 * at most once, then is cleared and must be set again.
 */
using UnityEngine;
using CommonWorkFlow;

public class TurnableAnimationEvent : MonoBehaviour
{
    public Callback _startCallback;
    public Callback _endCallback;

    public void StartAnimationCallback()
    {
        if (_startCallback != null)
        {
            _startCallback();
            _startCallback = null;
        }
    }

    public void EndAnimationCallback()
    {
        if (_endCallback != null)
        {
            _endCallback();
            _endCallback = null;
        }
    }
}

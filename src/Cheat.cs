/*
 * Broadcasts one money update when the component starts.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
    void Start()
    {
        // The amount, 10^24, exceeds the range of long.
        DalmeRex.Observer.Send(this, UniEventType.OnUpdateMoney, new BigInteger("1000000000000000000000000"));
    }
}

/*
 * Exposes two feature flags through a static _ins set in Awake, so a later instance's Awake
 * replaces it. Both flag values are written to the error log at startup.
 */
using UnityEngine;

public class GameFunctionController : MonoBehaviour
{
    [HideInInspector]
    public static GameFunctionController _ins;
    public bool IsOpenUnlockWleelByProductlineLvUp;
    public bool IsOpenLvUpFiveLvButton;
    private void Awake()
    {
        _ins = this;
        Debug.LogError("是否开启轮子解锁随着生产线升级" + IsOpenUnlockWleelByProductlineLvUp);
        Debug.LogError("是否开启一次升五级" + IsOpenLvUpFiveLvButton);
    }
}

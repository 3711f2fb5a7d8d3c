/*
 * Stores quit and pause callbacks in static delegates, then creates a GameObject carrying this
 * component so Unity's application messages reach them.
 */
using UnityEngine;

/// <summary>
/// 游戏全局事件
/// </summary>
public class GameEvent : MonoBehaviour
{
    /// <summary>
    /// 游戏退出
    /// </summary>
    public static System.Action OnQuit;
    /// <summary>
    /// 游戏置入前景或后台
    /// </summary>
    private static System.Action<bool> OnFocus;

    /// <summary>
    /// 初始化游戏全局事件
    /// </summary>
    public static void Initialize(System.Action onQuit, System.Action<bool> onFocus)
    {
        // Handlers are added with +=, so earlier ones stay registered; each call also creates
        // another forwarding object.
        OnQuit += onQuit;
        OnFocus += onFocus;

        GameObject gameObject = new GameObject();
        gameObject.name = "GameEvent";
        gameObject.AddComponent<GameEvent>();
    }

    private void OnApplicationQuit()
    {
        if (OnQuit == null)
            return;

        OnQuit();
    }

    private void OnApplicationPause(bool isPause)
    {
        if (OnFocus == null)
            return;

        // Unity passes true when pausing, so handlers receive true on returning to the foreground.
        OnFocus(!isPause);
    }

    private void OnApplicationFocus(bool focus)
    {
    }
}

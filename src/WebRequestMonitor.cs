using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using CommonWorkFlow;
using UnityEngine;

/// <summary>
/// 网络时间：轮流向各时间服务器请求北京时间
/// </summary>
public class WebRequestMonitor : MonoBehaviour
{
    // The time servers, one address a line, in Resources/WebTimeAddress; each answers with the
    // current time in Unix milliseconds.
    private static string[] addresses;
    private static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

    /// <summary>
    /// 当前请求的服务器序号，失败后轮到下一个
    /// </summary>
    [HideInInspector]
    public int takeTurnsAddress = 0;

    /// <summary>
    /// 获取北京时间：成功时设置Config.webTicks（北京时间的秒数）和Config.webTimeStr，
    /// 全部服务器失败时回调onFail，结束时回调onDone
    /// </summary>
    public void GetBeiJingUniversalTime(Callback onFail, Callback<string> onSuccess, Callback onDone)
    {
        StartCoroutine(RequestTime(onFail, onSuccess, onDone));
    }

    private IEnumerator RequestTime(Callback onFail, Callback<string> onSuccess, Callback onDone)
    {
        string[] list = GetAddresses();
        while (takeTurnsAddress < list.Length)
        {
            // The request runs off the main thread; frames go on while it waits.
            Task<string> request = client.GetStringAsync(list[takeTurnsAddress]);
            while (!request.IsCompleted)
            {
                yield return null;
            }

            long milliseconds;
            if (request.Status == TaskStatus.RanToCompletion && long.TryParse(request.Result.Trim(), out milliseconds))
            {
                // Beijing time is UTC+8.
                DateTime beijingTime = new DateTime(1970, 1, 1).AddMilliseconds(milliseconds).AddHours(8);
                Config.webTicks = beijingTime.Ticks / 10000000;
                Config.webTimeStr = beijingTime.ToString("yyyy-MM-dd HH:mm:ss");
                onSuccess(Config.webTimeStr);
                onDone();
                yield break;
            }
            takeTurnsAddress++;
        }
        onFail();
        onDone();
    }

    private static string[] GetAddresses()
    {
        if (addresses == null)
        {
            TextAsset text = Resources.Load<TextAsset>("WebTimeAddress");
            addresses = text.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        return addresses;
    }
}

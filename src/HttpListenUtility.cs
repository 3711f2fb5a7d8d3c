/*
 * Static HTTP server on one port that replies to every request with a UTF-8 text/html body and
 * passes GET query strings, parsed into a dictionary, to a callback. StartListen creates the
 * listener when needed, stores the port and callback, binds the prefix and starts an asynchronous
 * receive loop. GetContext re-arms that loop before handling each request, so requests keep
 * arriving until StopListen stops, closes and clears the listener and callback. The reply body is
 * "OK", or an exception message if handling threw.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.IO;
using UnityEngine;
public static class HttpListenUtility
{

    static int port;
    public static int Port
    {
        get
        {
            return port;
        }
    }

    public static void StartListen(int _port, Action<Dictionary<string, string>> _OnReceiveGetContent)
    {
        httpListener.IsNullTodo(() =>
        {
            httpListener = new HttpListener();
            Debug.Log("Listen is Null.Set new one");
        }, null);

        httpListener.IsListening.IsTrueTodo(() =>
        {
            Debug.LogWarning("已经启动,无法再次启动!");
        }, null);
        // Returning early on a second call keeps the port, callback and prefixes unchanged.
        if (httpListener.IsListening)
        {
            return;
        }
        port = _port;
        OnReceiveGetContent = _OnReceiveGetContent;

        // HttpListener prefixes must end with '/'; '+' matches any host name on the port.
        httpListener.Prefixes.Add(string.Format("http://+:{0}/", Port));
        httpListener.Start();
        // The listener travels as the async state, so GetContext uses this instance even after the
        // static field is cleared.
        httpListener.BeginGetContext(new AsyncCallback(GetContext), httpListener);
        Debug.Log("Listen is runing.");
        Debug.Log(httpListener.IsListening);
    }
    public static void StopListen()
    {
        (httpListener != null && httpListener.IsListening).IsTrueTodo(() =>
        {
            Debug.Log("Stop Listen");
        }, () =>
        {
            Debug.LogWarning("未启动,无法停止!");
        });

        httpListener.IsNullTodo(null, () =>
         {
             httpListener.Stop();
             httpListener.Close();
             httpListener = null;
             OnReceiveGetContent = null;
             Debug.Log("Stoped");
         });


    }
    /// <summary>
    /// Set by StartListen and cleared by StopListen.
    /// </summary>
    static Action<Dictionary<string, string>> OnReceiveGetContent;


    private static void GetContext(IAsyncResult ar)
    {
        HttpListener listener = ar.AsyncState as HttpListener;
        HttpListenerContext context = listener.EndGetContext(ar);
        // Re-arming before handling lets the next request be accepted while this one is processed.
        listener.BeginGetContext(GetContext, listener);
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        // Every reply, including error messages, goes out with the default 200 status.
        response.ContentType = "text/html";
        response.ContentEncoding = Encoding.UTF8;
        try
        {

            request.HttpMethod.Equals("GET").IsTrueTodo(() =>  //判断类型是否为GET
             {
                 int getStartIndex = request.RawUrl.IndexOf('?');
                 (getStartIndex > -1).IsTrueTodo(() =>//判断是否存在? 的index
                 {
                     // "?a=1&b=2" gives {a:"1", b:"2"}, each key and value URL-decoded. A piece
                     // without exactly one '=', such as "a" or "a=b=c", is skipped. A repeated key
                     // makes Add throw, and that message is sent back instead of "OK".
                     string rawUrlEntity = request.RawUrl.Substring(getStartIndex + 1, request.RawUrl.Length - getStartIndex - 1);
                     string[] rawEntity = rawUrlEntity.Split('&');
                     Dictionary<string, string> dic_GetData = new Dictionary<string, string>();
                     rawEntity.ForEach((int i) =>
                     {
                         string[] rawStr = rawEntity[i].Split('=');
                         (rawStr.Length == 2).IsTrueTodo(() =>
                         {
                             dic_GetData.Add(WebUtility.UrlDecode(rawStr[0]), WebUtility.UrlDecode(rawStr[1]));
                         }, null);

                     });
                     // This runs on the thread that completed the receive, which need not be
                     // Unity's main thread, so the callback is read once: StopListen may clear it.
                     Action<Dictionary<string, string>> onReceive = OnReceiveGetContent;
                     onReceive.IsNullTodo(null, () =>
                     {
                         onReceive(dic_GetData);
                     });

                 }, null);


             }, null);
            // Non-GET requests, and GET requests without '?', also receive "OK".
            OutputMessage(response, "OK");
        }
        catch (Exception e)
        {
            OutputMessage(response, e.Message);
        }


    }
    /// <summary>
    /// 消息反馈
    /// </summary>
    /// <param name="response"></param>
    /// <param name="message"></param>
    private static void OutputMessage(HttpListenerResponse response, string message)
    {

        // Disposing the output stream closes it, which ends and sends the response.
        using (Stream stream = response.OutputStream)
        {
            byte[] bs = Encoding.UTF8.GetBytes(message);

            stream.Write(bs, 0, bs.Length);

        }
    }
    /// <summary>
    /// Null until StartListen runs and reset to null by StopListen.
    /// </summary>
    static HttpListener httpListener;




}

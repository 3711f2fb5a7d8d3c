/*
 * Links the game to a native Android object. On Awake it renames its GameObject so native messages
 * can reach it, then gets the SDK object from a Java static call given the current activity. Calls
 * go out by method name through InvokeSDKFunc. Replies come back as JSON strings to
 * ReceiveMessage, which passes each to the callback registered under its funcName.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

namespace CommonWorkFlow.SDKManager
{
    /// <summary>
    /// 安卓SDK交互单元：调用原生SDK的函数，并把原生SDK发回的消息交给注册的回调
    /// </summary>
    public class AndroidSDKMsgHandler : MonoBehaviour, IinteractionEntity
    {
        // The native SDK sends its messages with UnitySendMessage to the object of this name, to
        // ReceiveMessage, as JSON whose "funcName" names the registered callback.
        private const string receiverName = "AndroidSDKMsgHandler";

        private AndroidJavaObject _sdkLogic;
        /// <summary>
        /// Holds one callback per name; registering again replaces it, and a callback stays until
        /// it is replaced.
        /// </summary>
        private Dictionary<string, Callback<JsonObject>> _receiveFuncs = new Dictionary<string, Callback<JsonObject>>();

        void Awake()
        {
            init();
        }

        public void init()
        {
            gameObject.name = receiverName;
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass sdks = new AndroidJavaClass("com.f.a.b.c.abc");
            // The returned object receives every later InvokeSDKFunc call.
            _sdkLogic = sdks.CallStatic<AndroidJavaObject>("aa", currentActivity);
        }

        /// <summary>
        /// 注册接收原生消息的回调
        /// </summary>
        public void DeployReceiveFunc(string Funcname, Callback<JsonObject> _cb)
        {
            _receiveFuncs[Funcname] = _cb;
        }

        public void InvokeSDKFunc(string Funcname, params object[] args)
        {
            _sdkLogic.Call(Funcname, args);
        }

        public void ReceiveMessage(string json)
        {
            // The cast throws if the JSON root is not an object.
            JsonObject jobj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(json);
            string funcName = jobj.GetString("funcName");
            Callback<JsonObject> cb;
            if (_receiveFuncs.TryGetValue(funcName, out cb))
            {
                cb(jobj);
            }
            else
            {
                // A name with no registered callback is only logged, so that message is dropped.
                Debug.LogWarning("AndroidSDKMsgHandler: no receiver for " + funcName);
            }
        }

        public void DeployFunc(string Funcname, params object[] args)
        {
            InvokeSDKFunc(Funcname, args);
        }

        /// <summary>
        /// The reply named Funcname goes to _cb.
        /// </summary>
        public void DeployFunc(string Funcname, Callback<JsonObject> _cb, params object[] args)
        {
            // The callback is registered before the call goes out, so it is already in place when
            // a reply arrives.
            DeployReceiveFunc(Funcname, _cb);
            InvokeSDKFunc(Funcname, args);
        }
    }
}

// Stand-in for the native ad/analytics SDK (Java class com.f.a.b.c.abc): an ad service whose ads are always loaded and shown at once, with nothing drawn; analytics calls are logged and nothing is sent.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace NativeSdk
{
    /// <summary>
    /// The SDK object that "aa" returns. Replies go to the game with UnitySendMessage, as JSON naming the
    /// game's receiving function ("funcName"), to the GameObject <see cref="Receiver"/>.
    /// </summary>
    public sealed class AdSdk
    {
        /// <summary>The GameObject the SDK sends its messages to, and the method that takes them.</summary>
        public const string Receiver = "AndroidSDKMsgHandler";
        public const string ReceiveMethod = "ReceiveMessage";

        public const int Banner = 0;
        public const int Interstitial = 1;
        public const int RewardedVideo = 2;

        private static AdSdk instance;

        /// <summary>The SDK started by the game, for the host and tests to look at.</summary>
        public static AdSdk Current { get { return instance; } }

        /// <summary>Whether a banner is on screen.</summary>
        public bool BannerShowing { get; private set; }

        /// <summary>The calls the game made (ads and analytics), as "name arg1 arg2 ...".</summary>
        public readonly List<string> Calls = new List<string>();

        // The operations' remote settings: analytics enabled, and the app signature checked.
        private const string configParams = "{\"isUseUmeng\":1,\"umengAppkey\":\"umeng-appkey\",\"umengChannel\":\"local\","
            + "\"isUseGameAnalytics\":1,\"gameAnalyticsGamekey\":\"ga-gamekey\",\"gameAnalyticsSecretkey\":\"ga-secretkey\","
            + "\"isVerifySign\":1}";

        /// <summary>"aa": starts the SDK for the activity; it loads one ad of each type and reports them.</summary>
        internal static AdSdk Start(Activity activity)
        {
            if (instance == null)
            {
                instance = new AdSdk();
            }
            UnityPlayer.ClearMessages();
            instance.BannerShowing = false;
            instance.ReportLoaded(Banner);
            instance.ReportLoaded(Interstitial);
            instance.ReportLoaded(RewardedVideo);
            return instance;
        }

        internal object Get(string fieldName)
        {
            if (fieldName == "params")
            {
                return configParams;
            }
            throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
        }

        internal object Call(string methodName, object[] args)
        {
            if (methodName == "kk")  // test mode
            {
                return false;
            }
            Calls.Add(methodName + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
            switch (methodName)
            {
                case "cc":  // show an ad
                    ShowAd(AdTypeOf(args));
                    return null;
                case "dd":  // remove an ad
                    if (AdTypeOf(args) == Banner)
                    {
                        BannerShowing = false;
                    }
                    return null;
                case "jj":  // activity resumed
                case "ii":  // activity paused
                case "ff":
                case "hh":
                case "vibrator":
                case "showFloatView":
                case "hideFloatView":
                case "GameUserLevel":
                case "AdRequestEvent":
                    return null;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + JavaVM.SdkClass + "." + methodName);
        }

        private static int AdTypeOf(object[] args)
        {
            using (JsonDocument doc = JsonDocument.Parse((string)args[0]))
            {
                return doc.RootElement.GetProperty("adType").GetInt32();
            }
        }

        // The ad shows at once and is closed at once; the next one of its type is loaded straight after.
        // A banner stays on screen until removed.
        private void ShowAd(int adType)
        {
            if (adType == Banner)
            {
                BannerShowing = true;
                return;
            }
            if (adType == RewardedVideo)
            {
                Send("{\"msgType\":1,\"adType\":" + RewardedVideo + ",\"reward\":1}");
            }
            Send("{\"msgType\":2,\"adType\":" + adType + ",\"adPlayStatus\":0}");
            ReportLoaded(adType);
        }

        private void ReportLoaded(int adType)
        {
            Send("{\"msgType\":0,\"adType\":" + adType + ",\"hasAd\":1}");
        }

        private static void Send(string adMsg)
        {
            UnityPlayer.UnitySendMessage(Receiver, ReceiveMethod, "{\"funcName\":\"receivedAdMsg\"," + adMsg.Substring(1));
        }
    }
}

// Stand-in for Unity's UnityEngine.Application, Screen, Resolution and QualitySettings: a phone-sized player with no device behind it.

namespace UnityEngine
{
    /// <summary>
    /// The screen starts at 1080 x 1920 with a fixed 60 Hz rate, and SetResolution ignores its
    /// fullscreen argument.
    /// </summary>
    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string persistentDataPath { get { return Player.DataPath; } }

        // no browser: the address is recorded (Player.OpenedUrls) and logged
        public static void OpenURL(string url)
        {
            Player.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        internal static int s_Width = 1080;
        internal static int s_Height = 1920;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = s_Width;
                r.height = s_Height;
                r.refreshRate = 60;
                return r;
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }
}

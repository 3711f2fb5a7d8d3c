// The Unity player's part: starts the web time server stand-in, sets the save folder, registers the
// game's two scenes, loads the first, runs the given seconds of game time, prints what the game's
// labels show and quits (which saves through OnApplicationQuit).
using System;
using System.IO;
using System.Net;
using TimeServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public static void Main(string[] args)
    {
        string saveFolder = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hamster-factory");
        float seconds = args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 60f;

        WebTimeServer server = StartTimeServer();
        Player.DataPath = saveFolder;
        Scenes.Register();
        SceneManager.LoadScene(Scenes.First);
        Player.RunSeconds(seconds);
        Console.WriteLine(Labels());
        Player.Quit();
        if (server != null) server.Stop();
    }

    /// <summary>The time server on the game's first web time address; null when one already answers there (another run's).</summary>
    public static WebTimeServer StartTimeServer()
    {
        try
        {
            return WebTimeServer.Start(WebTimePort());
        }
        catch (HttpListenerException)
        {
            return null;
        }
    }

    /// <summary>The port of the first web time address the game asks (src/Resources/WebTimeAddress.txt).</summary>
    public static int WebTimePort()
    {
        string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "WebTimeAddress.txt"));
        return new Uri(text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)[0]).Port;
    }

    /// <summary>What the game's own labels show: money (TextMoney), level (Experience), diamonds (the top bar).</summary>
    public static string Labels()
    {
        Text money = Object.FindObjectOfType<TextMoney>().GetComponent<Text>();
        Text level = Object.FindObjectOfType<Experience>().txt_level;
        Text diamonds = Object.FindObjectOfType<Canvas_Main_Ctrl>().transform.Find("Topbar_BG/Diamond/Count").GetComponent<Text>();
        return string.Format("money {0} | {1} | diamonds {2}", money.text, level.text, diamonds.text);
    }
}

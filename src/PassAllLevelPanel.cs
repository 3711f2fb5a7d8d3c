/*
 * Shows the end-of-content panel and counts it as an open window. It logs the panel's show and
 * click events, and on click opens an external download address in the system browser.
 */
using CommonWorkFlow.SoundManager;
using UnityEngine;
using UnityEngine.UI;

public class PassAllLevelPanel : NormalPanel
{
    public void LinkToAntherGame()
    {

        SDKSupervisorDemo._ins.log2TT("gt_module_conversion", new string[] { "lev", "module_id", "module_name" }, new string[] { GameController.GetUiLevel().ToString(), "202", "Elect_picture_click" });
        // Logs the click under module id 202 before leaving the game for the download page.
        Application.OpenURL("https://downloads.example/game-files/other-game.apk");
    }

    public void Init()
    {
        Show();
        GameController.WindowsCount(1);//弹窗++
        SDKSupervisorDemo._ins.log2TT("gt_module_conversion", new string[] { "lev", "module_id", "module_name" }, new string[] { GameController.GetUiLevel().ToString(), "201", "Elect_picture_Show" });
    }
}

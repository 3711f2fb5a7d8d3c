/*
 * Plays the countdown sound at each of three ticks. The last step plays the end sound, starts the
 * looping pk_bgm music, and dispatches EndGameTimeDown with no payload. Nothing in this class
 * calls these private methods.
 */
using UnityEngine;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using DalmeRex;

public class DownTimeAnimation : MonoBehaviour
{
    private void DownTimeThirdSecond()
    {
        SoundManager.MSoundManager.PlaySound("countdown", 1f);
    }

    private void DownTimeSecondSecond()
    {
        SoundManager.MSoundManager.PlaySound("countdown", 1f);
    }

    private void DownTimeFirstSecond()
    {
        SoundManager.MSoundManager.PlaySound("countdown", 1f);
    }

    private void DownTimeEndSecond()
    {
        SoundManager.MSoundManager.PlaySound("countend", 1f);
        SoundManager.MSoundManager.PlayMusic("pk_bgm", 1f, true);
        CEventMonitor<CEventObj>.DisPatchEvent("EndGameTimeDown", null);
    }
}

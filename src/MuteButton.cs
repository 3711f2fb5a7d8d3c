/*
 * Toggles game sound and keeps the button icon in step with the stored mute flag. In test mode it
 * also levels the player up 490 times at start, and sends a large money update whenever the icon
 * refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.SoundManager;
using DalmeRex;

public class MuteButton : MonoBehaviour
{
    public Image voiceImg;
    public Sprite OpenVoiceSp;
    public Sprite MuteVoiceSp;

    void Start()
    {
        UpdateVoiceUI();
        if (SDKSupervisorDemo.isTest())
        {
            for (int i = 0; i < 490; i++)
            {
                GameController.Levelup();
            }
            Observer.Send(null, UniEventType.OnLevelup);
        }
    }

    /// <summary>
    /// The flag is flipped first, so the icon refresh and the sound change both read the new state.
    /// </summary>
    public  void changeVoive()
    {
        GameController.ChengeIsMute(!GameController.GetIsMute ());
        UpdateVoiceUI();
        UpdateVoice();
    }

    private void UpdateVoiceUI()
    {
        if (GameController.GetIsMute())
        {
            voiceImg.sprite = MuteVoiceSp;
        }
        else
        {
            voiceImg.sprite = OpenVoiceSp;
        }

        if (SDKSupervisorDemo.isTest())
        {
            // This runs on every icon refresh, not only at start, so each toggle in test mode
            // resends the money update.
            Observer.Send(null, UniEventType.OnUpdateMoney, new BigInteger("99999999999999999999999999999000000000000000000000000000"));
        }
    }

    private void UpdateVoice()
    {
        if (GameController.GetIsMute())
        {
            MSoundManager.StopAllSound();
        }
        else
        {
            MSoundManager.OpenAllSound();
        }
    }
}

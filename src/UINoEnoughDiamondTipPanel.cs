/*
 * Drives a tip panel offering two ways to get more diamonds, sign-in and diamond envelopes, plus a
 * close button. OnShow raises the shared open-window count, logs two analytics events, activates
 * the object and plays the open animation. Each button plays a click sound and closes through the
 * panel animation. Only in that animation's callback does it lower the window count, deactivate
 * the object, log its event and, for the two entrances, open the target panel. Every close path
 * lowers the count by one, matching the one added in OnShow.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;

public class UINoEnoughDiamondTipPanel : NormalPanel
{
    Button tip_CloseButton;
    Button tip_SignInButton;
    Button tip_diamondEnvelopesButton;
    /// <summary>
    /// Finds the three buttons by fixed child paths under PanelInfo; if a path is renamed, Find
    /// returns null and GetComponent throws.
    /// </summary>
    void Awake()
    {
        tip_CloseButton = transform.Find("PanelInfo/CloseButton").GetComponent<Button>();
        tip_SignInButton = transform.Find("PanelInfo/Entrance_SignIn/Button").GetComponent<Button>();
        tip_diamondEnvelopesButton = transform.Find("PanelInfo/Entrance_DiamondEnvelopes/Button").GetComponent<Button>();
        tip_CloseButton.onClick.AddListener(OnCloseButtonClick);
        tip_SignInButton.onClick.AddListener(OnSignInButtonClick);
        tip_diamondEnvelopesButton.onClick.AddListener(OnDiamondEnvelopesButtonClick);
    }
    public void OnShow()
    {
        GameController.WindowsCount(1);
        SDKSupervisorDemo.NewDesignEvent("Recharge_Upgrade_click");
        SDKSupervisorDemo.NewDesignEvent("RechargeTips_window_appear");
        gameObject.SetActive(true);
        PlayPanelAnimation();

    }
    void OnCloseButtonClick()
    {
        SoundManager.MSoundManager.PlaySound(SoundManager.CommonSoundList.se, 1f);
        ClosePanelAnimation(() => {
            GameController.WindowsCount(-1);
            gameObject.SetActive(false);
            SDKSupervisorDemo.NewDesignEvent("Rechargetips_close_click");
        });
    }

    void OnSignInButtonClick()
    {
        SoundManager.MSoundManager.PlaySound(SoundManager.CommonSoundList.se, 1f);
        // The sign-in panel opens only after this panel has finished closing and is inactive.
        ClosePanelAnimation(() => {
            GameController.WindowsCount(-1);
            gameObject.SetActive(false);
            SDKSupervisorDemo.NewDesignEvent("Rechargetips_Sign_click");
            ADS.Instance._uISignIn_Task_AchievementPanel.OpenOnShow();
        });
    }

    void OnDiamondEnvelopesButtonClick()
    {
        SoundManager.MSoundManager.PlaySound(SoundManager.CommonSoundList.se, 1f);
        ClosePanelAnimation(() => {
            GameController.WindowsCount(-1);
            gameObject.SetActive(false);
            SDKSupervisorDemo.NewDesignEvent("Rechargetips_diamondBonus_click");
            ADS.Instance._uiDiamondPanel.Open();
        });
    }
}

/*
 * Drives a settings panel with sound and vibration toggles. Awake finds child widgets by hierarchy
 * path, stores each icon's starting sprite as its "on" look and wires the buttons. OnShow opens
 * the panel: it raises the window count, places the cross-extension view and syncs labels and
 * icons from GameController. Each toggle click picks its branch from the current GameController
 * state, then rewrites the label, the icon and the matching user-data flag. Closing hides the
 * cross-extension view and lowers the window count once the close animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using DalmeRex;

public class UISettingPanel_New : NormalPanel
{
    private Button closeButton;
    private Button soundButton;
    private Button vibratorButton;

    private Text soundText;
    private Text vibratorText;

    public Sprite closeMusicSprite;
    public Sprite closeVibratorSprite;

    private Sprite musicOriginSprite;
    private Sprite vibratorOriginSprite;

    private Image musicButtonIcon;
    private Image vibratorButtonIcon;

    private RectTransform CrossExtensionPoint;
    private CrossExtenstionPosition _crossExtenstionPosition = CrossExtenstionPosition.setting;

    private void Awake()
    {
        closeButton = transform.Find("PanelInfo/CloseButton").GetComponent<Button>();
        soundButton = transform.Find("PanelInfo/ItemList/Sound").GetComponent<Button>();
        CrossExtensionPoint = transform.Find("PanelInfo/CrossExtensionPoint").GetComponent<RectTransform>();
        vibratorButton = transform.Find("PanelInfo/ItemList/Vibrator").GetComponent<Button>();

        soundText = soundButton.transform.Find("Text").GetComponent<Text>();
        vibratorText = vibratorButton.transform.Find("Text").GetComponent<Text>();

        musicButtonIcon = soundButton.transform.Find("Icon").GetComponent<Image>();
        vibratorButtonIcon = vibratorButton.transform.Find("Icon").GetComponent<Image>();
        // Captured before any swap, so these are the sprites the icons return to when a setting
        // turns back on. OnShow and the click handlers switch between these and the public close
        // sprites.
        musicOriginSprite = musicButtonIcon.sprite;
        vibratorOriginSprite = vibratorButtonIcon.sprite;

        closeButton.onClick.AddListener(OnCloseButtonClick);
        soundButton.onClick.AddListener(OnSoundButtonClick);
        vibratorButton.onClick.AddListener(OnVibratorButtonClick);
    }

    public void OnShow()
    {
        GameController.WindowsCount(1);
        SDKSupervisorDemo.NewDesignEvent("Set_btn_click");
        SDKSupervisorDemo.NewDesignEvent("Set_window_appear");
        this.gameObject.SetActive(true);

        // The view is placed from the anchor's world x and its rect height, both truncated to int.
        ADS.Instance._canvas_Main_Ctrl.ShowCrossExtension_View((int)CrossExtensionPoint.position.x, (int)CrossExtensionPoint.rect.height, _crossExtenstionPosition);

        PlayPanelAnimation();

        // Labels are set here on each open as well as in the click handlers, so they match
        // GameController even when the state was changed somewhere other than this panel.
        if (GameController.GetIsMute())
        {
            soundText.text = "声音:关";
            musicButtonIcon.sprite = closeMusicSprite;
        }
        else
        {
            soundText.text = "声音:开";
            musicButtonIcon.sprite = musicOriginSprite;
        }

        if (GameController.GetIsVibrator())
        {
            vibratorText.text = "震动:开";
            vibratorButtonIcon.sprite = vibratorOriginSprite;
        }
        else
        {
            vibratorText.text = "震动:关";
            vibratorButtonIcon.sprite = closeVibratorSprite;
        }
    }

    private void OnCloseButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se");
        // The cleanup runs in the animation callback, so the window count and cross-extension view
        // stay unchanged until the panel has finished closing.
        ClosePanelAnimation(() =>
            {
                GameController.WindowsCount(-1);
                ADS.Instance._canvas_Main_Ctrl.HideCrossExtension_View();

                this.gameObject.SetActive(false);
                SDKSupervisorDemo.NewDesignEvent("Set_close_click");
            });

        // Runs right after the close starts, not after it finishes.
        if (SDKSupervisorDemo.isTest())
        {
            Observer.Send(null, UniEventType.OnUpdateMoney, new BigInteger("9999999999999999999999999999"));
            Observer.Send(null, UniEventType.OnUpdateDiamondCount, 2000);
        }
    }

    private void OnSoundButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se");
        // The branch reads the state before this click. A muted game is unmuted and 1 is written
        // to isMute; otherwise all sound stops and 0 is written.
        if (GameController.GetIsMute())
        {
            soundText.text = "声音:开";
            musicButtonIcon.sprite = musicOriginSprite;
            ADS.Instance._userData.isMute = 1;
            SoundManager.MSoundManager.OpenAllSound();

            SDKSupervisorDemo.NewDesignEvent("Set_Sound_open");
        }
        else
        {
            SDKSupervisorDemo.NewDesignEvent("Set_Sound_Close");
            soundText.text = "声音:关";
            musicButtonIcon.sprite = closeMusicSprite;
            ADS.Instance._userData.isMute = 0;
            SoundManager.MSoundManager.StopAllSound();
        }
    }

    private void OnVibratorButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se");
        // Same pattern as sound, but here writing 1 to isVibrator goes with the "on" label.
        if (GameController.GetIsVibrator())
        {
            SDKSupervisorDemo.NewDesignEvent("Set_vibration_Close");
            vibratorText.text = "震动:关";
            vibratorButtonIcon.sprite = closeVibratorSprite;
            ADS.Instance._userData.isVibrator = 0;
        }
        else
        {
            SDKSupervisorDemo.NewDesignEvent("Set_vibration_open");
            vibratorText.text = "震动:开";
            vibratorButtonIcon.sprite = vibratorOriginSprite;
            ADS.Instance._userData.isVibrator = 1;
        }
    }
}

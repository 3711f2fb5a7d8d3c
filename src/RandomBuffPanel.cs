/*
 * Popup panel for a buff offer. Initialize counts one window in GameController, sets the text and
 * icon, shows the panel, and passes the close button to HideButtonAtFirst.
 */
using CommonWorkFlow.SoundManager;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent()]
public class RandomBuffPanel : NormalPanel
{
    public Text txt;
    public Text txt_btn;
    
    public Image img;
    public Image img_video;

    public Button btn;
    public Button closeButton;

    public Animation btnAnimation;
    public void Initialize(string text,Sprite icon)
    {
        GameController.WindowsCount(1);
        txt.text = text;
        img.sprite = icon;
        Show();
        GameController._instance.HideButtonAtFirst(closeButton, 1);
    }

}

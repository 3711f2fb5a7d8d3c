/*
 * Runs a star-rating prompt. Initialize shows it at most once every 300 seconds of game time and
 * stops once the stored show count passes 5. Each EvaluateStar forwards its 0-based index to
 * SetStar. A top rating sets up a store link, and a lower rating sets up a suggestion form.
 * Evaluate then acts on the choice made.
 */
using CommonWorkFlow.SoundManager;
using DalmeRex;
using UnityEngine;
using UnityEngine.UI;

public class EvaluatePanel : NormalPanel
{
    public Text txt_Eva;
    public Image[] stars;
    public Sprite starEmpty;
    public Sprite starOn;
    public GameObject btn_next;
    public GameObject btn_eva;
    public GameObject input;
    public GameObject btn_send;
    public GameObject grid;
    public PanelClose closer;
    public Text context;
    public GameObject finger;

    string str_five;
    string str_nofive;
    string str_init;

    float lastShowingTime;

    string txt_noFiveStar;
    string txt_fiveStar;

    bool isFiveStar;

    /// <summary>
    /// Returns true only when the panel was actually shown. A lastShowingTime of 0 means it has not
    /// been shown yet. For example, after a show at t=100, a call at t=350 is refused because only
    /// 250 seconds have passed.
    /// </summary>
    public bool Initialize()
    {
        if (GameController.GetEvaluateShowCount() > 5)
        {
            return false;
        }
        if (lastShowingTime == 0 || (Time.time - lastShowingTime) > 300)
        {
            InitUI();
            Show();
            lastShowingTime = Time.time;
            GameController.EvaluateShowCounter();
            return true;
        }
        else
        {
            Debug.LogError("五分钟内激活过");
            Debug.LogWarning(Time.time - lastShowingTime);
            return false;
        }
    }

    private void UpdateText()
    {
        // Texts are fetched on every show, so a language change is picked up the next time the
        // panel opens.
        str_five = LocalizedText.GetCurrentLanguageText("Thank you for your support.");
        str_nofive = LocalizedText.GetCurrentLanguageText("Thank you for your support write a suggestion.");
        str_init = LocalizedText.GetCurrentLanguageText("What do you  think of our game.");

        txt_noFiveStar = LocalizedText.GetCurrentLanguageText("SUGGESTION");
        txt_fiveStar = "GOOGLE PLAY";
    }

    private void InitUI()
    {
        UpdateText();
        ClearStar();
        btn_send.SetActive(false);
        input.SetActive(false);
        grid.SetActive(true);
        btn_eva.SetActive(false);
        btn_next.SetActive(false);
        context.gameObject.SetActive(true);
        context.text = str_init;
        isFiveStar = false;

        finger.SetActive(true);
    }
    /// <summary>
    /// Index 4 is the fifth star. After it is chosen, further clicks are ignored, while a lower
    /// rating can still be changed. Stars 0 through index are lit, so index 2 lights three.
    /// </summary>
    public void SetStar(int index)
    {
        if (finger.activeSelf)
        {
            finger.SetActive(false);
        }
        if (isFiveStar)
        {
            return;
        }
        if (index == 4)
        {
            isFiveStar = true;
            txt_Eva.text = txt_fiveStar;
            context.text = str_five;
        }
        else
        {
            GameController.HideEvaluate();
            txt_Eva.text = txt_noFiveStar;
            context.text = str_nofive;
        }
        ClearStar();
        for (int i = 0; i <= index; i++)
        {
            stars[i].sprite = starOn;
        }
        btn_eva.SetActive(true);
        btn_next.SetActive(true);
    }

    private void ClearStar()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].sprite = starEmpty;
        }
    }

    public void Evaluate()
    {
        // A five-star rating opens the store page, marks the user as having rated and closes the
        // panel. Otherwise, the stars give way to the suggestion input and send button.
        if (isFiveStar)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.wheelgame");
            SDKSupervisorDemo.SharedApplication();
            Debug.LogError("评分引导!");
            GameController.SetUserEvaluted();
            closer.Close();
        }
        else
        {
            grid.SetActive(false);
            btn_eva.SetActive(false);
            btn_next.SetActive(false);
            input.SetActive(true);
            btn_send.SetActive(true);
            context.gameObject.SetActive(false);
        }
    }
}

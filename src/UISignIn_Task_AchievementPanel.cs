/*
 * Runs a three-tab window for sign-in, tasks and achievements. The tab toggles are found by child
 * order and paired by index with their background images and content views. Red-point events from
 * CommonFlowEventMonitor set the two badges and the flags that OpenOnShow uses to pick the opening
 * tab. Sign-in depends on a server time held in Config: with it, the view gets today's date and
 * signed state; without it, a check-network prompt appears whose button closes the window. The
 * task tab refreshes through named events and a one-second scheduled loop that runs only while
 * that tab is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CommonWorkFlow;

public class UISignIn_Task_AchievementPanel : NormalPanel
{
    private Button closeButton;
    private Toggle[] toggleArray;
    private ScrollRect _scrollRect;
    private GameObject requestWebView;
    private GameObject checkWebObj;
    private Button checkWebSureButton;
    private RectTransform CrossExtensionPoint;
    private ScrollRect AcherScrollView;
    private Transform singleInView, taskView, achievementView;
    private Image[] ToggleGrafs = new Image[3];
    private Transform[] tranArray = new Transform[3];

    private Transform redPointSingle, redPointTask;

    private bool isMove = false;
    private float targetPosition;
    private SignInView _signInView;
    private CrossExtenstionPosition _crossExtenstionPosition = CrossExtenstionPosition.signIn;
    public bool isLoadingWebRequest;
    private bool _isCanSignIn, _isFinishAchie;
    bool isSign = false;

    /// <summary>
    /// On-screen local position of the task view; OpenCloseToggle moves the view here when its tab
    /// opens.
    /// </summary>
    Vector2 taskTr = new Vector2(428.45f, -515.7f);


    private void Awake()
    {
        _signInView = transform.Find("PanelInfo/Scroll View/Viewport/Content/SignInView").GetComponent<SignInView>();

        // Includes inactive toggles. The code below expects at least three and treats the first
        // three in hierarchy order as sign-in, task and achievement.
        toggleArray = this.GetComponentsInChildren<Toggle>(true);

        ToggleGrafs[0] = toggleArray[0].transform.Find("BGToggle").GetComponent<Image>();
        ToggleGrafs[1] = toggleArray[1].transform.Find("BGToggle").GetComponent<Image>();
        ToggleGrafs[2] = toggleArray[2].transform.Find("BGToggle").GetComponent<Image>();

        redPointSingle = toggleArray[0].transform.Find("RedPoint");
        redPointTask = toggleArray[1].transform.Find("RedPoint");
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SetRedPointUISignIn_Task", SetRedPointUI);

        closeButton = transform.Find("PanelInfo/CloseButton").GetComponent<Button>();
        _scrollRect = transform.Find("PanelInfo/Scroll View").GetComponent<ScrollRect>();
        CrossExtensionPoint = transform.Find("PanelInfo/CrossExtensionPoint").GetComponent<RectTransform>();
        requestWebView = transform.Find("RequestWebView").gameObject;
        checkWebObj = requestWebView.transform.Find("CheckWeb").gameObject;
        checkWebSureButton = checkWebObj.transform.Find("Button").GetComponent<Button>();
        AcherScrollView = transform.Find("PanelInfo/Scroll View/Viewport/Content/TaskView/Scroll View").GetComponent<ScrollRect>();

        singleInView = transform.Find("PanelInfo/Scroll View/Viewport/Content/SignInView");
        taskView = transform.Find("PanelInfo/Scroll View/Viewport/Content/TaskView");
        achievementView = transform.Find("PanelInfo/Scroll View/Viewport/Content/AchievementView");

        tranArray[0] = singleInView;
        tranArray[1] = taskView;
        tranArray[2] = achievementView;

        checkWebSureButton.onClick.AddListener(() =>
        {
            SoundManager.MSoundManager.PlaySound("se");
            ClosePanelAnimation(() =>
            {
                GameController.WindowsCount(-1);
                this.gameObject.SetActive(false);
                SDKSupervisorDemo.NewDesignEvent("Sign_btn_closeWithChance");
            });
        });

        closeButton.onClick.AddListener(() =>
        {
            SoundManager.MSoundManager.PlaySound("se");
            ClosePanelAnimation(() =>
            {
                GameController.WindowsCount(-1);
                if (toggleArray[1].isOn)
                {
                    SDKSupervisorDemo.NewDesignEvent("dailyTask_close");
                }
                else
                {
                    SDKSupervisorDemo.NewDesignEvent("Sign_close_click");
                }

                ADS.Instance._canvas_Main_Ctrl.HideCrossExtension_View();
                this.gameObject.SetActive(false);
                ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_SignIn();
                // isSign is set by ShowSignInPanel, so closing without having signed today logs
                // one of two events, chosen by whether a video ad is available.
                if (!isSign)
                {
                    if (SDKSupervisorDemo._ins.HasVideoADS)
                    {
                        SDKSupervisorDemo.NewDesignEvent("Sign_window_closeWithChance1");
                    }
                    else
                    {
                        SDKSupervisorDemo.NewDesignEvent("Sign_window_closeWithChance2");
                    }
                }
            });
        });

        // Every toggle shares one handler, which re-scans all toggles instead of using the one
        // that fired.
        for (int i = 0; i < toggleArray.Length; i++)
        {
            toggleArray[i].onValueChanged.AddListener(OnToggleListener);
        }
    }

    public void OpenOnShow()
    {
        GameController.WindowsCount(1);
        this.gameObject.SetActive(true);
        PlayPanelAnimation();
        // Both network views are reset before a tab is chosen. ShowSignInPanel later hides
        // requestWebView on success, or shows checkWebObj when no server time is known.
        checkWebObj.SetActive(false);
        requestWebView.SetActive(true);
        SetInitOpenShowContent();
    }
    private void SetRedPointUI(string keyName, CommonWorkFlow.CEventObj CEventObj)
    {
        // A flag is updated only when its badge object exists, so a missing badge leaves its flag
        // false.
        if (CEventObj == null) return;
        if (CEventObj.redPointType.Equals("redPointSingle"))
        {
            if (redPointSingle != null)
            {
                redPointSingle.gameObject.SetActive(CEventObj.isShowObj);
                _isCanSignIn = CEventObj.isShowObj;
            }
        }
        else if (CEventObj.redPointType.Equals("redPointTask"))
        {
            if (redPointTask != null)
            {
                redPointTask.gameObject.SetActive(CEventObj.isShowObj);
                _isFinishAchie = CEventObj.isShowObj;
            }
        }
    }
    private void SetInitOpenShowContent()
    {
        // Opens on the task tab only when achievements have a badge and sign-in has none; every
        // other case, including both false, opens sign-in.
        if (_isFinishAchie && (!_isCanSignIn))
        {

            OpenCloseToggle(0, false);
            OpenCloseToggle(1, true);
            ShowTaskPanel();
        }
        else
        {
            OpenCloseToggle(1, false);
            OpenCloseToggle(0, true);

            ShowSignInPanel();
        }
    }
    /// <summary>
    /// The task view (index 1) is moved far off-screen instead of deactivated, so it stays active
    /// while hidden; the other views use SetActive. Changing isOn here fires OnToggleListener.
    /// </summary>
    private void OpenCloseToggle(int index, bool isOpen)
    {
        ToggleGrafs[index].enabled = isOpen;
        toggleArray[index].isOn = isOpen;
        if (index == 1)
        {
            if (isOpen)
            {
                tranArray[index].transform.localPosition = taskTr;
            }
            else
            {
                tranArray[index].transform.localPosition = Vector2.one * 5000f;
            }
        }
        else
        {
            tranArray[index].gameObject.SetActive(isOpen);
        }
    }
    public void ShowTaskPanel()
    {
        CEventMonitor<CEventObj>.DisPatchEvent("TaskViewControllerMoveToTop", null);
        CEventMonitor<CEventObj>.DisPatchEvent("TaskViewUpScrollItem", null);
    }
    private void ShowSignInPanel()
    {
        SDKSupervisorDemo.NewDesignEvent("Sign_btn_click");
        SDKSupervisorDemo.NewDesignEvent("Sign_window_appear");
        _signInView.Init();

        // Needs both a positive server time and a non-empty time string. Otherwise the
        // check-network prompt is shown and requestWebView is left as it was.
        if (Config.webTicks > 0 && Config.webTimeStr != string.Empty)
        {
            // webTicks is treated as seconds: one second is 10,000,000 DateTime ticks of 100 ns.
            DateTime dateTime = new DateTime(Config.webTicks * 10000000);
            string dataTimeStr = dateTime.ToString("yyyy/MM/dd");
            // Seconds left until midnight of that date; for example, 22:30:15 gives 86400 - 81015
            // = 5385.
            Config.beijing_Diamond = 3600 * 24 - (dateTime.Hour * 3600 + dateTime.Minute * 60 + dateTime.Second);

            // A date that differs from the stored task date is saved and CleanTaskPlayerIndex is
            // sent, so this happens once per date.
            if (!GameController.GainUserData().TaskTimeStr.Equals(dataTimeStr))
            {
                GameController.GainUserData().TaskTimeStr = dataTimeStr;
                CEventMonitor<CEventObj>.DisPatchEvent("CleanTaskPlayerIndex", null);
            }
            // A stored sign date equal to today means already signed; both the bool passed to the
            // view and isSign carry that.
            if (dataTimeStr != GameController.GainUserData().signTimeStr)
            {
                _signInView.RequestWebParam(dataTimeStr, false);
                isSign = false;
            }
            else
            {
                _signInView.RequestWebParam(dataTimeStr, true);
                isSign = true;
                SDKSupervisorDemo.NewDesignEvent("Sign_Signed_btnclick");
            }

            requestWebView.SetActive(false);
            ADS.Instance._canvas_Main_Ctrl.ShowCrossExtension_View((int)CrossExtensionPoint.position.x, (int)CrossExtensionPoint.rect.height, _crossExtenstionPosition);
        }
        else
        {
            checkWebObj.SetActive(true);
        }
    }

    private void OnToggleListener(bool isOn)
    {
        // Off events are ignored because the loop below sets every tab from the current isOn
        // values, so the "on" event alone is enough.
        if (isOn == false) return;
        for (int i = 0; i < toggleArray.Length; i++)
        {
            if (toggleArray[i].isOn == true)
            {
                SoundManager.MSoundManager.PlaySound("se");
                if (i == 0)
                {
                    // Re-entering the sign-in tab reruns the whole sign-in setup, including its
                    // analytics events.
                    ShowSignInPanel();
                    _signInView.checkAdsBtnAnim();
                }
                else if (i == 1)
                {
                    SDKSupervisorDemo.NewDesignEvent("dailyTask_show");
                    ShowTaskPanel();

                    LoopCheckTaskViewState();
                }
                if (i == 1)
                {
                    // isOn is already true here, so OpenCloseToggle does not fire this handler
                    // again.
                    OpenCloseToggle(1, true);
                }
                else
                {
                    tranArray[i].gameObject.SetActive(true);
                }
                ToggleGrafs[i].enabled = true;
            }
            else
            {
                if (i == 0)
                {
                    _signInView.StopLoop();
                }
                else if (i == 1)
                {
                    // Leaving the task tab cancels the one-second refresh by the name it was
                    // scheduled under.
                    GameController._instance.mLogicScheduler.UnSchedule("LoopCheckTaskViewState");
                }
                if (i == 1)
                {
                    OpenCloseToggle(1, false);
                }
                else
                {
                    tranArray[i].gameObject.SetActive(false);
                }
                ToggleGrafs[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Dispatches a refresh, then schedules itself again after one second under a fixed name. This
    /// forms a loop that only UnSchedule with that name ends.
    /// </summary>
    private void LoopCheckTaskViewState()
    {
        CEventMonitor<CEventObj>.DisPatchEvent("TaskViewUpScrollItem", null);
        GameController._instance.mLogicScheduler.Schedule(LoopCheckTaskViewState, 1f, "LoopCheckTaskViewState");
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using DG.Tweening;
using System;

public class UIHamster_IntroductionPanel : NormalPanel
{
    Image[] ToggleGrafs = new Image[3];
    Button closeButton;

    Text extraAdditionText;
    Text extraAdditionText1;

    public HamsterIntroductionItem hamsterItemPrefab;
    Transform hamsterParent;
    RectTransform hamsterParentRect;
    RectTransform CrossExtensionPoint;

    GridLayoutGroup gridLayoutGroup;
    private ScrollRect hamsterScroll;

    List<HamsterIntroductionItem> hamsterItemList = new List<HamsterIntroductionItem>();
    public Sprite itemButtonGreySprite;
    public Sprite itemButtonOriginSprite;

    [HideInInspector]
    GameObject noEnoughDiamandTip;
    RectTransform noEnoughDiamandTipRect;
    Button tip_CloseButton;
    Button tip_SignInButton;
    Button tip_diamondEnvelopesButton;
    CrossExtenstionPosition _crossExtenstionPosition = CrossExtenstionPosition.hamsterIntroduction;

    Transform AdminPanelTran;
    Transform hamsterScrollTran;

    Transform redPointAdmin;
    Transform redPointTujian;
    Transform[] tranArray = new Transform[3];

    Button adminbtn;
    Text adminBtnText;
    Text contentTex;
    String timetext = "离线时，仓鼠可继续工作 {0}时 {1}分";
    Text TipsContentText;
    Text maxStateTranText;
    Slider adminSlider;
    Toggle[] toggleArray;
    Image maxStateImage;
    private bool _isCanHamsterIntroduction;
    private bool _isCanOpenredPointAdmin;
    private bool isInTip;



    void Awake()
    {
        maxStateImage = transform.Find("PanelInfo/AdminPanel/MaxState").GetComponent<Image>();
        maxStateTranText = transform.Find("PanelInfo/AdminPanel/MaxState/Text").GetComponent<Text>();
        ImageGrey.OnImageGrey(maxStateImage);
        ImageGrey.OnTextGrey(maxStateTranText);

        TipsContentText = transform.Find("NoEnoughDiamondTip/PanelInfo/DescriptText").GetComponent<Text>();
        toggleArray = transform.Find("PanelInfo/ToggleInfo").GetComponentsInChildren<Toggle>();
        hamsterScrollTran = transform.Find("PanelInfo/Scroll View");
        AdminPanelTran = transform.Find("PanelInfo/AdminPanel");
        adminbtn = transform.Find("PanelInfo/AdminPanel/Button").GetComponent<Button>();
        adminBtnText = transform.Find("PanelInfo/AdminPanel/Button/Num").GetComponent<Text>();
        adminSlider = transform.Find("PanelInfo/AdminPanel/Slider").GetComponent<Slider>();
        contentTex = transform.Find("PanelInfo/AdminPanel/Content/Text (1)").GetComponent<Text>();
        for (int i = 0; i < toggleArray.Length; i++)
        {
            toggleArray[i].onValueChanged.AddListener(OnToggleListener);
            ToggleGrafs[i] = toggleArray[i].transform.Find("BGToggle").GetComponent<Image>();
        }
        tranArray[0] = AdminPanelTran;
        tranArray[1] = hamsterScrollTran;

         redPointAdmin = toggleArray[0].transform.Find("RedPoint");
         redPointTujian = toggleArray[1].transform.Find("RedPoint");

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SetRedPointUIHamster_Introduction", SetRedPointUI);

        noEnoughDiamandTip = transform.Find("NoEnoughDiamondTip").gameObject;
        noEnoughDiamandTipRect = noEnoughDiamandTip.transform.Find("PanelInfo").GetComponent<RectTransform>();
        tip_CloseButton = noEnoughDiamandTip.transform.Find("PanelInfo/CloseButton").GetComponent<Button>();
        tip_SignInButton = noEnoughDiamandTip.transform.Find("PanelInfo/Entrance_SignIn/Button").GetComponent<Button>();
        tip_diamondEnvelopesButton = noEnoughDiamandTip.transform.Find("PanelInfo/Entrance_DiamondEnvelopes/Button").GetComponent<Button>();
        tip_CloseButton.onClick.AddListener(CloseNoEnoughTip);

        tip_SignInButton.onClick.AddListener(() =>
        {
            SoundManager.MSoundManager.PlaySound(SoundManager.CommonSoundList.se, 1f);
            Tweener tweener = noEnoughDiamandTipRect.DOScale(0, .2f);
            tweener.SetEase(Ease.Linear);
            tweener.OnComplete(() =>
            {
                isInTip = false;
                noEnoughDiamandTip.SetActive(false);
            });
            ClosePanelAnimation(()=> {

                GameController.WindowsCount(-1);
                transform.position = Vector2.one * 5000;
                SDKSupervisorDemo.NewDesignEvent("Diamondlack_Sign_click");
                
                ADS.Instance._uISignIn_Task_AchievementPanel.OpenOnShow();
            });
        });

        tip_diamondEnvelopesButton.onClick.AddListener(() =>
        {
            SoundManager.MSoundManager.PlaySound(SoundManager.CommonSoundList.se, 1f);

            Tweener tweener = noEnoughDiamandTipRect.DOScale(0, .2f);
            tweener.SetEase(Ease.Linear);

            tweener.OnComplete(() =>
            {
                isInTip = false;
                noEnoughDiamandTip.SetActive(false);
            });
            ClosePanelAnimation(() =>
            {
                GameController.WindowsCount(-1);
                isInTip = false;
                transform.position = Vector2.one * 5000;
                SDKSupervisorDemo.NewDesignEvent("Diamondlack_diamondBonus_click");

                ADS.Instance._uiDiamondPanel.Open();
            });
        });
         CrossExtensionPoint= transform.Find("PanelInfo/CrossExtensionPoint").GetComponent<RectTransform>();

        closeButton = transform.Find("PanelInfo/CloseButton").GetComponent<Button>();
        extraAdditionText = transform.Find("PanelInfo/Scroll View/ExtraAdditionText").GetComponent<Text>();
        extraAdditionText1 = transform.Find("PanelInfo/Scroll View/ExtraAdditionText1").GetComponent<Text>();

        closeButton.onClick.AddListener(OnCloseButtonClick);

        hamsterScroll = transform.Find("PanelInfo/Scroll View/Viewport/Content/HamsterIntroductionView/Scroll View").GetComponent<ScrollRect>();
        hamsterParent = transform.Find("PanelInfo/Scroll View/Viewport/Content/HamsterIntroductionView/Scroll View/Viewport/Content");
        gridLayoutGroup = hamsterParent.GetComponent<GridLayoutGroup>();
        hamsterParentRect = hamsterParent.GetComponent<RectTransform>();

        OnCreateHamsterIten();
        UpdateHamsterItemsData();
        UpdateAllHamsterItemButton();
        adminbtn.onClick.AddListener(OnAdminbtnClick);
    }

   

    void SetRedPointUI(string keyName, CommonWorkFlow.CEventObj CEventObj)
    {
        if (CEventObj == null)
        {
            return;
        }
        if (CEventObj.redPointType.Equals("redPointAdmin"))
        {
            if (redPointAdmin != null)
            {
                redPointAdmin.gameObject.SetActive(CEventObj.isShowObj);
                _isCanOpenredPointAdmin = CEventObj.isShowObj;
            }
        }
        else if (CEventObj.redPointType.Equals("HamsterIntroduction"))
        {
            if (redPointTujian != null)
            {
                redPointTujian.gameObject.SetActive(CEventObj.isShowObj);
                _isCanHamsterIntroduction = CEventObj.isShowObj;
            }
        }
    }
    public void SetInitOpenShowContent()
    {
        if (_isCanOpenredPointAdmin && !_isCanHamsterIntroduction)
        {
            OpenCloseToggle(1, false);
            OpenCloseToggle(0, true);
            OnShowManager();
        }
        else
        {
            OpenCloseToggle(0, false);
            OpenCloseToggle(1, true);
            OnShowIntrodect();
        }
    }
    void OpenCloseToggle(int index, bool isOpen)
    {
        tranArray[index].gameObject.SetActive(isOpen);
        ToggleGrafs[index].enabled = isOpen;

        toggleArray[index].isOn = isOpen;
    } 
    void OnShowManager()
    {
        SDKSupervisorDemo.NewDesignEvent("manager_show");
        UpdateAdminPanel();
    }

    private void OnShowIntrodect()
    {
        SDKSupervisorDemo.NewDesignEvent("HamsterIllustration_window_appear");
        UpdateHamsterItemsData();
        LocationToEnoughtDiamondHamster();
    }

    void OnToggleListener(bool isOn)
    {
        if (!isOn)
        {
            return;
        }

        for (int i = 0; i < toggleArray.Length; i++)
        {
            if (toggleArray[i].isOn == true)
            {
                SoundManager.MSoundManager.PlaySound(SoundManager.CommonSoundList.se, 1f);
                tranArray[i].gameObject.SetActive(true);
                ToggleGrafs[i].enabled = true;
                if (i == 0)
                {
                    UpdateAdminPanel();
                    SDKSupervisorDemo.NewDesignEvent("manager_show");
                }
                else
                {
                    //目圖點擊時也定位到可購買項目
                    LocationToEnoughtDiamondHamster();
                }
            }
            else
            {
                tranArray[i].gameObject.SetActive(false);
                ToggleGrafs[i].enabled = false;
            }
        }
    }
    void OnAdminbtnClick()
    {
        SoundManager.MSoundManager.PlaySound(SoundManager.CommonSoundList.se, 1f);
        int cost = GameAlgorithm.cacualteCost().lvupDiamondCost;
        SDKSupervisorDemo.NewDesignEvent("manager_levUp_click");
        if (GameController.GainUserData().diamondCount >= cost)
        {
            if (GameController.GainUserData().isFirstUpgradeHamsterAdministrator)
            {
                GameController.GainUserData().isFirstUpgradeHamsterAdministrator = false;
                SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" }, new string[] { GameController.GetUiLevel() + "", "113", "manager_upgrade" });
            }

            GameController.RemoveDiamond(cost);
            GameController.GainUserData().AdminPlayerIndex ++;

            UpdateAdminPanel();
            SDKSupervisorDemo.NewDesignEvent("manager_levUp_success");
            SDKSupervisorDemo.NewDesignEvent("manager_levUp_afterLev" + GameController.GainUserData().AdminPlayerIndex);

            SDKSupervisorDemo._ins.log2TT("gt_cost_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[] { "" + GameController.GetUiLevel(), "钻石", "manager_levup", "" + cost, "0", GameController.GainUserData().diamondCount + "", "0" });
        }
        else
        {
            ShowNoEnoughTip("您的钻石不足以进行该操作，您可以通过以下途径获取更多的钻石");
        }
    }

    void isMaxIndex()
    {
        if (GameController.GainUserData().AdminPlayerIndex > GameAlgorithm.WorldAdminConfigs.Count - 2)
        {
             maxStateImage.gameObject.SetActive(true);
        }
        else
        {
            maxStateImage.gameObject.SetActive(false);
        }
    }

    void UpdateAdminPanel()
    {
        isMaxIndex();
        int time;
        time = GameAlgorithm.cacualteCost().offlineTimeMax_true;
        System.TimeSpan timeSpan = TimeSpan.FromSeconds(time);
        contentTex.text = string.Format(timetext, timeSpan.Hours, timeSpan.Minutes);

        adminBtnText.text = GameAlgorithm.cacualteCost().lvupDiamondCost.ToString();
        adminSlider.value = (GameController.GainUserData().AdminPlayerIndex + 1f) / GameAlgorithm.WorldAdminConfigs.Count + 0.03f;
    }

    public void OpenOnshow()
    {
        GameController.WindowsCount(1);
        noEnoughDiamandTip.SetActive(false);

        base.transform.position = -Vector2.up * Config.cameraSizeOffset;
        ADS.Instance._canvas_Main_Ctrl.ShowCrossExtension_View((int)CrossExtensionPoint.position.x, (int)CrossExtensionPoint.rect.height, _crossExtenstionPosition);

#if UNITY_IOS
        SDKSupervisorDemo._ins.ShowFloatView((int)CrossExtensionPoint.position.x, (int)CrossExtensionPoint.position.y, true, CrossExtenstionPosition.Main);
#endif
        noEnoughDiamandTipRect.gameObject.SetActive(true);
        hamsterScroll.verticalNormalizedPosition = 1;
        SetInitOpenShowContent();
        SDKSupervisorDemo.NewDesignEvent("HamsterIllustration_btn_click");
        if(!isEnoughDiamondToUpgradeHamsterItem())
        {
            SDKSupervisorDemo.NewDesignEvent("HamsterIllustration_unupgrade_btnclick");
        } 
      PlayPanelAnimation();  
    
    }

    void OnCloseButtonClick()
    {
        SoundManager.MSoundManager.PlaySound(SoundManager.CommonSoundList.se, 1f);
        ClosePanelAnimation(()=> {

            GameController.WindowsCount(-1);
            noEnoughDiamandTipRect.gameObject.SetActive(false);

#if UNITY_ANDROID
        ADS.Instance._canvas_Main_Ctrl.HideCrossExtension_View();
#endif
        
#if UNITY_IOS
        ADS.Instance._canvas_Main_Ctrl.HideCrossExtension_View();
#endif
            if (isEnoughDiamondToUpgradeHamsterItem())
            {
                SDKSupervisorDemo.NewDesignEvent("HamsterIllustration_window_closeWithChance");
            }
            transform.position = Vector2.one * 5000;
            if (toggleArray[0].isOn)
            {
                SDKSupervisorDemo.NewDesignEvent("manager_close");
            }
            else
            {
                SDKSupervisorDemo.NewDesignEvent("HamsterIllustration_close_click");
            };
        });

    }

    /// <summary>
    /// 自动定位至可升级项
    /// </summary>
    void LocationToEnoughtDiamondHamster()
    {
        int id = GetEnoughDiamondToUpgradeHamsterItem() + 1;

        int countLine = GameAlgorithm.hamsterIllustratedSpriteList.Count / 3;

        int itemIndexLine = id / 3;
        itemIndexLine -= 1;
        int plus = 0;

        if (id % 3 == 0)
        {
            plus = 0;
        }
        else
        {
            plus = 1;
        }

        hamsterParentRect.transform.localPosition = Vector2.zero;

        Vector2 pos = hamsterParentRect.sizeDelta;
        pos = new Vector2(pos.x, (itemIndexLine + plus) * (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y));

        hamsterParentRect.transform.localPosition = pos;
    }

    /// <summary>
    /// 初始化仓鼠介绍列表
    /// </summary>
    void OnCreateHamsterIten()
    {
        for (int i = 0; i < GameAlgorithm.hamsterIllustratedSpriteList.Count; i++)
        {
            HamsterIntroductionItem item = Instantiate(hamsterItemPrefab, hamsterParent);
            switch (i % 3)
            {
                case 0:
                    item._hamsterType = HamsterBookType.moreGold;
                    break;
                case 1:
                    item._hamsterType = HamsterBookType.moreExp;
                    break;
                case 2:
                    item._hamsterType = HamsterBookType.levelupCount;
                    break;
            }
            item.id_Hamster = i;
            hamsterItemList.Add(item);
        }
    }
    /// <summary>
    /// 更新仓鼠介绍列表数据
    /// </summary>
    void UpdateHamsterItemsData()
    {
        for (int i = 0; i < GameAlgorithm.hamsterIllustratedSpriteList.Count; i++)
        {

            UpdateOneHamsterItem(i);
        }
    }


    /// <summary>
    /// 更新单个仓鼠介绍列表数据
    /// </summary>
    /// <param name="hamsterIndex">仓鼠的ID</param>
    public void UpdateOneHamsterItem(int hamsterIndex)
    {
        HamsterIntroductionItemInfo info = new HamsterIntroductionItemInfo();
        info.icon = GameAlgorithm.hamsterIllustratedSpriteList[hamsterIndex + 1];
        info.level = GameController.ReturnHamsterIntroductionLevel(hamsterIndex);
        info.nameText = GameAlgorithm.hamsterName[hamsterIndex + 1];

        hamsterItemList[hamsterIndex].UpdateData(info);
    }

    public void UpdateAllHamsterItemButton()
    {
        for (int i = 0; i < GameAlgorithm.hamsterIllustratedSpriteList.Count; i++)
        {
            hamsterItemList[i].UpdateUpgradeButtonState();
        }

        extraAdditionText1.text = "额外收益+" + Config.moreMoney + "%  " + "额外经验+" + Config.moreExp + "%" + "\n" + "升级消耗-" + Config.moreAccount + "%";

    }

    /// <summary>
    /// 是否有仓鼠还可以升级
    /// </summary>
    /// <returns></returns>
    public bool isEnoughDiamondToUpgradeHamsterItem()
    {
        for (int i = 0; i < GameAlgorithm.hamsterIllustratedSpriteList.Count; i++)
        {
            if(hamsterItemList[i].isEnoughToUpgrade() == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获得可以升级项的ID
    /// </summary>
    /// <returns></returns>
    public int GetEnoughDiamondToUpgradeHamsterItem()
    {
        for (int i = 0; i < GameAlgorithm.hamsterIllustratedSpriteList.Count; i++)
        {
            if (hamsterItemList[i].isEnoughToUpgrade() == true)
            {
                return i;
            }
        }
        return 0;
    }

    public void ShowNoEnoughTip( string contentTex="")
    {
        if (isInTip==true)
        {
            return;
        }
        TipsContentText.text =contentTex;
#if UNITY_ANDROID
        ADS.Instance._canvas_Main_Ctrl.HideCrossExtension_View();
#endif
        
#if UNITY_IOS
        ADS.Instance._canvas_Main_Ctrl.HideCrossExtension_View();
#endif
        isInTip = true;
        noEnoughDiamandTipRect.transform.localScale = Vector2.zero;
        noEnoughDiamandTip.SetActive(true);
        var tweener = NormalUIShow.Show(noEnoughDiamandTipRect);
        tweener.SetEase(Ease.OutElastic);
        tweener.OnComplete(() =>
        {
        });
    }

    void CloseNoEnoughTip()
    {
        if (isInTip == false)
        {
            return;
        }
        SoundManager.MSoundManager.PlaySound(SoundManager.CommonSoundList.se, 1f);
        Tweener tweener = noEnoughDiamandTipRect.DOScale(0, .2f);
        tweener.SetEase(Ease.Linear);
        tweener.OnComplete(() =>
        {
            isInTip = false;
            noEnoughDiamandTip.SetActive(false);
            SDKSupervisorDemo.NewDesignEvent("Diamondlack_close_click");
        });
    }
}

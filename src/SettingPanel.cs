/*
 * Runs the settings panel: a store rating link, a privacy panel spawned on demand, the language
 * panel, the remove-ads purchase and the purchase restore. The panel has two fixed layouts for
 * background and close button, set by AnidroidUIInit and IOSUIInit. OnEnable always applies the
 * Android layout, which also hides the restore button. A successful purchase or restore stores the
 * no-ads flag, removes the banner, hides the no-ads button and reapplies that layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CommonWorkFlow;
using DalmeRex;

/// <summary>
/// Setting panel.
/// 设置面板
/// </summary>
[DisallowMultipleComponent]
public class SettingPanel : NormalPanel {

    public GameObject privacy;
    public PanelClose closer;
    public LanguageSelectionPanel languagePanel;

    public Button btn_noads;
    public Button btn_restory;

    public RectTransform btn_closeRectTransform;
    public RectTransform settingBgRecttrform;
    
    //安卓时的屏幕
    private Vector2 BGAndroidPos = new Vector2(0, 83);
    private Vector2 BGAndroidSize = new Vector2(748, 962);
    //ISO时的屏幕
    private Vector2 BGIOSPos = Vector2.zero;
    private Vector2 BGIOSSize = new Vector2(748, 1128);

    /// <summary>
    /// Close button positions for the Android and iOS layouts.
    /// </summary>
    private Vector2 closeBtnAndroidPos = new Vector2(10f, -263f);
    private Vector2 closeBtnISOPos = new Vector2(10f, -441f);
    public void Initialize()
    {
    }

    private void OnEnable()
    {
        base.OnEnable();
        // The Android layout is applied on every enable.
        AnidroidUIInit();
        // When ads are already removed, the no-ads button is hidden and disabled.
        if (GameController.GetNoADs())
        {
            btn_noads.interactable = false;
            btn_noads.gameObject.SetActive(false);
            AnidroidUIInit();
        }
    }
    /// <summary>
    /// 跳转评价界面
    /// </summary>
    public void Evaluate()
    {
        // Opens the store page, then closes the panel.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.idlegame");
        closer.Close();
    }
    /// <summary>
    /// 展示隐私协议
    /// </summary>
    public void Privacy()
    {
        // Each call creates a new privacy panel under this panel's parent, centred at anchored
        // position zero.
        GameObject privacyPanel = Instantiate(privacy);
        privacyPanel.transform.SetParent(transform.parent);
        privacyPanel.transform.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
    }
    public void OpenLanuagePanel()
    {
        languagePanel.Show();
    }
    public void NOADS()
    {
        // Product 0 is the remove-ads purchase; the callback reports 0 for failure and 1 for
        // success, and any other code is logged as unknown. Only success changes state.
        GameController.purchaser.DoIapPurchase(0, (int state) =>
          {
              if (state == 0)
              {
                  Debug.LogError("购买移除广告失败!");
              }
              else if(state == 1)
              {
                  Debug.LogError("购买移除广告成功!");
                  GameController.SetNoADs();
                  btn_noads.interactable = false;
                  ADS.Instance.RemoveBanner();
                  btn_noads.gameObject.SetActive(false);
                  AnidroidUIInit();
              }
              else
              {
                  Debug.LogError("购买移除广告发生未知错误!");
              }
          });
    }
    /// <summary>
    /// 恢复非消耗品购买
    /// </summary>
    public void RestoryPurchaser()
    {
        // Disabled at once so it can't be pressed again; Wait5s re-enables it later unless ads
        // were removed.
        btn_restory.interactable = false;
       StartCoroutine(Wait5s());
        // The callback runs only on a successful restore and applies the same no-ads changes as a
        // purchase.
        GameController.purchaser.RestorePurchases(() =>
        {
            Debug.LogError("恢复内购成功!");            
            #region 自此处回调，恢复非消耗品购买
            SDKSupervisorDemo._ins.RemoveADS();
            GameController.SetNoADs();
                btn_noads.interactable = false;
            ADS.Instance.RemoveBanner();
            btn_noads.gameObject.SetActive(false);
            AnidroidUIInit();
            #endregion
        });
    }
    /// <summary>
    /// 3s冷却按钮
    /// </summary>
    /// <returns></returns>
    public IEnumerator Wait5s()
    {
        // Waits 3 seconds, then re-enables restore only while ads haven't been removed.
        yield return new WaitForSeconds(3);

        if (GameController.GetNoADs() == false)
        {
            btn_restory.interactable = true;
        }  
    }

    /// <summary>
    /// 安卓系统UI界面初始化
    /// </summary>
    public void AnidroidUIInit()
    {
        // The Android layout hides the restore button and uses the shorter background, raised by
        // 83.
        btn_restory.gameObject.SetActive(false);
        settingBgRecttrform.anchoredPosition = BGAndroidPos;//设置安卓时的面板位置
        settingBgRecttrform.sizeDelta = BGAndroidSize;//设置安卓时的面板宽高w
        btn_closeRectTransform.anchoredPosition = closeBtnAndroidPos;
    }

    /// <summary>
    /// ISO系统UI界面初始化
    /// </summary>
    public void IOSUIInit()
    {
        // The iOS layout shows the restore button and uses the taller background at the origin.
        btn_restory.gameObject.SetActive(true);
        settingBgRecttrform.anchoredPosition = BGIOSPos;//设置ISO时的面板位置
        settingBgRecttrform.sizeDelta = BGIOSSize;//设置IOS时独有的面板宽高
        btn_closeRectTransform.anchoredPosition = closeBtnISOPos;//设置关闭按钮的Ios场景位置
    }
}

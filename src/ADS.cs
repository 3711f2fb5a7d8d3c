/*
 * Wraps SDKSupervisorDemo ad calls and drives several one-second countdowns from a scene-wide
 * instance. Awake publishes the instance and starts polling for a network time. Start loads user
 * data, polls for a banner unless GetNoADs is true, polls video-ad availability and starts the
 * diamond and turntable cooldown loops. Each countdown reschedules itself by name through
 * mLogicScheduler, and the StartUpdate methods unschedule that name before restarting it. ADUnlock
 * buttons add themselves to list_adunlock so the video poll can enable or disable them, and remove
 * themselves when destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonWorkFlow;
using DalmeRex;
using UnityEngine;
using UnityEngine.UI;

public class ADS : MonoBehaviour
{
	public UserData _userData;

	/// <summary>
	/// Handle of the banner poll, kept so the banner's show callback can stop that loop once a
	/// banner is up.
	/// </summary>
	private Coroutine cor_banner;
	private Coroutine cor_doubleBuffVideoAD;

    public OfflinePanel offline;
	public GameDoubleBuff doubleBuff;
	public LevelUpPanel levelupPanel;
	public RandomBuff randombuff;
	public RandomEventPanel randomevent;
	public ProductLineUpgrade lineUpgradePanel;
	public List<ADUnlock> list_adunlock = new List<ADUnlock>();
	public PlayEffectAnimation _playEffectAnimation_Single;
	public PlayEffectAnimation _playEffectAnimation_Mutilple;
	public PlayEffectAnimation _playEffectAnimation_Diamond;
	public Canvas_Main_Ctrl _canvas_Main_Ctrl;
	public UIDiamondPanel _uiDiamondPanel;
	public UISignIn_Task_AchievementPanel _uISignIn_Task_AchievementPanel;
	public WebRequestMonitor _webRequestMonitor;
	public UISettingPanel_New _uiSettingPanel_New;
	public UIHamster_IntroductionPanel _uIHamster_IntroductionPanel;
	public UINoEnoughDiamondTipPanel _uiNoEnoughDiamondTipPanel;
	public PowerStationManager _powerStationManager;
	public HeadLine_CrossExtension _headLine_CrossExtension;
	public UICapacityWarningPanel uICapacityWarningPanel;
	public HallowMissionShopPanel HallowShopMissionPanel;
	/// <summary>
	/// Target anchors for the gather effects; PlayAnimation_Gather adds Config.cameraSizeOffset to
	/// each y before use.
	/// </summary>
	private Vector2 targetPosition_Single = new Vector2(-80, 1014);
	private Vector2 targetPosition_Mutilple = new Vector2(-80, 1098);
	private Vector2 targetPosition_Diamond = new Vector2(-456, 1010);
	/// <summary>
	/// One cached one-second wait shared by both polling coroutines, so no new object is allocated
	/// on each pass.
	/// </summary>
	private WaitForSeconds wait = new WaitForSeconds(1);

	public System.Action onAdReady;

	/// <summary>
	/// Set true by the banner show callback; nothing in this class sets it back to false.
	/// </summary>
	public static bool bannerShowing;
	
	public bool hasScreenAD { get { return SDKSupervisorDemo._ins.HasScreenADS; } }

	public bool hasVideoAD {
        get { return SDKSupervisorDemo._ins.HasVideoADS; }

    }

	public static bool ADSPlaying { get { return SDKSupervisorDemo._ins.ADSPlaying; }}
	/// <summary>
	/// Set in Awake; ADUnlock reads it in Initialize and OnDestroy, so an ADS must already have
	/// woken before those run.
	/// </summary>
	private static ADS instance;
	public static ADS Instance { get { return instance; } }

	private void Awake ()
	{
		instance = this;

		// Awake runs before Start, so time polling begins before Start's delay and user-data load.
		LoopWebTime();
	}

	/// <summary>
	/// The countdown loops started at the end read _userData, so they must follow the GainUserData
	/// call below.
	/// </summary>
	private IEnumerator Start()
	{
		_powerStationManager = Singleton.GetInstance<PowerStationManager> ();
		yield return new WaitForSeconds(0.05f);

		_userData = GameController.GainUserData();

		// Only the banner poll depends on GetNoADs; the video poll below starts either way.
		if (GameController.GetNoADs() == false)
		{
			cor_banner = StartCoroutine(CheckBanner());
		}

		StartCoroutine(CheckVideoAD());

		// Index 0 selects the cooldown countdowns; index 1 selects the server-day countdowns that
		// restore the daily counts.
		StartUpdateDiamondCDTimeText(0);
		StartUpdateLuckCDTimeText(0);
	}

	/// <summary>
	/// 显示Banner
	/// </summary>
	/// <returns></returns>
	IEnumerator CheckBanner()
	{
		// The loop ends only when the show callback stops cor_banner, so while HasBanner is true
		// and the callback has not yet fired, each pass logs and requests another banner.
		while (true)
		{
			yield return wait;

			if(SDKSupervisorDemo._ins.HasBanner)
			{
				SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[]{"lev","ad_type","ad_position"},
				new string[]{ GameController.GetUiLevel().ToString(),"banner","top_Banner"});

				// The returned string is handed to ShowBanner as its event payload.
				string strJson = SDKSupervisorDemo._ins.DelayScends(new string[]{ GameController.GetUiLevel().ToString(),"banner","top_Banner", "0","0"});
				ShowBanner(()=> {
					SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[]{"lev","ad_type","ad_position","ad_reason"},
					new string[]{ GameController.GetUiLevel().ToString(),"banner","top_Banner","0"});

					UnityEngine.Debug.Log("调用成功!");

					bannerShowing = true;
					// Stopping the coroutine from its own callback ends the poll; bannerShowing
					// records that a banner is up.
					StopCoroutine(cor_banner);
				},strJson);
			}
		}
	}

	///// <summary>
	///// 检查视频是否已经加载好了
	///// </summary>
	///// <returns></returns>
	public IEnumerator CheckVideoAD()
	{
		// Runs for the life of this component, copying HasVideoADS into each panel and each
		// registered ADUnlock every second; for ADUnlock, setting HasAD also refreshes the button
		// state.
		while (true)
		{
			yield return wait;

			{
                offline.HasAD = SDKSupervisorDemo._ins.HasVideoADS;
                levelupPanel.HasAD = SDKSupervisorDemo._ins.HasVideoADS;
                doubleBuff.HasAD = SDKSupervisorDemo._ins.HasVideoADS;
                randombuff.HasAD = SDKSupervisorDemo._ins.HasVideoADS;
                randomevent.HasAD = SDKSupervisorDemo._ins.HasVideoADS;
				lineUpgradePanel.HasAD = SDKSupervisorDemo._ins.HasVideoADS;

				for (int i = 0; i < list_adunlock.Count; i++)
				{
					list_adunlock[i].HasAD = SDKSupervisorDemo._ins.HasVideoADS;
				}
			}
		}
	}

	/// <summary>
	/// 显示视频广告，执行回调
	/// </summary>
	public void ShowVideoAD(int place, Callback callback, string eventJsonStr="")
	{
		// The three Show methods differ only in the first ShowADS argument: 2 here, 1 for screen
		// ads and 0 for the banner, which also passes place 0.
		SDKSupervisorDemo._ins.ShowADS(2, place, callback, eventJsonStr);
	}

	/// <summary>
	/// 显示插屏广告
	/// </summary>
	/// <param name="place"></param>
	/// <param name="callback"></param>
	public void ShowScreenAD(int place, Callback callback, string eventJsonStr="")
	{
		SDKSupervisorDemo._ins.ShowADS(1, place, callback, eventJsonStr);
	}

	/// <summary>
	/// 展示banner
	/// </summary>
	public void ShowBanner(Callback callback,string eventJsonStr="")
	{
		SDKSupervisorDemo._ins.ShowADS(0, 0, callback, eventJsonStr);
	}

	/// <summary>
	/// 移除banner
	/// </summary>
	public void RemoveBanner()
	{
		SDKSupervisorDemo._ins.RemoveADS();
	}

	/// <summary>
	/// 播放砖石，元宝粒子动效
	/// </summary>
	public void PlayAnimation_Gather(int index)
	{
		// Indexes 0 and 1 pick their own effect; any other value, negatives included, plays the
		// diamond effect.
		if (index == 0)
		{
			_playEffectAnimation_Single.InitAnimation(new Vector2(targetPosition_Single.x, targetPosition_Single.y + Config.cameraSizeOffset),delegate { }, null);
		}
		else if (index == 1)
		{
			_playEffectAnimation_Mutilple.InitAnimation(new Vector2(targetPosition_Mutilple.x, targetPosition_Mutilple.y + Config.cameraSizeOffset),delegate { },null);
		}
		else
		{
			_playEffectAnimation_Diamond.InitAnimation(new Vector2(targetPosition_Diamond.x, targetPosition_Diamond.y + Config.cameraSizeOffset),delegate { },null);
		}
	}

	private TimeSpan ts;
	public string timeStr = String.Empty;

	/// <summary>
	/// Decrements diamondADSCD on each call and reschedules itself one second later until it
	/// reaches zero, then clamps it to 0, refreshes the diamond red point and stops. The first call
	/// decrements at once. timeStr holds total hours:minutes:seconds without padding; for example,
	/// 3725 s gives "1:2:5" and 90000 s gives "25:0:0".
	/// </summary>
	private void LoopUpdateTimeText()
	{
		Instance._userData.diamondADSCD--;
		if (Instance._userData.diamondADSCD <= 0)
		{
			Instance._userData.diamondADSCD = 0;
			_canvas_Main_Ctrl.ShowOrHideRedPoint_Diamond();
			return;
		}

		ts = TimeSpan.FromSeconds((double)Instance._userData.diamondADSCD);

		timeStr = ts.Days * 24 + ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;

		GameController._instance.mLogicScheduler.Schedule(LoopUpdateTimeText, 1, "LoopUpdateTimeText");
	}

	private TimeSpan ts1;
	public string timeStr1 = String.Empty;

	/// <summary>
	/// Counts Config.beijing_Diamond down the same way. At zero it sets diamondGainCount back to 5
	/// and stops without touching the red point.
	/// </summary>
	private void LoopUpdateBeijingTimeText()
	{
		Config.beijing_Diamond--;
		if(Config.beijing_Diamond <= 0)
		{
			_userData.diamondGainCount = 5;

			Config.beijing_Diamond = 0;
			return;
		}

		ts1 = TimeSpan.FromSeconds((double)Config.beijing_Diamond);

		timeStr1 = ts1.Days * 24 + ts1.Hours + ":" + ts1.Minutes + ":" + ts1.Seconds;

		GameController._instance.mLogicScheduler.Schedule(LoopUpdateBeijingTimeText, 1, "LoopUpdateBeijingTimeText");
	}

	private TimeSpan TurnTs;
	public string timeTurnStr = String.Empty;

	/// <summary>
	/// Same pattern for the turntable cooldown CdTime, also refreshing the diamond red point when
	/// it reaches zero.
	/// </summary>
	private void LoopTurnCdTimeText()
	{
		GameAlgorithm.LuckyTurnableUseData.CdTime--;
		if (GameAlgorithm.LuckyTurnableUseData.CdTime <= 0)
		{
			GameAlgorithm.LuckyTurnableUseData.CdTime = 0;
			_canvas_Main_Ctrl.ShowOrHideRedPoint_Diamond();
			return;
		}

		TurnTs = TimeSpan.FromSeconds((double)GameAlgorithm.LuckyTurnableUseData.CdTime);

		timeTurnStr = TurnTs.Days * 24 + TurnTs.Hours + ":" + TurnTs.Minutes + ":" + TurnTs.Seconds;

		GameController._instance.mLogicScheduler.Schedule(LoopTurnCdTimeText, 1, "LoopTurnCdTimeText");
	}

	private TimeSpan turnableBeijingTimeTS;
	public string turnableBeijingTimeStr = String.Empty;

	/// <summary>
	/// At zero sets currentDayCount back to 5 and stops; otherwise fills turnableBeijingTimeStr in
	/// the same hours:minutes:seconds form.
	/// </summary>
	private void LoopUpdateTurnableBeijingTimeStr()
	{
		GameAlgorithm.LuckyTurnableUseData.TurnableBeijingTime--;
		if (GameAlgorithm.LuckyTurnableUseData.TurnableBeijingTime <= 0)
		{
			GameAlgorithm.LuckyTurnableUseData.currentDayCount = 5;

			GameAlgorithm.LuckyTurnableUseData.TurnableBeijingTime = 0;
			return;
		}

		turnableBeijingTimeTS = TimeSpan.FromSeconds((double)GameAlgorithm.LuckyTurnableUseData.TurnableBeijingTime);

		turnableBeijingTimeStr = turnableBeijingTimeTS.Days * 24 + turnableBeijingTimeTS.Hours + ":" + turnableBeijingTimeTS.Minutes + ":" + turnableBeijingTimeTS.Seconds;

		GameController._instance.mLogicScheduler.Schedule(LoopUpdateTurnableBeijingTimeStr, 1, "LoopUpdateTurnableBeijingTimeStr");
	}

	/// <summary>
	/// Unschedules the named tick before calling the loop directly, so a restart leaves only the
	/// new chain pending; the direct call spends one second at once. Any nonzero index picks the
	/// server-day loop.
	/// </summary>
	public void StartUpdateDiamondCDTimeText(int index)
	{
		if(index == 0)
		{
			GameController._instance.mLogicScheduler.UnSchedule("LoopUpdateTimeText");
			LoopUpdateTimeText();
		}
		else
		{
			GameController._instance.mLogicScheduler.UnSchedule("LoopUpdateBeijingTimeText");
			LoopUpdateBeijingTimeText();
		}
	}

	/// <summary>
	/// Works like StartUpdateDiamondCDTimeText, for the turntable cooldown and turntable server-day
	/// pair.
	/// </summary>
	public void StartUpdateLuckCDTimeText(int index)
    {
		if(index == 0)
		{
			GameController._instance.mLogicScheduler.UnSchedule("LoopTurnCdTimeText");
			LoopTurnCdTimeText();
		}
		else
		{
			GameController._instance.mLogicScheduler.UnSchedule("LoopUpdateTurnableBeijingTimeStr");
			LoopUpdateTurnableBeijingTimeStr();
		}
	}

	private int webCalculateTime = 0;
	[HideInInspector]
	public int webRequestTimes = 0;

	/// <summary>
	/// Once a time string and a positive tick count are both present, adds 2 to Config.webTicks
	/// every 2 seconds, advancing the clock locally. Before that it sends a request every 5
	/// seconds. For example, at webRequestTimes 29 it sends the 30th request, and the next call
	/// unschedules itself and logs an error.
	/// </summary>
	public void LoopWebTime()
	{
		if(Config.webTicks > 0 && Config.webTimeStr != String.Empty)
        {
			webCalculateTime = 2;
			Config.webTicks += webCalculateTime;
		}
		else if (webRequestTimes < 30)
		{
			webCalculateTime = 5;
			webRequestTimes += 1;
			RequestWeb();
		}
		else
		{
			GameController._instance.mLogicScheduler.UnSchedule("LoopWebTime");
			UnityEngine.Debug.LogError("请求次数:" + webRequestTimes + ",请求失败");

			return;
		}

		GameController._instance.mLogicScheduler.Schedule(LoopWebTime, webCalculateTime, "LoopWebTime");
	}

	public void RequestWeb()
	{
		// The first delegate clears the stored time so LoopWebTime keeps requesting; the second
		// stores the time string and restarts the loop with the attempt count reset.
		_webRequestMonitor.takeTurnsAddress = 0;
		_webRequestMonitor.GetBeiJingUniversalTime(delegate
		   {
			   Config.webTimeStr = "";
			   Config.webTicks = 0;
		   }, delegate (string strTime)
		   {
			   Config.webTimeStr = strTime;

			   // LoopWebTime switches to local ticking only if Config.webTicks is also above zero
			   // at this point; otherwise requests continue.
			   GameController._instance.mLogicScheduler.UnSchedule("LoopWebTime");
			   webRequestTimes = 0;
			   LoopWebTime();

			   _canvas_Main_Ctrl.ShowOrHideRedPoint_Diamond();
			   // The first server day known since launch may open the sign-in panel.
			   _canvas_Main_Ctrl.AutoShowSignInPanel();
			   _canvas_Main_Ctrl.ShowOrHideRedPoint_SignIn();
			   // Once the server time is known, offline turntable and diamond cooldown time is
			   // reduced and the current tick count is saved as webTicksInOffline.
			   GameController.ReduceOfflineTimeTurnable();
			   GameController.ReduceDiamondADSCDTime();
			   GameController.GainUserData().webTicksInOffline = Config.webTicks;
		   }, delegate { });

	}
}

/// <summary>
/// Reacts to level-up and line-unlock events in UniEventHandler.
/// </summary>
[Subscribe(new UniEventType[] { UniEventType.OnLevelup, UniEventType.OnProductLineUnlock })]
public class ADUnlock : KLBehavior
{
	/// <summary>
	/// 看广告获得的图片
	/// </summary>
	public Image img_video;
	/// <summary>
	/// 完成进度
	/// </summary>
	public Text txt_state;

	// Set by Initialize; the count properties and UpdateUI read line.index, so Initialize must run
	// before any of them.
	private ProductLine line;

	public Button btn;

	private int watchCount
	{
		get
		{
			return GameController.GetUnlockLineWatchCount(line.index);
		}
	}

	// Two views when the line's unlock level is exactly two above the player's level, otherwise
	// one. For example, unlock level 12 at level 10 needs 2, and at level 11 needs 1. The level
	// goes through ToString and int.Parse, so it must format as an integer.
	private int needCount
	{
		get
		{
			int diff = int.Parse(GameAlgorithm.GetProductLineUnlockLevel(line.index).ToString()) - GameController.GetLevel();
			return diff == 2 ? 2 : 1;
		}
	}

	private bool hasAD;

	public bool HasAD
	{
		get
		{
			return hasAD;
		}
		set
		{
			hasAD = value;

			// With an ad available the button is always enabled; without one it stays enabled only
			// once the view count equals the needed count, so a finished unlock can still be
			// opened.
			if (hasAD)
			{
				UIUtility.SetButtonInteraction(true, btn, new Text[] { txt_state }, img_video);
			}
			else
			{
				if (watchCount == needCount)
				{
					UIUtility.SetButtonInteraction(true, btn, new Text[] { txt_state }, img_video);
				}
				else
				{
					UIUtility.SetButtonInteraction(false, btn, new Text[] { txt_state }, img_video);
				}
			}
		}
	}

	void OnEnable ()
	{

	}

	private new void OnDestroy ()
	{
		base.OnDestroy();
		// Keeps the ADS list free of destroyed buttons that CheckVideoAD would otherwise touch.
		ADS.Instance.list_adunlock.Remove(this);
	}

	public void Initialize(ProductLine _line, Vector2 pos)
	{
		line = _line;
		// UpdateUI may destroy this object or open the line, yet registration still follows,
		// because Unity's Destroy takes effect at the end of the frame and OnDestroy then removes
		// the entry.
		GetComponent<RectTransform>().anchoredPosition = pos;
		UpdateUI();
		ADS.Instance.list_adunlock.Add(this);

		// This check only guards the logging; UpdateUI above has already read line.index.
		if (line != null)
		{
			SDKSupervisorDemo.NewDesignEvent("Hamster_" + line.index + "_unlock_ADS_appear");

			SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[]{"lev","ad_type","ad_position_type","ad_position","ad_reason","ad_reasonid"},
			new string[]{ GameController.GetLevel().ToString(),"video","解锁物品","unlock_ProductLine",line.index.ToString(),line.index.ToString()});
		}
	}
	
	private void UpdateUI()
	{
		// Destroy is deferred, so the rest of the method still runs for a line the player's level
		// already reaches.
		if (GameController.GetLevel() >= GameAlgorithm.GetProductLineUnlockLevel(line.index))
		{
			Destroy(gameObject);
		}

		txt_state.text = watchCount + "/" + needCount;

		// Reaching the count opens the line through the power station panel and destroys this
		// button.
		if (needCount == watchCount)
		{
			OpenLine();
		}
	}

	public void UnlockLine()
	{
		SoundManager.MSoundManager.PlaySound("se", 1f);
		// Counts a view without showing an ad here; the view that reaches the count opens the line
		// (UpdateUI).
		if (watchCount < needCount)
		{
			SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[]{"lev","ad_type","ad_position_type","ad_position","ad_reason","ad_reasonid"},
			new string[]{ GameController.GetUiLevel().ToString(),"vedio","解锁物品","unlock_ProductLine",line.index.ToString(),line.index.ToString()});

			SDKSupervisorDemo._ins.DelayScends(new string[]{ GameController.GetUiLevel().ToString(),"video","解锁物品","unlock_ProductLine",line.index.ToString(),line.index.ToString()}); 
			SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[]{"lev","ad_type","ad_position_type","ad_position","ad_reason"},
			new string[]{ GameController.GetUiLevel().ToString(),"video","解锁物品","unlock_ProductLine",line.index.ToString()});

			GameController.UnlockLineWatchCount(line.index);
			UpdateUI();

			// The show event is logged again after the first counted view.
			if (watchCount == 1)
			{
				SDKSupervisorDemo.NewDesignEvent("Hamster_" + line.index + "_unlock_ADS_appear");

				SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[]{"lev","ad_type","ad_position_type","ad_position","ad_reason","ad_reasonid"},
				new string[]{ GameController.GetLevel().ToString(),"video","解锁物品","unlock_ProductLine",line.index.ToString(),line.index.ToString()});
			}

			// This design event uses index + 1, while the other events use the raw index.
			SDKSupervisorDemo.NewDesignEvent(string.Format("Hamster_{0}_unlock_ADS:2", line.index + 1));
		}
		else
		{
			OpenLine();
		}
	}

	void OpenLine()
	{
		// The actual unlock is done by unlockLinePanel; this component only removes itself
		// afterwards.
		Singleton.GetInstance<PowerStationManager>().unlockLinePanel.OpenLine(line);
		Destroy(gameObject);
	}

	public override void UniEventHandler(UniEventArgs arg)
	{
		base.UniEventHandler(arg);
		switch (arg.eventType)
		{
			case UniEventType.OnLevelup:
				UpdateUI();
				break;
			case UniEventType.OnProductLineUnlock:
				// arg.content must hold a boxed int for this cast; unlocks of other lines are
				// ignored.
				int index = (int)arg.content;
				if (index == line.index)
				{
					Destroy(gameObject);
				}
				break;
			default:
				break;
		}
	}

	private void FinishWatchVideo()
	{
		SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[]{"lev","ad_type","ad_position_type","ad_position","ad_reason"},
		new string[]{ GameController.GetUiLevel().ToString(),"video","解锁物品","unlock_ProductLine",line.index.ToString()});

		GameController.UnlockLineWatchCount(line.index);
		UpdateUI();

		if (watchCount == 1)
		{
			SDKSupervisorDemo.NewDesignEvent("Hamster_" + line.index + "_unlock_ADS_appear");

			SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[]{"lev","ad_type","ad_position_type","ad_position","ad_reason","ad_reasonid"},
			new string[]{ GameController.GetLevel().ToString(),"video","解锁物品","unlock_ProductLine",line.index.ToString(),line.index.ToString()});
		}

		SDKSupervisorDemo.NewDesignEvent(string.Format("Hamster_{0}_unlock_ADS:2", line.index + 1));
	}
}

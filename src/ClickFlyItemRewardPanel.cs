/*
 * Shows a reward popup after a flying Halloween item is caught. InitPanel opens the popup with a
 * scale tween and raises the open-window count. It also bumps the catch counters and mission
 * progress for the caught type and grants candy through GameController. ClosePanel plays a sound,
 * then hides the popup, lowers the window count and moves it off-screen once the close animation
 * finishes.
 */
using CommonWorkFlow.SoundManager;
using DG.Tweening;
using DalmeRex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ClickFlyItemRewardPanel : NormalPanel 
{
	/// <summary>
	/// Indexed by the caught type, so it needs an entry for every type InitPanel can receive.
	/// </summary>
	public Sprite[] flyItemSp;

	private Text Title_Txt;
	private Text Reward_Txt;
	private Image Bg_Img;

	private Button CloseButton;

	private RectTransform selfRectTr;

	private Transform bgItem;

	private void Awake()
	{
		selfRectTr = GetComponent<RectTransform>();
		Title_Txt = transform.Find("bg/Title_Txt").GetComponent<Text>();
		Reward_Txt = transform.Find("bg/Reward_Txt").GetComponent<Text>();
		Bg_Img = transform.Find("bg/Bg_Img").GetComponent<Image>();
		bgItem = transform.Find("bg");
		CloseButton = transform.Find("bg/CloseButton").GetComponent<Button>();

		CloseButton.onClick.AddListener(ClosePanel);
	}

	/// <summary>
	/// Type indexes the two hallowData counters, HallowMissionItemDataList and flyItemSp. Only 0, 1
	/// and 2 set a title and send an analytics event, so any other value leaves the previous title
	/// showing.
	/// </summary>
	public void InitPanel(int Type)
	{
		bgItem.gameObject.SetActive(true);
		GameController.WindowsCount(1);
		transform.position = -Vector2.up * Config.cameraSizeOffset;


		// Starting at zero scale lets Show grow the popup to full size, with an elastic overshoot
		// from the ease.
		selfRectTr.transform.localScale = Vector2.zero;
		selfRectTr.gameObject.SetActive(true);
		selfRectTr.Show().SetEase(Ease.OutElastic);

		GameAlgorithm.hallowData.TotalMonsterNum[Type]++;
		GameAlgorithm.hallowData.TodayMonsterNum[Type]++;
		switch (Type)
		{
			case 0:
				Title_Txt.text = "抓到蝙蝠!";
				SDKSupervisorDemo.NewDesignEvent("halloween_bat_click");
				break;
			case 1:
				Title_Txt.text = "抓到幽灵!";
				SDKSupervisorDemo.NewDesignEvent("halloween_ghost_click");
				break;
			case 2:
				Title_Txt.text = "抓到南瓜!";
				SDKSupervisorDemo.NewDesignEvent("halloween_pumpkin_click");
				break;
			default:
				break;
		}
		// The mission entry is read, incremented and stored back, so the list keeps the new
		// progress count.
		HallowMission mission = GameAlgorithm.HallowMissionItemDataList[Type];
		mission.CurrtntInt_taskGoal++;
		GameAlgorithm.HallowMissionItemDataList[Type] = mission;
		Bg_Img.sprite = flyItemSp[Type];
		Bg_Img.SetNativeSize();
		GameController.AddHallowCoin(GameAlgorithm.HallowArguments.GetCandyNum, "sugar_catch");

		Reward_Txt.text = "获得" + GameAlgorithm.HallowArguments.GetCandyNum + "糖果";
	}

	public void ClosePanel()
	{
		MSoundManager.PlaySound("se", 1f);
		ClosePanelAnimation(delegate ()
		{
			bgItem.gameObject.SetActive(false);
			GameController.WindowsCount(-1);
			selfRectTr.gameObject.SetActive(false);
			// Parks the hidden panel far off-screen; InitPanel moves it back into view before
			// showing it.
			transform.position = Vector2.one * 5000;
		});
	}
}

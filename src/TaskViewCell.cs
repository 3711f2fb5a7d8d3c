/*
 * Shows one daily task row with its title, its progress toward the current goal, the diamond
 * reward and a claim button, and handles claiming. UpdateContent reads the player's progress for
 * the row's task type from GameAlgorithm.TaskPlayerDataIndex and picks one of three button states.
 * A click grants the diamonds, advances that type's tier index and dispatches
 * "TaskViewUpScrollItem", on which TaskViewController rebuilds and reorders the rows.
 */
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TaskViewCell : BaseCell<TaskCellData>
{
    Button btnl;
    Slider slider;
    Text title;
    Text sldierText;
    Text btnText;
    Text GemText;
    Text loadingText;
    TaskCellData cellData;
    Transform MaxTexTran;
    Image buttonImage;
    protected override void Awake()
    {
        base.Awake();

        // The child paths are fixed; if the prefab lacks one, Find returns null and the
        // GetComponent call throws.
        slider = transform.Find("BG/Slider").GetComponent<Slider>();
        title = transform.Find("BG/Text").GetComponent<Text>();
        sldierText = transform.Find("BG/Slider/Text").GetComponent<Text>();
        btnText = transform.Find("BG/Button/Text").GetComponent<Text>();
        GemText = transform.Find("BG/Button/Num").GetComponent<Text>();
        btnl = transform.Find("BG/Button").GetComponent<Button>();
        loadingText = btnl.transform.Find("LoadingText").GetComponent<Text>();
        buttonImage = btnl.transform.Find("Image").GetComponent<Image>();
        MaxTexTran = transform.Find("BG/MaxText");
        btnl.onClick.AddListener(OnbtnClick);


    }


    void OnbtnClick()
    {

        TaskPlayerDataIndex tempDataIndex= GameAlgorithm.TaskPlayerDataIndex[cellData.TaskType];

        SDKSupervisorDemo.NewDesignEvent("dailyTask_type" + cellData.TaskType.ToString() + "_rank" + (tempDataIndex.DataIndex+1));
        // The guide event is sent only on the first claim, because the flag is cleared before
        // logging.
        if (GameController.GainUserData().isFirstRewardTask)
        {
            GameController.GainUserData().isFirstRewardTask = false;
            SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" }, new string[] { GameController.GetUiLevel().ToString(), "106", "task_complete" });
        }

        ADS.Instance.PlayAnimation_Gather(2);
        MSoundManager.PlaySound("se");
        GameController.AddDiamond(cellData.int_diamondNum);
        // Advancing the index moves the type to its next tier, and once it passes the last tier
        // the type is marked isMax: with 3 tiers, claiming at index 2 gives 3, and 3 - 1 < 3 sets
        // isMax.
        tempDataIndex.DataIndex += 1;

        if (GameAlgorithm.WorldTaskCellDataDir[cellData.TaskType].Count - 1< tempDataIndex.DataIndex)
        {
            tempDataIndex.isMax = true;
        }
        // Stored back before the event is dispatched, because the controller's reload reads the
        // index from this dictionary.
        GameAlgorithm.TaskPlayerDataIndex[cellData.TaskType]= tempDataIndex;
        CommonFlowEventMonitor.DisPatchEvent("TaskViewUpScrollItem", null);

        SDKSupervisorDemo.NewDesignEvent("dailyTask_takeAnyBonus");
        SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[] { GameController.GetUiLevel().ToString(), "钻石", "diamond_task", cellData.int_diamondNum.ToString(), "0", GameController.SplitStr(GameController.GainUserData().diamondCount.ToString()), "0" });
    }




    public override void UpdateContent(TaskCellData item)
    {
        cellData = item;
        title.text = cellData.StrContent;

        TaskPlayerDataIndex tempDataIndex = GameAlgorithm.TaskPlayerDataIndex[cellData.TaskType];
        // 更新数值

        int tempInt_taskGoal = tempDataIndex.CurrtntInt_taskGoal;
        int targeInt_taskGoal = cellData.int_taskGoal;
        // The label clamps progress to the goal, so 12 against a goal of 10 shows 10/10.
        if (tempInt_taskGoal > targeInt_taskGoal)
        {
            sldierText.text = targeInt_taskGoal + "/" + targeInt_taskGoal;

        }
        else
        {
            sldierText.text = tempInt_taskGoal + "/" + targeInt_taskGoal;
        }

        // The cast avoids integer division (5/10 gives 0.5, not 0), and the added 0.03 keeps a
        // sliver visible at zero progress: 0/10 gives 0.03.
        slider.value = (float)tempInt_taskGoal / targeInt_taskGoal + 0.03f;


        // These resets clear the grey material and texts left by an earlier UpdateContent on this
        // cell before a state is chosen.
        btnl.image.material = null;
        btnText.text = "领取";
        loadingText.text = string.Empty;
        GemText.text = cellData.int_diamondNum + string.Empty;

        if (!buttonImage.gameObject.activeSelf)
        {
            buttonImage.gameObject.SetActive(true);
        }
        //对按钮状态做处理


        if (tempInt_taskGoal >= targeInt_taskGoal && !tempDataIndex.isMax)
        {
            // Claimable state: goal reached and not maxed; a maxed type goes to the last branch
            // whatever its progress.
            btnl.image.material = null;
            btnText.material = null;
            btnl.interactable = true;
            MaxTexTran.gameObject.SetActive(false);
            btnl.gameObject.SetActive(true);
        }
        else if (!tempDataIndex.isMax)
        {
            
            ImageGrey.OnImageGrey(btnl.image);
            ImageGrey.OnTextGrey(btnText);
            btnl.interactable = false;
            MaxTexTran.gameObject.SetActive(false);
            btnl.gameObject.SetActive(true);
        }
        else
        {
            MaxTexTran.gameObject.SetActive(true);
            btnl.gameObject.SetActive(false);
        }


    }
}

/*
 * Runs the first-run finger guide, keeping its step counter in GameController. StartGuide shows
 * the finger only at step 0 (tap animation) or step 2 (right slide), and only while the guide type
 * is FlowGuide. It triggers the animation by broadcasting a method name to the finger's
 * components. Hide hides the finger, invokes OnHide with the current step, logs analytics and
 * advances the step; reaching 4 marks the flow guide complete.
 */
using UnityEngine;
using System;

[SingletonAttribute]
public class Guide : DalmeRex.KLBehavior
{
    public GameObject finger;
    /// <summary>
    /// Receives the step value from before Hide advances it.
    /// </summary>
    static public Action<int> OnHide;

    /// <summary>
    /// Every read and write goes straight through GameController, so the step is never cached here.
    /// </summary>
    static public int Step
    {
        get { return GameController.GetGuideStep(); }
        set { GameController.SetGuideStep(value); }
    }

    public void Hide()
    {
        SetFingerActive(false);
        //执行隐藏回调
        if (OnHide != null)
            OnHide(Step);

        if (Step == 0)
        {
            //跟打点事件
            SDKSupervisorDemo.NewDesignEvent("Guide_ClickWheel");
            // Together with the increment below, one Hide at step 0 moves the step 0 → 1 → 2. Step
            // 1 is never seen by StartGuide, which next shows the slide.
            Step++;

            SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" }, new string[] { GameController.GetUiLevel().ToString(), "101", "guide_Click" });
            SDKSupervisorDemo.NewDesignEvent("newPlayer_hamster_guideEnd");
            
        }
        else if (Step == 2)
        {
            //跟打点事件
            SDKSupervisorDemo.NewDesignEvent("Guide_SliceStoage");
            
            SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" }, new string[] { GameController.GetUiLevel().ToString(), "102", "guide_Slice" });
            SDKSupervisorDemo.NewDesignEvent("newPlayer_slide_guideEnd");
        }
        // Runs for every step: step 2 becomes 3, and step 3 becomes 4.
        Step++;

        // Example: Hide at step 3 yields 4 and sets FlowGuideComplete, which also stops
        // ConditionGuide hints from being suppressed by the flow guide.
        if (Step == 4)
        {
            GameController.SetGuideType(GuideType.FlowGuideComplete);
        }
    }

    public void StartGuide()
    {
        if (Step == 0)
        {
            Step1(true);
            //跟打点事件

            SDKSupervisorDemo.NewDesignEvent("newPlayer_hamster_guideStart");
        }
        else if (Step == 2)
        {
            Step3(true);
            //跟打点事件
            SDKSupervisorDemo.NewDesignEvent("newPlayer_slide_guideStart");
        }

    }


    void Step1(bool active)
    {
        if (GameController.GetGuideType() == GuideType.FlowGuide)
        {
            SetFingerActive(active);
            // Every component on the finger and its children that has a Click method is called,
            // including FingerAnimation and GuideTip. DontRequireReceiver avoids an error when
            // none exists.
            finger.BroadcastMessage("Click", SendMessageOptions.DontRequireReceiver);
        }
    }

    void Step2(bool active)
    {
        if (GameController.GetGuideType() == GuideType.FlowGuide)
        {
            SetFingerActive(active);
            finger.BroadcastMessage("SlideUp", SendMessageOptions.DontRequireReceiver);
        }
    }

    void Step3(bool active)
    {
        if (GameController.GetGuideType() == GuideType.FlowGuide)
        {
            SetFingerActive(active);
            finger.BroadcastMessage("SlideRight", SendMessageOptions.DontRequireReceiver);

            SDKSupervisorDemo._ins.FBDataTrutorial(1);
        }

    }

    void SetFingerActive(bool active)
    {
        finger.SetActive(active);
    }

}

/*
 * Shows a newly unlocked hamster with a spinning wheel, using either a Spine skeleton or an
 * Animator. A click hides it. OnDisable then counts the unlock task, closes the window count and,
 * if the user has not rated yet, schedules a check 5 seconds later that may open the rating panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Spine.Unity;
using DG.Tweening.Core;

public class NewHamsterShowing : NormalPanel, IPointerClickHandler
{

    public Image wheel;
    public SkeletonDataAsset sp_data1;
    public SkeletonDataAsset sp_data2;
    public SkeletonGraphic sp;
    public Animator ani;

    public ParticleSystem particle;

    int index;

    public Text hamsterNameText;

    /// <summary>
    /// The line indexes after whose unlock the rating prompt may appear: 3, 8, 12, 16 and 20.
    /// </summary>
    List<int> showingEvaluateIndex;

    public NewHamsterShowing()
    {
        showingEvaluateIndex = new List<int>();
        showingEvaluateIndex.Add(3);
        showingEvaluateIndex.Add(8);
        showingEvaluateIndex.Add(12);
        showingEvaluateIndex.Add(16);
        showingEvaluateIndex.Add(20);
    }

    public void Initialize(int lineIndex, Sprite sprite, SkeletonGraphic graphic, RuntimeAnimatorController ani_controller, string hamsterName)
    {
        GameController.WindowsCount(1);
        index = lineIndex;
        gameObject.SetActive(true);
        wheel.sprite = sprite;
        hamsterNameText.text = hamsterName;
        // A null graphic falls back to the Animator path with the given controller.
        if (graphic)
        {
            sp.skeletonDataAsset = graphic.skeletonDataAsset;
          sp.initialSkinName = graphic.initialSkinName;

            sp.Initialize(true);
        }
        else
        {
            ani.gameObject.SetActive(true);
            ani.runtimeAnimatorController = ani_controller;
            // Dividing by the time scale cancels game speed-up for this animation. For example, at
            // a time scale of 2 it plays at speed 0.5.
            ani.speed = 1 / Time.timeScale;
            ani.Play("Run");
        }
    }

    /// <summary>
    /// Runs whenever the panel is hidden, including by OnPointerClick, and balances the
    /// WindowsCount(1) from Initialize.
    /// </summary>
    private void OnDisable()
    {
        TaskPlayerDataIndex unlockTask = GameAlgorithm.TaskPlayerDataIndex[ETaskType.unlockHamster.ToString()];
        unlockTask.CurrtntInt_taskGoal++;
        GameAlgorithm.TaskPlayerDataIndex[ETaskType.unlockHamster.ToString()] = unlockTask;

        GameController.WindowsCount(-1);

        if (!GameController.GetUserEvalute())
        {
            Invoke("DelayShowEvaluate", 5f);
        }
    }

    /// <summary>
    /// The rating panel applies its own cooldown and show limit, so reaching this point may still
    /// show nothing.
    /// </summary>
    void DelayShowEvaluate()
    {
        if (showingEvaluateIndex.Contains(index))
        {
            GameController._instance.eva.Initialize();
        }
    }

    void Update()
    {
        float fps = 1 / Time.deltaTime;

        // 360 divided by frames per second equals 360 times the frame time, so the wheel turns
        // once per second whatever the frame rate.
        wheel.transform.Rotate(Vector3.forward, 360f / fps);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        gameObject.SetActive(false);
    }
}

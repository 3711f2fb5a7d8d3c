/*
 * Runs one race screen. Several AI hamsters and one player hamster run, and two floor tiles and
 * two audience strips scroll left and wrap around to suggest distance. Awake caches the scene
 * objects and registers event listeners, and those events drive each race. OnPKGameSceneShow
 * resets everything and starts the countdown animation, and EndGameTimeDown sets isGameStart,
 * after which FixedUpdate moves the progress bar, timer and scenery. ShowGameDestination reveals
 * the finish line, GameEnd stops motion, and ShowGameOverRewardPanel hands the results on.
 * floorMultiplexingCount is shared by the scroll, relabel and finish code: count % 2 is the
 * leading tile and (count + 1) % 2 is the one behind it.
 */
using CommonWorkFlow;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 

public class PKGamePanel : MonoBehaviour {
    #region MyRegion
    #region Private
    /// <summary>
    /// Reused payload for the game-over event; ShowGameOverRewardPanel refills it on every race.
    /// </summary>
    CEventObj objEvent = new CEventObj();
    float _playerSpeed;//玩家当前速度 3开始后值不再变化
    bool isGameEnd;//游戏是否结束
    bool isGameStart;//游戏是否开始
    bool isShowDestination;//终点是否已出现
    private int gameEndByFloor = 5;// 结束时是第几对建筑
    /// <summary>
    /// Number of times a floor tile has wrapped; its parity selects which of the two tiles leads.
    /// </summary>
    int floorMultiplexingCount;//地板复用计数
    int audienceMultiplexingCount;//观众复用计数
    float audienceSpeedRate = 0.5f;//观众与地板的速率比=0.5 观众慢
    float maxSpeedLineAppearIntervalTime = 0.1f;
    float totalMaxSpeedLineAppearIntervalTime = 0.1f;
    PK_HamsterMove[] hamsterMoveItem;
    Transform hamsterParent;
    /// <summary>
    /// Elapsed race time, added to in FixedUpdate while the race runs and cleared on show and after
    /// the results are sent.
    /// </summary>
    float schedule;
    TimeSpan _timeSpan;
    PK_FloorMove[] floorTrArray;
    PK_AudienceMove[] audienceArray;
    Vector2[] originHamsterPosition;
    Vector2[] originFloorPosition;
    Vector2[] originAudiencePosition;
    Animator[] HamasterAnimtor;
    Text pkGameCalculateTimeText;
    Image fillAmountImage;
    RectTransform fillAmountBGRect;
    Transform playerFloat;
    Transform[] robotFloatArray;
    RectTransform lineParent;
    GameObject downTimeObject;
    Animation downTimeAnimation;
    int downTime;
    FloatEnergyMove floatEnergy;
    int floorMilePost1;
    int floorMilePost2;
    #endregion
    #endregion

    /// <summary>
    /// Cached arrays are matched by index. HamasterAnimtor[i] is treated as the Animator of
    /// hamsterMoveItem[i], and audienceArray[i] is paired with floorTrArray[i], so the child
    /// objects must come in matching order and counts.
    /// </summary>
    private void Awake() {
        hamsterParent = transform.Find("HamaterRoot");
        lineParent = transform.Find("LineParent").GetComponent<RectTransform>();
        fillAmountBGRect = transform.Find("PanelInfo/ImageFillAmount").GetComponent<RectTransform>();
        fillAmountImage = transform.Find("PanelInfo/ImageFillAmount/Fill").GetComponent<Image>();
        playerFloat = transform.Find("PanelInfo/ImageFillAmount/PlayerFloat");
        // One progress marker per AI hamster, found by the names RobotFloat1 to RobotFloatN.
        robotFloatArray = new Transform[GameAlgorithm.robotCount];
        for (int i = 0; i < robotFloatArray.Length; i++)
        {
            robotFloatArray[i] = transform.Find("PanelInfo/ImageFillAmount/RobotFloat" + (i + 1));
        }
        pkGameCalculateTimeText = transform.Find("PanelInfo/TimeText").GetComponent<Text>();
        floatEnergy = transform.Find("RunTest/EneryRoot/float").GetComponent<FloatEnergyMove>();
        floorTrArray = GetComponentsInChildren<PK_FloorMove>();
        audienceArray = GetComponentsInChildren<PK_AudienceMove>();
        originFloorPosition = new Vector2[floorTrArray.Length];
        originAudiencePosition = new Vector2[audienceArray.Length];
        // Indexes audienceArray with the floor count, so there must be at least as many audience
        // strips as floor tiles.
        for (int i = 0; i < floorTrArray.Length; i++)
        {
            floorTrArray[i].floatEnergy = this.floatEnergy;
            originFloorPosition[i] = floorTrArray[i].transform.localPosition;
            originAudiencePosition[i] = audienceArray[i].transform.localPosition;
        }
        floor2Pos = floorTrArray[1].transform.localPosition;
        // The player is expected at index GameAlgorithm.robotCount, after the AI hamsters, since
        // FixedUpdate and ShowGameOverRewardPanel read it there.
        hamsterMoveItem = transform.Find("HamaterRoot").GetComponentsInChildren<PK_HamsterMove>();
        originHamsterPosition = new Vector2[hamsterMoveItem.Length];
        for (int i = 0; i < hamsterMoveItem.Length; i++)
        {
            hamsterMoveItem[i].floatEnergy = this.floatEnergy;
            originHamsterPosition[i] = hamsterMoveItem[i].transform.localPosition;
        }
        HamasterAnimtor = GetComponentsInChildren<Animator>();
        for (int i = 0; i < HamasterAnimtor.Length; i++)
        {
            HamasterAnimtor[i].updateMode = AnimatorUpdateMode.UnscaledTime;//将状态设置为UnscaleTime可以修改ScalseTime并正确输出结果
        }
        downTimeObject = transform.Find("CalculateDownTime").gameObject;
        downTimeAnimation = transform.Find("CalculateDownTime/DownTimeText").GetComponent<Animation>();
        // Each listener stays registered for the panel's lifetime; the panel is hidden by moving
        // it, not by tearing it down.
        CEventMonitor<CEventObj>.AddKeyEventListener("OnPKGameSceneShow", OnPKGameSceneShow);
        CEventMonitor<CEventObj>.AddKeyEventListener("OnPKGameSceneClose", OnPKGameSceneClose);
        CEventMonitor<CEventObj>.AddKeyEventListener("FloorMove", FloorMove);
        CEventMonitor<CEventObj>.AddKeyEventListener("GameEnd", GameEnd);
        CEventMonitor<CEventObj>.AddKeyEventListener("ShowGameOverRewardPanel", ShowGameOverRewardPanel);
        CEventMonitor<CEventObj>.AddKeyEventListener("LoopFloorBulid", LoopFloorBulid);
        CEventMonitor<CEventObj>.AddKeyEventListener("ShowGameDestination", ShowGameDestination);
        CEventMonitor<CEventObj>.AddKeyEventListener("SetRobotHamsterFloorSpeed", SetRobotHamsterFloorSpeed);
        CEventMonitor<CEventObj>.AddKeyEventListener("EndGameTimeDown", EndGameTimeDown);
    }

    void FixedUpdate() {
        if (isGameStart) {
            float rate;
            // Progress is the share of Config.pkTotalDistance covered. It maps onto the bar as x =
            // rate * width - width / 2, so with width 600 a rate of 0.25 gives -150, and 0 and 1
            // give the two ends.
            rate = hamsterMoveItem[GameAlgorithm.robotCount].playerDisplacement / Config.pkTotalDistance;
            fillAmountImage.fillAmount = rate;
            playerFloat.position = new Vector2(rate * fillAmountBGRect.rect.width - fillAmountBGRect.rect.width / 2, playerFloat.position.y);
            for (int i = 0; i < robotFloatArray.Length; i++)
            {
                // Only robots still running are checked; once a robot has finished, isStart is
                // false and its marker stays at the end.
                if (hamsterMoveItem[i].isStart)
                {
                    rate = hamsterMoveItem[i].playerDisplacement / Config.pkTotalDistance;
                    if (rate >= 1)
                    {
                        // Stops the per-robot speed updates for a finished robot, using its
                        // hamster ID as the schedule key.
                        GameController._instance.mLogicScheduler.UnSchedule("UpdateRobotSpeed" + hamsterMoveItem[i].hamsterID);
                        hamsterMoveItem[i].isStart = false;
                        PKHamsterData robotData = GameAlgorithm.pkRobotHamsterData[i];
                        // The finish time is the elapsed schedule at the first step where the
                        // robot reaches the full distance. The entry is read, changed and written
                        // back to the list.
                        robotData.personalRecordTime = schedule;
                        GameAlgorithm.pkRobotHamsterData[i] = robotData;
                        rate = 1;
                        // A robot that finishes on screen glides 200 units further. An off-screen
                        // one is only stopped here and is placed at the finish by
                        // ShowGameDestination.
                        if (HamsterIsInScreen(hamsterMoveItem[i].transform)) {
                            hamsterMoveItem[i].isArriveDestination = true;
                            HamsterMoveToDestination(i, HamasterAnimtor[i]);
                        }
                    }
                    robotFloatArray[i].position = new Vector2(rate * fillAmountBGRect.rect.width - fillAmountBGRect.rect.width / 2, playerFloat.position.y);
                }
            }
            // The timer text shows the time before this step is added, so the first shown value is
            // zero.
            pkGameCalculateTimeText.text = GameController._instance.ReturnPKPersonalRecordStr(schedule);
            schedule += Time.fixedDeltaTime;
            for (int i = 0; i < floorTrArray.Length; i++) {
                if (floorTrArray[i].isMove) {
                    Vector3 floorPos = floorTrArray[i].transform.localPosition;
                    // A tile that has scrolled past its OverPos jumps back to its start, and the
                    // wrap counter advances so that tile gets the next distance label.
                    if (floorPos.x <= -floorTrArray[i].OverPos.x) {
                        floorTrArray[i].transform.localPosition = floorTrArray[i].originPos;
                        LoopFloorBulid(string.Empty, null);
                    }
                    // Audience strips wrap on their own and are only moved while the paired floor
                    // tile is moving.
                    if (audienceArray[i].transform.localPosition.x <= -audienceArray[i].OverPos.x) {
                        audienceArray[i].transform.localPosition = audienceArray[i].originPos;
                        LoopAudience();
                    }

                    // Each tile's speed eases toward the player's current speed instead of jumping
                    // to it.
                    floorTrArray[i].floorSpeed = CalculateAcceleration(floorTrArray[i].floorSpeed);
                    if (floorTrArray[i].floorSpeed >= floatEnergy.MaxSpeed) {
                        // Speed lines spawn once per interval while at top speed; the countdown
                        // resets to totalMaxSpeedLineAppearIntervalTime after each spawn. The tiles
                        // share it, so each counts its share of the step.
                        maxSpeedLineAppearIntervalTime -= Time.fixedDeltaTime / floorTrArray.Length;
                        // With two tiles at top speed and a 0.02 s fixed step, the countdown drops
                        // 0.02 per step, so a speed line appears every 5 steps, about every 0.1 s.
                        if (maxSpeedLineAppearIntervalTime <= 0) {
                            DataNode node = PoolManager._instance.DequeueInProducts("PK_Line", lineParent);
                            node.pK_MaxSpeedLine.Init(node, lineParent);
                            node.pK_MaxSpeedLine.floatEnergy = floatEnergy;
                            maxSpeedLineAppearIntervalTime = totalMaxSpeedLineAppearIntervalTime;
                        }
                    }
                    // The audience moves at half the floor speed, which gives a depth effect.
                    audienceArray[i].transform.Translate(-Vector2.right * Time.fixedDeltaTime * floorTrArray[i].floorSpeed * audienceSpeedRate);

                    floorTrArray[i].transform.Translate(-Vector2.right * Time.fixedDeltaTime * floorTrArray[i].floorSpeed);

                }
            }
            // Run after all moves so that this step's wraps and speed differences are corrected in
            // the same frame.
            CalculateFloorOrAudienceError();
        }
    }

    /// <summary>
    /// Moves speed toward floatEnergy.PlayerMoveSpeed by acceleration * fixedDeltaTime and clamps
    /// it at the target, so it never overshoots. For example, with speed 10, target 12,
    /// acceleration 50 and step 0.02, it goes 10 to 11 to 12 and then holds. If the speed equals
    /// the target, it is returned unchanged.
    /// </summary>
    float CalculateAcceleration(float speed) {
        if (speed > floatEnergy.PlayerMoveSpeed) {
            speed -= floatEnergy.acceleration * Time.fixedDeltaTime;
            if (speed - floatEnergy.PlayerMoveSpeed <= 0) {
                speed = floatEnergy.PlayerMoveSpeed;
            }
        } else if (speed < floatEnergy.PlayerMoveSpeed) {
            speed += floatEnergy.acceleration * Time.fixedDeltaTime;
            if (floatEnergy.PlayerMoveSpeed - speed <= 0) {
                speed = floatEnergy.PlayerMoveSpeed;
            }         
        }
        return speed;
    }

    /// <summary>
    /// Scratch values recomputed on every call of CalculateFloorOrAudienceError.
    /// </summary>
    int nextAudienceIndex;
    int nextFloorIndex;
    float floorWidth;
    float floorsDistance;
    float audienceDistance;

    /// <summary>
    /// Keeps the trailing tile exactly one floor width to the right of the leading tile, which
    /// removes the gap or overlap left when a tile snaps back to originPos. For example, if the
    /// leader is at -100, the trailer is at 1010 and the width is 1080, the distance is 1110 and
    /// the trailer moves left by 30 to 980. The audience pair is aligned the same way, using the
    /// floor width as its spacing.
    /// </summary>
    void CalculateFloorOrAudienceError() {
        nextFloorIndex = (floorMultiplexingCount + 1) % 2;
        nextAudienceIndex = (audienceMultiplexingCount + 1) % 2;
        floorWidth = floorTrArray[floorMultiplexingCount % 2].rect.rect.width;
        floorsDistance = floorTrArray[nextFloorIndex].transform.localPosition.x - floorTrArray[floorMultiplexingCount % 2].transform.localPosition.x;
        audienceDistance = audienceArray[nextAudienceIndex].transform.localPosition.x - audienceArray[audienceMultiplexingCount % 2].transform.localPosition.x;
        if (floorsDistance > floorWidth) {
            floorTrArray[nextFloorIndex].transform.localPosition = new Vector2(floorTrArray[nextFloorIndex].transform.localPosition.x - (floorsDistance - floorWidth), floorTrArray[nextFloorIndex].transform.localPosition.y);
        } else if (floorsDistance < floorWidth) {
            floorTrArray[nextFloorIndex].transform.localPosition = new Vector2(floorTrArray[nextFloorIndex].transform.localPosition.x + (floorWidth - floorsDistance), floorTrArray[nextFloorIndex].transform.localPosition.y);
        }

        if (audienceDistance > floorWidth) {
            audienceArray[nextAudienceIndex].transform.localPosition = new Vector2(audienceArray[nextAudienceIndex].transform.localPosition.x - (audienceDistance - floorWidth), audienceArray[nextAudienceIndex].transform.localPosition.y);
        } else if (audienceDistance < floorWidth) {
            audienceArray[nextAudienceIndex].transform.localPosition = new Vector2(audienceArray[nextAudienceIndex].transform.localPosition.x + (floorWidth - audienceDistance), audienceArray[nextAudienceIndex].transform.localPosition.y);
        }
    }
   
    #region 复用部分
    /// <summary>
    /// 游戏开始进行初始化
    /// </summary>
    void OnPKGameSceneShow(string str,CEventObj obj) {
        // Restores normal time in case an earlier screen changed the time scale.
        Time.timeScale = 1;
        SoundManager.MSoundManager.SwitchBGM(0);
        floatEnergy.InitFloat();
        isGameEnd = false;
        // The race stays stopped during the countdown; EndGameTimeDown sets isGameStart.
        isGameStart = false;
        fillAmountImage.fillAmount = 0;
        schedule = 0;
        GetPlayerCurrentSpeed();
        GameController.WindowsCount(1);
        transform.localPosition = Vector2.zero;
        // The event must carry at least one entry per hamster, in the same order as
        // hamsterMoveItem.
        InitHamster(obj.pkHamsterDataList);
        for (int i = 0; i < HamasterAnimtor.Length; i++)
        {
            HamasterAnimtor[i].Play("Run");
        }
        downTime = 3;
        downTimeObject.SetActive(true);
        pkGameCalculateTimeText.text = "00:00:00";
    }
    /// <summary>
    /// 游戏结束后关闭场景
    /// </summary>
    /// <param name="str"></param>
    /// <param name="obj"></param>
    void OnPKGameSceneClose(string str, CEventObj obj) {
        // Drops the robot results once the screen closes, so the next race starts from an empty
        // list.
        GameAlgorithm.pkRobotHamsterData = new List<PKHamsterData>();
        GameController.WindowsCount(-1);
        // Hides the panel by moving it far off screen.
        transform.localPosition = Vector2.one * 5000;
    }

    void InitHamster(List<PKHamsterMoveData> dataList) {
        floorMultiplexingCount = 0;
        audienceMultiplexingCount = 0;
        floorMilePost1 = 0;
        floorMilePost2 = 0;

        for (int i = 0; i < hamsterMoveItem.Length; i++) {
            hamsterMoveItem[i].isArriveDestination = false;
            // Reparents each hamster back under the root, which undoes the move onto the
            // finish-line object made in ShowGameDestination.
            hamsterMoveItem[i].transform.parent = hamsterParent;
            hamsterMoveItem[i].transform.localPosition = originHamsterPosition[i];
            hamsterMoveItem[i].playerDisplacement = 0;
            hamsterMoveItem[i].isStart = false;
            hamsterMoveItem[i].hamsterID = dataList[i].hamsterID;
            hamsterMoveItem[i].isPlayer = dataList[i].isPlayer;
            hamsterMoveItem[i]._playerSpeed = GetPlayerCurrentSpeed();
            hamsterMoveItem[i]._robotSpeed = dataList[i].robotSpeed;
            hamsterMoveItem[i].isCanCalculateFloorSpeed = false;
            hamsterMoveItem[i].InitRobotDivideSpeed();
            if (!dataList[i].isPlayer) {
                // Robots take their animation from iconSpriteID, and the player takes it from
                // GameController.GetProductLineMax(). In both cases an index past the list falls
                // back to the last animation and logs an error.
                if (dataList[i].iconSpriteID < GameAlgorithm.hamsterAnimationList.Count)	//dataList[i].iconSpriteID の最大値は、PKハムスターの総数のため、必ずハムスターアニメーションの数を下回る
                {
                    HamasterAnimtor[i].runtimeAnimatorController = GameAlgorithm.hamsterAnimationList[dataList[i].iconSpriteID];
                } else {
                    HamasterAnimtor[i].runtimeAnimatorController = GameAlgorithm.hamsterAnimationList[GameAlgorithm.hamsterAnimationList.Count - 1];
                    Debug.LogError("pk系统AI仓鼠精灵出错 " + GameController.GetProductLineMax());
                }

            } else {

                if (GameController.GetProductLineMax() < GameAlgorithm.hamsterAnimationList.Count)
                {
                    HamasterAnimtor[i].runtimeAnimatorController = GameAlgorithm.hamsterAnimationList[GameController.GetProductLineMax()];
                }else {
                    HamasterAnimtor[i].runtimeAnimatorController = GameAlgorithm.hamsterAnimationList[GameAlgorithm.hamsterAnimationList.Count - 1];
                    Debug.LogError("pk系统仓鼠精灵出错 " + GameController.GetProductLineMax());
                }
            }
        }
        // The first tile shows the start building and no label, and the second is labelled 100M;
        // LoopFloorBulid continues the numbering from there.
        SetFloorBuild(true, false);
        SetFloorMilePost(string.Empty, "100M");
        for (int i = 0; i < floorTrArray.Length; i++) {
            floorTrArray[i].ShowDestination(false);
            floorTrArray[i].transform.localPosition = originFloorPosition[i];
            audienceArray[i].transform.localPosition = originAudiencePosition[i];
        }
        playerFloat.position = new Vector2(-fillAmountBGRect.rect.width / 2, playerFloat.position.y);
        for (int i = 0; i < robotFloatArray.Length; i++)
        {
            robotFloatArray[i].position = new Vector2(-fillAmountBGRect.rect.width / 2, playerFloat.position.y);
        }
        for (int i = 0; i < HamasterAnimtor.Length; i++) {
            // Resets playback speed, since the finish tweens slow the Animators to 0.6.
            HamasterAnimtor[i].speed = 1;
        }
        downTimeAnimation.Play();
    }
    /// <summary>
    /// Stops the floors and all robots and closes the energy meter. isGameStart is cleared so
    /// FixedUpdate stops scrolling and timing.
    /// </summary>
    void GameEnd(string str, CEventObj obj) {
        SoundManager.MSoundManager.SwitchBGM(0);
        SoundManager.MSoundManager.PlaySound("applause", 1f);
        SoundManager.MSoundManager.PlayMusic("hpp", 1f, true);
        FloorMoveSpeed();
        SetAllHamsterSpeed();
        isGameEnd = true;
        isGameStart = false;
        floatEnergy.InitOpen(false);
    }
    void ShowGameOverRewardPanel(string str,CEventObj obj) {
        // Only the player's Animator is switched here; the robots were switched in
        // SetAllHamsterSpeed.
        HamasterAnimtor[GameAlgorithm.robotCount].Play("Whereabouts");
        objEvent.commonFloat = schedule;
        objEvent.floatArGreenTime = floatEnergy.greenTime;
        // Robots only; the last hamster is the player and is skipped.
        for (int i = 0; i < hamsterMoveItem.Length - 1; i++)
        {
            //当老鼠没到达终点时
            if (!hamsterMoveItem[i].isArriveDestination)
            {
                //总距离减去位移距离
                float remainingDistance = Config.pkTotalDistance - hamsterMoveItem[i].playerDisplacement;
                PKHamsterData robotData = GameAlgorithm.pkRobotHamsterData[i];
                // For a robot flagged as not arrived, the remaining distance is stored in
                // personalRecordTime in place of a finish time.
                robotData.personalRecordTime = remainingDistance;
                GameAlgorithm.pkRobotHamsterData[i] = robotData;
            }
        }
        schedule = 0;
        GameAlgorithm.pkUserHamsterData.intervalTime = Config.pkTotalIntervalTime;
        ADS.Instance._canvas_Main_Ctrl.LoopPkIntervalTime();
        // Two delayed callbacks through the logic scheduler: the background music switches after
        // 1, and the game-over panel opens with objEvent after 0.2.
        GameController._instance.mLogicScheduler.Schedule(()=> {
            SoundManager.MSoundManager.SwitchBGM(1);
        },1);
        GameController._instance.mLogicScheduler.Schedule(() => {
            Config.isInPkGameRoot = false;
            CEventMonitor<CEventObj>.DisPatchEvent("OpenPkGameOverPanel", objEvent);
        }, 0.2f);
    }
    void ShowGameDestination(string str, CEventObj obj) {
        // The finish marker goes on the tile behind the leader, so it scrolls into view next.
        floorTrArray[(floorMultiplexingCount + 1) % 2].ShowDestination(true);
        for (int i = 0; i < hamsterMoveItem.Length; i++) {
            if (!hamsterMoveItem[i].isPlayer) {
                // Only robots that have stopped running and are not yet marked arrived are
                // handled. A robot on screen glides forward; one off screen is attached to the
                // finish marker at x = -200 so it appears already finished.
                if (HamsterIsInScreen(hamsterMoveItem[i].transform)) {
                    if (!hamsterMoveItem[i].isStart && !hamsterMoveItem[i].isArriveDestination) {
                        hamsterMoveItem[i].isArriveDestination = true;
                        HamsterMoveToDestination(i, HamasterAnimtor[i]);
                    }
                } else {
                    if (!hamsterMoveItem[i].isStart && !hamsterMoveItem[i].isArriveDestination) {
                        hamsterMoveItem[i].isArriveDestination = true;
                        HamasterAnimtor[i].Play("Whereabouts");
                        hamsterMoveItem[i].transform.SetParent(floorTrArray[(floorMultiplexingCount + 1) % 2].destination.transform);//设置父物体为前极板以防与地板出现计算上的误差
                        hamsterMoveItem[i].transform.localPosition = new Vector2(Vector2.right.x * -200, hamsterMoveItem[i].transform.localPosition.y);//将老鼠移到标志右侧 以防有些机器人没有到达终点
                    }
                }
            }
        }
    }

    /// <summary>
    /// Running robots get a short 100-unit slide before stopping. Every robot then has its speeds
    /// zeroed and plays the end animation at once.
    /// </summary>
    void SetAllHamsterSpeed() {
        for (int i = 0; i < hamsterMoveItem.Length; i++) {
            if (!hamsterMoveItem[i].isPlayer) {
                if (hamsterMoveItem[i].isStart)
                {
                    HamsterMoveToDestination(HamasterAnimtor[i]);
                }
                hamsterMoveItem[i].isStart = false;
                hamsterMoveItem[i]._playerSpeed = 0;
                hamsterMoveItem[i]._floorSpeed = 0;
                hamsterMoveItem[i]._robotSpeed = 0;  
                hamsterMoveItem[i].isCanCalculateFloorSpeed = false;
                HamasterAnimtor[i].Play("Whereabouts");
            }
        }
    }

    /// <summary>
    /// The event's float and bool set the target speed and the moving flag on both tiles;
    /// FixedUpdate only scrolls tiles whose isMove is set.
    /// </summary>
    void FloorMove(string str, CEventObj obj) {
        for (int i = 0; i < floorTrArray.Length; i++) {
            floorTrArray[i]._floorSpeed = obj.commonFloat;
            floorTrArray[i].isMove = obj.commonBool;
        }
    }

    /// <summary>
    /// Stops both tiles; used at game end.
    /// </summary>
    void FloorMoveSpeed() {
        for (int i = 0; i < floorTrArray.Length; i++) {
            floorTrArray[i]._floorSpeed = 0;
            floorTrArray[i].isMove = false;
        }
    }

    /// <summary>
    /// Takes one flag per tile, so the code assumes exactly two tiles at indices 0 and 1.
    /// </summary>
    void SetFloorBuild(bool floorBuild1,bool floorBuild2) {
        floorTrArray[0].ExplaceFloorImage(floorBuild1);
        floorTrArray[1].ExplaceFloorImage(floorBuild2);
    }

    void SetFloorMilePost(string mile1, string mile2) {
        floorTrArray[0].ChangeMilePostText(mile1);
        floorTrArray[1].ChangeMilePostText(mile2);
    }

    Vector2 floor2Pos;

    /// <summary>
    /// After the increment, (count + 1) % 2 is the tile that just wrapped, and it gets the next
    /// label. Tile 0 starts with no label and tile 1 with 100M. The first wrap sets count to 1 and
    /// relabels tile 0 as 200M, and the second sets count to 2 and relabels tile 1 as 300M. The
    /// start building is turned off on both tiles after any wrap.
    /// </summary>
    void LoopFloorBulid(string str, CEventObj obj) {
        floorMultiplexingCount++;
        floorTrArray[(floorMultiplexingCount + 1) % 2].ChangeMilePostText((floorMultiplexingCount * 100 + 100) + "M");
        SetFloorBuild(false, false);
    }

    /// <summary>
    /// Counts audience wraps; the parity gives the leading strip for the alignment in
    /// CalculateFloorOrAudienceError.
    /// </summary>
    void LoopAudience() {
        audienceMultiplexingCount++;
    }

    /// <summary>
    /// Gives every robot the floor speed and lets it start using that speed; the player is left
    /// unchanged.
    /// </summary>
    void SetRobotHamsterFloorSpeed(string str, CEventObj obj) {
        for (int i = 0; i < hamsterMoveItem.Length; i++) {
            if (!hamsterMoveItem[i].isPlayer) {
                hamsterMoveItem[i]._floorSpeed = obj.commonFloat;
                hamsterMoveItem[i].isCanCalculateFloorSpeed = true;
            }
        }
    }

    /// <summary>
    /// Ends the countdown loop and starts the race: every hamster is marked started, and
    /// FixedUpdate begins on its next step.
    /// </summary>
    void EndGameTimeDown(string str,CEventObj obj) {
        GameController._instance.mLogicScheduler.UnSchedule("LoopGameTimeDown");
        downTimeObject.SetActive(false);
        isGameStart = true;
        for (int i = 0; i < hamsterMoveItem.Length; i++) {
            hamsterMoveItem[i].isStart = true;
        }
        floatEnergy.InitOpen(true);
        GameController._instance.mLogicScheduler.Schedule(() => {
            SoundManager.MSoundManager.SwitchBGM(1);
        },0.2f);
    }

    #endregion
    #region 私有方法
    float GetPlayerCurrentSpeed() {
        return floatEnergy.PlayerMoveSpeed;
    }

    /// <summary>
    /// 判断物体是否在屏幕内
    /// </summary>
    bool HamsterIsInScreen(Transform hamsterTransform) {
        float offsetDistance = 0;
        if (Screen.width > GameAlgorithm.standardWidth) {
            offsetDistance = (Screen.width - GameAlgorithm.standardWidth) / 2f;
            if(hamsterTransform.localPosition.x <= Screen.width / 2 - offsetDistance) {
                if(hamsterTransform.localPosition.x >= -Screen.width / 2 + offsetDistance) {
                    return true;
                }
            }
            return false;
        } else if (Screen.width < GameAlgorithm.standardWidth) {
            // On narrower screens the band is widened by half the missing width on each side; at
            // width 900 against 1080 the band is -540..540.
            offsetDistance = Screen.width / 2f +
                (GameAlgorithm.standardWidth - Screen.width) / 2f;
            if (hamsterTransform.localPosition.x <= offsetDistance) {
                if (hamsterTransform.localPosition.x >= -offsetDistance) {
                    return true;
                }
            }
            return false;
        }
        if (hamsterTransform.localPosition.x <= Screen.width / 2) {
            if (hamsterTransform.localPosition.x >= -Screen.width / 2) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 到达终点
    /// </summary>
    void HamsterMoveToDestination(int index, Animator robotHamster) {
        DOTween.To(() => { return robotHamster.speed; }, x => robotHamster.speed = x, 0.6f, 1.5f);
        DOTween.To(() => { return hamsterMoveItem[index].transform.localPosition; }, x => hamsterMoveItem[index].transform.localPosition = x, hamsterMoveItem[index].transform.localPosition + Vector3.right * 200, 1.5f)
            .OnComplete(() => { HamasterAnimtor[index].Play("Whereabouts"); });
    }
    /// <summary>
    /// Variant used at game end that slides the Animator's own transform 100 units right and leaves
    /// the playing animation unchanged.
    /// </summary>
    void HamsterMoveToDestination(Animator robotHamster)
    {
        DOTween.To(() => { return robotHamster.speed; }, x => robotHamster.speed = x, 0.6f, 1.5f);
        DOTween.To(() => { return robotHamster.transform.localPosition; }, x => robotHamster.transform.localPosition = x, robotHamster.transform.localPosition + Vector3.right * 100, 1.5f);
    }
    #endregion
}

/*
 * Drives one hamster in the race, either the player or a robot, on each fixed step. The player
 * first runs right on its own until its local x reaches 0. Its speed is then handed to the floor
 * through the SetRobotHamsterFloorSpeed and FloorMove events, and it stays put while
 * playerDisplacement keeps counting. Reaching Config.pkTotalDistance ends the game. A robot moves
 * by the gap between its own speed and the floor speed, so a slower robot drifts backwards.
 * floatEnergy must be assigned before isStart is set.
 */
using UnityEngine;
using DG.Tweening;
using CommonWorkFlow;
using DalmeRex;
using UnityEngine.UI;

public class PK_HamsterMove : MonoBehaviour
{
    [HideInInspector]
    public float playerDisplacement = 0;
    [HideInInspector]
    public int hamsterID;
    [HideInInspector]
    public SpriteRenderer iconSprite;
    public bool isCanCalculateFloorSpeed;

    public bool isPlayer;
    public bool isStart;
    public bool isArriveDestination;
    public float playerSpeed;
    
    public float _playerSpeed { set { playerSpeed = value; } }
    public float floorSpeed;
    public float _floorSpeed { set { floorSpeed = value; } }
    public float robotSpeed;
    public float _robotSpeed { set { robotSpeed = value; } }
    [HideInInspector]
    public FloatEnergyMove floatEnergy;

    /// <summary>
    /// One event object is reused for every dispatch, so listeners receive the same instance each
    /// time.
    /// </summary>
    private CEventObj floorSpeedEvent = new CEventObj();

    private Animator mineAnimator;
    private float timersa;
    /// <summary>
    /// beginAccelerateTime and timersa are never read.
    /// </summary>
    private float beginAccelerateTime = 4;

    private float lastSpeed;
    private float minStageTime;
    void Awake()
    {
        iconSprite = GetComponent<SpriteRenderer>();
        mineAnimator = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        if (!isStart)
        {
            return;
        }

        if (isPlayer)
        {
            // Before reaching x 0, the hamster itself moves, with its speed easing toward
            // PlayerMoveSpeed.
            if (transform.localPosition.x < 0)
            {
                playerSpeed = CalculateAcceleration(playerSpeed);
                playerDisplacement += Time.fixedDeltaTime * playerSpeed;
                mineAnimator.speed = MineAnimatorSpeedController(playerSpeed);
            }
            else
            {
                if (playerDisplacement < Config.pkTotalDistance)
                {
                    // playerSpeed is non-zero only on the first tick past x 0, so the handoff and
                    // both events happen once. Zeroing playerSpeed also stops the Translate below.
                    if (playerSpeed != 0)
                    {
                        floorSpeed = playerSpeed;
                        playerSpeed = 0;
                        floorSpeedEvent.commonBool = true;
                        floorSpeedEvent.commonFloat = floorSpeed;
                        CEventMonitor<CEventObj>.DisPatchEvent("SetRobotHamsterFloorSpeed", floorSpeedEvent);
                        CEventMonitor<CEventObj>.DisPatchEvent("FloorMove", floorSpeedEvent);
                    }
                    floorSpeed = CalculateAcceleration(floorSpeed);
                    mineAnimator.speed = MineAnimatorSpeedController(floorSpeed);
                    playerDisplacement += Time.fixedDeltaTime * floorSpeed;
                }
                // The floorSpeed check makes the ending run once, since floorSpeed is set to 0
                // here. This check exists only in the x >= 0 branch.
                if (playerDisplacement >= Config.pkTotalDistance && floorSpeed != 0)
                {
                    isStart = false;
                    playerSpeed = 0;
                    floorSpeed = 0;
                    PlayerHamsterbuffer();
                    CEventMonitor<CEventObj>.DisPatchEvent("GameEnd", null);

                }
                else if (playerDisplacement >= Config.pkTotalDistance - Screen.width)
                {
                    // Within one screen width of the finish, this event is dispatched on every
                    // fixed step until the ending runs.
                    CEventMonitor<CEventObj>.DisPatchEvent("ShowGameDestination", null);
                }
            }

            transform.Translate(transform.right * Time.fixedDeltaTime * playerSpeed);
        }
        else
        {
            // For a robot, floorSpeed mirrors the scrolling floor: it eases toward PlayerMoveSpeed
            // when allowed and is 0 otherwise.
            if (isCanCalculateFloorSpeed)
            {
                floorSpeed = CalculateAcceleration(floorSpeed);
            }
            else
            {
                floorSpeed = 0;
            }
            // After InitRobotDivideSpeed, the robot holds MinSpeed for minStageTime seconds before
            // ramping back up.
            if (minStageTime > 0)
            {
                minStageTime -= Time.fixedDeltaTime;
            }
            else{
                robotSpeed = CalculateRobotAcceleration(robotSpeed);
            }


            // The net move is the speed difference. For example, robot 300 and floor 320 with a
            // 0.02 step move 0.4 units left.
            if (robotSpeed < floorSpeed)
            {
                transform.Translate(-transform.right * Time.fixedDeltaTime * (floorSpeed - robotSpeed));
            }
            else if(robotSpeed > floorSpeed)
            {
                transform.Translate(transform.right * Time.fixedDeltaTime * (robotSpeed - floorSpeed));
            }

            mineAnimator.speed = MineAnimatorSpeedController(robotSpeed);
            playerDisplacement += Time.fixedDeltaTime * robotSpeed;
        }
    }

    /// <summary>
    /// Stores the current robotSpeed in lastSpeed as the target, drops to MinSpeed, and picks a
    /// random hold of 0 to 2 seconds. It has no effect on the player.
    /// </summary>
    public void InitRobotDivideSpeed()
    {
        if (!isPlayer)
        {
            lastSpeed = robotSpeed;
            robotSpeed = this.floatEnergy.MinSpeed;
            minStageTime = Random.Range(0f, 2f);
        }
    }


    /// <summary>
    /// Eases toward lastSpeed by acceleration per second. A speed already above lastSpeed is logged
    /// as an error and snapped down to it.
    /// </summary>
    private float CalculateRobotAcceleration(float speed)
    {
        if (speed > lastSpeed)
        {
            Debug.LogError("json表出错(最终速度)：" + lastSpeed);
            speed = lastSpeed;
        }
        else if (speed < lastSpeed)
        {
            speed += floatEnergy.acceleration * Time.fixedDeltaTime;
            if (lastSpeed - speed <= 0)
            {
                speed = lastSpeed;
            }
        }
        return speed;
    }

    /// <summary>
    /// Over 1.5 seconds, slows the wheel animation to 0.6 and slides the hamster 200 units right.
    /// It then sets isArriveDestination and asks for the reward panel.
    /// </summary>
    private void PlayerHamsterbuffer()
    {
        DOTween.To(() => mineAnimator.speed, x => mineAnimator.speed = x, 0.6f, 1.5f);
        //山豚轮子逐渐变慢
        DOTween.To(() => transform.localPosition, x => transform.localPosition = x, transform.localPosition + (Vector3.right * 200), 1.5f)
            .OnComplete(() =>
            {
                isArriveDestination = true;
                CEventMonitor<CEventObj>.DisPatchEvent("ShowGameOverRewardPanel", null);
            });
    }


    /// <summary>
    /// Uses the same easing as the floor's: one fixed step toward PlayerMoveSpeed, snapping to it
    /// when within a step.
    /// </summary>
    private float CalculateAcceleration(float speed)
    {
        if (speed > floatEnergy.PlayerMoveSpeed)
        {
            speed -= floatEnergy.acceleration * Time.fixedDeltaTime;
            if (speed - floatEnergy.PlayerMoveSpeed <= 0)
            {
                speed = floatEnergy.PlayerMoveSpeed;
            }
        }
        else if (speed < floatEnergy.PlayerMoveSpeed)
        {
            speed += floatEnergy.acceleration * Time.fixedDeltaTime;
            if (floatEnergy.PlayerMoveSpeed - speed <= 0)
            {
                speed = floatEnergy.PlayerMoveSpeed;
            }
        }
        return speed;
    }

    /// <summary>
    /// Clamps speed to the MinSpeed to MaxSpeed range and maps it linearly onto the animator range;
    /// range / (speedD_Value / above) equals range × above / speedD_Value. For example, Min 100,
    /// speedD_Value 200, speed 200 and animator speeds 0.5 to 1.5 give 1 × 100/200 + 0.5 = 1.0.
    /// </summary>
    private float MineAnimatorSpeedController(float speed)
    {

        if (speed < floatEnergy.MinSpeed)
        {
            speed = floatEnergy.MinSpeed;
        }
        if (speed > floatEnergy.MaxSpeed)
        {
            speed = floatEnergy.MaxSpeed;
        }

        float resultValue;

        if (speed == floatEnergy.MinSpeed)
        {
            resultValue = Config.pkAnimatorMinSpeed;
        }
        else if (speed == floatEnergy.MaxSpeed)
        {
            resultValue = Config.pkAnimatorMaxSpeed;
        }
        else
        {
            float speedAboveMin = speed - floatEnergy.MinSpeed;//speed大于min
            float animatorSpeedRange = Config.pkAnimatorMaxSpeed - Config.pkAnimatorMinSpeed;//maxAnimatorSpeed大于minAnimatorSpeed
            // This assumes speedD_Value is MaxSpeed minus MinSpeed; speedAboveMin is above zero
            // because the min case returns earlier.
            float speedRangeRatio = floatEnergy.speedD_Value / speedAboveMin;
            resultValue = animatorSpeedRange / speedRangeRatio + Config.pkAnimatorMinSpeed;
        }
        return resultValue;

    }

}

/*
 * Drives a production line's wheels and lets a click speed them up for a while. A click doubles
 * wheelSpeedupScale, pushes the boost to every wheel, speeds the line's beat animation and counts
 * a speed-up task. Update holds the boost for the configured duration, then lowers the scale each
 * frame and passes it to the line and the wheels.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickWheel : MonoBehaviour, IPointerClickHandler
{
    public ProductLine line;
    /// <summary>
    /// Every slot is used in the loops, so all ten entries must be assigned.
    /// </summary>
    public WheelAnimation[] wheels = new WheelAnimation[10];

    [HideInInspector]
    public float wheelSpeedupScale = 1f;

    private float wheelSpeedCache;

    private int speedLevel = -1;
    /// <summary>
    /// Reuses the cached speed only when the level is unchanged and no boost is active. While the
    /// scale is above 1, it recomputes on every read.
    /// </summary>
    public float WheelSpeed
    {
        get
        {
            if (line.level == speedLevel && (wheelSpeedupScale <= 1f))
            {
                return wheelSpeedCache;
            }
            else
            {
                speedLevel = line.level;

                wheelSpeedCache = GameAlgorithm.WheelSpeed(line.level, wheelSpeedupScale);

                return wheelSpeedCache;
            }
        }
    }

    private float fps;
    public float Fps
    {
        get
        {
            return fps;
        }
    }

    private float haveBeen; //超过规定时间开始恢复
    private float speedupStartTime; //点击加速瞬时时间
    private bool isSetBeatingTripSpeed = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        SpeedUp();

        line.SetbeattripAnmationSpeed(2.0f);
        isSetBeatingTripSpeed = true;

        TaskPlayerDataIndex speedUpTask = GameAlgorithm.TaskPlayerDataIndex[ETaskType.speedUpNum.ToString()];
        speedUpTask.CurrtntInt_taskGoal++;
        GameAlgorithm.TaskPlayerDataIndex[ETaskType.speedUpNum.ToString()] = speedUpTask;
    }

    public void SpeedUp()
    {
        wheelSpeedupScale = 2f;

        //初始化计时器
        haveBeen = 0;

        speedupStartTime = Time.time;

        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].OnClickSpeedup();
        }

    }


    void Update()
    {

        // Speed divided by frame time gives the rate per second, which Fps exposes.
        fps = WheelSpeed / Time.deltaTime;


        if (wheelSpeedupScale > 1f)
        {
            haveBeen = Time.time - speedupStartTime;

            if (haveBeen > GameAlgorithm.GetWheelClickSpeedupDuration())
            {
                // Once the hold time has passed, the scale falls linearly. With an attenuation of
                // 2, it drops from 2 to 1 over two seconds. The decay stops once the scale is no
                // longer above 1.
                wheelSpeedupScale -= Time.deltaTime * 1 / GameAlgorithm.GetWheelClickSpeedupAttenuation();

                line.SetbeattripAnmationSpeed(wheelSpeedupScale);
            }

            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i].AnimationSpeedController(wheelSpeedupScale);
            }
        }
    }
}

/*
 * Measures frame rate: Update counts frames and, every showTime seconds of scaled time, stores fps
 * and milliseconds per frame in statics shared by all instances and shows them in txt_fps. Record
 * samples fps once per real second for 60 samples and logs their average.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class FPS : MonoBehaviour
{
    public Text txt_fps;
    private List<float> list_fps = new List<float>();
    private int count;
    private float deltaTime;
    private static float fps;
    private static float milliSecond;

    public float showTime = 1.0f;
    
    private static int timeCount;
    private static float total;
    void Start()
    {
        StartCoroutine(Record());
    }

    private IEnumerator Record()
    {
        for (int i = 0; i < 60; i++)
        {
            yield return new WaitForSecondsRealtime(1);
            list_fps.Add(fps);
            // Ends at 59, not 60, because it holds the loop index.
            timeCount = i;
        }

        foreach (var sample in list_fps)
        {
            total += sample;
        }
        Debug.LogWarning("一分钟平均帧率:" + total / list_fps.Count);
        
    }
    
    void Update()
    {
        count++;
        deltaTime += Time.deltaTime;

        if (deltaTime >= showTime)
        {
            // Time.deltaTime is scaled, so multiplying by timeScale gives real frames per second:
            // at timeScale 0.5, 30 frames over 0.5 scaled seconds gives 60, times 0.5 is 30.
            fps = count / deltaTime * Time.timeScale;
            milliSecond = deltaTime * 1000 / count;
            count = 0;
            deltaTime = 0;
            // Until Record finishes, total is 0; while list_fps is still empty, the float division
            // 0/0 shows NaN.
            txt_fps.text = string.Format("{0}\r\n{1}\r\n{2}", fps.ToString("00.00"), timeCount, total / list_fps.Count );
        }
    }

    public static float Get()
    {
        return fps;
    }

    public static float GetPerFrameInterval()
    {
        return milliSecond;
    }
}

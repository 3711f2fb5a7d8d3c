/*
 * Fits the orthographic camera and some UI to the screen's aspect ratio when the object starts. A
 * 1536x2048 screen gets a narrower camera viewport. Any other screen has its camera size scaled by
 * how much taller it is than 16:9. The camera is then shifted down, the canvas follows it, and two
 * panels are repositioned.
 */
using UnityEngine;
using DalmeRex;

[Singleton]
public class ResolutionAdaptation :KLBehavior {
    public Camera cam;
    public RectTransform Canvas_ui;
    public RectTransform content_CaculateBuffTime;
    public RectTransform leftFunctionEntrance;
    private Resolution sim_resolution;//手机模拟分辨率
    private Transform hamsterGroupFix;//左下仓鼠坐标修正
    float diff;//修正值
    // Use this for initialization
    void Start ()
    {
        sim_resolution = new Resolution{
            width = Screen.width,
            height = Screen.height
        };
        hamsterGroupFix = Canvas_ui.transform.Find("HamsterGroupFix");
        Adaptate();
    }

    public void Adaptate()
    {
        if (Screen.width == 1536 && Screen.height == 2048)
        {

            // Uses the middle 75% of the width, leaving 12.5% bars on each side. diff is not set
            // in this branch.
            cam.rect = new Rect(0.125f, 0, 0.75f,1);
        }
        else
        {
            float standardAspectRatio = 1920f / 1080f;
            float standard = 960f;  //实际游戏面板的短边

            Resolution resolution = Screen.currentResolution;
            float height = resolution.height;
            float width = resolution.width;
            // Example: 2340x1080 gives 2.1667, so diff = 2.1667 / 1.7778 = 1.21875, newY = -960 *
            // 0.21875 = -210, and the orthographic size = 1170.
            float aspectRatio = height / width;
                 diff = aspectRatio / standardAspectRatio;
            float newY = -standard * (diff - 1);
            float newOrthoSize = standard * diff;
            //camera开始改变
            cam.transform.position = new Vector3(cam.transform.position.x, newY, cam.transform.position.z);
            // The canvas takes the camera's x and y, so the UI moves with the camera shift.
            Canvas_ui.anchoredPosition = cam.transform.position;
            cam.orthographicSize = newOrthoSize;
            // Stores the extra camera size for other code, 210 in the 2340x1080 example.
            Config.cameraSizeOffset = newOrthoSize - standard;

            //画布reset
            content_CaculateBuffTime.anchoredPosition = new Vector2(content_CaculateBuffTime.anchoredPosition.x,
                content_CaculateBuffTime.anchoredPosition.y- (Screen.height - 1920) + (Screen.width - 1080)*2 + 260) ;
        
            // The line above moves the panel by its old y - (height - 1920) + (width - 1080) * 2 +
            // 260. For 1080x2340 that is y - 160. The left entrance is then placed 560 below the
            // panel. These are relative moves, so each call to Adaptate shifts the panel again.
            leftFunctionEntrance.anchoredPosition = new Vector2(leftFunctionEntrance.anchoredPosition.x,
                content_CaculateBuffTime.anchoredPosition.y - 560);
        }
    }

    public float GetIncrementScale()
    {
        // Returns the diff from the last Adaptate call that took the general branch, or 0 if there
        // has been none.
        return diff;
    }


}

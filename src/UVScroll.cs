/*
 * Scrolls an image's texture vertically. The speed is a base rate times a factor for the storage
 * level times speedScale. A ConveyorSpeedup event raises speedScale for five seconds, and then it
 * returns to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DalmeRex;

[Subscribe(UniEventType.ConveyorSpeedup)]
public class UVScroll : KLBehavior {
    Image img;
    float scrollSpeed = 1.5f;
    private float speedScale = 1f;
    float offset;
    // Use this for initialization
    void Start() {
        img = GetComponent<Image>( );
    }

    // Update is called once per frame
    void Update() {
        offset += Time.deltaTime * scrollSpeed * GameAlgorithm.GetMoveSpeedScaleWithStorageLevel(GameController.GetStorageLevel()) * speedScale;
        // (-offset) % 1 keeps the offset in (-1, 0]: for example, an offset of 2.3 gives -0.3.
        // materialForRendering is the material the Image actually draws with.
        img.materialForRendering.SetTextureOffset("_MainTex",new Vector2(0,-offset%1));
    }

    public override void UniEventHandler(UniEventArgs arg) {
        base.UniEventHandler(arg);
        switch(arg.eventType) {
            case UniEventType.ConveyorSpeedup:
                speedScale = GameAlgorithm.GetConveyorSpeedSlideScale();
                // CancelInvoke drops the pending reset, so each new event restarts the five
                // seconds. Events at t=0 and t=3 reset the speed at t=8.
                CancelInvoke();
                Invoke("SpeedScaleReset",5f);
                break;
            default:
                break;
        }
    }
    private void SpeedScaleReset() {
        speedScale = 1f;
    }
}

/*
 * A pooled carrier slides right across the UI while runAway is set and pays out at the right edge.
 * Initialize must run after each spawn, because Update reads storage and batteryCost. Past a
 * threshold between 830 and 900 it shows one money label, and at x 1090 it sends the cash and
 * experience events and despawns. A delivery speedup raises the shared speedScale for every
 * carrier at once, and LateUpdate eases it back.
 */
using DalmeRex;
using Lean.Pool;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

[Subscribe(UniEventType.DeliverySpeedup,UniEventType.OnRandomBuffValueOn)]
public class Hamal : KLBehavior {

    RectTransform rect;
    Vector2 orginal;

    public Vector3 originScale;
    public float speed = 300f;

    public SkeletonGraphic sp;

    public GameObject txt_money;
    public GameObject battery;
    public BigInteger batteryCost;
    public Sprite[] batterys;
    public Image img_battery;

    bool runAway;

     bool showMoneOnce;


    Storage storage;


    /// <summary>
    /// Static, so one speedup, its start time and its decay are shared by all carriers; decayFrame
    /// holds the frame that already decayed.
    /// </summary>
    static float speedUPTime = 0;
    static int decayFrame;

    static float speedScale = 1f;
    public void Initialize(BigInteger _batteryCost,Storage _storage){
        if(!rect){
            rect = GetComponent<RectTransform>();
        }
        batteryCost = _batteryCost;
        battery.SetActive(true);
        runAway = true;
        showMoneOnce = false;
        storage = _storage;
        if(RandomBuff.RandomBuffValueOn){
            img_battery.sprite = batterys[1];
        }else{
            img_battery.sprite = batterys[0];
        }
        
    }
    void Update(){
        
        if(runAway){

            // Payout multiplier: with the double buff on and a random buff scale of 1.5, this
            // gives 1 + 1 + 0.5 = 2.5.
            float realTimes = 1;
                
            //翻倍收益
            if(GameController.DoubleBuffOn()){
                realTimes ++;
            }
            
            //随机收益翻倍光环
            if(RandomBuff.RandomBuffValueOn){
                realTimes += GameAlgorithm.GetRandomBuffValueScale()-1;
            }


            if(rect.anchoredPosition.x< 1090 ){
                // At speed 300, speedScale 1, a level factor of 1 and 0.016 s per frame, x grows
                // by 4.8.
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x+ speedScale*speed*GameAlgorithm.GetMoveSpeedScaleWithStorageLevel(storage.level) *Time.deltaTime,rect.anchoredPosition.y);
                // Drawn again each frame, so the label appears at a slightly random x;
                // showMoneOnce keeps it to one label per trip.
                int spawnPoint = Random.Range(830,900);
                if(rect.anchoredPosition.x<=spawnPoint||showMoneOnce)return;
                showMoneOnce = true;

                ShowMoney("$ " + batteryCost.MutiplyFloat(realTimes).ToUnitDecimal(1));


            }else{
                Observer.Send(this, UniEventType.CashCollect,batteryCost.MutiplyFloat(realTimes));
                Observer.Send(this, UniEventType.OnUpdateExperience,batteryCost.MutiplyFloat(realTimes));
                
                LeanPool.Despawn(gameObject);
            }
        }

        
    }

    public override void UniEventHandler(UniEventArgs arg)
    {
        base.UniEventHandler(arg);
        switch (arg.eventType)
        {
            case UniEventType.DeliverySpeedup:

                // Sets the scale rather than multiplying it, so a second speedup restarts the
                // timer without stacking.
                speedScale = GameAlgorithm.GetHamalMoveSlideScale();
                speedUPTime = Time.time;

                break;
            case UniEventType.OnRandomBuffValueOn:
            
                img_battery.sprite = batterys[1];
           
                break;
        }

    }
    void LateUpdate(){

        
        if(speedScale >1){
            float offset = Time.time - speedUPTime;
            // One carrier a frame decays the shared scale.
            if(offset > GameAlgorithm.GetDeliverySpeedupDuration() && decayFrame != Time.frameCount){
                decayFrame = Time.frameCount;
                speedScale -= Time.deltaTime/GameAlgorithm.GetDeliverSpeedupAttenuation();
            }
            sp.timeScale = speedScale;
        }

       
    }

    void ShowMoney(string unitDecimal){
        GameObject curMoney = LeanPool.Spawn(txt_money);
        curMoney.transform.SetParent(storage.transform);
        curMoney.transform.position = new Vector3(transform.position.x, transform.position.y+80,transform.position.z);
        curMoney.GetComponent<MoneyTextAnimation>().StartAnimation(unitDecimal,0);
    }

    void OnEnable(){
        if(!rect){
            rect = GetComponent<RectTransform>();
        }
        rect.localScale =  originScale;
    }
    
}

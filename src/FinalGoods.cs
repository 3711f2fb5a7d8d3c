/*
 * Moves a finished battery rightward along the storage conveyor, shows its cash value once, and
 * pays out cash and experience when it passes recycle_x. Initialize must run after spawning: it
 * loads sprites, picks green, blue (OverCapacity buff active) or gold (random buff) visuals, sets
 * the charge bar height, and throws the body with torque and an impulse. Once it touches the
 * conveyor, its velocity is reset to the shared conveyor speed when it drops below 400 and on
 * speedup or storage-upgrade events. The payout applies buff scaling, config and event bonuses,
 * and a multiplier from the highest production line level before despawning.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core.Surrogates;
using DalmeRex;

[Subscribe(new UniEventType[] { UniEventType.OnRandomBuffValueOn, UniEventType.OnStorageUpgrade, UniEventType.DeliverySpeedup })]
public class FinalGoods : KLBehavior {
    Storage storage;
    BigInteger batteryCost;
    public float speed = 120;
    public float potency = 20;
    public float throwRotate = 1000;
    public float throwPotencyRanage = 10;
    public GameObject txt_money;
    float recycle_x = 990;
    Rigidbody2D rigi;
    SpriteRenderer electricSp;
    SpriteRenderer SpriteRenderer;
    SpriteRenderer spShell;
    Sprite Green_shellSp;
    Sprite Green_engineSp;
    Sprite Yellow_shellSp;
    Sprite Yellow_engineSp;
    Sprite Bule_shellSp;
    Sprite Bule_engineSp;
    Vector2 targetScale;
    RectTransform rect;
    GameObject glow;
    // showMoneyOnce and recycle are one-shot latches, reset in Initialize so a pooled object
    // starts fresh.
    bool showMoneyOnce;
    bool OnTheConveyor;
    bool recycle;

    public float initElectricSpScaleY;

    void init() {
        rigi = GetComponent<Rigidbody2D>();
        rect = GetComponent<RectTransform>();
        glow = transform.Find("glow").gameObject;
        targetScale = new Vector3(1, 1, 1);
        electricSp = transform.Find("electric").GetComponent<SpriteRenderer>();
        spShell = transform.Find("shell").GetComponent<SpriteRenderer>();

        Green_shellSp = Resources.Load<Sprite>("Sprite/ProdutLine/Battery_Fill_3");
        Green_engineSp = Resources.Load<Sprite>("Sprite/ProdutLine/Battery_Empty_3");

        Bule_shellSp = Resources.Load<Sprite>("Sprite/ProdutLine/battery_blue_empty_2");
        Bule_engineSp = Resources.Load<Sprite>("Sprite/ProdutLine/battery_blue_fill");

        Yellow_shellSp = Resources.Load<Sprite>("Sprite/ProdutLine/Battery_Gold_Empty_3");
        Yellow_engineSp = Resources.Load<Sprite>("Sprite/ProdutLine/Battery_Gold_Fill");
    }

    public void Initialize(BigInteger _batteryCost, Storage _storage, float progressValue, float electricSpPercentNum) {
        init();
        recycle = false;
        OnTheConveyor = false;
        batteryCost = _batteryCost;
        storage = _storage;
        showMoneyOnce = false;
        if (!RandomBuff.RandomBuffValueOn) {
            setBatteryColor(Green_shellSp, Green_engineSp);
            glow.SetActive(false);
            buffOver = GameAlgorithm.BaseBuffDic[BaseBuffType.OverCapacity.ToString()];
            if (buffOver.Duration > 0) {
                setBatteryColor(Bule_shellSp, Bule_engineSp);
                glow.SetActive(true);
            }
        } else {
            setBatteryColor(Yellow_shellSp, Yellow_engineSp);
            glow.SetActive(true);
        }
        SetElectricSpY(electricSp, electricSpPercentNum);
        SetVelocity();

        // During a delivery speedup the throw gets 8000 to 9999 extra torque and a 1 to 1.3 times
        // impulse.
        if (ConveyorAnimation.speedUp) {
            rigi.AddTorque(-45000 - Random.Range(8000, 10000));
            rigi.AddForce(new Vector2(0.5f, 1.6f) * 560 * Random.Range(1f, 1.3f), ForceMode2D.Impulse);
        } else {
            rigi.AddTorque(-45000);
            rigi.AddForce(new Vector2(0.5f, 1.6f) * 560, ForceMode2D.Impulse);
        }
    }

    BaseBuff buffOver;

    private void setBatteryColor(Sprite shellSp, Sprite engineSp) {
        spShell.sprite = shellSp;
        electricSp.sprite = engineSp;
    }

    public void SetElectricSpY(SpriteRenderer targetSp, float percentNum) {
        // Only the y scale changes, to initElectricSpScaleY × percent, e.g. 0.8 × 0.5 = 0.4; x is
        // copied from electricSp whatever targetSp is.
        targetSp.transform.localScale = new Vector2(electricSp.transform.localScale.x, initElectricSpScaleY * percentNum);
    }
    void Update() {
        Vector2 newpos = rect.anchoredPosition;
        // Past recycle_x the battery pays out once; before that, the floating money text is shown
        // once when x passes a random threshold.
        if (newpos.x > recycle_x) {
            if (!recycle) {
                recycle = true;
                // cost and costexp start equal; money bonuses change only cost, and experience
                // bonuses change only costexp.
                BigInteger cost = batteryCost.MutiplyFloat(GetCostScale());
                BigInteger costexp = cost;
                if (Config.moreMoney > 0) {
                    // The percent bonus is turned into a per-mille integer: moreMoney 25 becomes
                    // (int)(25 / 100 × 1000) = 250.
                    cost += GameAlgorithm.MultiplyBigInteger(cost, (int)(Config.moreMoney / 100f * 1000f));
                }
                if (Config.moreExp > 0) {
                    costexp += GameAlgorithm.MultiplyBigInteger(costexp, (int)(Config.moreExp / 100f * 1000f));
                }
                //万圣节活动固定比例
                if (GameAlgorithm.hallowData.HallowMoreMoney > 0) {
                    cost += GameAlgorithm.MultiplyBigInteger(cost, (int)(GameAlgorithm.hallowData.HallowMoreMoney / 100f * 1000f));
                }
                if (GameAlgorithm.hallowData.HallowMoreExp > 0) {
                    costexp += GameAlgorithm.MultiplyBigInteger(costexp, (int)(GameAlgorithm.hallowData.HallowMoreExp / 100f * 1000f));
                }
                MutilPowerData mutilPowerData = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
                //通用数值
                if (mutilPowerData != null) {
                    // Fixed-point multiply: profitTypeMulti 1.5 gives cost × 1500 / 1000;
                    // multiplying first keeps the fraction that integer division would drop.
                    cost = cost * (int)(mutilPowerData.profitTypeMulti * 1000) / 1000;
                    costexp = costexp * (int)(mutilPowerData.expTypeMulti * 1000) / 1000;
                }
                Observer.Send(this, UniEventType.CashCollect, cost);
                Observer.Send(this, UniEventType.OnUpdateExperience, costexp);
                // headline_Method is set only once, while empty and with experience already at
                // 100%.
                if (Config.headline_Method == string.Empty) {
                    if (GameController.GetExpPercent() / 100f >= 1f) {
                        Config.headline_Method = "idle";
                    }
                }
                // Despawning here does not stop this block; the task counter below is still
                // updated this frame.
                Lean.Pool.LeanPool.Despawn(gameObject);
                #region 任务相关
                // The entry is copied out, incremented and stored back under the same key.
                TaskPlayerDataIndex taskPlayerData = GameAlgorithm.TaskPlayerDataIndex[ETaskType.batteryNum.ToString()];
                taskPlayerData.CurrtntInt_taskGoal += 1;
                GameAlgorithm.TaskPlayerDataIndex[ETaskType.batteryNum.ToString()] = taskPlayerData;
                #endregion
            }
        } else if (!showMoneyOnce) {
            // A new threshold is drawn each frame from 800 to 859, since integer Random.Range
            // excludes its maximum.
            float showX = Random.Range(800, 860);
            if (rect.anchoredPosition.x > showX) {
                showMoneyOnce = true;
                BigInteger cost = batteryCost.MutiplyFloat(GetCostScale());
                if (Config.moreMoney > 0) {
                    cost += GameAlgorithm.MultiplyBigInteger(cost, (int)(Config.moreMoney / 100f * 1000f));
                }
                if (GameAlgorithm.hallowData.HallowMoreMoney > 0) {
                    cost += GameAlgorithm.MultiplyBigInteger(cost, (int)(GameAlgorithm.hallowData.HallowMoreMoney / 100f * 1000f));
                }
                // The preview applies the same money bonuses as the payout but not the
                // production-line multiplier.
                ShowMoney(cost.ToUnitDecimal(1));
            }
        }
    }

    // Additive bonuses: double buff 1, random buff scale 1.5 and reset addition 20 give 1 + 1 +
    // 0.5 + 0.2 = 2.7.
    float GetCostScale() {
        float scale = 1;
        if (GameController.DoubleBuffOn()) {
            scale += 1;
        }

        if (RandomBuff.RandomBuffValueOn) {
            scale += GameAlgorithm.GetRandomBuffValueScale() - 1;
        }
        scale += storage.ResetCountAddition / 100f;
        return scale;
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Conveyor") {
            OnTheConveyor = true;
            SetVelocity();
        }
    }

    void FixedUpdate() {
        // Velocity is reapplied only after collisions have slowed the battery below 400; faster
        // bodies keep their velocity.
        if (rigi.velocity.x < 400) {
            if (OnTheConveyor) {
                SetVelocity();
            }
        }
    }

    void SetVelocity() {
        // Example: speed 120 × SpeedScale 2 × level factor 1.5 gives 360 units per second to the
        // right.
        rigi.velocity = Vector2.right * speed * ConveyorAnimation.SpeedScale * ConveyorAnimation.levelSpeedScale;
    }

    void ShowMoney(string unitDecimal) {
        GameObject go = Lean.Pool.LeanPool.Spawn(txt_money);
        go.transform.SetParent(storage.canvas_text);
        // The text appears 80 units above the battery with a random x offset of −45 to 29.
        float x = transform.position.x + Random.Range(-45, 30);
        go.transform.position = new Vector3(x, transform.position.y + 80, transform.position.z);
        MoneyTextAnimation moneyTextAnimation = go.GetComponent<MoneyTextAnimation>();
        moneyTextAnimation.StartAnimation(unitDecimal, 0);
    }

    public override void UniEventHandler(UniEventArgs arg) {
        base.UniEventHandler(arg);
        switch (arg.eventType) {
            case UniEventType.DeliverySpeedup: {
                    if (OnTheConveyor) {
                        SetVelocity();
                    }
                    break;
                }
            case UniEventType.OnRandomBuffValueOn: {
                    // Turns a battery already in flight gold when the random buff starts.
                    spShell.sprite = Yellow_shellSp;
                    electricSp.sprite = Yellow_engineSp;
                    glow.SetActive(true);
                    break;
                }
            case UniEventType.OnStorageUpgrade: {
                    SetVelocity();
                    break;
                }
        }
    }
}

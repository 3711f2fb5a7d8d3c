/*
 * Controls a battery that falls under gravity, is carried left at a fixed speed while touching a
 * "Conveyor"-tagged collider, and is despawned on hitting BatteryEndPoint. OnEnable reinitializes
 * it for pooled reuse: gravity, layer, velocity, sorting order, and a sprite chosen by buff state.
 * Entering ExportTrigger0 reverses gravity and moves it to conveyorLayer.
 */
using UnityEngine;
using System.Collections;

public class GravityBattery : MonoBehaviour {

    Rigidbody2D rigi;
    public bool onConveyor;
    public float speed = 100;
    public float gravityScale = 100;
    public int initLayer = 10;
    public int conveyorLayer = 12;
    Sprite normalSp;
    Sprite YellowSp;
    Sprite BuleSp;
    SpriteRenderer sp;

    /// <summary>
    /// Sprites and the rigidbody are cached once in Awake, since OnEnable runs again on every
    /// respawn.
    /// </summary>
    void Awake() {
        sp = transform.Find("New Sprite").GetComponent<SpriteRenderer>();
        normalSp = Resources.Load<Sprite>("Sprite/ProdutLine/batteryFill 1");
        YellowSp = Resources.Load<Sprite>("Sprite/UI/battery_gloden");
        BuleSp = Resources.Load<Sprite>("Sprite/ProdutLine/battery_blue");
        rigi = GetComponent<Rigidbody2D>();
    }

    void OnEnable() {
        Initialize();
    }

    public void Initialize() {
        rigi.gravityScale = gravityScale;
        gameObject.layer = initLayer;
        rigi.velocity = Vector2.zero;
        sp.sortingOrder = 0;
        if (RandomBuff.RandomBuffValueOn) {
            sp.sprite = YellowSp;
        } else {
            sp.sprite = normalSp;
            // Key presence is checked first, so a missing buff table or OverCapacity entry leaves
            // the normal sprite.
            if (GameAlgorithm.BaseBuffDic != null && GameAlgorithm.BaseBuffDic.ContainsKey(BaseBuffType.OverCapacity.ToString())) {
                BaseBuff buffOver = GameAlgorithm.BaseBuffDic[BaseBuffType.OverCapacity.ToString()];
                if (buffOver.Duration > 0) {
                    sp.sprite = BuleSp;
                }
            }
        }
    }

    void FixedUpdate() {
        if (onConveyor) {
            SetVelocity();
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        // A battery already on the conveyor that touches another conveyor collider falls through
        // to the end-point name check.
        if (!onConveyor && collision.gameObject.tag == "Conveyor") {
            onConveyor = true;
            sp.sortingOrder = 3;
            SetVelocity();
        } else if (collision.gameObject.name == "BatteryEndPoint") {
            Lean.Pool.LeanPool.Despawn(gameObject);
        }
    }

    void OnCollisionExit2D(Collision2D collision) {
        if (collision.gameObject.tag == "Conveyor") {
            onConveyor = false;
            // Velocity is zeroed one second after leaving the conveyor; if it has landed on a
            // conveyor again by then, FixedUpdate reapplies the belt speed on the next step.
            StartCoroutine(DalayResetVelocity());
        }
    }

    void SetVelocity() {
        rigi.velocity = Vector2.left * speed;
    }

    IEnumerator DalayResetVelocity() {
        yield return new WaitForSeconds(1);
        rigi.velocity = Vector2.zero;
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.name == "ExportTrigger0") {
            onConveyor = false;
            // A negative gravity scale makes the battery rise.
            rigi.gravityScale = -50;
            InTheTransport();
        }
    }

    void InTheTransport() {
        gameObject.layer = conveyorLayer;
    }
}

/*
 * Drives one wheel slot of a production line through three states (locked, ready to unlock,
 * unlocked), together with the lock icon, cost label and guide object that go with each. The
 * owning ProductLine builds its wheel table from these components keyed by id. It unlocks the
 * first ones, then calls ReadyToUnlock or LockWheel on the next one as money changes. Each wheel
 * shows or hides its sprite as the line enters or leaves view. The callback it stores in
 * onFinishOnce adds the line's cached profit to stock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DalmeRex;
using System;
using Lean.Pool;
using CommonWorkFlow.SoundManager;

public class ProductItem : MonoBehaviour {
	/// <summary>
	/// Set in Start to UpdateElectric; each invocation credits one round of the line's cached
	/// profit.
	/// </summary>
	public Action onFinishOnce;
	public WheelState State {
		get {
			return state;
		}

	}
    public ProductLine line;
    /// <summary>
    /// Position of this wheel on its line, counted from 0. The line's dictionary uses it as key,
    /// and the wheel whose id equals line.unlockCount is the next one to buy.
    /// </summary>
    public int id;
    public SpriteRenderer sp_wheel;
    public RawImage @lock;
    public Texture canUnlockIcon;
    public Texture lockIcon;
    public Image readyToUnlock;
    public ConditionGuide c_unlockWheel;
   
    public HamsterGenerator staff;
    public bool workable;
    public Text cost;
    public Color normalColor;
    public Color readToUnlockColor;
	public GameObject wheelEffectPrefabs;

    RectTransform rect;
    WheelState state;

	GameObject txt_money;

	void Awake()
	{
		
	}

    /// <summary>
    /// Runs as a coroutine. It hooks the line's view events, then waits one frame before locking,
    /// so the line's own start-up (which sets line_on and unlocks bought wheels) has a chance to
    /// run first. LockWheel skips wheels that are already unlocked.
    /// </summary>
    IEnumerator Start () {
        sp_wheel.sprite = line.currentWheel;
        rect = GetComponent<RectTransform>();
		onFinishOnce = UpdateElectric;
        UpdateCost();
		txt_money = Singleton.GetInstance<PowerStationManager> ().text_money;

		// Only unlocked wheels reappear on entering view; locked ones stay hidden.
		line.InViewAction += () =>
        {
            if (line.line_on && state == WheelState.unlock)
            {
                sp_wheel.enabled = true;
            }
        };
		line.OutViewAction += () =>
        {
            if (line.line_on)
            {
                sp_wheel.enabled = false;
            }
        };
		yield return 0;

		if (line.line_on)
		{
			LockWheel();
		}

        // In level-up unlock mode no price is shown, so any cost text written by UpdateCost above
        // is cleared.
        if (GameController.IsOpenUnlockWleelByProductlineLvUp())
        {
            cost.text = string.Empty;
        }

	}

    /// <summary>
    /// Price depends on this wheel's id and the line index. Nothing is written in level-up unlock
    /// mode, so the label keeps whatever it had.
    /// </summary>
    public void UpdateCost()
    {
        if (!GameController.IsOpenUnlockWleelByProductlineLvUp())
        {
            cost.text = GameAlgorithm.WheelUnlockCost(id, line.index).ToUnitDecimal();
        }
    }

    /// <summary>
    /// Does nothing for an unlocked wheel. Only the next wheel in order shows its cost: with
    /// unlockCount 3, wheel 3 shows its price and wheels 4 and up hide theirs.
    /// </summary>
    public void LockWheel()
    {
        if (state != WheelState.unlock)
        {
            if (!GameController.IsOpenUnlockWleelByProductlineLvUp())
            {
                readyToUnlock.enabled = false;
            }
            @lock.enabled = true;
            @lock.gameObject.SetActive(true);
            @lock.texture = lockIcon;
            @lock.color = normalColor;
            state = WheelState.locked;

            if (line.unlockCount == id)
            {
                cost.gameObject.SetActive(true);
                cost.color = normalColor;
            }
            else
            {
                cost.gameObject.SetActive(false);
            }

            // While the guide's condition is still open, a wheel that drops back to locked hides
            // the guide again; ReadyToUnlock shows it.
            if(c_unlockWheel && !GameController.GetConditionUnlockWheel())
                c_unlockWheel.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Returns an unlocked or ready wheel to locked, clearing its hamster, rotation and work flag.
    /// The line calls this for every wheel except 0 on a reset. A wheel that is already locked is
    /// left as it is.
    /// </summary>
    public void ResetWheel()
    {
        if (state == WheelState.unlock || state == WheelState.readyTOUnlock)
        {
            if (staff)
            {
                staff.ResetHamster();
            }
            rect.rotation = new Quaternion();
            sp_wheel.enabled = false;
            UpdateCost();
            @lock.enabled = true;
            @lock.gameObject.SetActive(true);
            @lock.texture = lockIcon;
            @lock.color = normalColor;
            state = WheelState.locked;
            workable = false;
            cost.gameObject.SetActive(false);

            if (!GameController.IsOpenUnlockWleelByProductlineLvUp())
            {
                readyToUnlock.enabled = false;
            }
        }
    }

    /// <summary>
    /// The sprite is shown only while the line is in view, matching the InViewAction hook. After
    /// the state change, the line re-evaluates which wheel can be bought next.
    /// </summary>
    public void UnlockWheel(bool isOpenEffect = false)
    {
        if (line._inView)
        {
            sp_wheel.enabled = true;
        }

        @lock.gameObject.SetActive(false);
        readyToUnlock.enabled = false;
        state = WheelState.unlock;
        line.CheckCanUnlock();

        // Analytics for the first line only, and only before it has ever been reset: wheel 4 and
        // wheel 9 each log a design event.
        if (line.index == 0)
        {
            if(id == 4 && GameController.GetCurrentLineResetCount(line.index) == 0)
            {
                SDKSupervisorDemo.NewDesignEvent("newPlayer_line1_cage5");
            }
            else if(id == 9 && GameController.GetCurrentLineResetCount(line.index) == 0)
            {
                SDKSupervisorDemo._ins.log2TT("gt_guide", new string[]{"lev", "guide_id", "guide_name"}, new string[] { GameController.GetUiLevel().ToString(), "108", "productLine1_cage_max" });
                SDKSupervisorDemo.NewDesignEvent("newPlayer_line1_cage10");
            }
        }

        // Unlocking a wheel while the guide's condition is still open removes the guide object and
        // records that condition as complete.
        if(c_unlockWheel && !GameController.GetConditionUnlockWheel())
        {
            Destroy(c_unlockWheel.gameObject);
            GameController.ConditionUnlockWheelCompele();
        }

        if (isOpenEffect)
        {
            OpenWheelEffect();
            
        }
    }

	/// <summary>
	/// Spawns a pooled effect at this wheel, plays a sound and vibrates. The line requests it only
	/// for wheels bought with money.
	/// </summary>
	public void OpenWheelEffect()
	{
		WheelEffct wheelEffect = LeanPool.Spawn(wheelEffectPrefabs).GetComponent<WheelEffct>();
		wheelEffect.Initialize(transform);

		MSoundManager.PlaySound("se",1);
        SDKSupervisorDemo._ins.Vibrator();
	}


    /// <summary>
    /// Only a locked wheel can become ready. In cost mode the lock is tinted and the ready image
    /// shown; in either mode the icon switches and the price appears in the ready colour.
    /// </summary>
    public void ReadyToUnlock()
    {
        if (State == WheelState.locked)
        {
            if (!GameController.IsOpenUnlockWleelByProductlineLvUp())
            {
                readyToUnlock.enabled = true;
                @lock.color = readToUnlockColor;
            }
            @lock.texture = canUnlockIcon;
            cost.gameObject.SetActive(true);
            cost.color = readToUnlockColor;
            state = WheelState.readyTOUnlock;

            if (c_unlockWheel && !GameController.GetConditionUnlockWheel())
                c_unlockWheel.gameObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Queues this wheel id so the line's once-a-second check can send a hamster to it.
    /// </summary>
    public void SetWorkSpotEmpty()
    {
        line.workSpotEmpty.Add(id);
    }

    /// <summary>
    /// Floating text appears only while the line is visible, but the profit is added to stock
    /// either way.
    /// </summary>
    void UpdateElectric()
    {
		if (line._inView) {
            ShowMoney(line.ShowMoneyText);
		}
        line.Increment();
    }

	
	/// <summary>
	/// The text object comes from the pool, is parented to the line's shared text canvas and placed
	/// at this wheel; the line's reset count is passed to the animation.
	/// </summary>
	void ShowMoney(string text)
	{
		GameObject g = LeanPool.Spawn(txt_money);
		g.transform.SetParent(line.canvas_text);
		g.transform.position = transform.position;
		g.GetComponent<MoneyTextAnimation>().StartAnimation(text, GameController.GetCurrentLineResetCount(line.index));
	}

}

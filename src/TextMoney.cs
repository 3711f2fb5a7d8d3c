/*
 * Shows the player's money in the attached Text, refreshed every 0.1 seconds of scaled time and
 * formatted to one decimal.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DalmeRex;

public class TextMoney : KLBehavior
{
    Text text_money;
    /// <summary>
    /// One cached wait object, reused on every pass of the loop.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(0.1f);

	// Use this for initialization
    void Awake()
    {
        base.Awake();
        text_money = GetComponent<Text>();
        StartCoroutine(UpdateMoney());
    }

    private IEnumerator UpdateMoney()
    {
        while (true)
        {
            yield return wait;
            text_money.text = GameController.GetMoney().ToUnitDecimal(1);
        }
    }
}

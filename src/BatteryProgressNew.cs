/*
 * Maps a fill fraction onto an Image's fillAmount, clamping writes to 0–1 and reading back the
 * image's own value.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

public class BatteryProgressNew : MonoBehaviour
{
	public Image progress;
	private float value = 0;  //当前进度

	public float Value
	{
		get
		{
			return progress.fillAmount;
		}
		set
		{
			progress.fillAmount = Mathf.Clamp(value, 0, 1f);
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

public class BatteryProgress : MonoBehaviour
{
	public RectTransform unmask;
	public RectTransform mask;
	public float offset = 87;
	public float maskInitY = -103;

	[Range(0, 1)]
	public float value;  //当前进度

	private float percentUnit;  //单位百分比

	private Vector2 maskPosInit;
	private Vector2 maskSizeInit;

	// Use this for initialization
	void Start ()
	{
		percentUnit = offset / 100;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// fillHeight runs from 0 to offset as value runs from 0 to 1; e.g. with offset 87 and value
		// 0.5, it is 43.5.
		float fillHeight = (percentUnit * value * 100);

		// The mask shrinks and rises while the unmask grows, both clamped to [0, offset].
		mask.sizeDelta = new Vector2(mask.sizeDelta.x, Mathf.Clamp(offset - fillHeight, 0, offset));
		mask.anchoredPosition = new Vector2(mask.anchoredPosition.x, fillHeight + maskInitY);

		unmask.sizeDelta = new Vector2(unmask.sizeDelta.x, Mathf.Clamp(fillHeight, 0, offset));
	}

	void OnEnable()
	{
	}
}

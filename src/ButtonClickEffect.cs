/*
 * On each click, shakes the scale, shows a particle object and schedules a hide particleTime
 * later. showTime adds one particleTime per pending hide, so overlapping clicks keep the particle
 * visible until the last hide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonClickEffect : MonoBehaviour, IPointerClickHandler
{

	public float shakeTime = 0.1f;
	public float shakeStrength = 0.1f;
	public GameObject particle;
	public float particleTime = 1;

	private float showTime;

	public void OnPointerClick(PointerEventData eventData)
	{
		transform.DOShakeScale(shakeTime, shakeStrength);
		particle.SetActive(true);
		showTime += particleTime;
		Invoke("HideParticle", particleTime);
	}

	void HideParticle()
	{
		showTime -= particleTime;
		// The 0.1 threshold absorbs float drift from repeated additions and subtractions.
		if (showTime < 0.1f)
		{
			showTime = 0;
			particle.SetActive(false);
		}
	}
}

/*
 * Plays two timed overlays. The danger overlay shows for dangerDuration seconds, and a new request
 * restarts its timer. The fever overlay stays on: after feverProductionDuration it posts
 * FeverTime_On, and it is hidden only when a FeverTime_Off notification arrives.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The danger overlay and the fever effect; fever begins once its effect has played.
/// </summary>
public class EffectManager : SceneSingleton<EffectManager>
{
	[SerializeField] GameObject dangerEffect = null;
	[SerializeField] GameObject feverEffect = null;
	[SerializeField] float dangerDuration = 1f;
	[SerializeField] float feverProductionDuration = 1f;

	Coroutine dangerCoroutine;

	void Awake()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.AddObserver(On_FeverTime_Off, Message.FeverTime_Off);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.RemoveObserver(On_FeverTime_Off);
		}
	}

	public void PlayDangerEffect()
	{
		// Stopping the running coroutine before starting another keeps one timer, so an earlier
		// timer cannot hide the overlay that this request has just shown.
		if (dangerCoroutine != null)
		{
			StopCoroutine(dangerCoroutine);
		}
		dangerCoroutine = StartCoroutine(DangerEffect());
	}

	public void PlayFeverTime(int feverCount)
	{
		StartCoroutine(FeverTimeProduction());
	}

	IEnumerator DangerEffect()
	{
		dangerEffect.SetActive(true);
		yield return new WaitForSeconds(dangerDuration);
		dangerEffect.SetActive(false);
		dangerCoroutine = null;
	}

	IEnumerator FeverTimeProduction()
	{
		feverEffect.SetActive(true);
		yield return new WaitForSeconds(feverProductionDuration);
		// Posted, so observers receive it on the centre's next Update rather than inside this
		// coroutine.
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.FeverTime_On);
	}

	void On_FeverTime_Off(Notification notification)
	{
		feverEffect.SetActive(false);
	}
}

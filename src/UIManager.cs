/*
 * Drives the in-game UI. A timed warning label runs on one restartable coroutine. A combo pop is
 * taken from GameObjectPool for each ComboManager_AddCombo notification. Pausing halts every
 * DOTween tween, then posts On_Puase.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// In-game UI: missile icons, warnings over the board, combo pops and the pause button.
/// </summary>
public class UIManager : SceneSingleton<UIManager>
{
	[SerializeField] UI_MissileCount missileCount = null;
	[SerializeField] UILocalize warningLabel = null;
	[SerializeField] GameObject comboPrefab = null;
	[SerializeField] Transform comboParent = null;

	Coroutine warningCoroutine;

	public UI_MissileCount UIMissileCount
	{
		get { return missileCount; }
	}

	void Awake()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.AddObserver(On_ComboManager_AddCombo, Message.ComboManager_AddCombo);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.RemoveObserver(On_ComboManager_AddCombo);
		}
	}

	/// <summary>
	/// Shows the localized warning over the board for the given seconds.
	/// </summary>
	public void Warning_In2048Puzzle(string key, float seconds)
	{
		if (warningCoroutine != null)
		{
			// Stopping the earlier timer keeps it from hiding a newer warning early; the new key
			// replaces the old one.
			StopCoroutine(warningCoroutine);
		}
		warningCoroutine = StartCoroutine(Warning(key, seconds));
	}

	IEnumerator Warning(string key, float seconds)
	{
		warningLabel.key = key;
		warningLabel.gameObject.SetActive(true);
		yield return new WaitForSeconds(seconds);
		warningLabel.gameObject.SetActive(false);
		warningCoroutine = null;
	}

	public void Tutorial()
	{
		SceneSingleton<TutorialManager>.Instance.ShowImageTutorial(eImageTutorial.IMAGE_2048);
	}

	public void OnClick_Pause()
	{
		// Pauses every DOTween tween, including missile flights and invader moves, so they stand
		// still while paused.
		DOTween.PauseAll();
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.On_Puase);
	}

	void On_ComboManager_AddCombo(Notification notification)
	{
		UI_Combo combo = GameObjectPool.Instantiate<UI_Combo>(comboPrefab);
		// SetParent with false keeps local values, so the pop sits at the centre of comboParent.
		combo.transform.SetParent(comboParent, false);
		combo.transform.localPosition = Vector3.zero;
		// The count arrives as a boxed int, exactly as ComboManager added it to userInfo.
		combo.Set((int)notification.userInfo["combo"]);
	}
}

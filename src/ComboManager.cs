/*
 * Counts consecutive merging moves. CheckCombo takes each move's result and posts the running
 * count for the combo pop. Once the count reaches feverCombo, it zeroes the count and calls
 * GameManager's fever entry. A game reset notification also zeroes the count, through an observer
 * added in Awake and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts moves that merged in a row; a move without a merge resets the count and five start fever.
/// </summary>
public class ComboManager : SceneSingleton<ComboManager>
{
	[SerializeField] int feverCombo = 5;

	int combo = 0;

	void Awake()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.AddObserver(On_GameManager_GameReset, Message.GameManager_GameReset);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.RemoveObserver(On_GameManager_GameReset);
		}
	}

	public void CheckCombo(bool merged)
	{
		if (merged == false)
		{
			combo = 0;
			return;
		}

		combo++;

		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		userInfo.Add("combo", combo);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ComboManager_AddCombo, userInfo);

		// With feverCombo 5, the fifth merge in a row posts combo 5 before starting fever, so the
		// pop still shows 5 even though the count is zeroed here.
		if (combo >= feverCombo)
		{
			combo = 0;
			SceneSingleton<GameManager>.Instance.OnClick_Fever_TEST();
		}
	}

	void On_GameManager_GameReset(Notification notification)
	{
		combo = 0;
	}
}

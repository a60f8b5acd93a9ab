/*
 * Shows as many missile icons as GameManager's Attack_Count reports. Awake subscribes to three
 * messages (game start and both count changes) and OnDestroy unsubscribes. Each message leads to
 * Set, which shows the first Attack_Count slots of mMissiles and keeps those slots in
 * mActiveMissiles.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Missile icons: one lit slot per missile left, regular and bonus together.
/// </summary>
public class UI_MissileCount : MonoBehaviour
{
	public List<UISprite> mMissiles = new List<UISprite>();
	public List<UISprite> mActiveMissiles = new List<UISprite>();

	public Transform topContainer;
	public Transform bottomContainer;
	public Transform missileCountTrans;

	void Awake()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.AddObserver(On_SetCount, Message.GameManager_SetAttackCount);
			center.AddObserver(On_SetCount, Message.GameManager_SetBonusAttackCnt);
			center.AddObserver(On_SetCount, Message.GameManager_GameStart);
		}
	}

	void OnDestroy()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.RemoveObserver(On_SetCount);
		}
	}

	void Set()
	{
		int count = SceneSingleton<GameManager>.Instance.Attack_Count;

		// The list is cleared first so that it holds only the slots lit by this refresh.
		mActiveMissiles.Clear();
		for (int i = 0; i < mMissiles.Count; i++)
		{
			// With 5 slots and Attack_Count 3, slots 0 to 2 show and 3 to 4 hide. A count at or
			// above the slot count shows every slot.
			mMissiles[i].gameObject.SetActive(i < count);
			if (i < count)
			{
				mActiveMissiles.Add(mMissiles[i]);
			}
		}
	}

	void On_SetCount(Notification notification)
	{
		Set();
	}
}

/*
 * Opens popups in response to game notifications, each handler instantiating a prefab under
 * popupParent with NGUITools.AddChild. Awake registers the handlers and OnDestroy removes them.
 * The fail popup receives failType from GameManager's GameOver notification, while a line-over
 * fail opens the ads popup, whose No button opens the fail popup without a fail type. A reward
 * popup opens only for a finished ItemRewardVideo ad.
 */
using UnityEngine;

public class GameScenePopupUIManager : MonoBehaviour
{
	[SerializeField] GameObject popupParent = null;

	[Space(10)]

	[SerializeField] UI_GameSuccessPopup gameSuccessPopupPrefab = null;
	[SerializeField] UI_GameFailPopup gameFailPopupPrefab = null;
	[SerializeField] Popup_Ads adsPopupPrefab = null;
	[SerializeField] Popup_AdsReward adsRewardPopupPrefab = null;


	[SerializeField] Popup_Option optionPopupPrefab = null;

	[SerializeField] Popup_ComboTutorial comboTutorialPopupPrefab = null;

	void Awake()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;

		if (center != null) {
			center.AddObserver (On_GameManager_GameClear, Message.GameManager_GameClear);
			center.AddObserver (On_GameManager_GameOver, Message.GameManager_GameOver);
			center.AddObserver (On_AdsPopup_NoButton_OnClicked, Message.AdsPopup_NoButton_OnClicked);
			center.AddObserver (On_AdsManager_Ads_WatchFinished, Message.AdsManager_Ads_WatchFinished);
			center.AddObserver (On_On_Puase, Message.On_Puase);
			center.AddObserver (On_Tutorial_End, Message.Tutorial_End);
			center.AddObserver (On_GameManager_LineOverProduction, Message.GameManager_LineOverProduction);
		}
	}

	void OnDestroy()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;

		if (center != null) {
			center.RemoveObserver (On_GameManager_GameClear);
			center.RemoveObserver (On_GameManager_GameOver);
			center.RemoveObserver (On_AdsPopup_NoButton_OnClicked);
			center.RemoveObserver (On_AdsManager_Ads_WatchFinished);
			center.RemoveObserver (On_On_Puase);
			center.RemoveObserver (On_Tutorial_End);
			center.RemoveObserver (On_GameManager_LineOverProduction);
		}
	}

	void On_GameManager_GameClear(Notification notification)
	{
		GameObject popupObj = NGUITools.AddChild (popupParent, gameSuccessPopupPrefab.gameObject);

		if (popupObj != null) {
			UI_GameSuccessPopup popup = popupObj.GetComponent<UI_GameSuccessPopup> ();
			if (popup != null) {
			}
		}
	}

	void On_GameManager_GameOver(Notification notification)
	{
		// userInfo must contain "failType", which GameManager adds only for MissileEmpty.
		FailType failType = (FailType)notification.userInfo ["failType"];

		GameObject popupObj = NGUITools.AddChild (popupParent, gameFailPopupPrefab.gameObject);

		if (popupObj != null) {
			UI_GameFailPopup popup = popupObj.GetComponent<UI_GameFailPopup> ();
			if (popup != null) {
				popup.Set (failType);
			}
		}
	}

	void On_AdsPopup_NoButton_OnClicked(Notification notification)
	{
		// The fail popup is created without Set, so it gets no fail type on this path.
		GameObject popupObj = NGUITools.AddChild (popupParent, gameFailPopupPrefab.gameObject);

		if (popupObj != null) {
			UI_GameFailPopup popup = popupObj.GetComponent<UI_GameFailPopup> ();
			if (popup != null) {
			}
		}
	}

	void On_AdsManager_Ads_WatchFinished(Notification notification)
	{
		// userInfo must contain both "result" and "zoneId", and zoneId must be non-null because
		// Equals is called on it.
		EAdsResult result = (EAdsResult)notification.userInfo ["result"];
		string zoneId = (string)notification.userInfo ["zoneId"];

		// Any other zone, or any result other than FINISHED, opens nothing.
		if (zoneId.Equals ("ItemRewardVideo") && result == EAdsResult.FINISHED) {
			GameObject popupObj = NGUITools.AddChild (popupParent, adsRewardPopupPrefab.gameObject);

			if (popupObj != null) {
				Popup_AdsReward popup = popupObj.GetComponent<Popup_AdsReward> ();
				if (popup != null) {
				}
			}
		}
	}

	/// <summary>
	/// Opens the option popup on pause.
	/// </summary>
	void On_On_Puase(Notification notification)
	{
		GameObject popupObj = NGUITools.AddChild (popupParent, optionPopupPrefab.gameObject);

		if (popupObj != null) {
			Popup_Option popup = popupObj.GetComponent<Popup_Option> ();
			if (popup != null) {
			}
		}
	}

	void On_Tutorial_End(Notification notification)
	{
		GameObject popupObj = NGUITools.AddChild (popupParent, comboTutorialPopupPrefab.gameObject);
	}

	void On_GameManager_LineOverProduction(Notification notification)
	{
		// A line-over fail opens the ads popup instead of the fail popup.
		NGUITools.AddChild (popupParent, adsPopupPrefab.gameObject);
	}
}

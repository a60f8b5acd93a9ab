/*
 * MessagePopup instantiates the message prefab under popupParent and passes the key to
 * Popup_Message.Set.
 */
using UnityEngine;

public class MessagePopupManager : SceneSingleton<MessagePopupManager>
{
	[SerializeField] Popup_Message messagePopupPrefab = null;
	[SerializeField] GameObject popupParent = null;

	public void OnClick_OK(string key)
	{
		switch (key) {
		}
	}

	public void OnClick_NO(string key)
	{
		
	}

	public void MessagePopup(string key)
	{
		GameObject popupObj = NGUITools.AddChild (popupParent, messagePopupPrefab.gameObject);

		if (popupObj != null) {
			Popup_Message popup = popupObj.GetComponent<Popup_Message> ();
			if (popup != null) {
				popup.Set (key);
			}
		}
	}
}

/*
 * Pooled message carrier that pairs an event string and a sender GameObject with a userInfo
 * dictionary; Instantiate fills the first two, and Dispose clears them and swaps in an empty
 * dictionary for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Notification : Pool<Notification>
{
	public string message;
	public GameObject sender;
	public IDictionary userInfo = new Dictionary<string, object>();

	public static Notification Instantiate (string message, GameObject sender)
	{
		Notification notification = Notification.Instantiate();
		notification.message = message;
		notification.sender = sender;
		return notification;
	}

	public override void Dispose ()
	{
		message = null;
		sender = null;
		userInfo = new Dictionary<string, object>();
	}

}

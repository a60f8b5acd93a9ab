/*
 * Routes named messages to observer callbacks. Send delivers at once; Post queues the message for
 * the next Update. Each delivery uses a pooled Notification, which is released after the last
 * observer has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Send delivers at once; Post queues the message for the centre's next Update. Observers are called
/// in the order they registered.
/// </summary>
public class NotificationCenter : SceneSingleton<NotificationCenter>
{
	Dictionary<string, List<Action<Notification>>> observers = new Dictionary<string, List<Action<Notification>>>();
	List<Notification> posted = new List<Notification>();

	public void AddObserver(Action<Notification> observer, string message)
	{
		if (observers.ContainsKey(message) == false)
		{
			observers.Add(message, new List<Action<Notification>>());
		}

		observers[message].Add(observer);
	}

	public void RemoveObserver(Action<Notification> observer)
	{
		foreach (var list in observers.Values)
		{
			// The message is not given, so the callback is removed from every list. Equals matches
			// delegates with the same method and target.
			list.RemoveAll(o => o.Equals(observer));
		}
	}

	public void SendNotification(string message)
	{
		SendNotification(message, null);
	}

	public void SendNotification(string message, IDictionary userInfo)
	{
		Deliver(Create(message, userInfo));
	}

	public void PostNotification(string message)
	{
		PostNotification(message, null);
	}

	public void PostNotification(string message, IDictionary userInfo)
	{
		posted.Add(Create(message, userInfo));
	}

	void Update()
	{
		// The queue is copied and emptied first, so a message posted by an observer waits for the
		// following Update instead of joining this loop.
		var notifications = posted.ToArray();
		posted.Clear();

		for (int i = 0; i < notifications.Length; i++)
		{
			Deliver(notifications[i]);
		}
	}

	Notification Create(string message, IDictionary userInfo)
	{
		Notification notification = Notification.Instantiate(message, gameObject);

		if (userInfo != null)
		{
			notification.userInfo = userInfo;
		}

		return notification;
	}

	void Deliver(Notification notification)
	{
		if (observers.ContainsKey(notification.message))
		{
			// Copied so an observer that adds or removes observers during delivery does not alter
			// the list being walked.
			var list = observers[notification.message].ToArray();

			for (int i = 0; i < list.Length; i++)
			{
				list[i](notification);
			}
		}

		// Released after delivery, so observers must not keep the Notification past their call.
		notification.Release();
	}
}

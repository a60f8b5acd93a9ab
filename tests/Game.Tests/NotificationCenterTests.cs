/*
 * Tests for NotificationCenter and the Notification pool. SendNotification calls observers at
 * once. PostNotification queues the message until the next frame. Observers run in the order they
 * were added, and RemoveObserver drops a callback from every message it was added for.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NotificationCenterTests : GameTest
{
	[Fact]
	public void SendDeliversAtOnceAndPostOnTheNextFrameInOrder()
	{
		Program.Load();
		NotificationCenter center = NotificationCenter.Instance;
		List<string> heard = new List<string>();
		System.Action<Notification> first = n => heard.Add("first " + n.message + " " + n.userInfo["n"]);
		System.Action<Notification> second = n => heard.Add("second " + n.message);
		center.AddObserver(first, "A");
		center.AddObserver(second, "A");
		center.AddObserver(first, "B");

		// A1 and B2 are queued and A3 is sent now, so only first and second hear A3. After one
		// tick the queued messages arrive in the order they were posted.
		center.PostNotification("A", new Dictionary<string, object> { { "n", 1 } });
		center.PostNotification("B", new Dictionary<string, object> { { "n", 2 } });
		center.SendNotification("A", new Dictionary<string, object> { { "n", 3 } });
		Assert.Equal(new[] { "first A 3", "second A" }, heard);

		Engine.Tick(Program.FrameTime);
		Assert.Equal(new[] { "first A 3", "second A", "first A 1", "second A", "first B 2" }, heard);

		// Removing first drops it from A and from B alike. B then reaches no one and A reaches
		// only second, so the list grows from 5 to 6.
		center.RemoveObserver(first);
		center.SendNotification("B");
		center.SendNotification("A");
		Assert.Equal("second A", heard[heard.Count - 1]);
		Assert.Equal(6, heard.Count);
	}

	[Fact]
	public void ReleasedNotificationsAreReusedEmpty()
	{
		// Release returns the object to a pool. The next Instantiate hands back the same object
		// with the new message and an empty userInfo.
		Notification notification = Notification.Instantiate("A", null);
		notification.userInfo.Add("key", 1);
		notification.Release();

		Notification reused = Notification.Instantiate("B", null);
		Assert.Same(notification, reused);
		Assert.Equal("B", reused.message);
		Assert.Empty(reused.userInfo);
	}
}

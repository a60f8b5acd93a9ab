// Stand-in for the rewarded-video ad service (not the real ad network): a zone becomes ready a
// moment after it is loaded, and showing it "plays" for a while and always reports FINISHED.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum EAdsResult
{
	FINISHED,
	SKIPPED,
	FAILED,
}

public class AdsManager : SceneSingleton<AdsManager>
{
	[SerializeField] float loadDelay = 0.5f;
	[SerializeField] float videoLength = 1f;

	HashSet<string> readyZones = new HashSet<string>();

	public bool IsReady(string zoneId)
	{
		return readyZones.Contains(zoneId);
	}

	public void LoadAd(string zoneId)
	{
		StartCoroutine(Load(zoneId));
	}

	public void ShowAds(string zoneId)
	{
		StartCoroutine(Show(zoneId));
	}

	IEnumerator Load(string zoneId)
	{
		yield return new WaitForSeconds(loadDelay);
		readyZones.Add(zoneId);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.AdsManager_Ads_RequestFinished);
	}

	IEnumerator Show(string zoneId)
	{
		readyZones.Remove(zoneId);
		Debug.Log("Ads: playing a video for " + zoneId);
		yield return new WaitForSeconds(videoLength);

		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		userInfo.Add("result", EAdsResult.FINISHED);
		userInfo.Add("zoneId", zoneId);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.AdsManager_Ads_WatchFinished, userInfo);
	}
}

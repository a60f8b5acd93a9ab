// Stand-in for the analytics service (not the real one): each event is written with Debug.Log.
using UnityEngine;

public static class FBLog
{
	public static void StageSuccess(int stage)
	{
		Debug.Log("Analytics: stage_success " + stage);
	}

	public static void StageFail(int stage)
	{
		Debug.Log("Analytics: stage_fail " + stage);
	}

	public static void BGM_On()
	{
		Debug.Log("Analytics: bgm_on");
	}

	public static void BGM_Off()
	{
		Debug.Log("Analytics: bgm_off");
	}

	public static void OnClickAdsButton()
	{
		Debug.Log("Analytics: click_ads_button");
	}

	public static void DoNotHaveAds()
	{
		Debug.Log("Analytics: no_ads");
	}
}

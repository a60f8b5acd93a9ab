// Stand-in for the banner ad service (not the real ad network): a request is only logged.
using UnityEngine;

public class AdsBannerManager
{
	static AdsBannerManager instance;

	public static AdsBannerManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AdsBannerManager();
			}

			return instance;
		}
	}

	public void Load()
	{
		Debug.Log("Ads: banner requested");
	}
}

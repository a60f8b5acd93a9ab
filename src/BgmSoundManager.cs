using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the background music; the source stays muted while the option turns music off.
/// </summary>
public class BgmSoundManager : SceneSingleton<BgmSoundManager>
{
	public enum EBgm
	{
		Normal,
		Fever,
	}

	[SerializeField] AudioSource audioSource = null;
	[SerializeField] List<AudioClip> bgmClips = new List<AudioClip>();

	void Update()
	{
		audioSource.mute = !OptionManager.sharedManager.bgm;
	}

	public void ChangeBGM(EBgm bgm)
	{
		audioSource.clip = bgmClips[(int)bgm];
		audioSource.loop = true;
		audioSource.Play();
	}

	public void pauseBGM(bool pause)
	{
		if (pause)
		{
			audioSource.Pause();
		}
		else
		{
			audioSource.UnPause();
		}
	}

	public void stopBGM()
	{
		audioSource.Stop();
	}
}

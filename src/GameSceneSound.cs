using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effect sounds, one clip per EGameSceneSound, played only while the option allows them.
/// </summary>
public class GameSceneSound : SceneSingleton<GameSceneSound>
{
	[SerializeField] AudioSource audioSource = null;
	[SerializeField] List<AudioClip> soundClips = new List<AudioClip>();

	public void playSound(EGameSceneSound sound)
	{
		if (OptionManager.sharedManager.sfx)
		{
			audioSource.PlayOneShot(soundClips[(int)sound]);
		}
	}
}

/*
 * The single instance is created on first use. Each property reads or writes one PlayerPrefs key
 * directly, so the instance caches nothing and always reflects what is stored under those keys.
 */
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs so it outlives scene reloads and restarts.
/// </summary>
public class UserDataManager
{
	static UserDataManager instance;

	public static UserDataManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UserDataManager();
			}

			return instance;
		}
	}

	public int CurrentStage
	{
		// Unset keys read as stage 1, stage index 0 and last cleared stage 0.
		get { return PlayerPrefs.GetInt("CurrentStage", 1); }
		set { PlayerPrefs.SetInt("CurrentStage", value); }
	}

	public int CurStageIndex
	{
		get { return PlayerPrefs.GetInt("CurStageIndex", 0); }
		set { PlayerPrefs.SetInt("CurStageIndex", value); }
	}

	public int LastClearStage
	{
		get { return PlayerPrefs.GetInt("LastClearStage", 0); }
		set { PlayerPrefs.SetInt("LastClearStage", value); }
	}

	public eTutorialType CurTutorial
	{
		// The enum is stored as its int value; an unset key reads as Step1_2048.
		get { return (eTutorialType)PlayerPrefs.GetInt("CurTutorial", (int)eTutorialType.Step1_2048); }
		set { PlayerPrefs.SetInt("CurTutorial", (int)value); }
	}

	public bool TutorialFinished
	{
		// Stored as 1 or 0; any other stored number reads as false.
		get { return PlayerPrefs.GetInt("TutorialFinished", 0) == 1; }
		set { PlayerPrefs.SetInt("TutorialFinished", value ? 1 : 0); }
	}
}

using UnityEngine;

/// <summary>
/// Sound switches and language, kept in PlayerPrefs; setting the language applies it at once.
/// </summary>
public class OptionManager
{
	static OptionManager manager;

	public static OptionManager sharedManager
	{
		get
		{
			if (manager == null)
			{
				manager = new OptionManager();
			}

			return manager;
		}
	}

	public bool bgm
	{
		get { return PlayerPrefs.GetInt("bgm", 1) == 1; }
		set { PlayerPrefs.SetInt("bgm", value ? 1 : 0); }
	}

	public bool sfx
	{
		get { return PlayerPrefs.GetInt("sfx", 1) == 1; }
		set { PlayerPrefs.SetInt("sfx", value ? 1 : 0); }
	}

	public string language
	{
		get { return PlayerPrefs.GetString("language", "English"); }
		set
		{
			PlayerPrefs.SetString("language", value);
			SetLanguage();
		}
	}

	public void SetLanguage()
	{
		Localization.language = language;
	}
}

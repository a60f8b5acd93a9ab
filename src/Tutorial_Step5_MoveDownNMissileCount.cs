/// <summary>
/// Two pictures in turn: how the invaders come down, then the missile count.
/// </summary>
public class Tutorial_Step5_MoveDownNMissileCount : BaseTutorial
{
	bool isMissileCountShown = false;

	void Start()
	{
		SceneSingleton<TutorialManager>.Instance.ShowImageTutorial(eImageTutorial.IMAGE_MOVEDOWN);
	}

	public override void Image_OnClick_Ok()
	{
		if (isMissileCountShown)
		{
			EndTutorial();
		}
		else
		{
			isMissileCountShown = true;
			SceneSingleton<TutorialManager>.Instance.ShowImageTutorial(eImageTutorial.IMAGE_MISSILECOUNT);
		}
	}
}

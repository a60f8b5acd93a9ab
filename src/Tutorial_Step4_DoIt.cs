/// <summary>
/// Shows the long-touch picture; its OK button ends the step.
/// </summary>
public class Tutorial_Step4_DoIt : BaseTutorial
{
	void Start()
	{
		SceneSingleton<TutorialManager>.Instance.ShowImageTutorial(eImageTutorial.IMAGE_LONGTOUCH);
	}

	public override void Image_OnClick_Ok()
	{
		EndTutorial();
	}
}

/// <summary>
/// Combo and fever step: shows its picture, and the picture's OK button ends the step.
/// </summary>
public class Tutorial_Step2_ComboNFever : BaseTutorial
{
	void Start()
	{
		SceneSingleton<TutorialManager>.Instance.ShowImageTutorial(eImageTutorial.IMAGE_COMBO_FEVER);
	}

	public override void Image_OnClick_Ok()
	{
		EndTutorial();
	}
}

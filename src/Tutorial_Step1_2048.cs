using UnityEngine;

/// <summary>
/// Merging: two 2s on the bottom row; only a right swipe is allowed, and no fire, until the player
/// makes it.
/// </summary>
public class Tutorial_Step1_2048 : BaseTutorial
{
	void Start()
	{
		SceneSingleton<TutorialManager>.Instance.ShowImageTutorial(eImageTutorial.IMAGE_2048);
		GuideSwipe(MoveDirection.Right);
	}

	public override void CreateStartBlocks()
	{
		CreateBlocks(new Vector2(0, 0), new Vector2(2, 0));
	}

	public override void Image_OnClick_Ok()
	{
		ShowFinger(new Vector2(0, 0), new Vector2(3, 0));
	}
}

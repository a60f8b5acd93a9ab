using UnityEngine;

/// <summary>
/// Line match: three 2s on the bottom row and one above its gap; only the down swipe that fills the
/// row is allowed until the player makes it.
/// </summary>
public class Tutorial_Step3_LineMatch : BaseTutorial
{
	void Start()
	{
		SceneSingleton<TutorialManager>.Instance.ShowImageTutorial(eImageTutorial.IMAGE_LINEMATCH);
		GuideSwipe(MoveDirection.Down);
	}

	public override void CreateStartBlocks()
	{
		CreateBlocks(new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 1));
	}

	public override void Image_OnClick_Ok()
	{
		ShowFinger(new Vector2(3, 1), new Vector2(3, 0));
	}
}

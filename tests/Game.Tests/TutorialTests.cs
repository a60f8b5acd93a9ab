/*
 * Tests for the five tutorial stages: the image pages, the gating of swipes and fire while the
 * finger guides, the practice stages that cost no missiles, and the point where the tutorial is
 * recorded as finished. Fire sets one block and shoots it, so a stage can be cleared with an exact
 * value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	[Fact]
	public void StepOneTeachesTheRightMergeThenTheAttackClearsToStageTwo()
	{
		Program.Load();
		Assert.True(Shown("ImageTutorial_2048"));

		// Dragging left by 400 turns to page two: page 1 moves to -720 and page 2 to 0.
		Do("drag ImageTutorial_2048 -400 0");
		Assert.Equal(-720f, Program.Find("Page 1").transform.localPosition.x);
		Assert.Equal(0f, Program.Find("Page 2").transform.localPosition.x);

		Do("click PressToStart", "wait 5", "click GotIt");
		Assert.True(Shown("Finger"));

		int[,] start = Board();
		// Every swipe but right, and the attack, are blocked, so the board and the invader do not
		// change.
		Do("left", "up", "down", "click AttackButton");
		Assert.Equal(start, Board());
		Assert.Equal(4, Invaders[0].Value);

		// Board is indexed [x, y], so the merge puts a 4 at x 3 on the bottom row.
		Do("right");
		Assert.Equal(4, Board()[3, 0]);
		Assert.False(Shown("Finger"));

		// The clearing shot costs no missile, so the count stays at 10.
		Do("click AttackButton");
		Assert.True(Shown("SuccessPopup"));
		Assert.Equal(10, Game.Attack_Count);

		Do("click Next");
		Assert.Equal("Stage 2", Text("Stage Label"));
		Assert.True(Shown("ImageTutorial_ComboNFever"));
	}

	[Theory]
	[InlineData(2, 32, "ImageTutorial_ComboNFever", "ImageTutorial_LineMatch")]
	[InlineData(4, 64, "ImageTutorial_LongTouch", "ImageTutorial_MoveDown")]
	public void PracticeStepClearsOnItsInvaderWithoutSpendingMissiles(int stage, int value, string image, string nextImage)
	{
		Load(stage);
		Assert.True(Shown(image));

		// Stages 2 and 4 each have a single invader of the given value, which one Fire of the same
		// value clears without spending a missile.
		Do("click GotIt", "click PressToStart", "wait 5");
		Assert.Equal(value, Invaders.Single().Value);
		Fire(value);

		Assert.True(Shown("SuccessPopup"));
		Assert.Equal(10, Game.Attack_Count);

		Do("click Next");
		Assert.Equal("Stage " + (stage + 1), Text("Stage Label"));
		Assert.True(Shown(nextImage));
	}

	[Fact]
	public void StepThreeAllowsOnlyTheDownSwipeThatMakesTheLineThenClears()
	{
		Load(3);
		Do("click PressToStart", "wait 5", "click GotIt");
		Assert.True(Shown("Finger"));
		int[,] start = Board();
		// Stage three starts with 2, 2, 2 on the bottom row and a 2 above the right end: four
		// blocks in all.
		Assert.Equal(new[] { 2, 2, 2, 0 }, Enumerable.Range(0, 4).Select(x => start[x, 0]));
		Assert.Equal(2, start[3, 1]);
		Assert.Equal(4, BlockCount);

		Do("left", "right", "up", "click AttackButton");
		Assert.Equal(start, Board());
		Assert.Equal(32, Invaders[0].Value);

		// Only down is allowed. It completes the line, which lowers the invader below 32 and hides
		// the finger.
		Do("down", "wait 1");
		Assert.False(Shown("Finger"));
		Assert.True(Invaders[0].Value < 32);

		Do("left");
		Assert.Equal(4, Board()[0, 0]);

		Fire(32);
		Do("click Next");
		Assert.Equal("Stage 4", Text("Stage Label"));
		Assert.True(Shown("ImageTutorial_LongTouch"));
	}

	[Fact]
	public void StepFiveShowsBothImagesPlaysNormallyAndFinishesTheTutorial()
	{
		Load(5);
		Assert.True(Shown("ImageTutorial_MoveDown"));

		Do("click GotIt");
		Assert.False(Shown("ImageTutorial_MoveDown"));
		Assert.True(Shown("ImageTutorial_MissileCount"));

		Do("click GotIt", "click PressToStart", "wait 5");
		// Stage five plays like a normal stage, so missiles are spent, leaving 4. Clearing it
		// records the tutorial as Finished.
		Fire(16);
		Do("click AttackButton");

		Assert.True(Shown("SuccessPopup"));
		Assert.Equal(4, Game.Attack_Count);
		Assert.Equal(eTutorialType.Finished, UserDataManager.Instance.CurTutorial);

		Do("click Next");
		Assert.Equal("Stage 6", Text("Stage Label"));
		Assert.DoesNotContain(Engine.Objects, go => go.activeInHierarchy && go.GetComponent<Popup_Tutorial>() != null);
	}

	[Fact]
	public void TutorialEndOpensTheComboTutorialWhoseOkRecordsTheTutorialFinished()
	{
		Load(2);
		// Closing the stage-two image opens the combo tutorial. Only its OK sets TutorialFinished.
		Do("click GotIt");
		Assert.True(Shown("ComboTutorialPopup"));
		Assert.False(UserDataManager.Instance.TutorialFinished);

		Do("click OK");
		Assert.False(Shown("ComboTutorialPopup"));
		Assert.True(UserDataManager.Instance.TutorialFinished);
	}

	[Fact]
	public void PracticeAfterATutorialClearRespawnsKilledInvaders()
	{
		Load(2);
		Do("click GotIt", "click PressToStart", "wait 5");
		Fire(32);
		Assert.True(TutorialManager.Instance.IsTUtorialGameClear);

		// Faked progress sends Next to the ComingSoon stage, and practice then plays stage 7 with
		// four invaders. A kill there respawns, so the count stays 4 and play stays in Input.
		UserDataManager.Instance.CurrentStage = 8;
		UserDataManager.Instance.LastClearStage = 7;
		UserDataManager.Instance.CurTutorial = eTutorialType.Finished;
		Do("click Next", "click PracticeButton", "wait 5");
		Assert.Equal(4, Invaders.Length);

		Fire(4);
		Assert.Equal(4, Invaders.Length);
		Assert.Equal(eGameState.Input, Game.CurrentState);
	}

	[Theory]
	[InlineData(1, "Right", false)]
	[InlineData(2, "Left Right Up Down", true)]
	[InlineData(3, "Down", false)]
	[InlineData(4, "Left Right Up Down", true)]
	[InlineData(5, "Left Right Up Down", true)]
	public void EachStepGatesMovesAndFireWhileItGuides(int stage, string allowed, bool canFire)
	{
		Load(stage);
		TutorialManager tutorial = TutorialManager.Instance;

		// Tests CanMoveBlock against each direction in the order Left, Right, Up, Down. Stage 1
		// allows only right, stage 3 only down, and neither allows fire.
		string moves = string.Join(" ", new[] { MoveDirection.Left, MoveDirection.Right, MoveDirection.Up, MoveDirection.Down }.Where(tutorial.CanMoveBlock));
		Assert.Equal(allowed, moves);
		Assert.Equal(canFire, tutorial.CanFireMissile());
	}

	/// <summary>
	/// Leaves only num at the bottom-left tile, fires, and waits a second for the result.
	/// </summary>
	static void Fire(int num)
	{
		SetBoard(new int[4], new int[4], new int[4], new[] { num, 0, 0, 0 });
		Do("click AttackButton", "wait 1");
	}
}

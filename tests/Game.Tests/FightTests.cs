/*
 * Tests for the fight loop: firing missiles at invaders, missile accounting, the success and fail
 * flows, invaders stepping down, the state table and the camera. Each test starts a stage with
 * Play or Load, sets the board with OneBlock, drives the game with text commands through Do, and
 * then checks GameManager state, the invader list and which objects are shown. Moves issues swipes
 * and waits out the animation states, so that a changed Game.Turn marks a move that really
 * happened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : GameTest
{
	/// <summary>
	/// One row of four empty tiles, passed to SetBoard.
	/// </summary>
	static readonly int[] Empty = { 0, 0, 0, 0 };

	/// <summary>
	/// SetBoard takes rows top first and places row index 3 at y = 3 - 3 = 0, so the only block is
	/// num at the bottom-left tile.
	/// </summary>
	static void OneBlock(int num) => SetBoard(Empty, Empty, Empty, new[] { num, 0, 0, 0 });

	/// <summary>
	/// Makes count swipes that change Game.Turn. It cycles right, left, up and down because a swipe
	/// that moves no block leaves the turn unchanged.
	/// </summary>
	static void Moves(int count)
	{
		string[] directions = { "right", "left", "up", "down" };
		// The 40-swipe cap ends the loop even if the board stops accepting moves.
		for (int i = 0; count > 0 && i < 40; i++)
		{
			int turn = Game.Turn;
			Do(directions[i % 4]);
			// Waits in 0.1-second steps, at most 20 times, while blocks or enemies are moving.
			// This way the turn is read, and the next swipe sent, only after the animation
			// settles.
			for (int wait = 0; wait < 20 && (Game.CurrentState == eGameState.BlockMoving || Game.CurrentState == eGameState.EnemyMoving); wait++)
			{
				Do("wait 0.1");
			}
			if (Game.Turn != turn)
			{
				count--;
			}
		}
	}

	/// <summary>
	/// The "Count" label under AttackButton, which shows the missiles left.
	/// </summary>
	static string ButtonCount => Utility.FindInChild("Count", Program.Find("AttackButton").transform).GetComponent<UILabel>().text;

	static string PopupText(string popup) => Utility.FindInChild("Text", Program.Find(popup).transform).GetComponent<UILabel>().text;

	/// <summary>
	/// The y location of each invader, in the order Invaders lists them (core by core).
	/// </summary>
	static float[] Rows => Invaders.Select(enemy => enemy.location.y).ToArray();

	[Fact]
	public void FiringUntilAnInvadersNumberReachesZeroKillsIt()
	{
		// Stage six starts with eight missiles. After one shot from the 4 block, seven remain and
		// the bottom invader reads 4, so the second shot brings it to zero.
		Play(6);
		List<Enemy> dead = new List<Enemy>();
		// Records each enemy sent with Enemy_Dead, so the test can check that exactly one death
		// happened.
		NotificationCenter.Instance.AddObserver(n => dead.Add((Enemy)n.userInfo["enemy"]), Message.Enemy_Dead);
		Enemy bottom = EnemyManager.Instance.bottomEnemy;
		OneBlock(4);

		Do("click AttackButton");
		Assert.Equal("4", bottom.label.text);
		Assert.Equal(7, Game.Attack_Count);
		Assert.Equal(7, UIManager.Instance.UIMissileCount.mActiveMissiles.Count);
		Assert.Equal("7", ButtonCount);

		Do("click AttackButton");
		Assert.Equal(new[] { bottom }, dead);
		Assert.DoesNotContain(bottom, Invaders);
		Assert.False(bottom.gameObject.activeSelf);
		Assert.Equal(6, Game.Attack_Count);
		Assert.Equal("6", ButtonCount);
	}

	[Fact]
	public void ClearingStageSevensWavesShowsSuccessAndNextIsComingSoon()
	{
		// On stage seven, two shots clear the first wave. One core then remains, with invaders on
		// rows 2 and 3.
		Play(7);
		OneBlock(4);
		Do("click AttackButton", "click AttackButton");

		Assert.Single(EnemyManager.Instance.coreList);
		Assert.Equal(new[] { 2f, 3f }, Rows);

		// A 16 block clears the second wave, which ends the stage in Success.
		OneBlock(16);
		Do("click AttackButton", "click AttackButton");

		Assert.Empty(Invaders);
		Assert.Equal(eGameState.Success, Game.CurrentState);
		Assert.True(Shown("SuccessPopup"));

		// Stage seven is the last one, so Next shows ComingSoon instead of a new stage, yet the
		// saved stage still advances to 8.
		Do("click Next");
		Assert.False(Shown("SuccessPopup"));
		Assert.True(Shown("Label (ComingSoon)"));
		Assert.Equal(8, UserDataManager.Instance.CurrentStage);
	}

	[Fact]
	public void NextAfterClearingStageSixShowsStageSeven()
	{
		Play(6);
		// Three shots from a 64 block clear stage six. Next then waits at the start prompt of
		// stage seven, which has 10 missiles.
		OneBlock(64);
		Do("click AttackButton", "click AttackButton", "click AttackButton", "click Next");

		Assert.Equal(eGameState.PressToStart, Game.CurrentState);
		Assert.Equal("Stage 7", Text("Stage Label"));
		Assert.True(Shown("Label (PressToStart)"));
		Assert.Equal(10, Game.Attack_Count);
	}

	[Fact]
	public void SpendingEveryMissileWithInvadersLeftFailsAndRetryPlaysTheStageAgain()
	{
		Play(6);
		// A 2 block is too weak to clear the stage, so eight clicks spend all eight missiles. The
		// one-second wait lets the fail check run.
		OneBlock(2);
		for (int i = 0; i < 8; i++)
		{
			Do("click AttackButton");
		}
		Do("wait 1");

		Assert.NotEmpty(Invaders);
		Assert.Equal(eGameState.Fail, Game.CurrentState);
		Assert.Equal("Out of missiles", PopupText("FailPopup"));

		// Retry reloads the same stage with the missile count and its label back at 8.
		Do("click Retry");
		Assert.False(Shown("FailPopup"));
		Assert.Equal(eGameState.PressToStart, Game.CurrentState);
		Assert.Equal("Stage 6", Text("Stage Label"));
		Assert.True(Shown("Label (PressToStart)"));
		Assert.Equal(8, Game.Attack_Count);
		Assert.Equal("8", ButtonCount);
	}

	[Fact]
	public void InvadersNearingTheLineWarnThenCrossingItOffersTheAdThenFails()
	{
		Play(6);
		// After four moves the invaders are close enough to show Danger and to mark the next turn
		// as game over. Four more moves take them across the line.
		Moves(4);
		Assert.True(Shown("Danger"));
		Assert.True(Game.NextTurnIsGameOver);

		Moves(4);
		Do("wait 1");
		Assert.Equal(eGameState.Fail, Game.CurrentState);
		Assert.True(Shown("LineOverGameFailProduction"));
		Assert.True(Shown("AdsPopup"));
		// A popup scale of one means the ads popup has finished opening.
		Assert.Equal(Vector3.one, Utility.FindInChild("Popup", Program.Find("AdsPopup").transform).localScale);

		// Declining the ad leaves the fail popup, which gives the crossing as the reason.
		Do("click No");
		Assert.False(Shown("AdsPopup"));
		Assert.Equal("The invaders crossed the line", PopupText("FailPopup"));
	}

	[Fact]
	public void YesOnTheAdsPopupRestartsTheStage()
	{
		Play(6);
		Moves(8);
		// Accepting the ad restarts the stage: invaders back on rows 1, 2 and 3, and 8 missiles.
		Do("wait 1", "click Yes");

		Assert.False(Shown("AdsPopup"));
		Assert.Equal(eGameState.PressToStart, Game.CurrentState);
		Assert.True(Shown("Label (PressToStart)"));
		Assert.Equal(new[] { 1f, 2f, 3f }, Rows);
		Assert.Equal(8, Game.Attack_Count);
	}

	[Fact]
	public void RegularMissilesAreSpentBeforeBonusOnes()
	{
		Play(6);
		// One regular and one bonus missile. The first shot spends the regular one and returns to
		// Input. The second uses the bonus missile, and with invaders left the stage fails.
		Game.Attack_Count = 1;
		Game.Bonus_Attack = 1;

		Do("click AttackButton");
		Assert.Equal(1, Game.Bonus_Attack);
		Assert.False(Game.isBonusMissile);
		Assert.Equal(eGameState.Input, Game.CurrentState);

		Do("click AttackButton");
		Assert.Equal(0, Game.Attack_Count);
		Assert.True(Game.isBonusMissile);
		Assert.Equal(eGameState.Fail, Game.CurrentState);
	}

	[Fact]
	public void FiringInFeverOrPracticeCostsNoMissile()
	{
		Play(6);
		// The fever hook needs 1.2 seconds to reach FeverTime, and a shot in that state leaves the
		// count at 8.
		Game.OnClick_Fever_TEST();
		Do("wait 1.2");
		Assert.Equal(eGameState.FeverTime, Game.CurrentState);
		Do("click AttackButton");
		Assert.Equal(8, Game.Attack_Count);

		// Stage eight is beyond the data, so PracticeButton plays an earlier stage, and firing
		// there leaves its 10 missiles.
		Load(8);
		Do("click PracticeButton", "wait 5", "click AttackButton");
		Assert.Equal(10, Game.Attack_Count);
	}

	[Fact]
	public void EveryFourthRealMoveTheInvadersStepDownTheirRows()
	{
		Play(6);
		// The third invader gets value 64 and Down_Tile_Count 2, so later it steps two rows where
		// the others step one.
		Invaders[2].Enemy_Data = new Enemy_Data { Value = 64, X = 1, Y = 3, Down_Tile_Count = 2 };
		Do("click AttackButton");
		OneBlock(2);
		Do("left", "down");
		Assert.Equal(4, Game.Turn);

		// Turn counts down from 4. Three moves bring it to 1 with the rows unchanged. The fourth
		// resets it to 4 and steps the invaders: rows 1 and 2 go to 0 and 1, and the 64 invader
		// goes from row 3 to 1.
		Moves(3);
		Assert.Equal(1, Game.Turn);
		Assert.Equal(new[] { 1f, 2f, 3f }, Rows);

		Moves(1);
		Assert.Equal(4, Game.Turn);
		Assert.Equal(new[] { 0f, 1f, 1f }, Rows);
	}

	[Fact]
	public void ANewWaveRefillsTheTurnCountdown()
	{
		Play(7);
		// Two moves use up part of the countdown. Clearing the wave with an 8 block brings the
		// next wave and refills Turn to 4. Four more moves then step the new wave from rows 2 and
		// 3 down to rows 1 and 2.
		Moves(2);
		OneBlock(8);
		Do("click AttackButton", "click AttackButton");
		Assert.Equal(4, Game.Turn);

		Moves(4);
		Assert.Equal(new[] { 1f, 2f }, Rows);
	}

	[Theory]
	[InlineData(eGameState.PressToStart, eGameState.StartProduction, true)]
	[InlineData(eGameState.PressToStart, eGameState.Input, false)]
	[InlineData(eGameState.BlockMoving, eGameState.MissileFire, true)]
	[InlineData(eGameState.EnemyMoving, eGameState.MissileFire, false)]
	[InlineData(eGameState.FeverTime, eGameState.Input, false)]
	public void TheStateTableAllowsOnlyListedMoves(eGameState from, eGameState to, bool allowed)
	{
		// TryChangeState changes CurrentState only when the table lists the move. Otherwise the
		// state stays at from.
		Program.Load();
		Game.CurrentState = from;
		Game.TryChangeState(to);
		Assert.Equal(allowed ? to : from, Game.CurrentState);
	}

	[Fact]
	public void SuccessFailAndFinalMissileCannotBeLeft()
	{
		Program.Load();
		// No target value, including the state itself, moves Success, Fail or CheckToFinalMissile.
		foreach (eGameState from in new[] { eGameState.Success, eGameState.Fail, eGameState.CheckToFinalMissile })
		{
			foreach (eGameState to in Enum.GetValues<eGameState>())
			{
				Game.CurrentState = from;
				Game.TryChangeState(to);
				Assert.Equal(from, Game.CurrentState);
			}
		}
	}

	[Fact]
	public void TheCameraFollowsTheBottomInvader()
	{
		Play(6);
		Transform camera = Program.Find("Main Camera").transform;
		OneBlock(8);
		// After an 8 block hits it, the bottom invader reads 16. The camera stays 0.45 below it,
		// to three decimals, both before and after four moves.
		Do("click AttackButton");

		Enemy bottom = EnemyManager.Instance.bottomEnemy;
		Assert.Equal(16, bottom.Value);
		Assert.Equal(bottom.transform.position.y - 0.45f, camera.position.y, 3);

		Moves(4);
		Assert.Equal(bottom.transform.position.y - 0.45f, camera.position.y, 3);
	}
}

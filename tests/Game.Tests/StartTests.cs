/*
 * Tests for how the start screen depends on the saved stage. Stage one starts a new player. Stage
 * six plays in Normal mode. A stage beyond the data shows ComingSoon and offers practice of the
 * last cleared stage. The distance lines are built once and relabelled on later starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void NewPlayerPressesStartAndTheBoardAndInvaderAppear()
	{
		Program.Load();

		Assert.Equal("Stage 1", Text("Stage Label"));
		Assert.True(Shown("Label (PressToStart)"));
		Assert.Equal(eGameState.PressToStart, Game.CurrentState);

		// After the five-second start, the board holds two blocks, one invader of value 4, 10
		// missiles and the English logo.
		Do("click PressToStart", "wait 5");

		Assert.Equal(eGameState.Input, Game.CurrentState);
		Assert.True(Shown("Tiles"));
		Assert.Equal(2, BlockCount);
		Assert.Equal(4, Invaders[0].Value);
		Assert.Equal("10", Utility.FindInChild("Count", Program.Find("AttackButton").transform).GetComponent<UILabel>().text);
		Assert.Equal("English", Program.Find("Logo").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void SavedStageSixPlaysAsANormalStage()
	{
		Load(6);

		Assert.Equal("Stage 6", Text("Stage Label"));
		Assert.Equal(eGameMode.Normal, Game.CurrentGameMode);
		Assert.False(Shown("PracticeButton"));
		Assert.Equal(6, Game.stageData.Index);
	}

	[Fact]
	public void StageBeyondTheDataShowsComingSoonAndPracticesTheLastClearedStage()
	{
		// Load(8) saves stage 7 as last cleared. Start does nothing here, and practice plays stage
		// 7.
		Load(8);

		Assert.True(Shown("Label (ComingSoon)"));
		Assert.False(Shown("Stage Label"));

		Do("click PressToStart");
		Assert.Equal(eGameState.PressToStart, Game.CurrentState);

		Do("click PracticeButton", "wait 5");

		Assert.Equal(eGameState.Input, Game.CurrentState);
		Assert.Equal(eGameMode.PracticeMode, Game.CurrentGameMode);
		Assert.Equal(7, Game.stageData.Index);
	}

	[Fact]
	public void DistanceLinesAreMadeOnceAndRelabelledOnLaterStarts()
	{
		// Restarting and starting again must not double the lines: 20 stay active, and the second
		// one reads 8.
		Play(6);
		Game.GameReStart();
		Do("click PressToStart", "wait 5");

		DistanceLine[] lines = Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<DistanceLine>()).Where(line => line != null).ToArray();
		Assert.Equal(20, lines.Length);
		Assert.Equal("8", lines[1].distance.text);
	}
}

/*
 * Tests for the pause menu, the sound toggles, the language choice, restart, the back-key quit
 * prompt and the video ad button. A ten-second DOTween probe shows whether pausing stops tweens.
 * The audio checks read the mute flag and the recorded one-shots of the scene's AudioSource
 * components.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void PauseOpensTheOptionsAndFreezesTweens()
	{
		Load(6);
		float probe = 0f;
		// The probe tween runs from 0 to 10 over ten seconds. While the game is paused it must
		// still read 0.
		DOTween.To(() => probe, value => probe = value, 10f, 10f);
		Do("click PauseButton");

		Assert.True(Shown("OptionPopup"));
		Assert.Equal(0f, probe);
	}

	[Fact]
	public void CloseResumesTweens()
	{
		Load(6);
		float probe = 0f;
		DOTween.To(() => probe, value => probe = value, 10f, 10f);
		// Closing the options lets the probe tween move past 0.
		Do("click PauseButton", "click Close");

		Assert.False(Shown("OptionPopup"));
		Assert.True(probe > 0f);
	}

	[Fact]
	public void BgmToggleSwitchesItsIconAndMutesTheMusic()
	{
		Load(6);
		AudioSource music = Program.Find("BgmSoundManager").GetComponent<AudioSource>();
		Assert.False(music.mute);

		Do("click PauseButton", "click BGM");

		Assert.Equal("bt_bgm_off", Icon("BGM"));
		Assert.True(music.mute);
	}

	[Fact]
	public void SfxToggleSwitchesItsIconAndSilencesEffects()
	{
		Load(6);
		Do("click PauseButton", "click SFX");
		Assert.Equal("bt_sfx_off", Icon("SFX"));

		// The recorded one-shots are cleared first, so that reopening the menu with SFX off must
		// record none.
		var sounds = Program.Find("GameSceneSound").GetComponent<AudioSource>().oneShots;
		sounds.Clear();
		Do("click Close", "click PauseButton");
		Assert.Empty(sounds);
	}

	[Fact]
	public void ChoosingKoreanRelabelsTheScreenAndTheLogo()
	{
		Load(6);
		// Choosing Korean relabels the start prompt and switches the logo sprite to the Korean
		// one.
		Do("click PauseButton", "select Korean");

		Assert.Equal("터치하여 시작", Text("Label (PressToStart)"));
		Assert.Equal("Korean", Program.Find("Logo").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void RestartReloadsTheSceneOnTheSameStage()
	{
		Play(6);
		// Restart builds a new GameManager, so the check compares instances. The stage number is
		// kept.
		GameManager before = Game;
		Do("click PauseButton", "click Restart");

		Assert.NotSame(before, Game);
		Assert.Equal(eGameState.PressToStart, Game.CurrentState);
		Assert.Equal("Stage 6", Text("Stage Label"));
		Assert.False(Shown("OptionPopup"));
	}

	[Fact]
	public void BackKeyAsksToQuitAndOnlyOkQuits()
	{
		Load(6);
		// Back opens the quit prompt. NO closes it and leaves quitRequested false, which GameTest
		// resets for each test. Only OK sets it.
		Do("back");
		Assert.Equal("Do you want to quit the game?", PopupText("MessagePopup"));

		Do("click NO");
		Assert.False(Shown("MessagePopup"));
		Assert.False(Application.quitRequested);

		Do("back", "click OK");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void WatchingTheVideoGrantsOneBonusMissile()
	{
		Load(6);
		Assert.Equal("Watch Video", AdsLabel());
		int missiles = Game.Attack_Count;

		// Watching the video hides the button and opens the reward popup. GET adds one missile,
		// and the popup closes itself about 2.5 seconds later.
		Do("click AdsButton", "wait 0.5");
		Assert.False(Shown("AdsButton"));
		Assert.True(Shown("AdsRewardPopup"));

		Do("click GET");
		Assert.Equal(missiles + 1, Game.Attack_Count);
		Assert.True(Shown("AdsRewardPopup"));
		Do("wait 2.5");
		Assert.False(Shown("AdsRewardPopup"));
	}

	[Fact]
	public void AdsButtonHidesInPlayReturnsOnResetAndASecondMissShowsNoAds()
	{
		Load(6);
		// While the button is hidden during play, its shadow keeps the same scale across both
		// waits.
		Transform shadow = Utility.FindInChild("Shadow", Program.Find("AdsButton").transform);
		Do("click PressToStart");
		Assert.False(Shown("AdsButton"));
		Vector3 hiddenScale = shadow.localScale;
		Do("wait 0.4");
		Assert.Equal(hiddenScale, shadow.localScale);
		Do("wait 0.4");
		Assert.Equal(hiddenScale, shadow.localScale);

		Game.GameReStart();
		Do("wait 1");
		Assert.Equal("Watch Video", AdsLabel());

		// After the player has watched one video, the next restart labels the button "No Ads", and
		// clicking it explains that no video is ready.
		Do("click AdsButton", "wait 0.5", "click PressToStart");
		Game.GameReStart();
		Do("wait 1");
		Assert.Equal("No Ads", AdsLabel());

		Do("click AdsButton");
		Assert.Equal("No video is ready. Try again later.", PopupText("MessagePopup"));
	}

	[Fact]
	public void ATapWhileTheFirstVideoLoadsIsIgnored()
	{
		Load(6);
		// Reloads scene 0 and ticks one frame, so the first video is still loading when the tap
		// arrives.
		SceneManager.LoadScene(0);
		Engine.Tick(Program.FrameTime);

		Do("click AdsButton");

		Assert.False(Shown("MessagePopup"));
		Assert.Equal("Watch Video", AdsLabel());
	}

	/// <summary>
	/// Sprite name of the named toggle, which shows its on or off icon.
	/// </summary>
	static string Icon(string name) => Program.Find(name).GetComponent<UISprite>().spriteName;

	static string AdsLabel() => Utility.FindInChild("Label", Program.Find("AdsButton").transform).GetComponent<UILabel>().text;

	static string PopupText(string popup) => Utility.FindInChild("Text", Program.Find(popup).transform).GetComponent<UILabel>().text;
}

/*
 * Tests the game screens by scripting the World with screen action calls, key presses, waits and
 * ufe commands, then checking which objects are active, which texture each button shows and what
 * the log holds. Match goes from home through character select into a running match.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game screens on the UFE stand-in: home menu, match HUD, pause, end of match, credits, stage transition.</summary>
public class GameScreenTests
{
	static string Texture(string path) { return Host.Find(path).GetComponent<Renderer>().sharedMaterial.mainTexture.name; }

	static void Match()
	{
		World.Home();
		World.Run("call HomeScreen(Clone) Action_PlayButton", "wait 1", "ufe begin", "wait 0.1");
	}

	[Fact]
	public void HomePanelsOpenAndBackClosesTheOneOpen()
	{
		if (World.Fresh(this)) return;
		World.Home();
		// Each home panel opens from its button and the back key closes it again.
		foreach (string panel in new[] { "Option", "Hint", "Shop" })
		{
			World.Run("call HomeScreen(Clone) Action_" + panel + "Button");
			Assert.True(World.Active("HomeScreen(Clone)/" + panel + "Panel"));
			World.Run("key Escape");
			Assert.False(World.Active("HomeScreen(Clone)/" + panel + "Panel"));
		}
		World.Run("call HomeScreen(Clone) Action_ShopButton", "call HomeScreen(Clone) Action_CloseShopPanel");
		Assert.False(World.Active("HomeScreen(Clone)/ShopPanel"));
	}

	[Fact]
	public void BackClosesOnlyThePanelOpenedLast()
	{
		if (World.Fresh(this)) return;
		World.Home();
		World.Run("call HomeScreen(Clone) Action_OptionButton", "call HomeScreen(Clone) Action_HintButton", "key Escape");
		Assert.False(World.Active("HomeScreen(Clone)/HintPanel"));
		Assert.True(World.Active("HomeScreen(Clone)/OptionPanel"));
		// A second back press does not fall through to the option panel opened earlier.
		World.Run("key Escape");
		Assert.True(World.Active("HomeScreen(Clone)/OptionPanel"));
	}

	[Fact]
	public void SoundAndMusicTogglesSwitchOptionsAndImagesBothWays()
	{
		if (World.Fresh(this)) return;
		World.Home();
		// Counting the log first lets World.Since look only at lines printed after the toggles.
		int before = Engine.Log.Count;
		World.Run("call HomeScreen(Clone) Action_SoundButton");
		Assert.False(UFE.GetSoundFX());
		Assert.Equal("SoundOff", Texture("HomeScreen(Clone)/OptionPanel/SoundButton"));
		// Switching sound off plays no click, while switching it back on plays the select sound.
		Assert.DoesNotContain("[audio]", World.Since(before));
		World.Run("call HomeScreen(Clone) Action_SoundButton");
		Assert.True(UFE.GetSoundFX());
		Assert.Equal("SoundOn", Texture("HomeScreen(Clone)/OptionPanel/SoundButton"));
		Assert.Contains("[audio] select", World.Since(before));
		World.Run("call HomeScreen(Clone) Action_MusicButton");
		Assert.False(UFE.GetMusic());
		Assert.Equal("MusicOff", Texture("HomeScreen(Clone)/OptionPanel/MusicButton"));
		// The pause panel's buttons toggle the same settings: music goes back on, sound goes off,
		// and the pause panel's images follow.
		World.Run("call GameUI Action_MusicButton", "call GameUI Action_SoundButton");
		Assert.True(UFE.GetMusic());
		Assert.False(UFE.GetSoundFX());
		Assert.Equal("MusicOn", Texture("GameUI/PausePanel/MusicButton"));
		Assert.Equal("SoundOff", Texture("GameUI/PausePanel/SoundButton"));
	}

	[Fact]
	public void DifficultyCyclesUnderFuzzyAiOnly()
	{
		if (World.Fresh(this)) return;
		World.Home();
		Assert.Equal(AIDifficultyLevel.Easy, UFE.GetAIDifficulty().difficultyLevel);
		// While the engine is still RandomAI the difficulty button changes nothing; under FuzzyAI
		// it cycles Easy to Normal, Hard and back to Easy.
		World.Run("call HomeScreen(Clone) Action_DifficultyButton");
		Assert.Equal(AIDifficultyLevel.Easy, UFE.GetAIDifficulty().difficultyLevel);
		World.Run("call HomeScreen(Clone) Action_AiEngineButton");
		Assert.Equal(AIEngine.FuzzyAI, UFE.GetAIEngine());
		Assert.Equal("FuzzyAI", Texture("HomeScreen(Clone)/OptionPanel/AiEngineButton"));
		foreach (string level in new[] { "Normal", "Hard", "Easy" })
		{
			World.Run("call HomeScreen(Clone) Action_DifficultyButton");
			Assert.Equal(level, UFE.GetAIDifficulty().difficultyLevel.ToString());
			Assert.Equal(level, Texture("HomeScreen(Clone)/OptionPanel/DifficultyButton"));
		}
		World.Run("call HomeScreen(Clone) Action_AiEngineButton");
		Assert.Equal(AIEngine.RandomAI, UFE.GetAIEngine());
	}

	[Fact]
	public void PlayShowsCharacterSelectHalfASecondLaterOncePerVisit()
	{
		if (World.Fresh(this)) return;
		World.Home();
		// Two quick presses still give a single call, and the screen appears between 0.4 and 0.6
		// seconds after the press.
		World.Run("call HomeScreen(Clone) Action_PlayButton", "call HomeScreen(Clone) Action_PlayButton", "wait 0.4");
		Assert.Null(GameObject.Find("CharacterSelectScreen(Clone)"));
		World.Run("wait 0.2");
		Assert.NotNull(GameObject.Find("CharacterSelectScreen(Clone)"));
		Assert.Single(Engine.Log.FindAll(line => line == "call to character selection"));
	}

	[Fact]
	public void MatchHudShowsNamesTimerAlertsBarsAndRoundSounds()
	{
		if (World.Fresh(this)) return;
		Match();
		Assert.Equal("Kai", GameObject.Find("Font1_Prefab(Clone)").GetComponent<GUIText>().text);
		// A timer of 42.4 is shown as 42, and the alert text goes into its own font object, which
		// is gone again 2.1 seconds after the next alert.
		World.Run("ufe timer 42.4", "ufe alert 1 Combo", "ufe life 1 600", "wait 0.5", "gui");
		Assert.Equal("42", GameObject.Find("Font4_Prefab(Clone)").GetComponent<GUIText>().text);
		Assert.Equal("Combo", GameObject.Find("Font3_Prefab(Clone)").GetComponent<GUIText>().text);
		Assert.True(World.Printed("BeginGroup (x:125, y:0, width:375, height:20)"));
		World.Run("ufe alert 0 Round 2", "wait 2.1");
		Assert.Null(GameObject.Find("Font3_Prefab(Clone)"));
		int before = Engine.Log.Count;
		// Within 1.4 seconds of a lost round the music drops to 0.1 and the lose sound plays, but
		// full volume is not back yet; it returns 0.2 seconds later and a won-round marker is
		// drawn.
		World.Run("ufe round-end 2", "wait 1.4");
		Assert.Contains("[music] volume 0.1\n[audio] youloose", World.Since(before));
		Assert.DoesNotContain("volume 1", World.Since(before));
		World.Run("wait 0.2", "gui");
		Assert.True(World.Printed("[music] volume 1"));
		Assert.True(World.Printed("DrawTexture (x:700, y:0, width:15, height:15) RoundWon"));
	}

	[Fact]
	public void LifeBarsDrainAtFiveHundredASecondAndJumpUpOnBothSides()
	{
		if (World.Fresh(this)) return;
		Match();
		// With life set to 0, the bar is still drawn 250 wide after a full second, so it falls
		// over time rather than at once.
		World.Run("ufe life 2 0", "wait 1", "gui");
		Assert.True(World.Printed("[gui]   BeginGroup (x:0, y:0, width:250"));
		// Raising life to 900 on each side shows a 450-wide bar within 0.3 seconds, placed at x 0
		// on one side and x 50 on the other.
		World.Run("ufe life 2 900", "wait 0.1", "ufe life 1 900", "wait 0.3", "gui");
		Assert.True(World.Printed("[gui]   BeginGroup (x:0, y:0, width:450, height:20)"));
		Assert.True(World.Printed("[gui]   BeginGroup (x:50, y:0, width:450, height:20)"));
	}

	[Fact]
	public void InputHistoryKeepsTwelveEntries()
	{
		if (World.Fresh(this)) return;
		Match();
		// Fifteen inputs for player 1 leave twelve entries, and an input of 0 for player 2 adds
		// nothing. The private lists are read by reflection.
		for (int i = 0; i < 15; i++) World.Run("ufe input 1 2");
		World.Run("ufe input 2 0");
		GUIScript gui = GameObject.Find("GameUI").GetComponent<GUIScript>();
		FieldInfo history = typeof(GUIScript).GetField("player1ButtonPresses", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Equal(12, ((ICollection)history.GetValue(gui)).Count);
		Assert.Empty((ICollection)typeof(GUIScript).GetField("player2ButtonPresses", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gui));
	}

	[Fact]
	public void BackOrStartPausesAndResumesDuringPlay()
	{
		if (World.Fresh(this)) return;
		Match();
		// Back pauses the match, opens the pause panel and hides the button pad and the timer;
		// back again resumes, and Return does the same both ways.
		World.Run("key Escape", "wait 0.1");
		Assert.True(UFE.isPaused());
		Assert.True(World.Active("GameUI/PausePanel"));
		Assert.False(World.Active("CF-UFE-4Buttons(Clone)"));
		Assert.False(World.Active("Font4_Prefab(Clone)"));
		World.Run("key Escape");
		Assert.False(UFE.isPaused());
		Assert.True(World.Active("CF-UFE-4Buttons(Clone)"));
		World.Run("key Return");
		Assert.True(UFE.isPaused());
		World.Run("key Return");
		Assert.False(UFE.isPaused());
		Assert.False(World.Active("GameUI/PausePanel"));
		Assert.True(World.Active("CF-UFE-4Buttons(Clone)"));
	}

	[Fact]
	public void StartIsIgnoredWhileAMenuScreenExists()
	{
		if (World.Fresh(this)) return;
		Match();
		// The character selection button opens a menu screen, and Start must not pause the match
		// under it.
		World.Run("call GameUI Action_CharacterSelectionButton", "wait 0.1", "key Return");
		Assert.False(UFE.isPaused());
	}

	[Fact]
	public void EndPanelOpensOnlyWithNoMenuScreenAndBackGoesHome()
	{
		if (World.Fresh(this)) return;
		Match();
		// A game end while a menu screen is open shows no end panel; after the match begins again
		// it does, and back from it goes home.
		World.Run("call GameUI Action_CharacterSelectionButton", "ufe game-end 1");
		Assert.False(World.Active("GameUI/LevelCompletePanel"));
		World.Run("wait 0.1", "ufe begin", "wait 0.1", "ufe game-end 1");
		Assert.True(World.Active("GameUI/LevelCompletePanel"));
		World.Run("key Escape", "wait 0.1");
		Assert.False(World.Active("GameUI/LevelCompletePanel"));
		Assert.NotNull(GameObject.Find("HomeScreen(Clone)"));
		Assert.True(World.Printed("[ufe] game ended"));
	}

	[Fact]
	public void PauseMenuHomeRemovesTheMatchAndShowsTheIntro()
	{
		if (World.Fresh(this)) return;
		Match();
		// Home from the pause menu removes the match HUD and unpauses; the end panel's level and
		// home buttons then lead to stage select and home.
		World.Run("key Escape", "call GameUI Action_HomeButtonOnPauseMenu", "wait 0.1");
		Assert.Null(GameObject.Find("Font1_Prefab(Clone)"));
		Assert.Null(GameObject.Find("Info"));
		Assert.False(UFE.isPaused());
		Assert.NotNull(GameObject.Find("HomeScreen(Clone)"));
		World.Run("ufe begin", "ufe game-end 1", "call GameUI Action_LevelSelectionButton", "wait 0.1");
		Assert.NotNull(GameObject.Find("StageSelectScreen(Clone)"));
		Assert.False(World.Active("GameUI/LevelCompletePanel"));
		World.Run("ufe begin", "ufe game-end 1", "call GameUI Action_HomeButtonOnLevelComplete", "wait 0.1");
		Assert.NotNull(GameObject.Find("HomeScreen(Clone)"));
	}

	[Fact]
	public void CreditsBackButtonShowsTheIntro()
	{
		if (World.Fresh(this)) return;
		World.Home();
		World.Run("call HomeScreen(Clone) Action_PlayButton", "wait 1", "active CreditsScreen on", "wait 0.1", "gui");
		Assert.True(World.Printed("Button (x:540, y:620, width:200, height:80)"));
		// Mouse y counts from the bottom and GUI y from the top. On a 720-pixel-high screen, y 100
		// is GUI y 620, the button's top edge, and x 640 lies between 540 and 740, so the click
		// hits the back button.
		World.Run("click 640 100", "wait 0.1");
		Assert.NotNull(GameObject.Find("HomeScreen(Clone)"));
		Assert.Null(GameObject.Find("CharacterSelectScreen(Clone)"));
	}

	[Fact]
	public void FireScreenAnimatesThenTheStageStarts()
	{
		if (World.Fresh(this)) return;
		Match();
		// Opening the fire screen plays the parry sound, shows its parts and moves Part_1 up
		// within 1.1 seconds.
		World.Run("ufe game-end 1", "call GameUI Action_LevelSelectionButton", "wait 0.1", "active StageSelectScreen(Clone)/FireScreen on", "wait 1.1");
		Assert.True(World.Printed("[audio] parry"));
		Assert.True(World.Active("Part_Border_1"));
		Assert.True(World.Active("Particles_1"));
		Assert.True(Host.Find("Part_1").transform.localPosition.y > 2.47f);
		// Game Begin lines are counted before the animation ends, so exactly one new begin is
		// expected after it, with the stage select screen gone.
		int begins = Engine.Log.FindAll(line => line.Contains("Game Begin")).Count;
		World.Run("wait 4.5");
		Assert.True(World.Printed("Animation Complete"));
		Assert.Equal(begins + 1, Engine.Log.FindAll(line => line.Contains("Game Begin")).Count);
		Assert.Null(GameObject.Find("StageSelectScreen(Clone)"));
	}
}

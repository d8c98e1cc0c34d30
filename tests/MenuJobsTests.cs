// The main menu's jobs, run from the host through its scene list: options, championship, practice,
// extra tracks, small menu jobs; the unlock rules and the AI speed they feed. (Statistics:
// ServerJobsTests.)
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// All the tests drive the same engine loop and read its trace, so Dispose resets it after each
/// one.
/// </summary>
public class MenuJobsTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.Reset();
	}

	// The menu on a fresh saves folder whose difficulty-1 placings and best laps are these.
	static void MenuWith(Dictionary<int, int> placings, Dictionary<int, float> bestLaps)
	{
		// The placings and best laps are saved and the host is started again on that folder, so
		// the menu reads them from the saves as a real launch would.
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		foreach (KeyValuePair<int, int> p in placings)
			MainScript.Colocacoes[1][p.Key] = p.Value;
		foreach (KeyValuePair<int, float> t in bestLaps)
			MainScript.MelhoresTempos[t.Key] = t.Value;
		Navigation_Intermediate.SavePlayerPositions();
		Navigation_Intermediate.SaveBestLaps();
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
	}

	static string Last(string prefix)
	{
		// Returns the newest trace line with the prefix, or null if there is none, so a text can
		// be checked after the screen has updated it several times.
		return EngineLoop.TraceLines.FindLast(l => l.StartsWith(prefix));
	}

	[Fact]
	public void OptionsAreSavedShownAgainAfterARestartAndTakeEffect()
	{
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		TestHost.Run("press CallOptions", "press SetCameraToPerspective", "press SetDifficultyToHard");
		// A drag of each slider sets its value, and the slider calls its method.
		Navigation_Options.Instance.progressBar_Music.Value = 0.4f;
		TestHost.Run("press SetMusicPercent");
		Navigation_Options.Instance.progressBar_SoundFX.Value = 0.25f;
		TestHost.Run("press SetSoundFXPercent", "text playerNameInput ACE", "key Escape");
		TestHost.AssertInOrder("text progressBarPercent_Music: 40%", "text progressBarPercent_SoundFX: 25%", "text playerNameInput: ACE",
			"show PANEL_MAIN_MENU");
		// The music volume takes effect at once, before any restart.
		Assert.Equal(0.4f, MusicControl.Instance.audio.volume);

		// After the restart the values come from the saves: difficulty 2 from SetDifficultyToHard
		// and cameraSec 2 from SetCameraToPerspective.
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		Assert.Equal(0.4f, MusicControl.Instance.audio.volume);
		Assert.Equal(2, MainScript.dificuldade);
		Assert.Equal(2, MainScript.cameraSec);
		Assert.Equal(0.25f, MainScript.volumefx);
		TestHost.Run("press CallOptions");
		TestHost.AssertInOrder("show PANEL_MENU_OPTIONS", "text playerNameInput: ACE", "text progressBarPercent_Music: 40%",
			"text progressBarPercent_SoundFX: 25%");
		Navigation_Options options = Navigation_Options.Instance;
		// Radio buttons show the choice by color: blue for the chosen button and gray for the
		// other.
		Assert.Equal(SimpleInterfaceManager.Instance.color_Blue, options.camera_RadioButton_Perspective.color);
		Assert.Equal(SimpleInterfaceManager.Instance.color_Gray, options.camera_RadioButton_Top.color);
		Assert.Equal(SimpleInterfaceManager.Instance.color_Blue, options.difficulty_RadioButton_Hard.color);
		Assert.Equal(SimpleInterfaceManager.Instance.color_Gray, options.difficulty_RadioButton_Normal.color);
	}

	[Fact]
	public void ChampionshipFollowsThePlacingsPagesRoundAndStartsTheTrack()
	{
		// A placing of 1 counts as a win. Tracks 0 to 6 are won and track 7 is second, with a best
		// lap of 71.234 s shown as 1:11.234.
		MenuWith(new Dictionary<int, int> { { 0, 1 }, { 1, 1 }, { 2, 1 }, { 3, 1 }, { 4, 1 }, { 5, 1 }, { 6, 1 }, { 7, 2 } },
			new Dictionary<int, float> { { 7, 71.234f } });
		Navigation_RaceChampionship nav = Navigation_RaceChampionship.Instance;

		// It opens on the first track not won: Advanced 02 (track 7), second place, Advanced open, Pro locked.
		TestHost.Run("press CallRaceMenu", "press CallRaceChampionship");
		TestHost.AssertInOrder("show PANEL_RACE_CHAMPIONSHIP", "text championshipTrackName: ADVANCED TRACK 02",
			"show championship_Rank_PlayerPosition_second", "hide topBtn_Championship_Advanced_Padlock");
		Assert.Equal("text championshipBestLap: 1:11.234", Last("text championshipBestLap"));
		Assert.True(nav.topBtn_Championship_Pro_Padlock.activeSelf);
		Assert.True(nav.championship_Btn_Race.activeSelf);

		// Track 8 needs track 7 won.
		TestHost.Run("press ChampionshipTracksPageUp");
		// A track not yet open shows a zero best lap, no race button and the locked notice.
		TestHost.AssertInOrder("text championshipTrackName: ADVANCED TRACK 03", "text championshipBestLap: 0:00.000",
			"hide championship_Btn_Race", "show championship_TrackInfo_trackLocked");

		// The last open track is 10: paging wraps to Novice 01 and back; the locked Pro tab does nothing.
		TestHost.Run("press ChampionshipTracksPageUp", "press ChampionshipTracksPageUp", "press ChampionshipTracksPageUp");
		// From track 8, three pages up reach 9, then 10, then wrap to track 0, Novice 01.
		Assert.Equal("text championshipTrackName: NOVICE TRACK 01", Last("text championshipTrackName"));
		Assert.True(nav.championship_Rank_PlayerPosition_first.activeSelf);
		// The Pro tab is pressed while Pro is locked, so the current tab stays Novice.
		TestHost.Run("press Navigation_RaceChampionship.OnTabPro");
		Assert.Equal(Functionality_Championship.CategoryTab.Novice, Functionality_Championship.Instance.currentTab);
		// Paging down from track 0 wraps to the highest open track, 10, which is Advanced Track
		// 05.
		TestHost.Run("press ChampionshipTracksPageDown");
		Assert.Equal("text championshipTrackName: ADVANCED TRACK 05", Last("text championshipTrackName"));
		Assert.Equal(10, Functionality_Championship.Instance.currentTrackInfo);

		// The Advanced tab jumps to its category's first track, Advanced 01, and starting that
		// race loads Pista06.
		TestHost.Run("press Navigation_RaceChampionship.OnTabAdvanced");
		Assert.Equal("text championshipTrackName: ADVANCED TRACK 01", Last("text championshipTrackName"));
		TestHost.Run("press Navigation_RaceChampionship.StartChampionshipRace");
		TestHost.AssertInOrder("> press Navigation_RaceChampionship.StartChampionshipRace", "scene Loading_Plus_Mobile_New", "scene Pista06");
		Assert.Equal(MainScript.GameModes.Championship, MainScript.currentGameMode);
	}

	[Fact]
	public void PracticeOpensTheWonTracksNextAndStartsTheTrack()
	{
		// With only track 0 won, paging up opens track 1 and no further.
		MenuWith(new Dictionary<int, int> { { 0, 1 } }, new Dictionary<int, float>());
		// isCustomTrack is set true first so the last assert shows that starting practice clears
		// it.
		MainScript.isCustomTrack = true;
		TestHost.Run("press CallRaceMenu", "press CallRacePractice", "press PracticeTracksPageUp");
		Assert.Equal("text practiceTrackName: NOVICE TRACK 02", Last("text practiceTrackName"));
		Assert.True(Navigation_RacePractice.Instance.lowerBtn_Practice.activeSelf);
		Assert.True(Navigation_RacePractice.Instance.topBtn_Practice_Advanced_Padlock.activeSelf);
		// On track 2, which is not open, the practice start button is hidden.
		TestHost.Run("press PracticeTracksPageUp");
		Assert.False(Navigation_RacePractice.Instance.lowerBtn_Practice.activeSelf);

		// Paging back to track 1 and starting the race loads Pista01.
		TestHost.Run("press PracticeTracksPageDown", "press StartPractice");
		TestHost.AssertInOrder("scene Loading_Plus_Mobile_New", "scene Pista01");
		Assert.Equal(MainScript.GameModes.Practice, MainScript.currentGameMode);
		Assert.False(MainScript.isCustomTrack);
	}

	[Fact]
	public void ExtraTracksShowTheirRecordsPageRoundAndStartTheTrack()
	{
		// Track 19 has third place and a best lap of 65.5 s, shown as 1:05.500.
		MenuWith(new Dictionary<int, int> { { 19, 3 } }, new Dictionary<int, float> { { 19, 65.5f } });
		TestHost.Run("press CallRaceMenu", "press CallRaceExtraTracks");
		TestHost.AssertInOrder("text extraTracksTrackName: EXTRA TRACK 01", "show PANEL_RACE_EXTRA_TRACKS");
		// Paging down from Extra Track 01 wraps to Extra Track 06, which is track 19.
		TestHost.Run("press ExtraTracksTracksPageDown");
		TestHost.AssertInOrder("text extraTracksTrackName: EXTRA TRACK 06", "text extraTracksBestLap: 1:05.500",
			"show extraTracks_Rank_PlayerPosition_third");
		TestHost.Run("press StartExtraTracksRace");
		TestHost.AssertInOrder("scene Loading_Plus_Mobile_New", "scene Pista19");
		Assert.Equal(MainScript.GameModes.ExtraTracks, MainScript.currentGameMode);
	}

	[Fact]
	public void RateUsCountsLaunchesFacebookPaysOnceAndThePanelsOpen()
	{
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		Assert.True(MusicControl.Instance.audio.isPlaying);

		// The prompt was put off two days ago; from the fifth launch since, it shows.
		PlayerPrefsX.SetInt("RateStars_Mostrou_dia", DateTime.Now.Day - 2);
		PlayerPrefsX.Save();
		// Each start counts one more launch in RateStars_contador. The rateus prompt exists only
		// on the fifth start.
		for (int launch = 1; launch <= 5; launch++)
		{
			TestHost.StartHost(data, MainScript.loadingStartDatabase);
			Assert.Equal(launch, PlayerPrefsX.GetInt("RateStars_contador"));
			Assert.Equal(launch == 5, GameObject.Find("rateus") != null);
		}
		// OkBotao opens the store page, and the next start shows that the prompt does not come
		// back.
		TestHost.Run("press OkBotao");
		Assert.Equal("url http://market.android.com/details?id=com.galbelor.htr", Last("url "));
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		Assert.Null(GameObject.Find("rateus"));

		// The Facebook page pays 5000 coins once: the button is gone after a restart, the coins stay.
		TestHost.Run("press CallFacebookLikeUs");
		// On this fresh folder the like pays 5000 coins and hides its button. Both stay that way
		// after the restart.
		TestHost.AssertInOrder("url https://www.facebook.com/examplestudio?fref=ts", "hide facebookBTN");
		Assert.Equal(5000u, MainScript.getGrana());
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		Assert.Equal(5000u, MainScript.getGrana());
		Assert.False(Navigation_MainMenu.Instance.facebookBTN.activeSelf);

		// The presses run in one sequence, and AssertInOrder expects their trace lines in the same
		// order. How To Use shows gameplayTouch before its own panel.
		TestHost.Run("press CallMoreGames", "press CallCredits", "press CallMainMenu", "press CallHowToUse", "press CallRateUs");
		TestHost.AssertInOrder("url http://www.studio.example/site/", "show PANEL_MENU_CREDITS", "show PANEL_MAIN_MENU",
			"show gameplayTouch", "show PANEL_MENU_HOW_TO_USE", "url http://market.android.com/details?id=com.galbelor.htr",
			"show PANEL_MAIN_MENU");

		// The saved volumes, after a restart: the older menu's music and the race's sound effects.
		PlayerPrefsX.SetFloat("volumemusic", 0.4f);
		PlayerPrefsX.SetFloat("volumefx", 0.25f);
		PlayerPrefsX.Save();
		// Menu_Plus is the older menu; its musicavolume component takes the saved volumemusic.
		TestHost.StartHost(data, "Menu_Plus");
		Assert.Equal(0.4f, TestHost.Find<musicavolume>().audio.volume);
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		// Starting a championship race brings up ControlaVolume, which takes the saved volumefx.
		TestHost.Run("press CallRaceChampionship", "press StartChampionshipRace");
		Assert.Equal(0.25f, TestHost.Find<ControlaVolume>().audio.volume);
	}

	[Fact]
	public void UnlockRules_EachTrackNeedsThePreviousWon_AdvancedTrack5_ProTrack10_PerDifficulty()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		TestHost.Run("press CallRaceChampionship");
		Navigation_RaceChampionship nav = Navigation_RaceChampionship.Instance;
		Functionality_Championship championship = Functionality_Championship.Instance;
		// Sets the track index and redraws the panel; an active race button means the track can be
		// raced.
		Func<int, bool> open = n =>
		{
			championship.currentTrackInfo = n;
			nav.UpdateInterface();
			return nav.championship_Btn_Race.activeSelf;
		};
		// Row 1 belongs to the default difficulty 1. Writes to it change what open sees without
		// any save.
		int[] row = MainScript.Colocacoes[1];
		// Track 0 is open and track 1 is open once track 0 is won. Track 2 stays shut because
		// track 1 was only second.
		row[0] = 1;
		row[1] = 2;
		Assert.True(open(0));
		Assert.True(open(1));
		Assert.False(open(2));

		// Winning track 5 opens track 6 and the Advanced tier, even with tracks 1 to 4 not won.
		row[5] = 1;
		Assert.True(open(6));
		Assert.True(MainScript.IsAdvancedLevelUnLocked());
		Assert.False(MainScript.IsProLevelUnLocked());
		championship.UpdateMaxNavigable();
		// With Advanced open, navigation reaches track 10, the last Advanced track.
		Assert.Equal(10, championship.maxNavigableIndex);
		TestHost.Run("press Navigation_RaceChampionship.OnTabPro");
		Assert.NotEqual(Functionality_Championship.CategoryTab.Pro, championship.currentTab);
		TestHost.Run("press Navigation_RaceChampionship.OnTabAdvanced");
		Assert.Equal(Functionality_Championship.CategoryTab.Advanced, championship.currentTab);
		Assert.Equal(6, championship.currentTrackInfo);

		// Winning track 10 opens Pro: Practice's range reaches 13 and the Pro tab lands on track
		// 11.
		row[10] = 1;
		Assert.True(MainScript.IsProLevelUnLocked());
		Functionality_Practice.Instance.UpdateMaxNavigable();
		Assert.Equal(13, Functionality_Practice.Instance.maxNavigableIndex);
		TestHost.Run("press Navigation_RaceChampionship.OnTabPro");
		Assert.Equal(Functionality_Championship.CategoryTab.Pro, championship.currentTab);
		Assert.Equal(11, championship.currentTrackInfo);

		// Another difficulty has its own placings.
		MainScript.dificuldade = 0;
		Assert.False(MainScript.IsAdvancedLevelUnLocked());
		Assert.False(open(1));
		championship.UpdateMaxNavigable();
		Assert.Equal(5, championship.maxNavigableIndex);
	}

	[Fact]
	public void AiSpeedRisesWithEveryLeadingWinOfTheDifficulty()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		MainScript.isCustomTrack = false;
		MainScript.dificuldade = 0;
		// Tracks 0 to 5 are won at difficulty 0.
		for (int i = 0; i < 6; i++)
			MainScript.Colocacoes[0][i] = 1;
		// Track 5 won: one tier open, 30 a win.
		Assert.Equal(500 + 6 * 30, MainScript.CalculaAceleracaoIA());
		// Only the unbroken run of wins from track 0 counts. Six wins give 500 + 180 = 680, and a
		// second place at track 3 cuts the run to three, giving 500 + 90 = 590.
		MainScript.Colocacoes[0][3] = 2;
		Assert.Equal(500 + 3 * 30, MainScript.CalculaAceleracaoIA());
	}
}

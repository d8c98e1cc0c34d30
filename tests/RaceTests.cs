// A race and its end: the start from the menu through the host's scene list, then the
// end driven as the track's waypoints would drive it (the stand-in simulates no physics).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RaceTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.Reset();
	}

	// A start of the program on fresh saves: AdMob's exit counter at its start value too.
	internal static void FreshStart(string scene)
	{
		typeof(Navigation_InGame).GetField("playsWithoutInterstitial", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1);
		TestHost.StartHost(TestHost.FreshFolder(), scene);
	}

	// The player taps through the intro and the countdown runs out (5 units at 1/8 per scaled second).
	internal static Instanciador SkipIntroAndCountDown()
	{
		TestHost.Run("key Space");
		EngineLoop.RunSeconds(7f);
		Assert.True(Instanciador.Instance.Started);
		return Instanciador.Instance;
	}

	// What the finish waypoint does when the car crosses the line, once a lap (a second) apart.
	internal static void CrossLine(acelera car, int times)
	{
		for (int i = 0; i < times; i++)
		{
			EngineLoop.RunSeconds(1f);
			car.Lapcomplete = car.voltas > 0;
			car.voltas++;
		}
		// The car's timer reads the lap in Update, the places are sorted in the next FixedUpdate.
		EngineLoop.RunFrames(2);
	}

	static acelera Car(Instanciador race, int slot)
	{
		return race.ingamecars[slot].GetComponent<acelera>();
	}

	static int[] Rivals(Instanciador race)
	{
		return Enumerable.Range(0, 4).Where(i => i != race.playercar).ToArray();
	}

	[Fact]
	public void ChampionshipRaceStartsFromTheMenuAndPausesReslotsAndQuits()
	{
		FreshStart(MainScript.loadingStartDatabase);
		// Parts bought in the garage, and hard, where the rivals take their parts from the config.
		MainScript.Equipamentos[1] = 2;
		MainScript.Equipamentos[4] = 3;
		MainScript.Equipamentos[8] = 4;
		TestHost.Run("press SetDifficultyToHard", "press CallRaceChampionship", "press StartChampionshipRace");
		Assert.Equal("Pista00", Application.loadedLevelName);
		Instanciador race = SkipIntroAndCountDown();

		Assert.Equal(4, race.ingamecars.Select(c => c.name).Distinct().Count());
		acelera player = Car(race, race.playercar);
		Assert.True(player.player);
		Assert.Same(player, Functionality_InGame.Instance.playerCarMechanic);
		Assert.Equal(new[] { 2, 3, 4 }, new[] { player.Chassi, player.pneuR, player.motored });
		Assert.Equal("roda4(Clone)", player.Rodas[0].name);
		foreach (int i in Rivals(race))
			Assert.Equal(LoadingJSON.GetInstance().GetSlotConfiguration(0, i, LoadingJSON.DIFFICULTY_MODE.HARD).acceleration, Car(race, i).aceleracaoJSON.ToString());
		Assert.All(race.ingamecars, c => Assert.True(c.GetComponent<acelera>().active));
		TestHost.AssertInOrder("scene Pista00", "show mainCamera", "text playerCurrentSlot: SLOT " + (race.playercar + 1),
			"text currentGameMode: CHAMPIONSHIP", "text currentGameDifficultyAndTrackName: HARD / NOVICE TRACK 01",
			"text playerCurrentLap: 1", "hide carReslotStatusOff");

		TestHost.Run("press PauseGame", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("show PANEL_IN_GAME_PAUSE", EngineLoop.TraceLines.FindLast(l => l.StartsWith("show PANEL_")));
		TestHost.Run("press PauseGame");
		Assert.Equal(MainScript.DEFAULT_TIME_SCALE, Time.timeScale);
		Assert.Equal("show PANEL_IN_GAME_MAIN_DEFAULT", EngineLoop.TraceLines.FindLast(l => l.StartsWith("show PANEL_")));
		// Resumed before the pause panel's transition ends: time runs on.
		Navigation_InGame.Instance.PauseGame();
		TestHost.Run("press PauseGame", "wait 1");
		Assert.Equal(MainScript.DEFAULT_TIME_SCALE, Time.timeScale);

		// The car goes back onto its slot at the last reslot point and gets power again.
		int from = EngineLoop.TraceLines.Count;
		TestHost.Run("press ReslotCar", "wait 2");
		Assert.False(player.thiswayfolow.recovery);
		Assert.True(player.energized);
		Assert.Equal(new[] { "show tapToReslot", "hide tapToReslot" },
			EngineLoop.TraceLines.Skip(from).Where(l => l.EndsWith(" tapToReslot")));

		// The throttle follows the stick (up is negative; nearly full snaps to full) and falls off when let go.
		TestHost.Run("stick Left Stick Vertical -0.5");
		Assert.Equal(500f, player.playeracell);
		TestHost.Run("stick Left Stick Vertical -0.995");
		Assert.Equal(1000f, player.playeracell);
		TestHost.Run("stick Left Stick Vertical 0");
		Assert.Equal(0f, player.playeracell);

		TestHost.Run("press SetCameraToRacer");
		Assert.Equal(1, MainScript.cameraSec);
		Assert.Equal(1, ((FolowCar)UnityEngine.Object.FindObjectsOfType(typeof(FolowCar))[0]).cameran);

		TestHost.Run("press PauseGame", "press CallMainMenu");
		Assert.DoesNotContain("show PANEL_IN_GAME_MAIN_PRACTICE", EngineLoop.TraceLines);
		Assert.Equal("Menu_Plus_Mobile_New", Application.loadedLevelName);
		Assert.Equal(MainScript.DEFAULT_TIME_SCALE, Time.timeScale);
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}

	[Fact]
	public void PlacesFollowTheLapsAndTheFourthLapEndsTheRaceWithRecordsAndCoinsPaidOnce()
	{
		FreshStart(MainScript.loadingStartDatabase);
		TestHost.Run("press CallRaceChampionship", "press StartChampionshipRace");
		Instanciador race = SkipIntroAndCountDown();
		acelera player = Car(race, race.playercar);
		int[] rivals = Rivals(race);

		CrossLine(Car(race, rivals[0]), 3);
		CrossLine(player, 2);
		Assert.Equal(1, race.ingamecars[rivals[0]].GetComponent<OficialTimer>().position);
		Assert.Equal(2, Functionality_InGame.Instance.playerCarData.position);

		CrossLine(player, 2);
		Assert.Equal(1, Functionality_InGame.Instance.playerCarData.position);
		Assert.False(race.Finished);
		CrossLine(player, 1);
		Assert.True(race.Finished);
		EngineLoop.RunSeconds(4f);

		OficialTimer result = Functionality_InGame.Instance.playerCarData;
		Assert.True(result.BestLapTime > 0.9f && result.BestLapTime < 1.1f);
		Assert.Equal(result.BestLapTime, MainScript.MelhoresTempos[0]);
		Assert.Equal(result.TotalTime, MainScript.TotalTimes[0]);
		Assert.Equal(1, MainScript.Colocacoes[1][0]);
		Assert.Equal(700u, MainScript.getGrana());
		TestHost.AssertInOrder("achievement " + GameCenter.first_track + " 100", "text endGame_EarnedCoins_Total: 700",
			"show PANEL_IN_GAME_RESULTS", "show rankFirst");
		Assert.True(Navigation_InGame.Instance.btnNextTrack.activeSelf);
		Navigation_InGame.Instance.CallEndGame();
		EngineLoop.RunSeconds(4f);
		Assert.Equal(700u, MainScript.getGrana());

		TestHost.Run("press NextTrack");
		Assert.Equal("Pista01", Application.loadedLevelName);
		Assert.Equal(1, MainScript.Colocacoes[1][0]);
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}

	[Fact]
	public void ACustomTrackKeepsItsBestLapAndPaysItsWinBonusOnce()
	{
		FreshStart(MainScript.loadingStartDatabase);
		// As Functionality_YourTracks.StartRace sets a track of the player's own.
		CustomTrackInfo track = new CustomTrackInfo();
		track.TrackName = "MYTRACK";
		track.IsPlayer = true;
		track.TrackDesign = "0|1|10";
		TrackEditor.Pistanome = track.TrackName;
		PistaPlayerEd.pistaPlayerVec = PlayerPrefsX.ConvertStringtoIntArray(track.TrackDesign);
		PistaPlayerEd.customTrackInfo = track;
		MainScript.currentGameMode = MainScript.GameModes.YourTracks;
		MainScript.isCustomTrack = true;
		// On hard the rivals look for the config's slots of a track this scene has none of.
		MainScript.dificuldade = 2;
		EngineLoop.LoadScene("PistaPlayer_plus");

		for (int race = 0; race < 2; race++)
		{
			Instanciador inst = SkipIntroAndCountDown();
			CrossLine(Car(inst, inst.playercar), 5);
			EngineLoop.RunSeconds(4f);
			uint bonus = race == 0 ? 500u : 0;
			Assert.Equal("text endGame_EarnedCoins_Total: " + bonus, EngineLoop.TraceLines.FindLast(l => l.StartsWith("text endGame_EarnedCoins_Total")));
			if (race == 0)
				Assert.Equal(Functionality_InGame.Instance.playerCarData.BestLapTime, track.BestLap);
			TestHost.Run("press RestartRaceAfterEnd");
			Assert.Equal("PistaPlayer_plus", Application.loadedLevelName);
		}
		Assert.Equal(500u, MainScript.getGrana());
		Assert.Equal(track.ToStringArray(), PlayerPrefsX.GetStringArray("MYTRACK_trackInfo"));
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}

	[Fact]
	public void WinningATiersLastTrackRoutesToTheCongratulationsPrizeAndExitsTryAnAdInTurn()
	{
		FreshStart(MainScript.loadingStartDatabase);
		for (int i = 0; i < 5; i++)
			MainScript.Colocacoes[1][i] = 1;
		MainScript.currentGameMode = MainScript.GameModes.Championship;
		MainScript.isCustomTrack = false;
		// The prize is set in the FinalDeJogo scene's inspector.
		Action<string> build = EngineLoop.SceneBuilder;
		EngineLoop.SceneBuilder = scene =>
		{
			build(scene);
			if (scene == "FinalDeJogo")
				((Congratulations)UnityEngine.Object.FindObjectsOfType(typeof(Congratulations))[0]).prizeNovice = 5000;
		};
		EngineLoop.LoadScene("Pista05");
		Instanciador race = SkipIntroAndCountDown();
		CrossLine(Car(race, race.playercar), 5);
		EngineLoop.RunSeconds(4f);
		uint before = MainScript.getGrana();

		TestHost.Run("press RestartRaceAfterEnd");
		Assert.Equal("FinalDeJogo", Application.loadedLevelName);
		Assert.Equal(before + 5000, MainScript.getGrana());
		Assert.Equal(1, MainScript.nivelNoviceCompletado[1]);
		TestHost.AssertInOrder("achievement " + GameCenter.novice_racer + " 100", "text levelFinishedTxt: You finished the Novice levels on Normal.");
		TestHost.Run("press GoToLevel");
		Assert.Equal("Pista05", Application.loadedLevelName);

		// Won again, the tier is done: the menu button goes to the menu. The exit counter starts at
		// 1 and an ad is asked for when it reaches 3, so this second exit asks AdMob, which has no
		// ad, and goes on.
		race = SkipIntroAndCountDown();
		CrossLine(Car(race, race.playercar), 5);
		EngineLoop.RunSeconds(4f);
		Assert.DoesNotContain("Ad Timeout", EngineLoop.TraceLines);
		TestHost.Run("press CallMainMenuAfterEnd");
		Assert.Equal("Menu_Plus_Mobile_New", Application.loadedLevelName);
		Assert.Contains("Ad Timeout", EngineLoop.TraceLines);
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}
}

// Achievements and ads, run from the host through its scene list: each achievement reported once
// a run from its trigger, the offer wall's banner.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AchievementsAdsTests : IDisposable
{
	public AchievementsAdsTests()
	{
		Social.Reports.Clear();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
	}

	static List<string> Reported()
	{
		return Social.Reports.ConvertAll(r => r.Key);
	}

	static CustomTrackInfo Track(int id)
	{
		CustomTrackInfo track = new CustomTrackInfo();
		track.TrackID = id;
		track.TrackDesign = "0|1|1|0|1|1|0|1|1|0|1|10";
		track.IsClosed = true;
		return track;
	}

	[Fact]
	public void EachAchievementIsReportedOnceARunFromItsTrigger()
	{
		string data = TestHost.FreshFolder();
		using (new StoredServer())
		{
			TestHost.StartHost(data, MainScript.loadingStartDatabase);

			// The first track won.
			TestHost.Run("press CallRaceChampionship", "press Navigation_RaceChampionship.StartChampionshipRace");
			Assert.Equal("Pista00", Application.loadedLevelName);
			// The player's car crosses the line of the last lap first.
			RaceTests.CrossLine(RaceTests.SkipIntroAndCountDown().player.GetComponent<acelera>(), 5);
			TestHost.Run("wait 4");
			Assert.Equal(new[] { GameCenter.first_track }, Reported());
			Assert.Contains("Successfully reported achievement " + GameCenter.first_track, EngineLoop.TraceLines);

			// Each tier finished on normal (Pro twice: reported once), and all tracks on hard.
			MainScript.dificuldade = 1;
			foreach (Congratulations.MESSAGE_TYPE tier in new[] { Congratulations.MESSAGE_TYPE.NOVICE, Congratulations.MESSAGE_TYPE.ADVANCED,
				Congratulations.MESSAGE_TYPE.PRO, Congratulations.MESSAGE_TYPE.PRO })
			{
				Congratulations.message = tier;
				EngineLoop.LoadScene("FinalDeJogo");
				EngineLoop.RunFrames(1);
			}
			MainScript.dificuldade = 2;
			MainScript.nivelNoviceCompletado[2] = MainScript.nivelAdvancedCompletado[2] = MainScript.nivelProCompletado[2] = 1;
			Congratulations.message = Congratulations.MESSAGE_TYPE.EXTRA_TRACKS;
			EngineLoop.LoadScene("FinalDeJogo");
			EngineLoop.RunFrames(1);
			Assert.Equal(new[] { GameCenter.first_track, GameCenter.novice_racer, GameCenter.advanced_racer, GameCenter.pro_racer,
				GameCenter.skilled_racer }, Reported());
			Social.Reports.Clear();

			// Piece of cake: the last part bought in the garage.
			foreach (bool[] owned in new[] { MainScript.Carenagem, MainScript.Chassi, MainScript.Roda, MainScript.Motor })
				Array.Fill(owned, true);
			MainScript.Motor[5] = false;
			MainScript.setGrana(100000);
			Navigation_Intermediate.SaveCarSettings();
			TestHost.Run("press GoToGarage", "press SelectCarSetupCategoryEngine", "press CarSetupItemPageDown", "press CallPurchaseConfirmation",
				"press BuyThisItem");
			Assert.True(MainScript.Motor[5]);
			Assert.Equal(new[] { GameCenter.piece_of_cake }, Reported());
			Social.Reports.Clear();

			// 20, 50 and 100 downloads from the community screen; a track already downloaded counts no more.
			TestHost.Run("press CallMainMenu", "press CallRaceCommunity");
			int id = 1;
			foreach (int before in new[] { 19, 49, 99, 199 })
			{
				MainScript.numberTracksDownloaded = before;
				Functionality_Community.Instance.currentTrackInfo = Track(id++);
				TestHost.Run("press DownloadThisTrack");
			}
			TestHost.Run("press DownloadThisTrack");
			Assert.Equal(200, MainScript.numberTracksDownloaded);
			Assert.Equal(new[] { GameCenter.download_20_tracks, GameCenter.download_50_tracks, GameCenter.download_100_tracks }, Reported());
			Social.Reports.Clear();

			// 5 and 20 shares of the player's own tracks, as the server takes them.
			PlayerPrefsX.SetStringArray("pistaNomes", new[] { "NewTrack1" });
			PlayerPrefsX.SetStringArray("NewTrack1_trackInfo", Track(0).ToStringArray());
			TestHost.Run("press CallMainMenu", "press CallRaceYourTracks");
			MainScript.isParticipatingContest = 1;
			foreach (int before in new[] { 4, 19, 30 })
			{
				MainScript.numberTracksShared = before;
				TestHost.Run("press ShareThisTrack", "wait 2");
				Assert.Equal(before + 1, MainScript.numberTracksShared);
			}
			Assert.Equal(new[] { GameCenter.share_5_tracks, GameCenter.share_20_tracks }, Reported());
		}
	}

	[Fact]
	public void TheOfferWallShowsItsBannerInTheMenus()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		TestHost.AssertInOrder("scene Menu_Plus_Mobile_New", "show banner");
		TestHost.Run("press CallCarSetup");
		TestHost.AssertInOrder("scene Menu_Plus_Mobile_New", "show banner", "scene Loading_Plus_Mobile_New", "hide banner");

		// The older menus poll the banner too.
		EngineLoop.LoadScene("Menu_Plus");
		EngineLoop.RunSeconds(1f);
		Assert.Equal("show banner", EngineLoop.TraceLines.FindLast(l => l.EndsWith(" banner")));
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}
}

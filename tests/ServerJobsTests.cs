/*
 * Each test starts a StoredServer that keeps what the game sends under a kind ("statistics",
 * "records", "tracks", "ratings"), and it can be given data through Post before the host starts.
 * The host is then driven with Program.Run lines, and the checks read the trace lines in order and
 * the JSON the server kept. GAME_SERVER and GAME_PLATFORM steer where requests go and which
 * platform the game reports, and Sony.NP.User.RefuseSignIn is static as well. Each test that
 * changes one of these puts it back in a finally block, so the next test starts from the defaults.
 * StartPractice and SaveOwnTrack give the other tests a race or a saved track to begin from.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs that talk to the game's servers, each from the host's start with the server stand-in
/// up: statistics, a lap record, the ranking, a refused share, community tracks, contest tracks,
/// the older menu's community track updates; then with it stopped; on the PS Vita a record after
/// the network sign-in. (Ghosts: GhostTests.)
/// </summary>
public class ServerJobsTests
{
	[Fact]
	public void StatisticsArriveAtTheServer()
	{
		// Disposing the server at the end of the block stops it; the stopped-server test relies on
		// this to get an address that refuses connections.
		using (StoredServer server = new StoredServer())
		{
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			Program.Run("press CallCarSetup");

			// The loading screen's ping for the scene it opens.
			JsonElement stat = server.Stored("statistics").EnumerateArray().Last();
			// Last() picks the newest entry, the ping for the scene that was just opened.
			Assert.Equal("CarSetup_Plus_Mobile_New", stat.GetProperty("scene_item").GetString());
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, stat.GetProperty("identifier").GetString());
			Assert.Equal(MainScript.APP_NAME, stat.GetProperty("game").GetString());
			// GAME_PLATFORM is unset here, which is what the PS Vita tests restore it to, and the
			// platform reported is then Android.
			Assert.Equal("Android", stat.GetProperty("platform").GetString());
		}
	}

	[Fact]
	public void ALapRecordIsSentAndStored()
	{
		using (StoredServer server = new StoredServer())
		{
			StartPractice();
			// The lap the race's timer measured (the host's cars do not move).
			Functionality_InGame.Instance.playerCarData.BestLapTime = 62.5f;
			// Lets the race run a few frames with the lap already set before the send is pressed.
			EngineLoop.RunSeconds(0.2f);
			Program.Run("press Navigation_InGame.SendRecord");

			Assert.Contains("show PANEL_IN_GAME_SEND_RECORD_SUCCESS", EngineLoop.TraceLines);
			JsonElement record = server.Stored("records")[0];
			Assert.Equal("TR1-00", record.GetProperty("track").GetString());
			// 62.5 seconds goes out as 1:02.500, in the same minutes:seconds.millis form FmtTime
			// gives.
			Assert.Equal("1:02.500", record.GetProperty("score").GetString());
			Assert.Equal("PLAYER", record.GetProperty("name").GetString());
			// The car goes out as its model name, the same value the ranking test below posts as
			// NomeDaBolha.
			Assert.Equal("ORIENTMODEL", record.GetProperty("car").GetString());
			// The ip field carries the device identifier, and the ranking uses it to find the
			// player's own row.
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, record.GetProperty("ip").GetString());
		}
	}

	// On the PS Vita the start signs the player in to the network; a record then goes out at once.
	[Fact]
	public void OnThePSVitaTheRecordIsSentOnceThePlayerHasSignedIn()
	{
		using (StoredServer server = new StoredServer())
		{
			try
			{
				// This sets GAME_PLATFORM, and the finally block clears it even when an assert
				// fails, so PSP2 never reaches another test.
				StartPracticeOnPSVita();
				Functionality_InGame.Instance.playerCarData.BestLapTime = 62.5f;
				EngineLoop.RunSeconds(0.2f);
				Program.Run("press Navigation_InGame.SendRecord");

				// "signed in" comes before the press, so the sign-in took place while the race was
				// starting and not when the button was pressed.
				TestHost.AssertInOrder("signed in", "> press Navigation_InGame.SendRecord", "show PANEL_IN_GAME_SEND_RECORD_SUCCESS");
				int press = EngineLoop.TraceLines.IndexOf("> press Navigation_InGame.SendRecord");
				// The very next trace line after the press must be the PS Vita score POST, so no
				// sign-in step comes between the press and the send.
				Assert.Equal("http POST http://leaderboard.example/games/htr/leaderboard/addscore_htr_plus_psvita.php", EngineLoop.TraceLines[press + 1]);
				Assert.Equal("1:02.500", server.Stored("records")[0].GetProperty("score").GetString());
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
			}
		}
	}

	[Fact]
	public void OnThePSVitaAFailedSignInShowsItsPanelAndSendsNothing()
	{
		// Set before the start, so the sign-in made at startup is refused; the finally block
		// resets it because the flag is static.
		Sony.NP.User.RefuseSignIn = true;
		try
		{
			StartPracticeOnPSVita();
			Program.Run("press Navigation_InGame.SendRecord");

			TestHost.AssertInOrder("> press Navigation_InGame.SendRecord", "sign-in failed", "show PANEL_IN_GAME_PSN_FAIL");
			// Nothing at all is posted to the leaderboard host, not even after the failure panel.
			Assert.DoesNotContain(EngineLoop.TraceLines, line => line.StartsWith("http POST http://leaderboard.example"));
		}
		finally
		{
			Sony.NP.User.RefuseSignIn = false;
			Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
		}
	}

	[Fact]
	public void TheRankingFromARaceListsTheSentLapsWithThePlayersOwn()
	{
		using (StoredServer server = new StoredServer())
		{
			StartPractice();
			// Eight rivals are sent through the same script the game posts to, with laps from
			// 1:01.000 up to 1:08.000.
			for (int i = 1; i <= 8; i++)
				server.Post("leaderboard/addscore_htr_plus_psvita.php", "track=TR1-00&name=RIVAL" + i + "&score=1:0" + i + ".000&ip=rival" + i + "&NomeDaBolha=LUXEMODEL");
			// The player's 1:04.500 falls between RIVAL4's 1:04.000 and RIVAL5's 1:05.000, so the
			// list should show it fifth.
			server.Post("leaderboard/addscore_htr_plus_psvita.php", "track=TR1-00&name=PLAYER&score=1:04.500&ip=" + SystemInfo.deviceUniqueIdentifier + "&NomeDaBolha=ORIENTMODEL");

			Program.Run("press Navigation_InGame.ViewRanking");

			Assert.Equal("Ranking_Plus_Mobile_New", Application.loadedLevelName);
			TestHost.AssertInOrder("text rankingTrackName: NOVICE TRACK 01", "http POST http://www.racinggames.example/games/htr/leaderboard/leaderboard.php",
				"text rankPlayerName: RIVAL1", "text rankPlayerName: PLAYER", "text rankPlayerBestLap: 1:04.500", "text rankPosition: 5", "show rankingList_BottomInfo");
			// Child 4 is the fifth row, the player's own, found by matching the device identifier.
			RankListItem own = Navigation_Ranking.Instance.rankList.contentContainer.transform.GetChild(4).GetComponent<RankListItem>();
			Assert.Equal("PLAYER", own.rankPlayerName.text);
			Assert.Equal(SimpleInterfaceManager.Instance.color_Blue, own.rankPositionBackground.color);
		}
	}

	// The share round trip itself (CREATE, then UPDATE) runs in EditorYourTracksTests; here the
	// server's error reply for a name another player holds.
	[Fact]
	public void ATakenTrackNameIsRefusedWithTheServersMessage()
	{
		using (StoredServer server = new StoredServer())
		{
			// Another identifier takes the name before the host starts, so the game's CREATE for
			// the same name gets the server's error reply.
			server.Post("user_tracks/share_track.php", "action=CREATE&name=TAKEN&content=0|0|10&userName=OTHER&identifier=other");
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			SaveOwnTrack("TAKEN");
			Program.Run("press CallRaceYourTracks");
			Program.Run("press ShareThisTrack");
			Program.Run("press TryShareTrack");
			TestHost.AssertInOrder("text yourTracksTrackName: TAKEN", "http POST http://www.racinggames.example/games/htr/user_tracks/share_track.php",
				"text errorMessage: THIS TRACK NAME IS ALREADY TAKEN\nTRY AGAIN!", "show PANEL_RACE_YOUR_TRACKS_TRACK_SHARE_FAILED");
			// A refused share must leave the saved track unshared.
			Assert.False(new CustomTrackInfo(PlayerPrefsX.GetStringArray("TAKEN_trackInfo")).IsShared);
		}
	}

	[Fact]
	public void CommunityDownloadsAndRatingsReachTheServerAndComeBack()
	{
		using (StoredServer server = new StoredServer())
		{
			server.Post("user_tracks/share_track.php", "action=CREATE&name=OLDER&content=0|0|10&userName=ANN&identifier=ann");
			// OLDER is created first and so gets id 1; the list opens on the newest share, NEWER.
			server.Post("user_tracks/share_track.php", "action=CREATE&name=NEWER&content=0|1|10&userName=BOB&identifier=bob");
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			Program.Run("press CallRaceCommunity");
			TestHost.AssertInOrder("http POST http://www.racinggames.example/games/htr/user_tracks/list_track.php", "text communityTrackName: NEWER");

			// Paging up moves to OLDER, and that is the track downloaded and rated below.
			Program.Run("press CommunityTracksPageUp");
			Program.Run("press DownloadThisTrack");
			Program.Run("press DoneBackMainPainel");
			Program.Run("press Navigation_RaceCommunity.CallRateTrack");
			Program.Run("press SetRateStarsTo4");
			Program.Run("press RateThisTrack");

			Assert.Equal(1, server.Stored("tracks")[0].GetProperty("downloaded").GetInt32());
			JsonElement rating = server.Stored("ratings")[0];
			// A rating made from the community screen is sent with contest "0"; the contest screen
			// sends "1".
			Assert.Equal(new[] { "1", "4", "0" }, new[] { rating.GetProperty("trackId").ToString(), rating.GetProperty("rate").ToString(), rating.GetProperty("contest").GetString() });
			Assert.True(Navigation_Intermediate.AlreadyDownloaded(1));

			Program.Run("press DoneBackMainPainel");
			// OLDER is the only track with a rating, so it heads the top-rated list with its
			// single download and an average of 4.
			Program.Run("press SelectCommunityCategoryTopRated");
			Assert.Equal("OLDER", Navigation_RaceCommunity.Instance.communityTrackName.text);
			Assert.Equal("1", Navigation_RaceCommunity.Instance.community_Track_DownloadedTimes.text);
			Assert.Equal(4, Functionality_Community.Instance.currentTrackInfo.RateAverage);
		}
	}

	[Fact]
	public void ContestRatingsReachTheServerAndChooseTheWinner()
	{
		using (StoredServer server = new StoredServer())
		{
			// Signing ANN up for the contest makes her shares qualifiers.
			server.Post("user_tracks/share_track_contest_rules.php", "email=ann@mail.org&identifier=ann");
			server.Post("user_tracks/share_track.php", "action=CREATE&name=FIRST&content=0|0|10&userName=ANN&identifier=ann");
			server.Post("user_tracks/share_track.php", "action=CREATE&name=SECOND&content=0|1|10&userName=ANN&identifier=ann");
			// Before the host starts, BOB gives FIRST (id 1) three stars in the contest, which
			// makes it the winner at first.
			server.Post("user_tracks/rate_track.php", "id=1&rate=3&contest=1&identifier=bob");
			// Shared without the contest sign-up: no qualifier.
			server.Post("user_tracks/share_track.php", "action=CREATE&name=PLAIN&content=0|2|10&userName=BOB&identifier=bob&hasEmail=1");
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			// The server down at first; closing the error asks again once it is back.
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
			Program.Run("press CallContest");
			Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
			// With GAME_SERVER pointing at the server again, closing the error asks the server
			// once more.
			Program.Run("press ConnectingMessageErrorClose");
			TestHost.AssertInOrder("show PANEL_RACE_CONTEST_ERROR", "http POST http://www.racinggames.example/games/htr/user_tracks/list_track_qualifiers.php",
				"text lowTxt_Contest_CurrentTrackName: FIRST");

			Program.Run("press SelectContestModeQualifiers");
			Assert.Equal("SECOND", Navigation_Contest.Instance.lowTxt_Contest_CurrentTrackName.text);
			Program.Run("press DownloadThisTrack");
			Program.Run("press GoBack");
			Program.Run("press Navigation_Contest.CallRateTrack");
			Program.Run("press SetRateStarsTo5");
			Program.Run("press RateThisTrack");
			Assert.True(Navigation_Intermediate.AlreadyDownloaded(2));
			// Index 1, since index 0 is BOB's rating sent before the start.
			JsonElement rating = server.Stored("ratings")[1];
			Assert.Equal(new[] { "2", "5", "1" }, new[] { rating.GetProperty("trackId").ToString(), rating.GetProperty("rate").ToString(), rating.GetProperty("contest").GetString() });

			// Coming back, the track rated best is the winner.
			Program.Run("key Escape");
			// SECOND's five stars now beat FIRST's three, so on its next opening the contest shows
			// SECOND as the winner.
			Program.Run("press CallContest");
			Assert.Equal("SECOND", Navigation_Contest.Instance.lowTxt_Contest_CurrentTrackName.text);
		}
	}

	[Fact]
	public void TheOlderMenuFetchesANewerVersionOfADownloadedTrack()
	{
		using (StoredServer server = new StoredServer())
		{
			server.Post("user_tracks/share_track.php", "action=CREATE&name=LOOP&content=0|0|10&userName=ANN&identifier=ann");
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			Program.Run("press CallRaceCommunity");
			Program.Run("press DownloadThisTrack");
			// An UPDATE after the download makes the server's copy newer than the saved one.
			server.Post("user_tracks/share_track.php", "action=UPDATE&id=1&name=LOOP&content=0|0|0|10&userName=ANN&identifier=ann");

			// The older menu checks the versions of downloaded tracks when it opens and shows how
			// many can be updated.
			Program.Start("Menu_Plus");
			TestHost.AssertInOrder("scene Menu_Plus", "http POST http://www.racinggames.example/games/htr/user_tracks/check_track_versions.php", "text updateNumberLabel: 1");
			Program.Run("press UpdatingCommunityTracks");
			CustomTrackInfo track = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_1"));
			Assert.Equal(2, track.TrackVersion);
			Assert.Equal("0|0|0|10", track.TrackDesign);
			// The update goes through a temporary key, which must be gone once the new version is
			// saved.
			Assert.False(PlayerPrefsX.HasKey("trackInfo_1_tmp"));
		}
	}

	[Fact]
	public void ServerStopped_TheConnectionErrorPanelsShowAtOnce()
	{
		StoredServer stopped = new StoredServer();
		stopped.Dispose();
		// The stopped server's address is passed to the game, so every request is refused at once.
		Environment.SetEnvironmentVariable("GAME_SERVER", stopped.Url);
		try
		{
			// Connections that are refused have to fail fast, so the whole walk through every
			// online screen must finish within 30 seconds.
			Stopwatch clock = Stopwatch.StartNew();
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			SaveOwnTrack("MYLOOP");
			// Each screen is opened and then left with Escape, so the next press starts from the
			// menu; the walk ends with a practice race and a record send.
			foreach (string line in new[] { "press CallRaceGhostMode", "press CallRaceGhostMode", "key Escape",
				"press CallRanking", "press CallRankingOfThisTrack", "key Escape", "key Escape", "press CallRaceCommunity",
				"key Escape", "press CallContest", "key Escape", "press CallRaceYourTracks", "press ShareThisTrack", "press TryShareTrack", "key Escape", "key Escape",
				"press CallRacePractice", "press StartPractice", "key Space", "press Navigation_InGame.SendRecord" })
				Program.Run(line);

			TestHost.AssertInOrder("show PANEL_RACE_CONNECTION_ERROR",
				"show PANEL_RANKING_REQUEST_ERROR", "show PANEL_RACE_COMMNITY_ERROR", "show PANEL_RACE_CONTEST_ERROR",
				"text errorMessage: AN ERROR OCCURRED. PLEASE CHECK YOUR INTERNET CONNECTION.", "show PANEL_RACE_YOUR_TRACKS_TRACK_SHARE_FAILED",
				"show PANEL_IN_GAME_SEND_RECORD_FAIL");
			Assert.True(clock.Elapsed.TotalSeconds < 30, "took " + clock.Elapsed);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
		}
	}

	// From the main menu to a practice race on the first track, its intro skipped by a key.
	internal static void StartPractice()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		Program.Run("press CallRacePractice");
		Program.Run("press StartPractice");
		Program.Run("key Space");
		Assert.Equal("Pista00", Application.loadedLevelName);
	}

	// StartPractice with GAME_PLATFORM=PSP2 (the saves keep the platform the first test met).
	static void StartPracticeOnPSVita()
	{
		// Forcing PlayerPrefsX's static constructor before GAME_PLATFORM changes makes it read the
		// platform as it was, even if this is the first test to use it.
		RuntimeHelpers.RunClassConstructor(typeof(PlayerPrefsX).TypeHandle);
		Environment.SetEnvironmentVariable("GAME_PLATFORM", "PSP2");
		StartPractice();
	}

	// A closed track of the player's, saved as the track editor saves one.
	internal static void SaveOwnTrack(string name)
	{
		CustomTrackInfo track = new CustomTrackInfo();
		track.TrackName = name;
		track.TrackDesign = "0|0|0|10";
		track.IsClosed = true;
		track.IsPlayer = true;
		PlayerPrefsX.SetStringArray(name + "_trackInfo", track.ToStringArray());
		// The name is added to the existing pistaNomes list, which starts empty in a fresh save
		// folder.
		PlayerPrefsX.SetStringArray("pistaNomes", PlayerPrefsX.GetStringArray("pistaNomes", string.Empty, 0).Concat(new[] { name }).ToArray());
	}
}

/*
 * Tests for the community, contest and ranking screens. Each test seeds a StoredServer with shared
 * tracks, ratings, contest sign-ups or lap records through Post, then starts the host on a fresh
 * save folder. It drives the screens with Program.Run presses and checks the shown texts, which
 * buttons are active, how many stars are orange and the engine trace. The server sits in a using
 * block, so it is disposed when the test ends. Orange and RankNames read the star sprites and the
 * ranking rows the asserts compare.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The community, contest and ranking screens from the host with the server stand-in holding shared
/// tracks and records: paging, stars, downloads, the contest and the ranking.
/// </summary>
public class CommunityContestRankingTests
{
	[Fact]
	public void CommunityPagesThroughTwentyThreeTracksBothWays()
	{
		using (StoredServer server = new StoredServer())
		{
			// Tracks T1 to T23 are posted in that order, each with its own identifier.
			for (int i = 1; i <= 23; i++)
				server.Post("user_tracks/share_track.php", "action=CREATE&name=T" + i + "&content=0|0|10&userName=A&identifier=d" + i);
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			Program.Run("press CallRaceCommunity");
			Navigation_RaceCommunity nav = Navigation_RaceCommunity.Instance;
			Assert.False(nav.community_Button_Prev.activeSelf);

			List<string> shown = new List<string> { nav.communityTrackName.text };
			// The cap of 30 ends the loop even if Next never turns off, so a paging fault fails
			// the assert instead of hanging.
			while (nav.community_Button_Next.activeSelf && shown.Count < 30)
			{
				Program.Run("press CommunityTracksPageUp");
				shown.Add(nav.communityTrackName.text);
			}
			// Newest first, in server pages of 10, 10 and 3; Next goes off on the last track.
			Assert.Equal(Enumerable.Range(1, 23).Reverse().Select(i => "T" + i), shown);

			// Back across the start of the last page, to the second page fetched again.
			for (int i = 0; i < 4; i++)
				Program.Run("press CommunityTracksPageDown");
			// From T1, four steps back give T2, T3, T4 and then T5; the step from T3 to T4 leaves
			// the last page (T3 to T1) for the second page (T13 to T4).
			Assert.Equal("T5", nav.communityTrackName.text);
			Assert.True(nav.community_Button_Next.activeSelf && nav.community_Button_Prev.activeSelf);
			// Any trace line starting with "error:" fails the test, even when the shown texts are
			// right.
			Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
		}
	}

	[Fact]
	public void TheStarsShownMatchEachRating()
	{
		using (StoredServer server = new StoredServer())
		{
			// Track Rn is rated n stars; all are contest qualifiers too.
			server.Post("user_tracks/share_track_contest_rules.php", "email=ann@mail.org&identifier=ann");
			for (int n = 0; n <= 5; n++)
			{
				server.Post("user_tracks/share_track.php", "action=CREATE&name=R" + n + "&content=0|0|10&userName=ANN&identifier=ann");
				// R0 is left unrated; the rating goes to id n+1 because R0 is posted first.
				if (n > 0)
					server.Post("user_tracks/rate_track.php", "id=" + (n + 1) + "&rate=" + n + "&contest=1&identifier=fan");
			}
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);

			Program.Run("press CallRaceCommunity");
			Navigation_RaceCommunity community = Navigation_RaceCommunity.Instance;
			// Program.Run is the loop's step, so it pages only after each check; each track's name
			// digit must equal its orange star count, whatever order the tracks come in.
			for (int i = 0; i <= 5; i++, Program.Run("press CommunityTracksPageUp"))
				Assert.Equal(community.communityTrackName.text, "R" + Orange(community.community_Track_Rate_Stars_RateAverage));
			for (int n = 1; n <= 5; n++)
			{
				// Pressing SetRateStarsTo n must light exactly n stars in the rating panel, for n
				// from 1 to 5.
				Program.Run("press Navigation_RaceCommunity.SetRateStarsTo" + n);
				Assert.Equal(n, Orange(community.community_Track_Rate_Stars_RatePanel));
			}

			Program.Run("key Escape");
			Program.Run("press CallContest");
			Navigation_Contest contest = Navigation_Contest.Instance;
			// The five-star R5 is shown as the contest's main track.
			Assert.Equal("R5", contest.lowTxt_Contest_CurrentTrackName.text);
			Assert.Equal(5, Orange(contest.contest_Track_Rate_Stars_RateAverage));
			Program.Run("press SelectContestModeQualifiers");
			for (int i = 0; i < 5; i++, Program.Run("press ContestTracksPageUp"))
				Assert.Equal(contest.lowTxt_Contest_CurrentTrackName.text, "R" + Orange(contest.contest_Track_Rate_Stars_RateAverage));
			for (int n = 1; n <= 5; n++)
			{
				Program.Run("press Navigation_Contest.SetRateStarsTo" + n);
				Assert.Equal(n, Orange(contest.contest_Track_Rate_Stars_RatePanel));
			}
		}
	}

	[Fact]
	public void CommunityShowsATrack_DownloadedListsIt_DeleteRemovesIt_RaceStartsIt()
	{
		using (StoredServer server = new StoredServer())
		{
			server.Post("user_tracks/share_track.php", "action=CREATE&name=OTHER&content=0|1|10&userName=BOB&identifier=bob");
			server.Post("user_tracks/share_track.php", "action=CREATE&name=LOOPY&content=0|0|10&userName=ANN&identifier=ann");
			// Id 2 is LOOPY, the second track posted, so LOOPY gets the two-star average checked
			// below.
			server.Post("user_tracks/rate_track.php", "id=2&rate=2&contest=0&identifier=fan");
			// The record names user track 2, so it shows as LOOPY's best lap.
			server.Post("leaderboard/addscore_htr_plus_psvita.php", "track=PistaPlayer_plus&id_user_track=2&track_version=1&score=0:45.500&name=FAST&ip=fast");
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			Program.Run("press CallRaceCommunity");
			Navigation_RaceCommunity nav = Navigation_RaceCommunity.Instance;

			// LOOPY, posted last, is shown first, with its record, owner and zero downloads.
			TestHost.AssertInOrder("text communityTrackName: LOOPY", "text communityPlayerBestLap: 0:45.500", "text community_Track_OwnerName: ANN",
				"text community_Track_DownloadedTimes: 0");
			Assert.Equal(2, Orange(nav.community_Track_Rate_Stars_RateAverage));
			Assert.True(nav.community_Button_Download.activeSelf && !nav.community_Button_Race.activeSelf);

			// LOOPY is downloaded, then OTHER one page on; the Downloaded category then lists only
			// those.
			foreach (string line in new[] { "press DownloadThisTrack", "press DoneBackMainPainel", "press CommunityTracksPageUp", "press DownloadThisTrack",
				"press DoneBackMainPainel", "press SelectCommunityCategoryDownloaded" })
				Program.Run(line);
			Assert.Equal(new[] { "LOOPY", "OTHER" }, Functionality_Community.Instance.serverTrackAvailableList.Select(t => t.TrackName));
			Assert.Equal("LOOPY", nav.communityTrackName.text);
			Assert.True(nav.community_Button_Race.activeSelf && nav.community_Button_Delete.activeSelf && !nav.community_Button_Download.activeSelf);

			Program.Run("press ConfirmDelete");
			Program.Run("press DeleteThisTrack");
			Program.Run("press DoneBackMainPainel");
			// Id 2 is LOOPY: after the delete it no longer counts as downloaded.
			Assert.False(Navigation_Intermediate.AlreadyDownloaded(2));
			Assert.Equal("OTHER", nav.communityTrackName.text);
			Assert.Single(Functionality_Community.Instance.serverTrackAvailableList);

			Program.Run("press StartCommunityRace");
			Assert.Equal("PistaPlayer_plus", Application.loadedLevelName);
			Assert.Equal("OTHER", PistaPlayerEd.customTrackInfo.TrackName);
			Assert.Equal(MainScript.GameModes.Community, MainScript.currentGameMode);
		}
	}

	[Fact]
	public void ContestShowsTheWinnerAndPagesTheQualifiers_DeleteAndRaceWork()
	{
		using (StoredServer server = new StoredServer())
		{
			server.Post("user_tracks/share_track_contest_rules.php", "email=ann@mail.org&identifier=ann");
			foreach (string name in new[] { "WIN", "QA", "QB" })
				server.Post("user_tracks/share_track.php", "action=CREATE&name=" + name + "&content=0|0|10&userName=ANN&identifier=ann");
			// Only WIN, id 1, gets a contest rating, so it is the winner and QA and QB stay
			// qualifiers.
			server.Post("user_tracks/rate_track.php", "id=1&rate=5&contest=1&identifier=fan");
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			Program.Run("press CallContest");
			Navigation_Contest nav = Navigation_Contest.Instance;

			Assert.Equal("WIN", nav.lowTxt_Contest_CurrentTrackName.text);
			Assert.Equal("ANN", nav.lowTxt_Contest_TrackCreatorName.text);
			// With one winner the track-of-the-week icon shows and the right arrow is hidden.
			Assert.True(nav.MidIcn_Contest_TrackOfTheWeek.activeSelf && !nav.MidBtn_Contest_IdexArrowR.activeSelf);

			Program.Run("press SelectContestModeQualifiers");
			string first = nav.lowTxt_Contest_CurrentTrackName.text;
			Program.Run("press ContestTracksPageUp");
			// The qualifiers may come in either order, so both names are sorted before the
			// compare.
			Assert.Equal(new[] { "QA", "QB" }, new[] { first, nav.lowTxt_Contest_CurrentTrackName.text }.OrderBy(n => n));
			string track = nav.lowTxt_Contest_CurrentTrackName.text;

			// Download, back, delete, back: the track ends up not downloaded, with Download shown
			// again.
			foreach (string line in new[] { "press DownloadThisTrack", "press GoBack", "press ConfirmDelete", "press DeleteThisTrack", "press GoBack" })
				Program.Run(line);
			Assert.True(nav.lowBtn_Contest_Download.activeSelf && !nav.lowBtn_Contest_Race.activeSelf);
			Assert.Empty(Navigation_Intermediate.GetDownloadedTracksList());

			// Downloaded once more, the same qualifier can be raced in Contest mode.
			Program.Run("press DownloadThisTrack");
			Program.Run("press GoBack");
			Program.Run("press StartContestRace");
			Assert.Equal("PistaPlayer_plus", Application.loadedLevelName);
			Assert.Equal(track, PistaPlayerEd.customTrackInfo.TrackName);
			Assert.Equal(MainScript.GameModes.Contest, MainScript.currentGameMode);
		}
	}

	[Fact]
	public void RankingShowsEachPeriodsRowsAndARowsDetails()
	{
		// The old record goes to the server's constructor with a 2000 date, so it belongs only to
		// the all-time ranking.
		string old = "{\"records\":[{\"track\":\"TR1-01\",\"name\":\"OLDTIMER\",\"score\":\"0:59.000\",\"ip\":\"old\",\"car\":\"LUXEMODEL\","
			+ "\"chassi\":\"1\",\"motor\":\"2\",\"pneu\":\"1\",\"seconds\":59,\"date\":\"2000-01-01T00:00:00\"}]}";
		using (StoredServer server = new StoredServer(old))
		{
			// The new record is posted during the test, so it falls within every period.
			server.Post("leaderboard/addscore_htr_plus_psvita.php", "track=TR1-01&name=NEWBIE&score=1:01.000&ip=new&NomeDaBolha=ORIENTMODEL");
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			Program.Run("press CallRanking");
			Program.Run("press RankingTracksPageUp");
			Assert.Equal("NOVICE TRACK 02", Navigation_Ranking.Instance.rankingTrackName.text);

			Program.Run("press CallRankingOfThisTrack");
			// All time, the 0:59.000 lap ranks above 1:01.000.
			Assert.Equal(new[] { "OLDTIMER", "NEWBIE" }, RankNames());
			foreach (string period in new[] { "DailyRanking", "WeeklyRanking", "MonthlyRanking" })
			{
				Program.Run("press " + period);
				Assert.Equal(new[] { "NEWBIE" }, RankNames());
			}
			Program.Run("press AllTimeRanking");
			Assert.Equal(new[] { "OLDTIMER", "NEWBIE" }, RankNames());

			// A tap on the first row opens its details.
			Navigation_Ranking.Instance.rankList.contentContainer.transform.GetChild(0).GetComponent<RankListItem>().CallRankPlayerInfo();
			// One frame lets the info panel fill in before the trace is checked.
			EngineLoop.RunFrames(1);
			// The stored date "2000-01-01T00:00:00" is shown as its day only.
			TestHost.AssertInOrder("text infoPlayerBestLap: 0:59.000", "text infoPlayerCarName: LUXE", "text infoPlayerData: 2000-01-01",
				"text infoPlayerPosition: 1", "text infoPlayerName: OLDTIMER", "show PANEL_RANKING_PLAYER_INFO");
		}
	}

	static int Orange(tk2dSprite[] stars)
	{
		// A star counts when its colour equals the manager's orange; a track rated 3 gives 3.
		return stars.Count(s => s.color == SimpleInterfaceManager.Instance.color_Orange);
	}

	static string[] RankNames()
	{
		List<string> names = new List<string>();
		// The rows are read in child order, which is the order the asserts expect from the list.
		foreach (Transform row in Navigation_Ranking.Instance.rankList.contentContainer.transform)
			names.Add(row.GetComponent<RankListItem>().rankPlayerName.text);
		return names.ToArray();
	}
}

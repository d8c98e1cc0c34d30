/*
 * Drives the older scenes through TestHost's scripted commands ("press", "point", "click", "text",
 * "key", "wait") and checks the trace lines, PlayerPrefsX keys and loaded scene names they leave
 * behind. The editor tests build one shared design (BuildLoop, compared against ClosedLoop) and
 * read it back with Design and Saved. The contest and leaderboard tests first fill a StoredServer
 * over HTTP with Post, then start the host and count request trace lines with Requests. The
 * waypoint tests build their lanes and car in code and advance by moving the car onto its target
 * each frame. Static fields such as TrackEditor.Pistanome, extraSetUnlocked and Billing.AnswerPaid
 * outlive a test, so tests set or restore them.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using com.galbelor.plugins.android_billing;
using UnityEngine;
using Xunit;

/// <summary>
/// The older screens run from the host: the older editors, the older contest and downloaded
/// tracks, the older leaderboard and the prototype waypoint driver; and
/// the rules mended in them.
/// </summary>
public class OlderEditorsContestTests
{
	// A stadium loop: a straight, a U-turn of four 45-degree right curves (1), two straights and a
	// second U-turn; its end comes back just past the start line, so the editor offers to close it.
	static readonly string[] BuildLoop = { "press Avancar", "press SelecionaPeca_45R1_dir", "press Avancar", "press Avancar",
		"press Avancar", "press Avancar", "press SelecionaPeca_reta", "press Avancar", "press Avancar",
		"press SelecionaPeca_45R1_dir", "press Avancar", "press Avancar", "press Avancar", "press Avancar" };
	/// <summary>
	/// Twelve piece ids: BuildLoop's eleven pieces, then the 10 that appears only after closeTrack,
	/// since BuildLoop selects no such piece. The closing piece therefore sits at slot 11, which
	/// the piece name "pecas10(Clone)11" and LanePassesTheClosingPiece depend on.
	/// </summary>
	const string ClosedLoop = "0|1|1|1|1|0|0|1|1|1|1|10";

	// A design up to its first empty slot.
	static string Design(int[] pistavec)
	{
		// Stops at the first -1, so the unused tail of the editor's array never enters the
		// comparison. For {0, 1, 10, -1, -1} the result is "0|1|10". An array with no -1 is joined
		// whole, and one starting with -1 gives "".
		List<int> design = new List<int>();
		foreach (int id in pistavec)
		{
			if (id == -1)
				break;
			design.Add(id);
		}
		return string.Join("|", design);
	}

	static CustomTrackInfo Saved(string name)
	{
		// Each call reads the saved string array again, so it sees whatever the last save wrote
		// under name + "_trackInfo".
		return new CustomTrackInfo(PlayerPrefsX.GetStringArray(name + "_trackInfo"));
	}

	// The first lane runs from the piece before the closing piece (slot 11 of the loop) into it.
	static void LanePassesTheClosingPiece(GameObject[] pieces)
	{
		// Assert.Same checks object identity: waypoint 4 of piece 10 must point, through
		// nextWay.Proximo, at the very waypoint 0 of piece 11. A lane broken at the join fails
		// even when the positions match.
		Assert.Equal("pecas10(Clone)11", pieces[11].name);
		Assert.Same(pieces[11].GetComponent<TrackData>().wayPoints[0], pieces[10].GetComponent<TrackData>().wayPoints[4].GetComponent<nextWay>().Proximo);
	}

	static void NoErrorsFrom(params string[] classes)
	{
		// Only errors whose stack text holds "(at ClassName." count, so errors raised by other
		// classes in the same scene don't fail the test.
		foreach (string c in classes)
			Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:") && l.Contains("(at " + c + "."));
	}

	static int Requests(string path)
	{
		// Matches on the path suffix, so the server's host and port never affect the count.
		return EngineLoop.TraceLines.FindAll(l => l.StartsWith("http POST ") && l.EndsWith(path)).Count;
	}

	static void Post(string url, params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		// Fields alternate key and value. A trailing key with no value is dropped by the i + 1
		// bound, and a repeated key keeps its last value.
		for (int i = 0; i + 1 < fields.Length; i += 2)
			form[fields[i]] = fields[i + 1];
		// Blocks on .Result, so the server has stored the post before the next call or scene start
		// reads it.
		using (HttpClient http = new HttpClient())
			Assert.True(http.PostAsync(url, new FormUrlEncodedContent(form)).Result.IsSuccessStatusCode);
	}

	// Six tracks shared by players signed up for the contest; Track3 gets the best rating, so the
	// server lists it first as the winner, then the others newest first: 3, 6, 5, 4, 2, 1.
	static void ShareContestTracks(StoredServer server)
	{
		for (int i = 1; i <= 6; i++)
		{
			// Each track is shared under the same identifier that signed up for the contest on the
			// line before.
			Post(server.Url + "/games/htr/user_tracks/share_track_contest_rules.php", "email", "ann" + i + "@mail.org", "identifier", "dev" + i);
			Post(server.Url + "/games/htr/user_tracks/share_track.php", "action", "CREATE", "name", "Track" + i, "content", ClosedLoop,
				"userName", "Ann" + i, "identifier", "dev" + i, "country", "BR - Brazil");
		}
		// The rating comes from an identifier that shared no track, and it is the first entry the
		// server stores under "ratings".
		Post(server.Url + "/games/htr/user_tracks/rate_track.php", "id", "3", "rate", "5", "identifier", "someone", "contest", "1");
	}

	// ---- older editors ----

	[Fact]
	public void TrackEditorBuildsClosesSavesLoadsTestDrivesAndUnlocksTheExtraSet()
	{
		TestHost.StartHost(TestHost.FreshFolder(), "Menu_Plus");
		// Starts locked so the failed purchase below can be seen to unlock nothing, whatever an
		// earlier test left in this static array.
		TrackEditor.extraSetUnlocked[0] = false;
		TestHost.Run("press Editore");
		Assert.Equal("Editor_plus", Application.loadedLevelName);
		TrackEditor editor = TestHost.Find<TrackEditor>();

		TestHost.Run(BuildLoop);
		TestHost.AssertInOrder("scene Editor_plus", "show botaoCloseTrack");
		TestHost.Run("press closeTrack", "press SaveDialog", "text pistalabel Loop", "press SaveConfirm");
		// The saved design includes the closing 10, so the closing piece is saved as part of the
		// design.
		Assert.Equal(ClosedLoop, Saved("Loop").TrackDesign);
		Assert.True(Saved("Loop").IsClosed);
		// The name list holds a single entry, so saving also registers the track name once.
		Assert.Equal(new[] { "Loop" }, PlayerPrefsX.GetStringArray("pistaNomes", string.Empty, 0));

		TestHost.Run("press NewTrack");
		// A new track keeps one straight rather than clearing the array.
		Assert.Equal("0", Design(editor.pistavec));
		TestHost.Run("press LoadSaveDialog", "press LoadDialog", "press UIScrollList.SetSelectedItem 0", "press LoadConfirmDialog", "press LoadConfirm");
		Assert.Equal(ClosedLoop, Design(editor.pistavec));
		TestHost.AssertInOrder("text itemDaLista(Clone): Loop", "show LOAD CONFIRM", "show botaoTestTrack");

		// The drive test puts the equipped car on the track behind the camera, then takes it away.
		TestHost.Run("press StartTest");
		LanePassesTheClosingPiece(editor.pecascolocadas);
		GameObject car = GameObject.Find("carrosList0(Clone)player");
		Assert.NotNull(car);
		Assert.True(car.GetComponent<acelera>().player);
		Assert.Same(car, TestHost.Find<FolowCar>().target);
		// The editor stays disabled for the whole drive test and is enabled again by EndTest,
		// checked below.
		Assert.False(editor.enabled);
		TestHost.Run("press EndTest");
		Assert.Null(GameObject.Find("carrosList0(Clone)player"));
		Assert.True(editor.enabled);

		// The extra set: billing answers unpaid from the host; paid only in a test.
		TestHost.Run("press UnlockSet1");
		// An unpaid answer must leave no unlock key at all.
		Assert.False(PlayerPrefsX.HasKey("editorExtraSet1"));
		TestHost.AssertInOrder("> press UnlockSet1", "text earnedMessage: AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.", "show BUYING NOTIFICATION");
		TestHost.Run("press MenuStoreMobile.Fechar");
		// Set in a try with a finally so a throwing press can't leave billing answering paid for
		// later tests.
		Billing.AnswerPaid = true;
		try
		{
			TestHost.Run("press UnlockSet1");
		}
		finally
		{
			Billing.AnswerPaid = false;
		}
		// A paid unlock is stored both in PlayerPrefsX as 1 and in the static array the editor
		// reads.
		Assert.Equal(1, PlayerPrefsX.GetInt("editorExtraSet1"));
		Assert.True(TrackEditor.extraSetUnlocked[0]);

		TestHost.Run("press QuitDialog", "press ConfirmQuit");
		Assert.Equal("Menu_Plus", Application.loadedLevelName);
		NoErrorsFrom("TrackEditor", "TestaTrack");
	}

	[Fact]
	public void MobileEditorBuildsClosesSavesLoadsAndTestDrives()
	{
		TestHost.StartHost(TestHost.FreshFolder(), "Menu_Plus_Mobile");
		TestHost.Run("press MenuInicialMobile.Editore");
		Assert.Equal("Editor_plus_Mobile", Application.loadedLevelName);
		TrackEditorMobile editor = TestHost.Find<TrackEditorMobile>();

		TestHost.Run(BuildLoop);
		TestHost.AssertInOrder("scene Editor_plus_Mobile", "show botaoCloseTrack");
		TestHost.Run("press closeTrack", "press SaveDialog", "text pistalabel Loop", "press SaveConfirm", "press NewTrack");
		Assert.Equal(ClosedLoop, Saved("Loop").TrackDesign);
		Assert.Equal("0", Design(editor.pistavec));
		// The mobile list is chosen by the item's name rather than by the index used in the
		// desktop editor.
		TestHost.Run("press LoadDialog", "press LoadSelectTrackOnList itemDaLista(Clone)", "press LoadConfirmDialog", "press LoadConfirm");
		Assert.Equal(ClosedLoop, Design(editor.pistavec));

		TestHost.Run("press StartTest");
		LanePassesTheClosingPiece(editor.pecascolocadas);
		Assert.NotNull(GameObject.Find("carrosList0(Clone)player"));
		// While testing, the back button is shown after the editor panel is hidden; EndTest shows
		// the panel again before the menu loads.
		TestHost.AssertInOrder("show botaoBackTest", "hide editorPanel");
		TestHost.Run("press EndTest", "press QuitDialog", "press ConfirmQuit");
		TestHost.AssertInOrder("show editorPanel", "scene Menu_Plus_Mobile");
		NoErrorsFrom("TrackEditorMobile", "TestaTrackMobile");
	}

	[Fact]
	public void PrototypeEditorBuildsClosesSavesAndLoads()
	{
		TestHost.StartHost(TestHost.FreshFolder(), "Editor");
		TrackEditorNetwork2 editor = TestHost.Find<TrackEditorNetwork2>();
		// A straight, then the next piece of the picker (a curve), then closed.
		TestHost.Run("press Avancar", "press ProximaPeca", "press Avancar", "press closeTrack");
		TestHost.AssertInOrder("text modeText: BUILD MODE", "show PIECE2", "text modeText: VIEW MODE", "show botaoTestTrack");
		TestHost.Run("press SaveDialog", "text pistalabel Net", "press SaveConfirm", "press reopenTrack");
		// This editor saves a bare int array under the track name itself, with no "_trackInfo"
		// entry.
		Assert.Equal(new[] { 0, 1, 10 }, PlayerPrefsX.GetIntArray("Net"));
		// Reopening changes only the editor's array: the closing 10 becomes a 1, while the saved
		// array above keeps 10 until the load below restores it.
		Assert.Equal("0|1|1", Design(editor.pistavec));

		TestHost.Run("press LoadDialog", "press UIScrollList.SetSelectedItem 0", "press LoadConfirmDialog", "press LoadConfirm");
		Assert.Equal("0|1|10", Design(editor.pistavec));
		TestHost.AssertInOrder("text itemDaLista(Clone): Net", "text loadConfirmDialog: LOAD TRACK Net?\nANY UNSAVED ACTIONS\nWILL BE LOST.",
			"show botaoReopenTrack");
		NoErrorsFrom("TrackEditorNetwork2");
	}

	[Fact]
	public void AnOldSaveMovesToTheNewKeyWithItsDesignInBothEditors()
	{
		// Each pass starts a fresh folder, so the old keys written below are the only saved track.
		foreach (string menu in new[] { "Menu_Plus", "Menu_Plus_Mobile" })
		{
			TestHost.StartHost(TestHost.FreshFolder(), menu);
			PlayerPrefsX.SetIntArray("Old_track", PlayerPrefsX.ConvertStringtoIntArray(ClosedLoop));
			PlayerPrefsX.SetFloat("Old_record", 12.5f);
			PlayerPrefsX.SetStringArray("pistaNomes", new[] { "Old" });
			TestHost.Run("press Editore", "press LoadDialog", "press UIScrollList.SetSelectedItem 0", "press LoadConfirmDialog", "press LoadConfirm");

			// After loading, the old "_track" and "_record" keys are gone and their design, name
			// and lap sit in the "_trackInfo" entry.
			Assert.False(PlayerPrefsX.HasKey("Old_track"));
			Assert.False(PlayerPrefsX.HasKey("Old_record"));
			Assert.Equal(ClosedLoop, Saved("Old").TrackDesign);
			Assert.Equal("Old", Saved("Old").TrackName);
			Assert.Equal(12.5f, Saved("Old").BestLap);
			int[] shown = menu == "Menu_Plus" ? TestHost.Find<TrackEditor>().pistavec : TestHost.Find<TrackEditorMobile>().pistavec;
			Assert.Equal(ClosedLoop, Design(shown));
			// Its pieces are laid, up to the closing piece.
			GameObject[] pieces = menu == "Menu_Plus" ? TestHost.Find<TrackEditor>().pecascolocadas : TestHost.Find<TrackEditorMobile>().pecascolocadas;
			Assert.Equal("pecas10(Clone)11", pieces[11].name);
		}
	}

	[Fact]
	public void HoveringTheBridgeDropPlacesPiece11AndTheNextButtonStillTakes()
	{
		// Cleared so the editor opens on a new track instead of one named by an earlier test.
		TrackEditor.Pistanome = null;
		TrackEditor.PistaInfo = null;
		TestHost.StartHost(TestHost.FreshFolder(), "Editor_plus");
		TrackEditor editor = TestHost.Find<TrackEditor>();
		// Only pointing, no press: the hover alone must change the first slot, and a later hover
		// replaces it.
		TestHost.Run("point botoesPecasOver4");
		Assert.Equal(11, editor.pistavec[0]);
		TestHost.Run("point botoesPecasOver15");
		Assert.Equal(1, editor.pistavec[0]);
	}

	[Fact]
	public void TheDriveTestSwitchesOffBothBrakeLightsInBothEditors()
	{
		foreach (string scene in new[] { "Editor_plus", "Editor_plus_Mobile" })
		{
			TrackEditor.Pistanome = null;
			TrackEditor.PistaInfo = null;
			TestHost.StartHost(TestHost.FreshFolder(), scene);
			// Created before StartTest, so the drive test has to find both objects by these names
			// to switch them off.
			GameObject left = new GameObject("freio_orient_esq");
			GameObject right = new GameObject("freio_orient_dir");
			TestHost.Run("press StartTest");
			Assert.False(left.activeSelf);
			Assert.False(right.activeSelf);
		}
	}

	[Fact]
	public void ANegativeCursorResetsTheTrackToOneStraightInBothEditors()
	{
		foreach (string scene in new[] { "Editor_plus", "Editor_plus_Mobile" })
		{
			TrackEditor.Pistanome = null;
			TrackEditor.PistaInfo = null;
			TestHost.StartHost(TestHost.FreshFolder(), scene);
			TestHost.Run("press Avancar", "press Avancar");
			MonoBehaviour editor = scene == "Editor_plus" ? TestHost.Find<TrackEditor>() : TestHost.Find<TrackEditorMobile>();
			// index is private, so reflection sets it to -1 and reads it back after two frames.
			FieldInfo index = editor.GetType().GetField("index", BindingFlags.Instance | BindingFlags.NonPublic);
			index.SetValue(editor, -1);
			EngineLoop.RunFrames(2);
			// The editor brings the cursor back to 0 and leaves a single straight at the first
			// slot.
			Assert.Equal(0, index.GetValue(editor));
			int[] pistavec = (int[])editor.GetType().GetField("pistavec").GetValue(editor);
			Assert.Equal(0, pistavec[0]);
			NoErrorsFrom(editor.GetType().Name);
		}
	}

	[Fact]
	public void TheMobileEditorOpensTheTrackAndSeesTheUnlockThatMenusAndStoresSet()
	{
		TestHost.StartHost(TestHost.FreshFolder(), "Menu_Plus_Mobile");
		TrackEditor.extraSetUnlocked[0] = false;
		CustomTrackInfo info = new CustomTrackInfo();
		info.TrackName = "Loop";
		info.TrackDesign = ClosedLoop;
		// Written as a tracks screen would, so the editor opens on it through
		// TrackEditor.Pistanome.
		PlayerPrefsX.SetStringArray("Loop_trackInfo", info.ToStringArray());
		// As the tracks screens do before opening the editor on a track.
		TrackEditor.Pistanome = "Loop";
		Program.Start("Editor_plus_Mobile");
		Assert.Equal(ClosedLoop, Design(TestHost.Find<TrackEditorMobile>().pistavec));

		Billing.AnswerPaid = true;
		try
		{
			TestHost.Run("press UnlockSet1");
		}
		finally
		{
			Billing.AnswerPaid = false;
		}
		// The unlock paid for from the mobile editor is read back through TrackEditorMobile's own
		// static array.
		Assert.True(TrackEditorMobile.extraSetUnlocked[0]);

		// The menu clears the track before opening the editor: it opens on a new track.
		TestHost.Run("press ConfirmQuit", "press MenuInicialMobile.Editore");
		// ConfirmQuit returns to the menu, and the editor that the menu opens must start on a new
		// track even though Pistanome was set above.
		Assert.Equal("0", Design(TestHost.Find<TrackEditorMobile>().pistavec));
	}

	// ---- older contest and downloaded tracks ----

	[Fact]
	public void ContestDownloadsTheWinnerAndAQualifierAndTheDownloadedListRacesThem()
	{
		using (StoredServer server = new StoredServer())
		{
			ShareContestTracks(server);
			TestHost.StartHost(TestHost.FreshFolder(), "Menu_Plus");
			TestHost.Run("press contest", "wait 2");
			// The contest screen asks for the qualifiers once, and the winner is Track3, the rated
			// one.
			Assert.Equal(1, Requests("/games/htr/user_tracks/list_track_qualifiers.php"));
			TestHost.AssertInOrder("scene contest_plus", "text playerNameWinner: Ann3", "text trackNameWinner: Track3", "text countryWinner: BR");

			TestHost.Run("press Downloaded", "press fecharPopUp");
			// A download is stored under the track's server id ("3"), not its name.
			Assert.Equal(new[] { "3" }, PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0));
			TestHost.AssertInOrder("show Panel_Dialog_Download", "show botaoRace", "hide botaoDownload");

			// The qualifiers, then the pointer on the second one, its download, and four stars for it.
			TestHost.Run("press telaQualifiers", "point botoesMouseScroll1", "press Downloaded", "press fecharPopUp", "click ratedButton3");
			Assert.Equal(new[] { "3", "5" }, PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0));
			TestHost.AssertInOrder("> point botoesMouseScroll1", "text nomePistaDestaqueQualifiers: Track5", "> click ratedButton3",
				"text ratedMensagem: it's good");
			// Index 1 is the second stored rating; the first is the one ShareContestTracks posts
			// for track 3.
			JsonElement rating = server.Stored("ratings")[1];
			// ratedButton3 is sent as rate "4" for track 5, flagged as a contest rating.
			Assert.Equal(new[] { "5", "4", "1" }, new[] { rating.GetProperty("trackId").ToString(), rating.GetProperty("rate").ToString(),
				rating.GetProperty("contest").GetString() });

			TestHost.Run("press community");
			Assert.Equal("SelectionPistasPlayers_plus", Application.loadedLevelName);
			TestHost.Run("press next");
			// The downloaded list shows Track3 then Track5, the order they were downloaded, and
			// "next" moves to the second.
			TestHost.AssertInOrder("scene SelectionPistasPlayers_plus", "text Titulo: Track3", "text Titulo: Track5", "show prev");
			TestHost.Run("press run");
			Assert.Equal("PistaPlayer", Application.loadedLevelName);
			Assert.Equal("Track5", PistaPlayerEd.customTrackInfo.TrackName);
			// The race loads the downloaded design unchanged.
			Assert.Equal(ClosedLoop, string.Join("|", PistaPlayerEd.pistaPlayerVec));
			Assert.True(MainScript.isCustomTrack);
			Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
		}
	}

	[Fact]
	public void AContestWithNoWinnerYetDownloadsNothing()
	{
		using (StoredServer server = new StoredServer())
		{
			TestHost.StartHost(TestHost.FreshFolder(), "contest_plus");
			// With no shared tracks the server lists no winner, and pressing Downloaded must store
			// nothing.
			TestHost.Run("wait 2", "press Downloaded");
			Assert.False(PlayerPrefsX.HasKey("pistaNomes_downloaded"));
			NoErrorsFrom("Contest");
		}
	}

	[Fact]
	public void TheQualifierSlotsSkipTheWinnerOnceAndAHoverPicksTheTrackItsSlotShows()
	{
		using (StoredServer server = new StoredServer())
		{
			ShareContestTracks(server);
			TestHost.StartHost(TestHost.FreshFolder(), "contest_plus");
			TestHost.Run("wait 2", "press telaQualifiers");
			Contest contest = TestHost.Find<Contest>();
			// The server lists 3, 6, 5, 4, 2, 1; the winner is skipped once, so the three slots
			// take the next three.
			Assert.Equal(new[] { "Track6", "Track5", "Track4" }, Array.ConvertAll(contest.nomePistaQualifiers, t => t.text));

			TestHost.Run("point botoesMouseScroll1");
			// Hovering slot 1 shows Track5, the track that slot holds.
			Assert.Equal("Track5", contest.nomePistaDestaqueQualifiers.Text);
		}
	}

	[Fact]
	public void RacingFromTheWinnerTabUsesTheWinnerAfterAQualifierWasPicked()
	{
		using (StoredServer server = new StoredServer())
		{
			ShareContestTracks(server);
			TestHost.StartHost(TestHost.FreshFolder(), "contest_plus");
			// The player's own copy of the winning track, not downloaded from the contest.
			CustomTrackInfo own = new CustomTrackInfo();
			own.TrackName = "Track3";
			own.TrackDesign = ClosedLoop;
			// A saved track of the winner's name lets the run load it as the player's own track.
			PlayerPrefsX.SetStringArray("Track3_trackInfo", own.ToStringArray());
			// The hover on a qualifier, then the neutral point and the winner tab, must not leave
			// the qualifier selected for the run.
			TestHost.Run("wait 2", "press telaQualifiers", "point botoesMouseScroll1", "point botaoNeutro", "press telaWinner", "press run");
			Assert.Equal("PistaPlayer_plus", Application.loadedLevelName);
			Assert.Equal("Track3", TrackEditor.Pistanome);
		}
	}

	[Fact]
	public void TheSameStarsOnAnotherTrackAreSentToo()
	{
		using (StoredServer server = new StoredServer())
		{
			ShareContestTracks(server);
			TestHost.StartHost(TestHost.FreshFolder(), "contest_plus");
			TestHost.Run("wait 2", "click ratedButton2");
			// Two stars on the winner send one rating request.
			Assert.Equal(1, Requests("/games/htr/user_tracks/rate_track.php"));

			TestHost.Run("press telaQualifiers", "point botoesMouseScroll0", "click ratedButton2");
			// The same button on another track (slot 0, Track6) sends a second request rather than
			// being taken as a repeat.
			Assert.Equal(2, Requests("/games/htr/user_tracks/rate_track.php"));
		}
	}

	[Fact]
	public void ACountryWithoutADashKeepsItsWholeName()
	{
		CustomTrackInfo info = new CustomTrackInfo();
		info.PlayerCountry = "Brazil";
		// With no " - " the whole value comes back; with "BR - Brazil" only the part after the
		// dash.
		Assert.Equal("Brazil", info.GetPlayerCountryFullNameFormatado());
		info.PlayerCountry = "BR - Brazil";
		Assert.Equal("Brazil", info.GetPlayerCountryFullNameFormatado());
	}

	// ---- older leaderboard ----

	[Fact]
	public void LeaderboardShowsTheServersRowsAndARecordsDetails()
	{
		using (StoredServer server = new StoredServer())
		{
			// Three laps for one track; the board must order them by time: Bob 1:12.250, Ann
			// 1:15.500, Cid 1:20.000.
			foreach (string[] lap in new[] { new[] { "Ann", "1:15.500" }, new[] { "Bob", "1:12.250" }, new[] { "Cid", "1:20.000" } })
				Post(server.Url + "/games/htr/leaderboard/addscore_htr_plus_psvita.php", "track", "TR1-03", "name", lap[0], "score", lap[1],
					"ip", "dev-" + lap[0], "NomeDaBolha", "ORIENT");
			TestHost.StartHost(TestHost.FreshFolder(), "Pista03");
			// The older race's end: the player asks to see the records.
			TestHost.Run("press NetworkRecords.ViewRecord", "wait 2");
			Assert.Equal("LeaderBoard_plus", Application.loadedLevelName);
			Assert.Equal(1, Requests("/games/htr/leaderboard/leaderboard.php"));
			TestHost.AssertInOrder("scene LeaderBoard_plus", "text AvisoMsg: CONNECTING TO THE\nLEADERBOARD\nPLEASE WAIT...",
				"text name: Bob", "text best lap: 1:12.250", "text pos.: 1", "text name: Ann", "text pos.: 2", "text name: Cid", "text pos.: 3");

			// Place 02 is the second row, so its details are Ann's.
			TestHost.Run("press ViewPlace02");
			TestHost.AssertInOrder("text nameText: Ann", "text positionText: 2", "text bestLapText: 1:15.500", "text carText: ORIENT",
				"show CARRO SELECIONADO");
			// The first Escape closes the details and shows the records again within the scene;
			// the second leaves the scene.
			TestHost.Run("key Escape");
			TestHost.AssertInOrder("show CARRO SELECIONADO", "show RECORDS");
			Assert.Equal("LeaderBoard_plus", Application.loadedLevelName);
			TestHost.Run("key Escape");
			Assert.NotEqual("LeaderBoard_plus", Application.loadedLevelName);
			NoErrorsFrom("NetworkRecordsView", "RecordViewer");
		}
	}

	// ---- prototype cars ----

	// Three lanes side by side, each a loop of six waypoints 100 apart; every lane's first waypoint is
	// the finish line.
	static GameObject[] Lanes()
	{
		// Each lane is offset by 10 on x with waypoints every 100 on z. Each lane starts at way 1,
		// so the sixth waypoint passed is way 0, the finish line.
		GameObject[] starts = new GameObject[3];
		for (int lane = 0; lane < 3; lane++)
		{
			nextWay[] ways = new nextWay[6];
			for (int i = 0; i < 6; i++)
			{
				ways[i] = new GameObject("way" + lane + "_" + i).AddComponent<nextWay>();
				ways[i].transform.position = new Vector3(lane * 10f, 0f, i * 100f);
			}
			for (int i = 0; i < 6; i++)
				ways[i].Proximo = ways[(i + 1) % 6].gameObject;
			ways[0].finish = true;
			starts[lane] = ways[1].gameObject;
		}
		return starts;
	}

	static IACar Driver(int sectorLength)
	{
		GameObject go = new GameObject("prototype");
		// Moving at 20 on z from the first frame.
		go.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 20f);
		Car car = go.AddComponent<Car>();
		car.w1 = new GameObject("w1").AddComponent<WheelCollider>();
		car.w2 = new GameObject("w2").AddComponent<WheelCollider>();
		car.w3 = new GameObject("w3").AddComponent<WheelCollider>();
		car.w4 = new GameObject("w4").AddComponent<WheelCollider>();
		car.osr = new AnimationCurve();
		car.peel = go.AddComponent<AudioSource>();
		car.frontbreak = 300f;
		car.rearbreak = 200f;
		IACar ia = go.AddComponent<IACar>();
		ia.Waypoints = Lanes();
		// IdealLap and IdealLapAcell hold 12 entries and IdealSectorTimes 6, while the two
		// current-sector arrays take sectorLength entries.
		ia.IdealLap = new int[12];
		ia.IdealLapAcell = new int[12];
		ia.IdealSectorTimes = new float[6];
		ia.Currentsector = new int[sectorLength];
		ia.CurrentsectorAcell = new int[sectorLength];
		// StartEngine is called only after one frame has run with the components in place.
		EngineLoop.RunFrames(1);
		car.StartEngine();
		return ia;
	}

	// Drives like the physics would: the car reaches the waypoint it heads for, and passes it. Returns
	// the lane it headed for.
	static int Pass(IACar ia)
	{
		// The lane is read before passing, so the return value is the choice made for the waypoint
		// just passed.
		int lane = ia.CurrentIATrack, passed = ia.Wayspassed;
		while (ia.Wayspassed == passed)
		{
			// Moved every frame onto the lane it currently targets. If the driver never counts the
			// pass, this loop does not end.
			ia.transform.position = ia.Waypoints[ia.CurrentIATrack].transform.position;
			EngineLoop.RunFrames(1);
		}
		return lane;
	}

	[Fact]
	public void TheWaypointDriverLapsAndThenFollowsTheLapItLearned()
	{
		EngineLoop.Reset();
		IACar ia = Driver(2);
		// A lap is six waypoints: passing the finish completes it.
		for (int i = 0; i < 6; i++)
			Pass(ia);
		Assert.True(ia.lapcomplete);
		// Six passes from way 1 end on the finish, completing the first lap.
		Assert.Equal(1, ia.WayspassedLap);

		// A faster sector on the next lap raises the level: from then on the driver mostly keeps to
		// the lane its learned lap holds for each waypoint, where before it picked at random.
		for (int i = 0; i < 6; i++)
			Pass(ia);
		Assert.True(ia.niveldaia >= 2);
		int followed = 0;
		for (int i = 0; i < 24; i++)
		{
			Pass(ia);
			// Compared with the learned lap's entry for the waypoint just passed, WayspassedLap
			// counted from 1.
			if (ia.CurrentIATrack == ia.IdealLap[ia.WayspassedLap - 1])
				followed++;
		}
		// At least 18 of 24, three in four, must match the learned lap.
		Assert.True(followed >= 18, followed + " of 24 picks followed the learned lap");
	}

	[Fact]
	public void EachSectorOfTheLearnedLapGoesToItsOwnPlaceInTheLap()
	{
		EngineLoop.Reset();
		IACar ia = Driver(2);
		List<int> chosen = new List<int>();
		// Driver(2) gives two sectors of two waypoints, so four passes cover both sectors.
		for (int i = 0; i < 4; i++)
			chosen.Add(Pass(ia));
		// Two sectors of two waypoints: the first four places of the lap hold the four choices.
		Assert.Equal(chosen.ToArray(), new ArraySegment<int>(ia.IdealLap, 0, 4).ToArray());
	}

	[Fact]
	public void BrakingGivesAPositiveBrakeTorque()
	{
		EngineLoop.Reset();
		IACar ia = Driver(2);
		Car car = ia.car;
		// Disabled so the driver can't overwrite the input set below.
		ia.enabled = false;
		car.inputacell = -0.5f;
		EngineLoop.RunFrames(2);
		// Half the input on a frontbreak of 300 gives 150 on w1, and on a rearbreak of 200 gives
		// 100 on w3.
		Assert.Equal(150f, car.w1.brakeTorque);
		Assert.Equal(100f, car.w3.brakeTorque);
	}
}

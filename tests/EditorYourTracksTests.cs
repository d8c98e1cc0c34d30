using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The track editor and Your Tracks, run from the host's start through the host's scene
/// list, and the rules they hold: a saved design loads back the same, when a track may close, the
/// sharing states.
/// </summary>
public class EditorYourTracksTests
{
	// A rectangle of straights (0) and right corners (two 45-degree curves, 1): its end meets the start.
	static readonly int[] Square = { 0, 1, 1, 0, 1, 1, 0, 1, 1, 0, 1, 1 };
	const string ClosedSquare = "0|1|1|0|1|1|0|1|1|0|1|1|10";

	// Taps on the strip's button for each piece, then on the 3-D add arrow.
	static void Build(params int[] pieces)
	{
		foreach (int id in pieces)
		{
			foreach (TrackEditor_TrackPieceInfo button in Navigation_TrackEditor.Instance.piecesScrollContent)
				if (button.trackPieceID == id)
					Program.Run("press Navigation_TrackEditor.SelectThisPiece " + button.name);
			Program.Run("press AddPiece");
		}
	}

	// The editor's design up to its first empty slot.
	static string Design()
	{
		List<int> design = new List<int>();
		foreach (int id in Functionality_TrackEditor.Instance.trackIntDesing)
		{
			if (id == -1)
				break;
			design.Add(id);
		}
		return string.Join("|", design);
	}

	static string LastShown()
	{
		return EngineLoop.TraceLines.FindLast(l => l.StartsWith("show PANEL_"));
	}

	// A track as the editor saves it, the newest last in the list of names.
	static void SaveTrack(string name, string design, bool closed, float bestLap)
	{
		CustomTrackInfo info = new CustomTrackInfo();
		info.TrackName = name;
		info.TrackDesign = design;
		info.IsClosed = closed;
		info.IsPlayer = true;
		info.BestLap = bestLap;
		PlayerPrefsX.SetStringArray(name + "_trackInfo", info.ToStringArray());
		List<string> names = new List<string>(PlayerPrefsX.GetStringArray("pistaNomes", string.Empty, 0));
		names.Add(name);
		PlayerPrefsX.SetStringArray("pistaNomes", names.ToArray());
		PlayerPrefsX.Save();
	}

	static CustomTrackInfo Saved(string name)
	{
		return new CustomTrackInfo(PlayerPrefsX.GetStringArray(name + "_trackInfo"));
	}

	[Fact]
	public void TrackEditorBuildsClosesSavesLoadsTestsAndLeaves()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		PlayerPrefsX.SetInt("editorExtraSet1", 1);
		TestHost.Run("press CallTrackEditor");
		Assert.Equal("TrackEditor_Plus_Mobile_New", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefsX.GetInt("editorExtraSet1"));

		// Piece by piece, and a piece deleted.
		Build(0, 1);
		// The curve's button is on the strip's second page: the strip pages to it.
		Assert.Equal(-1600f, Navigation_TrackEditor.Instance.piecesScroll.contentContainer.transform.localPosition.x);
		Build(1, 0);
		Assert.Equal("0|1|1|0", Design());
		TestHost.Run("press DeletePiece");
		Assert.Equal("0|1|1", Design());

		// A drop from the ground goes under the floor: a warning, and the piece is not kept.
		int mark = EngineLoop.TraceLines.Count;
		Build(17);
		Assert.Contains("show PANEL_EDITOR_LIMITS_WARNING", EngineLoop.TraceLines.GetRange(mark, EngineLoop.TraceLines.Count - mark));
		Assert.Equal("0|1|1", Design());
		TestHost.Run("press InitializeTrackEditor");

		// The end meets the start: the track may close; closed, it can be reopened.
		Build(0, 1, 1, 0, 1, 1, 0, 1);
		Assert.False(Navigation_TrackEditor.Instance.btn_CloseTrack.activeSelf);
		Build(1);
		Assert.True(Navigation_TrackEditor.Instance.btn_CloseTrack.activeSelf);
		TestHost.Run("press CloseThisTrack");
		Assert.Equal(ClosedSquare, Design());
		Assert.True(Navigation_TrackEditor.Instance.TRACK_IS_CLOSED);
		TestHost.Run("press EditThisTrack");
		Assert.Equal(string.Join("|", Square), Design());
		Assert.False(Navigation_TrackEditor.Instance.TRACK_IS_CLOSED);
		TestHost.Run("press CloseThisTrack");

		// Saved with no name typed: under the field's placeholder.
		TestHost.Run("press SelectEditorCategorySave", "press SaveThisTrack", "press InitializeTrackEditor");
		Assert.Equal(ClosedSquare, Saved("NewTrack1").TrackDesign);

		// Saved under a typed name; saving over it asks first.
		TestHost.Run("press SelectEditorCategorySave", "text input_SaveTrackName Loop", "press SaveThisTrack");
		Assert.Equal("show PANEL_EDITOR_SAVE_SUCCESS", LastShown());
		Assert.Equal(ClosedSquare, Saved("Loop").TrackDesign);
		Assert.True(Saved("Loop").IsClosed);
		TestHost.Run("press SaveThisTrack");
		Assert.Equal("show PANEL_EDITOR_SAVE_OVERWRITE", LastShown());
		TestHost.Run("press SavingConfirmed", "press InitializeTrackEditor");
		Assert.Equal(new[] { "NewTrack1", "Loop" }, PlayerPrefsX.GetStringArray("pistaNomes"));

		// Changed, then loaded back from the list.
		TestHost.Run("press EditThisTrack", "press DeletePiece", "press DeletePiece");
		Assert.Equal("0|1|1|0|1|1|0|1|1|0", Design());
		TestHost.Run("press SelectEditorCategoryLoad");
		TestHost.AssertInOrder("text Label: NewTrack1", "text Label: Loop", "show PANEL_EDITOR_LOAD");
		Assert.Equal(2, Navigation_TrackEditor.Instance.trackLoadButtons.Count);
		Assert.Equal("Loop", Functionality_TrackEditor.Instance.currentTrackInfo.TrackName);
		TestHost.Run("press CallLoadConfirm", "press LoadThisTrack");
		Assert.Equal(ClosedSquare, Design());
		Assert.True(Navigation_TrackEditor.Instance.TRACK_IS_CLOSED);

		// A test drive with the equipped car, and back to editing.
		TestHost.Run("press TestThisTrack");
		Assert.True(Functionality_TrackEditor.Instance.isTestingTrack);
		Assert.NotNull(Functionality_TrackEditor.Instance.playerCarMechanic);
		TestHost.AssertInOrder("show PANEL_EDITOR_TEST_HUD", "hide trackCam", "show FolowCar");
		TestHost.Run("press TestTrack_Mobile.EndTest");
		Assert.False(Functionality_TrackEditor.Instance.isTestingTrack);
		Assert.Equal("show PANEL_EDITOR_MAIN", LastShown());

		// Left to the screen it came from.
		TestHost.Run("press CallExitConfirm");
		Assert.Equal("show PANEL_EDITOR_EXIT_CONFIRM", LastShown());
		TestHost.Run("press CallMainMenu");
		Assert.Equal("Menu_Plus_Mobile_New", Application.loadedLevelName);
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}

	[Fact]
	public void YourTracksListsRacesOneAndEditsOne()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		SaveTrack("Old", ClosedSquare, true, 41.25f);
		SaveTrack("Unclosed", "0|1|1", false, 0f);
		SaveTrack("New", ClosedSquare, true, 0f);

		// The closed tracks, newest first, each with its best lap.
		TestHost.Run("press CallRaceYourTracks");
		Assert.Equal(new[] { "New", "Old" }, Functionality_YourTracks.Instance.customTrackList.ConvertAll(t => t.TrackName));
		TestHost.AssertInOrder("scene YourTracks_Plus_Mobile_New", "text yourTracksTrackName: New", "text yourTracksPlayerBestLap: 0:00.000");
		TestHost.Run("press YourTracksTracksPageDown");
		TestHost.AssertInOrder("text yourTracksTrackName: Old", "text yourTracksPlayerBestLap: 0:41.250");

		// Raced: PistaPlayerEd hands the design to TrackEd, which lays the pieces and links the lanes.
		TestHost.Run("press StartYourTracksRace", "wait 2");
		Assert.Equal("PistaPlayer_plus", Application.loadedLevelName);
		TrackEd builder = GameObject.Find("TrackEd").GetComponent<TrackEd>();
		Assert.Equal(PlayerPrefsX.ConvertStringtoIntArray(ClosedSquare), builder.pistavec);
		List<GameObject> pieces = new List<GameObject>();
		foreach (TrackData piece in UnityEngine.Object.FindObjectsOfType(typeof(TrackData)))
			pieces.Add(piece.gameObject);
		pieces.Sort((a, b) => a.name.Length != b.name.Length ? a.name.Length - b.name.Length : string.CompareOrdinal(a.name, b.name));
		Assert.Equal(13, pieces.Count);
		Assert.Equal("pecas10(Clone)12", pieces[12].name);
		Assert.Same(pieces[0].GetComponent<TrackData>().wayPoints[0], builder.wayprimeiro1.GetComponent<nextWay>().Proximo);
		Assert.Same(builder.wayultimo1, pieces[12].GetComponent<TrackData>().wayPoints[4].GetComponent<nextWay>().Proximo);

		// The race ends (the engine would drive the laps): the best lap is kept with the track.
		Functionality_InGame.Instance.playerCarData.BestLapTime = 38.5f;
		Functionality_InGame.Instance.playerCarData.position = 1;
		Navigation_InGame.Instance.CallEndGame();
		TestHost.Run("wait 5");
		Assert.Equal(38.5f, Saved("Old").BestLap);
		TestHost.Run("press Navigation_InGame.CallMainMenu", "press CallRaceYourTracks", "press YourTracksTracksPageDown");
		TestHost.AssertInOrder("text yourTracksPlayerBestLap: 0:38.500");

		// Edited: the editor opens on it, closed, and leaving goes back to Your Tracks.
		TestHost.Run("press Navigation_RaceYourTracks.EditThisTrack");
		Assert.Equal("TrackEditor_Plus_Mobile_New", Application.loadedLevelName);
		Assert.Equal(ClosedSquare, Design());
		Assert.True(Navigation_TrackEditor.Instance.TRACK_IS_CLOSED);
		TestHost.Run("press CallMainMenu");
		Assert.Equal("YourTracks_Plus_Mobile_New", Application.loadedLevelName);
	}

	[Fact]
	public void SharingCreatesThenUpdatesAndTheContestTakesAValidEmail()
	{
		using (new StoredServer())
		{
			TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
			SaveTrack("Loop", ClosedSquare, true, 0f);
			// Not in the contest: sharing asks first; the player declines and shares.
			TestHost.Run("press CallRaceYourTracks", "press ShareThisTrack");
			Assert.Equal("show PANEL_RACE_YOUR_TRACKS_CONTEST_WARNING", EngineLoop.TraceLines.FindLast(l => l.StartsWith("show PANEL_")));
			TestHost.Run("press TryShareTrack");
			CustomTrackInfo shared = Saved("Loop");
			Assert.True(shared.TrackID > 0);
			Assert.Equal(1, shared.TrackVersion);
			Assert.True(shared.IsShared);
			TestHost.AssertInOrder("show PANEL_RACE_YOUR_TRACKS_TRACK_SHARED_WARNING", "show yourTracks_SharedLabel");

			// Changed and saved again under its name: it may be shared again, as an update.
			TestHost.Run("press CancelPopups", "press Navigation_RaceYourTracks.EditThisTrack", "press EditThisTrack", "press CloseThisTrack",
				"press SelectEditorCategorySave", "text input_SaveTrackName Loop", "press SaveThisTrack", "press SavingConfirmed",
				"press CallMainMenu");
			Assert.False(Saved("Loop").IsShared);

			// The contest: an invalid e-mail is refused; a valid one signs up and shares the track.
			TestHost.Run("press ShareThisTrack", "press CallContestEmailForm", "text yourTracks_Popup_PlayerEmail not-an-email",
				"press RegisterInContestAndShareThisTrack");
			Assert.Equal("show yourTracks_ContestInvalidEmailInfo", EngineLoop.TraceLines[EngineLoop.TraceLines.Count - 1]);
			Assert.Equal(0, MainScript.isParticipatingContest);
			TestHost.Run("text yourTracks_Popup_PlayerEmail me@example.com", "press RegisterInContestAndShareThisTrack");
			Assert.Equal(1, MainScript.isParticipatingContest);
			Assert.Equal(shared.TrackID, Saved("Loop").TrackID);
			Assert.Equal(2, Saved("Loop").TrackVersion);
			Assert.True(Saved("Loop").IsShared);
		}
	}

	[Fact]
	public void ASavedDesignLoadsBackTheSame()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		TestHost.Run("press CallTrackEditor");
		// Straights, a rise and a drop, curves of each side and radius: an open track.
		int[] pieces = { 0, 9, 3, 2, 13, 11, 12, 4, 25 };
		Build(pieces);
		TestHost.Run("press SelectEditorCategorySave", "text input_SaveTrackName Mixed", "press SaveThisTrack", "press CallMainMenu",
			"press CallTrackEditor");
		Assert.Equal("", Design());

		TestHost.Run("press SelectEditorCategoryLoad", "press CallLoadConfirm", "press LoadThisTrack");
		Assert.Equal(string.Join("|", pieces), Design());
		Assert.False(Navigation_TrackEditor.Instance.TRACK_IS_CLOSED);
		CustomTrackInfo info = Saved("Mixed");
		Assert.Equal(string.Join("|", pieces), info.TrackDesign);
		Assert.Equal("Mixed", info.TrackName);
		Assert.False(info.IsClosed);
		Assert.Equal(info.ToStringArray(), new CustomTrackInfo(info.ToStringArray()).ToStringArray());
	}

	[Fact]
	public void ATrackMayCloseOnlyWhenItsEndComesBackToTheStart()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		TestHost.Run("press CallTrackEditor");
		Functionality_TrackEditor editor = Functionality_TrackEditor.Instance;
		Func<int[], bool> mayClose = pieces => {
			while (Design() != "")
				editor.DeletePiece();
			foreach (int id in pieces)
			{
				editor.selectedPieceType = id;
				editor.ShowSelectedPiece();
				editor.AddPiece();
			}
			return editor.canCloseTrack();
		};
		// Far from the start; one straight short of it and heading at it; right on it; past it.
		Assert.False(mayClose(new[] { 0, 0, 0, 0, 0 }));
		Assert.True(mayClose(new[] { 1, 1, 0, 1, 1, 0, 1, 1, 0, 1, 1 }));
		Assert.True(mayClose(Square));
		Assert.False(mayClose(new[] { 0, 1, 1, 0, 1, 1, 0, 1, 1, 0, 1, 1, 0 }));
		// Back beside the start but heading the other way.
		Assert.False(mayClose(new[] { 0, 1, 1, 0, 1, 1 }));
	}

	[Fact]
	public void SharingStatesShowTheirPanelsAndAnAcceptedShareIsKept()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		SaveTrack("Loop", ClosedSquare, true, 0f);
		TestHost.Run("press CallRaceYourTracks");
		Functionality_YourTracks yourTracks = Functionality_YourTracks.Instance;
		MethodInfo changed = typeof(Functionality_YourTracks).GetMethod("MessageSharingTrack", BindingFlags.Instance | BindingFlags.NonPublic);
		Action<ServerManager.SMStates, MessageJSON> state = (s, m) => { changed.Invoke(yourTracks, new object[] { s, m }); EngineLoop.RunFrames(1); };

		state(ServerManager.SMStates.REQUEST, null);
		Assert.Equal("show PANEL_RACE_YOUR_TRACKS_TRACK_SHARING", LastShown());
		Assert.Equal("", SimpleAndroidHelper.Instance.methodName);

		state(ServerManager.SMStates.TRANSACTION_FINISHED_FAILED, new MessageJSON { error = 2, msgError = "name taken" });
		Assert.Equal("show PANEL_RACE_YOUR_TRACKS_TRACK_SHARE_FAILED", LastShown());
		Assert.Equal("NAME TAKEN\nTRY AGAIN!", yourTracks.errorMessage.text);
		Assert.Equal("CancelPopups", SimpleAndroidHelper.Instance.methodName);

		state(ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT, null);
		Assert.Equal("AN ERROR OCCURRED. PLEASE CHECK YOUR INTERNET CONNECTION.", yourTracks.errorMessage.text);
		Assert.False(Saved("Loop").IsShared);

		state(ServerManager.SMStates.TRANSACTION_FINISHED_OK, new MessageJSON { id = "7", trackVersion = 3 });
		Assert.Equal("show PANEL_RACE_YOUR_TRACKS_TRACK_SHARED_WARNING", LastShown());
		Assert.Equal(7, Saved("Loop").TrackID);
		Assert.Equal(3, Saved("Loop").TrackVersion);
		Assert.True(Saved("Loop").IsShared);
		Assert.Equal(1, MainScript.numberTracksShared);
		Assert.Equal("show yourTracks_SharedLabel", EngineLoop.TraceLines.FindLast(l => l.Contains("yourTracks_SharedLabel")));
	}
}

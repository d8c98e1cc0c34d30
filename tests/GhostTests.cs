// Ghost mode with the game-server stand-in: the ghost panel, the download with the
// replay, the ghost moving on the track, and the player's lap recorded and uploaded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class GhostTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.Reset();
	}

	// Another player's ghost of Pista00, sent as RecordGameplay sends one (most values escaped once
	// more), with its replay lines: time#action#position#rotation.
	static void SeedGhost(StoredServer server, int slot, string name, string totalTime, string rawData)
	{
		Dictionary<string, string> form = new Dictionary<string, string> {
			{ "identifer", "other-device" }, { "playerCountry", "BR" }, { "totalTime", totalTime }, { "idCar", "3" },
			{ "idEngine", "1" }, { "idChassi", "1" }, { "idTire", "1" }, { "trackName", HTRUtils.GetTrackName("Pista00") },
			{ "slotNumber", slot.ToString() }, { "platform", "Android" }, { "store", "GOOGLE PLAY" }, { "version", "206" },
			{ "playerName", name }, { "rawData", rawData }, { "hash", "0" } };
		foreach (string key in form.Keys.ToArray())
			if (key != "trackName" && !key.StartsWith("id"))
				form[key] = WWW.EscapeURL(form[key]);
		using (HttpClient client = new HttpClient())
			client.PostAsync(server.Url + "/games/htr/user_ghost_mode/add_ghost_data.php", new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
	}

	// The ghost race from the menu's ghost panel: the intro skipped, frames run until the countdown
	// ends, the frame the ghost gets StartEngine and its replay starts. Returns that real time.
	static float StartGhostRace()
	{
		TestHost.Run("press StartGhostModeRace");
		Assert.Equal("Pista00", Application.loadedLevelName);
		Assert.True(MainScript.GhostDataLoadedSucessful);
		TestHost.Run("key Space");
		while (Instanciador.Instance.countdown > 0)
			EngineLoop.RunFrames(1);
		return Time.realtimeSinceStartup;
	}

	// The loading screen draws the slot to race in (0-3): the same draw each time, and not slot 0,
	// where a car's unset slot number would point too.
	static void SameDrawOfTheSlot()
	{
		UnityEngine.Random.Reset();
		int zeros = 0;
		while (UnityEngine.Random.Range(0, 4) == 0)
			zeros++;
		UnityEngine.Random.Reset();
		for (int i = 0; i < zeros; i++)
			UnityEngine.Random.Range(0, 4);
	}

	static void RunUntil(float realTime)
	{
		while (Time.realtimeSinceStartup < realTime)
			EngineLoop.RunFrames(1);
	}

	[Fact]
	public void GhostPanelShowsTheFastestGhostAndTheRaceReplaysItOnTheTrack()
	{
		using (StoredServer server = new StoredServer())
		{
			SeedGhost(server, 0, "RIVAL", "60.5", "0#1#0_0_0#0_0_0\n1#1#0_0_10#0_90_0\n2#1#0_0_20#0_180_0\n3#1#0_0_30#0_270_0\n");
			RaceTests.FreshStart(MainScript.loadingStartDatabase);
			MainScript.TotalTimes[0] = 50f;
			MainScript.Colocacoes[1][0] = 1;
			TestHost.Run("press CallRaceGhostMode", "press CallRaceGhostMode");
			TestHost.AssertInOrder("show PANEL_RACE_GHOST_MODE_FIRST_TIME", "show PANEL_RACE_GHOST_MODE_MAIN",
				"text ghostModePlayerBestLap: 0:50.000", "text ghostModeGhostBestLap: 1:00.500", "show ghostBeatedLabel");
			Assert.DoesNotContain("show PANEL_RACE_CONNECTION_ERROR", EngineLoop.TraceLines);

			float start = StartGhostRace();
			GameObject ghost = Instanciador.Instance.ghostCar;
			Assert.Equal("carros3(Clone)Ghost", ghost.name);
			Assert.Contains("text NameLabel: RIVAL", EngineLoop.TraceLines);
			for (int i = 1; i <= 3; i++)
			{
				RunUntil(start + i - 0.1f);
				Assert.Equal(new Vector3(0, 0, 10 * i), ghost.transform.position);
				Assert.Equal(90f * i, ghost.transform.localEulerAngles.y, 3);
			}
			RunUntil(start + 4f);
			Assert.False(Instanciador.Instance.ghostReplay.IsReplaying());
			Assert.Equal(new Vector3(0, 0, 30), ghost.transform.position);
			Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
		}
	}

	[Fact]
	public void AGhostReplyWithoutItsLengthStillLoadsTheRace()
	{
		using (StoredServer server = new StoredServer())
		{
			SeedGhost(server, 0, "RIVAL", "60.5", "0#1#0_0_0#0_0_0\n");
			RaceTests.FreshStart(MainScript.loadingStartDatabase);
			TestHost.Run("press CallRaceGhostMode", "press CallRaceGhostMode");
			// From here the server answers a plain message, with no length and no JSON.
			string url = "http://127.0.0.1:" + StoredServer.FreePort() + "/";
			using (HttpListener plain = new HttpListener())
			{
				plain.Prefixes.Add(url);
				plain.Start();
				Task.Run(() =>
				{
					HttpListenerContext request = plain.GetContext();
					byte[] body = Encoding.UTF8.GetBytes("DATABASE ERROR");
					request.Response.OutputStream.Write(body, 0, body.Length);
					request.Response.Close();
				});
				Environment.SetEnvironmentVariable("GAME_SERVER", url);
				TestHost.Run("press StartGhostModeRace", "wait 2");
			}
			Assert.Equal("Pista00", Application.loadedLevelName);
			Assert.False(MainScript.GhostDataLoadedSucessful);
		}
	}

	[Fact]
	public void ThePlayersFasterLapIsRecordedUploadedToItsSlotDownloadedAndReplayed()
	{
		using (StoredServer server = new StoredServer())
		{
			for (int slot = 0; slot < 4; slot++)
				SeedGhost(server, slot, "RIVAL", "60", "0#1#0_0_0#0_0_0\n");
			RaceTests.FreshStart(MainScript.loadingStartDatabase);
			TestHost.Run("press CallRaceGhostMode", "press CallRaceGhostMode");

			SameDrawOfTheSlot();
			StartGhostRace();
			Instanciador race = Instanciador.Instance;
			int slot1 = race.playercar;
			Assert.NotEqual(0, slot1);
			acelera player = race.ingamecars[slot1].GetComponent<acelera>();
			acelera rival = race.ingamecars[(slot1 + 1) % 4].GetComponent<acelera>();
			RaceTests.CrossLine(rival, 5);
			// The player's lap: a second at each of four places, then the line.
			RaceTests.CrossLine(player, 1);
			List<float> moved = new List<float>();
			for (int k = 1; k <= 4; k++)
			{
				player.transform.position = new Vector3(0, 0, 100 * k);
				moved.Add(race.recordGameplay.RecordTime());
				RaceTests.CrossLine(player, 1);
			}
			Assert.True(race.Finished);
			EngineLoop.RunSeconds(4f);
			float time = Functionality_InGame.Instance.playerCarData.TotalTime;
			Assert.True(time > 3f && time < 60f);
			// Second place in ghost mode: the ghost-mode prize for it (none) and the best-lap coins.
			Assert.Equal(2, MainScript.Colocacoes[1][0]);
			Assert.Equal("text endGame_EarnedCoins_Position: 0", EngineLoop.TraceLines.FindLast(l => l.StartsWith("text endGame_EarnedCoins_Position")));
			Assert.Equal(200u, MainScript.getGrana());

			// The ghost panel now shows the player's lap as the fastest, stored in the player's slot.
			TestHost.Run("press CallMainMenuAfterEnd", "press CallRaceGhostMode", "wait 1");
			Assert.Equal("text ghostModeGhostBestLap: " + HTRUtils.FmtTime(time), EngineLoop.TraceLines.FindLast(l => l.StartsWith("text ghostModeGhostBestLap")));
			for (int slot = 0; slot < 4; slot++)
				Assert.Equal(slot == slot1 ? "PLAYER" : "RIVAL", GhostModeRequestManager.Instance.GetFastestPlayerData(slot).PlayerName);

			// Raced again in the same slot: the player's own lap comes down as the ghost and is replayed.
			SameDrawOfTheSlot();
			float start = StartGhostRace();
			Assert.Equal(slot1, Instanciador.Instance.playercar);
			Assert.Contains("text NameLabel: PLAYER", EngineLoop.TraceLines);
			GameObject ghost = Instanciador.Instance.ghostCar;
			for (int k = 1; k <= 4; k++)
			{
				RunUntil(start + moved[k - 1] + 0.5f);
				Assert.Equal(new Vector3(0, 0, 100 * k), ghost.transform.position);
			}
			Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
		}
	}
}

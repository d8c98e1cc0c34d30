/*
 * These tests start the host with TestHost.StartHost on a data folder and a first scene, then
 * check the trace EngineLoop keeps (scene loads, shown panels, texts, errors) together with
 * MainScript's values and the saves file. Starting again on the same folder shows what was read
 * back from disk. Starting on a fresh folder shows the defaults. Program.Run drives presses and
 * keys as the menu would, and each step's trace lines follow the echoed command in order.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's jobs, each run from the host's start through the host's scene list: start, keep
/// progress, move between screens.
/// </summary>
public class HostJobsTests
{
	[Fact]
	public void StartLoadsTheSavesAndOpensTheMainMenu()
	{
		// FreshFolder gives an empty data folder, so the saves file checked below is one this
		// start wrote itself.
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MainScript.loadingStartDatabase);

		TestHost.AssertInOrder("scene Loading_Plus_Starting_Database_Mobile_New", "scene Menu_Plus_Mobile_New", "show PANEL_MAIN_MENU");
		Assert.Equal("Menu_Plus_Mobile_New", Application.loadedLevelName);
		Assert.True(PlayerPrefsX.IsInitialized());
		Assert.True(MainScript.IsPlayerPrefsLoaded());
		Assert.NotNull(LoadingJSON.GetInstance().root);
		Assert.True(File.Exists(Path.Combine(data, "playerprefsx.json")));
		Assert.NotNull(Navigation_MainMenu.Instance);
		// The helper's methodName holds the method the back key calls on the current screen; on
		// the main menu it is CallExitGame.
		Assert.Equal("CallExitGame", SimpleAndroidHelper.Instance.methodName);
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));

		// The splash and the auto-save notice run and go on to the saves' screen.
		foreach (string splash in new[] { "GalbeLorIntro", MainScript.autoSaveInfo })
		{
			// Each splash starts on the same folder, and six seconds of engine time are run so
			// that the splash can pass to the loading scene by itself.
			TestHost.StartHost(data, splash);
			EngineLoop.RunSeconds(6f);
			TestHost.AssertInOrder("scene " + splash, "scene Loading_Plus_Starting_Database_Mobile_New");
		}
	}

	[Fact]
	public void ProgressSurvivesARestartAndAnEmptyFolderGivesTheDefaults()
	{
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		// Fresh-folder defaults: no coins, difficulty 1, 3 opponents and the name PLAYER. The last
		// block of this test expects the same values.
		Assert.Equal(0u, MainScript.getGrana());
		Assert.Equal(1, MainScript.dificuldade);
		Assert.Equal(3, MainScript.oponentes);
		Assert.Equal("PLAYER", MainScript.PlayerName);

		// Each kind of progress has its own Navigation_Intermediate save call. SaveOptions is
		// given difficulty 2, music 0.5 and the name ACE here, and the restart reads these back.
		MainScript.setGrana(12345);
		Navigation_Intermediate.SaveMoney();
		Navigation_Intermediate.SaveOptions(2, 2, 0.5f, 0.25f, "ACE", "");
		MainScript.Carenagem[3] = true;
		MainScript.Equipamentos[0] = 3;
		Navigation_Intermediate.SaveCarSettings();
		MainScript.Colocacoes[2][0] = 1;
		Navigation_Intermediate.SavePlayerPositions();

		// What only memory held is gone by the next start.
		MainScript.setGrana(0);
		MainScript.dificuldade = 0;
		MainScript.PlayerName = "";
		MainScript.Carenagem[3] = false;
		MainScript.Equipamentos[0] = 0;
		MainScript.Colocacoes[2][0] = 0;

		// Every value zeroed above must come back from disk. Car 3, owned and equipped, also shows
		// in the menu as carItems3.
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		Assert.Equal("Menu_Plus_Mobile_New", Application.loadedLevelName);
		Assert.Equal(12345u, MainScript.getGrana());
		Assert.Equal(2, MainScript.dificuldade);
		Assert.Equal(0.5f, MainScript.volumemusic);
		Assert.Equal("ACE", MainScript.PlayerName);
		Assert.True(MainScript.Carenagem[3]);
		Assert.Equal(3, MainScript.Equipamentos[0]);
		Assert.Equal(1, MainScript.Colocacoes[2][0]);
		Assert.Contains("show carItems3", EngineLoop.TraceLines);

		// A second empty folder brings the defaults back, so the restored values came from the
		// earlier folder's file and not from memory.
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		Assert.Equal(0u, MainScript.getGrana());
		Assert.Equal(1, MainScript.dificuldade);
		Assert.Equal(3, MainScript.oponentes);
		Assert.Equal("PLAYER", MainScript.PlayerName);
		Assert.False(MainScript.Carenagem[3]);
		Assert.Equal(0, MainScript.Colocacoes[2][0]);
	}

	[Fact]
	public void MenuCallsGoThroughTheLoadingScreenAndTheBackKeyReturns()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MainScript.loadingStartDatabase);
		// The trace length is kept so the lines after the next press can be checked in exact order
		// with GetRange.
		int start = EngineLoop.TraceLines.Count;

		Assert.True(Program.Run("press CallCarSetup"));
		Assert.Equal("CarSetup_Plus_Mobile_New", Application.loadedLevelName);
		// The echoed command is followed at once by the loading scene: the menu reaches car setup
		// only through Loading_Plus_Mobile_New.
		Assert.Equal(new[] { "> press CallCarSetup", "scene Loading_Plus_Mobile_New" }, EngineLoop.TraceLines.GetRange(start, 2));
		TestHost.AssertInOrder("scene Loading_Plus_Mobile_New", "scene CarSetup_Plus_Mobile_New", "text carSetupItemsName: ORIENT", "show PANEL_CAR_SETUP_MAIN");
		Assert.Same(Navigation_CarSetup.Instance, SimpleAndroidHelper.Instance.methodObj);
		Assert.Equal("CallMainMenu", SimpleAndroidHelper.Instance.methodName);

		Program.Run("key Escape");
		Assert.Equal("Menu_Plus_Mobile_New", Application.loadedLevelName);
		Assert.Equal("CallExitGame", SimpleAndroidHelper.Instance.methodName);

		// A panel of the menu, and the back key from it.
		Program.Run("press CallOptions");
		Assert.Equal("show PANEL_MENU_OPTIONS", EngineLoop.TraceLines.FindLast(l => l.StartsWith("show PANEL_")));
		Program.Run("key Escape");
		Assert.Equal("show PANEL_MAIN_MENU", EngineLoop.TraceLines.FindLast(l => l.StartsWith("show PANEL_")));

		Program.Run("press CallRanking");
		Assert.Equal("Ranking_Plus_Mobile_New", Application.loadedLevelName);
		// An unknown button does not throw; Program.Run ends the trace with a "no ... here" line
		// instead.
		Program.Run("press NoSuchButton");
		Assert.Equal("no NoSuchButton here", EngineLoop.TraceLines[EngineLoop.TraceLines.Count - 1]);
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}
}

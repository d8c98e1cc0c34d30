// The older screens' menus, garages and race HUD, and the rules mended there.
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OlderMenusGaragesTests : IDisposable
{
	public void Dispose()
	{
		Scenes.Install();
		EngineLoop.Reset();
	}

	// The older race: its scenes share the PistaNN names with the current race the host builds, so the
	// test builds this one in their place: the cars and timers, the older HUD, its record buttons
	// (NetworkRecords' children, off at the start), the camera and the podium spots.
	static readonly string[] OlderRace = { "Instanciador", "PositionControl", "HUDController", "NetworkRecords", "FolowCar",
		"First", "Second", "Tird", "Forth", "Podium" };

	static HUDController StartOlderRace(string track)
	{
		// A championship race, no ghost, not come from the leaderboard's record button.
		MainScript.currentGameMode = MainScript.GameModes.Championship;
		MainScript.GhostModeEnabled = false;
		NetworkRecords.viewRecordBT = false;
		EngineLoop.SceneBuilder = scene => SceneFill.Build(scene == track ? OlderRace : Scenes.RootsOf(scene));
		EngineLoop.LoadScene(track);
		foreach (string button in new[] { "btnSendRecord", "btnViewRecord" })
		{
			GameObject btn = new GameObject(button);
			btn.transform.parent = NetworkRecords.Instance.transform;
			btn.SetActive(false);
		}
		EngineLoop.RunSeconds(1f);
		// The HUD shows the player's car; the current race's music (it plays the end through the
		// current race's screens) is not part of it.
		Object.DestroyImmediate(MusicControl.Instance.gameObject);
		HUDController hud = TestHost.Find<HUDController>();
		hud.PlayerStatus = Instanciador.Instance.player;
		hud.Playercar = hud.PlayerStatus.GetComponent<acelera>();
		return hud;
	}

	// The engine's part: the player's car crosses the line first with that best lap, the camera
	// turns to the podium.
	static void FinishFirst(HUDController hud, float bestLap)
	{
		hud.PlayerStatus.BestLapTime = bestLap;
		hud.PlayerStatus.TotalTime = 60f;
		hud.PlayerStatus.finish = true;
		EngineLoop.RunFrames(1);
		hud.cam.cameran = 3;
		EngineLoop.RunFrames(1);
	}

	[Fact]
	public void OlderMenusSetOptionsAndProfileAndStartAQuickRace()
	{
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MenuInicial.menu);
		TestHost.Run("press Options", "text dificuldadeSelec1 0", "text dificuldadeSelec2 1", "text cameraSelec0 0", "text cameraSelec1 1",
			"text Musica 0.4", "press GoToProfile", "text playerNameInput ANA", "press SetPlayerName");
		TestHost.AssertInOrder("scene Menu_Plus", "> press Options", "show OPTIONS", "text MusicaPorcentagem: 40%", "> press GoToProfile",
			"show PROFILE", "text playerName: ANA");
		Assert.Equal(2, MainScript.dificuldade);
		Assert.Equal(1, MainScript.cameraSec);
		Assert.Equal("ANA", MainScript.PlayerName);
		Assert.Equal(2, PlayerPrefsX.GetInt("dificuldade"));
		Assert.Equal(1, PlayerPrefsX.GetInt("camera"));
		Assert.Equal(0.4f, PlayerPrefsX.GetFloat("volumemusic"));
		Assert.Equal("ANA", PlayerPrefsX.GetString("playerName"));

		// Quick race among the tracks won at this difficulty and the first one not won.
		Array.Clear(MainScript.Colocacoes[2]);
		MainScript.Colocacoes[2][0] = 1;
		Program.Run("press QuickRace");
		Assert.True(MainScript.isQuickPlay);
		Assert.Contains(Application.loadedLevelName, new[] { "Pista00", "Pista01" });

		// The mobile menu, started anew on these saves (memory lost), loads them: difficulty and profile,
		// and a quick race on the first track.
		PlayerPrefsX.Save();
		MainScript.PlayerName = "";
		TestHost.StartHost(data, MenuInicial.menuMobile);
		TestHost.Run("press Options", "text dificuldadeSelec2 0", "text dificuldadeSelec0 1", "press GoToProfile");
		Assert.Equal(0, MainScript.dificuldade);
		Assert.Equal("ANA", MainScript.PlayerName);
		Array.Clear(MainScript.Colocacoes[0]);
		Program.Run("press QuickRace");
		Assert.Equal("Pista00", Application.loadedLevelName);
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}

	[Fact]
	public void OlderGaragesBuyAndEquipRefillAndSellCoinPacks()
	{
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MenuInicial.menuMobile);
		Array.Clear(MainScript.Carenagem);
		MainScript.Equipamentos[0] = 0;
		MainScript.setGrana(45000);

		// The mobile garage: pick the fourth car, buy it with coins, equip it; a coin pack; redeem.
		Program.Run("press Garage");
		Program.Run("press BringChooseCarPanel");
		for (int i = 0; i < 3; i++)
			Program.Run("press SomarItemAtualId");
		Program.Run("press equiparItem");
		Program.Run("press equiparItem");
		TestHost.AssertInOrder("scene Garage_Plus_Mobile", "text nomeItemSelecionado: SNAKE", "text precoItens: 40000",
			"text moedasJogador: 5000", "text btnBuy: BOUGHT", "text btnEquiped: EQUIPED");
		Assert.True(MainScript.Carenagem[3]);
		Assert.Equal(3, MainScript.Equipamentos[0]);
		Program.Run("press Buy");
		Program.Run("press BuyCoins");
		Assert.Equal(35000u, MainScript.getGrana());
		Program.Run("press RedeemPanel");
		Program.Run("text redeemEmail ana@example.com");
		Program.Run("press CloseRedeemPanel");
		Assert.Equal("ana@example.com", MainScript.PlayerEmail);

		// The older garage: a fuel refill, the engine under the pointer bought and equipped, a coin pack
		// through billing (unpaid), free coins.
		TestHost.StartHost(data, MenuInicial.menu);
		MainScript.setGrana(4000);
		Program.Run("press Garage");
		MainScript.Equipamentos[(int)ArrayIndex.GASOLINA] = 70;
		Program.Run("press Refill");
		Assert.Equal(100, MainScript.Equipamentos[(int)ArrayIndex.GASOLINA]);
		Assert.Equal(3700u, MainScript.getGrana());
		TestHost.Run("press painelEngine", "point botoesMouseScroll1", "press equiparItem", "press equiparItem");
		TestHost.AssertInOrder("> point botoesMouseScroll1", "text nomeItemSelecionado: CARBON", "> press equiparItem",
			"text moedasJogador: 700", "text textoEstadoItens1: EQUIP", "> press equiparItem", "text textoEstadoItens1: EQUIPED");
		Assert.True(MainScript.Motor[1]);
		Assert.Equal(1, MainScript.Equipamentos[8]);
		Program.Run("press Buy");
		Program.Run("press BuyCoins");
		Assert.Equal(700u, MainScript.getGrana());
		Program.Run("press FreeCoin");
		Program.Run("press GetFree");
		TestHost.AssertInOrder("scene Garage_Plus", "> press Refill", "> press Buy", "show BUY COINS", "BillingFacade - Buy",
			"text earnedMessage: AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.", "show BUYING NOTIFICATION", "show FREE COINS");
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}

	[Fact]
	public void OlderHudEndsTheRaceWithRecordCoinsAndTheNextTrack()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MenuInicial.menu);
		MainScript.dificuldade = 1;
		MainScript.setGrana(0);
		Array.Clear(MainScript.MelhoresTempos);
		Array.Clear(MainScript.Colocacoes[1]);
		Array.Clear(MainScript.nivelNoviceCompletado);
		HUDController hud = StartOlderRace("Pista05");
		FinishFirst(hud, 12.5f);

		TestHost.AssertInOrder("scene Pista05", "text BestLapFim: 0:12.500", "text moedasGanhasTotal: 650", "show TELA PODIUM", "show record");
		Assert.Equal(12.5f, MainScript.MelhoresTempos[5]);
		Assert.Equal(1, MainScript.Colocacoes[1][5]);
		Assert.Equal(650u, MainScript.getGrana());

		// Next: the novice set's last track opens the novice ending, then the next track.
		Program.Run("press Next");
		Assert.Equal("FinalDeJogo_Plus Novice", Application.loadedLevelName);
		PlayerPrefsX.Save();
		MainScript.nivelNoviceCompletado[1] = 0;
		MainScript.LoadAllPlayerPrefsVariables();
		Assert.Equal(1, MainScript.nivelNoviceCompletado[1]);
		Program.Run("press Sair");
		Assert.Equal("Pista06", Application.loadedLevelName);
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}

	[Fact]
	public void RecordButtonsComeOnForABetterLap()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MenuInicial.menu);
		Array.Clear(MainScript.MelhoresTempos);
		MainScript.MelhoresTempos[3] = 10f;
		FinishFirst(StartOlderRace("Pista03"), 12f);
		Assert.False(GameObject.Find("NetworkRecords").transform.Find("btnSendRecord").gameObject.activeSelf);

		Program.Run("press Restart");
		FinishFirst(StartOlderRace("Pista03"), 9f);
		Assert.True(GameObject.Find("btnSendRecord").activeSelf);
		Assert.True(GameObject.Find("btnViewRecord").activeSelf);
	}

	[Fact]
	public void QuickRacePicksAmongAllTheWonTracks()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MenuInicial.menu);
		MainScript.dificuldade = 1;
		Array.Clear(MainScript.Colocacoes[1]);
		for (int i = 0; i < 10; i++)
			MainScript.Colocacoes[1][i] = 1;
		MenuInicial menu = TestHost.Find<MenuInicial>();
		int highest = 0;
		for (int i = 0; i < 20; i++)
		{
			menu.QuickRace();
			highest = Math.Max(highest, MainScript.getIndex(Navigation_Loading.nextLevel));
		}
		Assert.InRange(highest, 3, 10);
	}

	[Fact]
	public void PanelAskedByTheSideMenuOpensOnce()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MenuInicial.gar);
		Program.Run("press MenuLateral.profile");
		TestHost.AssertInOrder("scene Menu_Plus", "show PROFILE");
		int at = EngineLoop.TraceLines.Count;
		Program.Run("press Garage");
		Program.Run("key Escape");
		Assert.Equal(MenuInicial.menu, Application.loadedLevelName);
		Assert.DoesNotContain("show PROFILE", EngineLoop.TraceLines.GetRange(at, EngineLoop.TraceLines.Count - at));
	}

	[Fact]
	public void ResetSavesTheDefaultsKeepingCoinsAndUnlocks()
	{
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MenuInicial.menu);
		MainScript.setGrana(5000);
		MainScript.Colocacoes[1][0] = 1;
		PlayerPrefsX.SetIntArray("Colocacoes", MainScript.Colocacoes);
		PlayerPrefsX.SetString("playerName", "ANA");
		PlayerPrefsX.SetInt("UnlockProLevel", 1);
		PlayerPrefsX.Save();

		Program.Run("press Reset");
		Assert.Equal(0, MainScript.Colocacoes[1][0]);
		TestHost.StartHost(data, MenuInicial.menu);
		Assert.Equal(0, MainScript.Colocacoes[1][0]);
		Assert.Equal("PLAYER", MainScript.PlayerName);
		Assert.Equal(5000u, MainScript.getGrana());
		Assert.True(MainScript.IsProLevelUnLocked());
	}

	[Fact]
	public void NoviceStartsAtTheFirstCategory()
	{
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MenuInicial.menuMobile);
		Program.Run("press Advanced");
		Assert.Equal(6, MainScript.categoriaAjuste);
		TestHost.StartHost(data, MenuInicial.menuMobile);
		Program.Run("press Novice");
		Assert.Equal(0, MainScript.categoriaAjuste);
	}

	[Fact]
	public void GarageSellsNoSpecialCarForNothing()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MenuInicial.menu);
		Array.Clear(MainScript.Carenagem);
		MainScript.Carenagem[18] = true;
		MainScript.setGrana(1000);
		// The garage keeps the owned special cars' panels (17 up): the first is the one owned.
		Program.Run("press Garage");
		Garage garage = TestHost.Find<Garage>();
		garage.carpanel.BringIn(17);
		Program.Run("press BuyCarro");
		Program.Run("press SetCar");
		Assert.False(MainScript.Carenagem[16]);
		Assert.Equal(1000u, MainScript.getGrana());
		Assert.Equal(18, MainScript.Equipamentos[0]);
	}

	[Fact]
	public void GarageButtonEquipsTheShownSpecialCar()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MenuInicial.menu);
		Array.Clear(MainScript.Carenagem);
		MainScript.Carenagem[18] = true;
		MainScript.Equipamentos[0] = 0;
		MainScript.setGrana(1000);
		Program.Start(MenuInicial.gar);
		GarageButton garage = TestHost.Find<GarageButton>();
		for (int i = 0; i < 14; i++)
			garage.barraVerticalBotaoBaixo();
		// The pointer over the third slot, the first special car.
		TestHost.Run("point botoesMouseScroll2", "press equiparItem");
		Assert.False(MainScript.Carenagem[16]);
		Assert.Equal(1000u, MainScript.getGrana());
		Assert.Equal(18, MainScript.Equipamentos[0]);
	}

	[Fact]
	public void MobileGarageRightArrowIsOffAtTheLastItem()
	{
		Array.Clear(MainScript.Motor);
		MainScript.Motor[5] = true;
		MainScript.Equipamentos[8] = 5;
		MainScript.Equipamentos[0] = 7;
		TestHost.StartHost(TestHost.FreshFolder(), MenuInicialMobile.garMobile);
		GaragePlusMobile garage = TestHost.Find<GaragePlusMobile>();
		Program.Run("press BringChooseEnginePanel");
		Assert.False(garage.setaItemDir.activeSelf);
		Program.Run("press SubtrairItemAtualId");
		Assert.True(garage.setaItemDir.activeSelf);
		// Back to the parts menu with car 7 on: the engine list has six names.
		Program.Run("press BackPanelAtual");
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:"));
	}

	[Fact]
	public void HudStartsInThePcEditor()
	{
		TestHost.StartHost(TestHost.FreshFolder(), MenuInicial.edi);
		Assert.Contains("hide record", EngineLoop.TraceLines);
		Assert.DoesNotContain(EngineLoop.TraceLines, l => l.StartsWith("error:") && l.Contains("HUDController"));
	}
}

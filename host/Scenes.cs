// The host's scene list: for each scene the game loads, the game scripts at its root, and what the
// scene's inspector held that the game's code relies on (art list lengths, placeholder prefabs).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	// The most pieces a track design holds (editor, previews).
	const int MaxPieces = 100;

	// The track editor's piece strip in the older editor's palette order: each button's piece id
	// (the closing piece, 10, has none), the buttons 160 units apart.
	static readonly int[] StripPieces = { 0, 7, 17, 16, 11, 9, 6, 5, 20, 21, 13, 12, 4, 2, 3, 1, 25, 24, 23, 22 };

	// A race: the cars, their timers and places, the in-game screens, the camera and its intro.
	// CameraFadeEX destroys the object two levels above it when a race is restarted.
	static readonly string[] Race = {
		"SimpleInterfaceManager", "SimplePanelTransitionManager", "Instanciador", "PositionControl",
		"Navigation_InGame", "Functionality_InGame", "NetworkRecords", "GhostInstanciador", "FolowCar",
		"RaceIntro/Paths/CameraFadeEX", "First", "Second", "Tird", "Forth", "Podium", "ControlaVolume" };

	// A screen with track previews.
	static readonly string[] Previews = { "TrackPreviewManager", "MontaPista", "ListaPecas" };

	static readonly string[] NewScreen = { "SimpleInterfaceManager", "SimplePanelTransitionManager" };

	static string[] Join(params object[] parts)
	{
		List<string> all = new List<string>();
		foreach (object p in parts)
			if (p is string)
				all.Add((string)p);
			else
				all.AddRange((string[])p);
		return all.ToArray();
	}

	// Scene name -> its root scripts in the order they wake (a name that is no script is a plain
	// object the code finds by name; "a/b/Script" puts the script below plain objects a and b).
	static readonly Dictionary<string, string[]> Roots = new Dictionary<string, string[]> {
		// Current screens
		{ "GalbeLorIntro", new[] { "AlternaSplash" } },
		{ "GalbeLorAutoSaveInfo", new[] { "AutoSaveInfo" } },
		{ "Loading_Plus_Starting_Database_Mobile_New", new[] { "Navigation_StartingDatabase" } },
		{ "Loading_Plus_Mobile_New", new[] { "Navigation_Loading", "Navigation_GameplayLoading" } },
		{ "Menu_Plus_Mobile_New", Join(NewScreen, "MusicControl", "Navigation_MainMenu", "Navigation_Options",
			"Functionality_Options", "Navigation_RacePractice", "Functionality_Practice", "Navigation_RaceChampionship",
			"Functionality_Championship", "Navigation_RaceExtraTracks", "Functionality_ExtraTracks",
			"Navigation_RaceGhostMode", "Functionality_GhostMode", "GhostModeRequestManager", "Navigation_HowToPlay",
			"CarModelHelper", Previews, "Store_Mobile", "BillingFacadeObject", "Estrela") },
		{ "CarSetup_Plus_Mobile_New", Join(NewScreen, "Navigation_CarSetup", "Functionality_CarSetup", "CarModelHelper", "Store_Mobile",
			"BillingFacadeObject") },
		{ "YourTracks_Plus_Mobile_New", Join(NewScreen, "Navigation_RaceYourTracks", "Functionality_YourTracks", Previews) },
		{ "Community_Plus_Mobile_New", Join(NewScreen, "Navigation_RaceCommunity", "Functionality_Community", Previews) },
		{ "Contest_Plus_Mobile_New", Join(NewScreen, "Functionality_Contest", "Navigation_Contest", Previews) },
		{ "Ranking_Plus_Mobile_New", Join(NewScreen, "Navigation_Ranking", "Functionality_Ranking", "CarModelHelper", Previews) },
		{ "TrackEditor_Plus_Mobile_New", Join(NewScreen, "Navigation_TrackEditor", "Functionality_TrackEditor",
			"TestTrack_Mobile", "Functionality_TestTrack", "TrackEditor_CameraMoves", "FolowCar", "Podium") },
		{ "Pista", Race },
		{ "Intro_pc", Race },
		{ "PistaPlayer_plus", Join(Race, "ListaPecas", "TrackEd", "PistaPlayerEd") },
		{ "FinalDeJogo", Join(NewScreen, "CarModelHelper", "Congratulations") },
		// Older screens
		{ "Menu_Plus", new[] { "MenuInicial", "MenuLateral", "MenuStoreMobile", "BillingFacadeObject", "Estrela", "musicavolume" } },
		{ "Menu_Plus_Mobile", new[] { "MenuInicialMobile", "MenuStoreMobile", "BillingFacadeObject", "CheckEarnedCoins", "musicavolume" } },
		// (the store's earned-coins pop-up slides in through a car-less MenuInicialMobile, here and in the editors)
		{ "Garage_Plus", new[] { "Garage", "GarageButton", "ArrumaPaineisCarros", "MenuLateral", "MenuStoreMobile", "BillingFacadeObject", "MenuInicialMobile" } },
		{ "Garage_Plus_Mobile", new[] { "GaragePlusMobile", "MenuStoreMobile", "BillingFacadeObject", "CheckEarnedCoins" } },
		{ "Editor_plus", new[] { "TrackEditor", "TestaTrack", "HUDController", "FolowCar", "Podium", "OrbitCam", "MenuLateral",
			"MenuStoreMobile", "EditorStore", "BillingFacadeObject", "MenuInicialMobile" } },
		{ "Editor_plus_Mobile", new[] { "TrackEditorMobile", "TestaTrackMobile", "HUDController", "FolowCar", "Podium", "OrbitCam",
			"MenuStoreMobile", "EditorStore", "BillingFacadeObject", "MenuInicialMobile" } },
		{ "Editor", new[] { "TrackEditorNetwork2" } },
		{ "contest_plus", new[] { "Contest", "MenuLateral" } },
		{ "LeaderBoard_plus", new[] { "NetworkRecordsView", "MenuLateral" } },
		// The community browser: its script (PistasPlayers) is not in the code, only its statics.
		{ "SelectionPistasPlayers", new[] { "MenuLateral" } },
		{ "SelectionPistasPlayers_plus", new[] { "DownloadedTrackLoad", "MenuLateral" } },
		{ "PistaPlayer", Join(Race, "ListaPecas", "TrackEd", "PistaPlayerEd") },
		{ "FinalDeJogo_Plus", new[] { "FimDeJogo" } },
		{ "FinalDeJogo_Plus Novice", new[] { "FimDeJogo" } },
		{ "FinalDeJogo_Plus Advanced", new[] { "FimDeJogo" } },
	};

	public enum Kind { Scene, Hidden, Prefab, Empty }

	// "Class.field" -> the length of a list the game indexes by its data, how its entries are made
	// (scene objects, hidden scene objects, prefabs, or left empty for the code to fill), and what
	// each entry carries: component types, named children, or "child:Type".
	internal static readonly Dictionary<string, (int n, Kind kind, string[] parts)> Art = new Dictionary<string, (int, Kind, string[])> {
		{ "CarModelHelper.carItems", (20, Kind.Hidden, new string[0]) },
		{ "CarModelHelper.wheelItems", (6, Kind.Hidden, new string[0]) },
		{ "Functionality_CarSetup.carItems", (20, Kind.Hidden, new string[0]) },
		{ "Functionality_CarSetup.engineItems", (6, Kind.Hidden, new string[0]) },
		{ "Functionality_CarSetup.chassiItems", (6, Kind.Hidden, new string[0]) },
		{ "Functionality_CarSetup.wheelItems", (6, Kind.Hidden, new string[0]) },
		{ "Navigation_CarSetup.coinStore_PopUp_ChosenPack", (6, Kind.Scene, new string[0]) },
		{ "ListaPecas.pecas", (26, Kind.Prefab, Piece) },
		{ "TrackEd.pistavec", (MaxPieces, Kind.Empty, null) },
		{ "TrackData.wayPoints", (8, Kind.Scene, new[] { "nextWay" }) },
		{ "MontaPista.pecascolocadas", (MaxPieces, Kind.Empty, null) },
		{ "Functionality_TrackEditor.piecesTypes", (26, Kind.Prefab, Piece) },
		{ "Functionality_TrackEditor.placedPieces", (MaxPieces, Kind.Empty, null) },
		{ "Functionality_TrackEditor.trackIntDesing", (MaxPieces, Kind.Empty, null) },
		{ "Navigation_TrackEditor.piecesScrollContent", (StripPieces.Length, Kind.Scene, new[] { "SimpleButtonHelper" }) },
		{ "TrackEditor.pecas", (26, Kind.Prefab, Piece) },
		{ "TrackEditor.pecascolocadas", (MaxPieces, Kind.Empty, null) },
		{ "TrackEditorMobile.pecas", (26, Kind.Prefab, Piece) },
		{ "TrackEditorMobile.pecascolocadas", (MaxPieces, Kind.Empty, null) },
		{ "TrackEditorNetwork2.pecas", (26, Kind.Prefab, Piece) },
		{ "TrackEditorNetwork2.pecascolocadas", (MaxPieces, Kind.Empty, null) },
		{ "DownloadedTrackLoad.pecas", (26, Kind.Prefab, Piece) },
		{ "DownloadedTrackLoad.pecascolocadas", (MaxPieces, Kind.Empty, null) },
		{ "DownloadedTrackLoad.moedas", (3, Kind.Scene, new string[0]) },
		{ "Instanciador.carros", (20, Kind.Prefab, Car) },
		{ "Instanciador.posicoes", (4, Kind.Scene, new string[0]) },
		{ "Instanciador.ingamecars", (4, Kind.Empty, null) },
		{ "Instanciador.Waypoints", (4, Kind.Scene, new[] { "nextWay" }) },
		{ "Instanciador.OficialT", (4, Kind.Empty, null) },
		{ "acelera.ColiderRodas", (4, Kind.Scene, new string[0]) },
		{ "FolowCar.distancia", (4, Kind.Empty, null) },
		{ "Navigation_InGame.playerCarIcon", (20, Kind.Scene, new string[0]) },
		{ "Navigation_InGame.practice_PlayerCarIcon", (20, Kind.Scene, new string[0]) },
		{ "TestTrack_Mobile.carsList", (20, Kind.Prefab, Car) },
		{ "TestTrack_Mobile.Waypoints", (4, Kind.Scene, new[] { "nextWay" }) },
		{ "TestaTrack.carrosList", (20, Kind.Prefab, Car) },
		{ "TestaTrack.Waypoints", (4, Kind.Scene, new[] { "nextWay" }) },
		{ "TestaTrackMobile.carrosList", (20, Kind.Prefab, Car) },
		{ "TestaTrackMobile.Waypoints", (4, Kind.Scene, new[] { "nextWay" }) },
		{ "Congratulations.trofeus", (3, Kind.Scene, new string[0]) },
		{ "Congratulations.features", (4, Kind.Scene, new string[0]) },
		{ "Congratulations.nextFeatures", (4, Kind.Scene, new string[0]) },
		{ "Store_Mobile.locks", (1, Kind.Scene, new string[0]) },
		{ "MenuStoreMobile.locks", (1, Kind.Scene, new string[0]) },
		{ "EditorStore.locks", (1, Kind.Scene, new string[0]) },
		{ "TrackEditor.locks", (1, Kind.Scene, new string[0]) },
		{ "TrackEditor.pistavec", (MaxPieces, Kind.Empty, null) },
		{ "TrackEditorMobile.pistavec", (MaxPieces, Kind.Empty, null) },
		{ "TrackEditorNetwork2.pistavec", (MaxPieces, Kind.Empty, null) },
		{ "TrackEditorMobile.locks", (1, Kind.Scene, new string[0]) },
		{ "RankListItem.carIcons", (20, Kind.Scene, new string[0]) },
		{ "Navigation_Ranking.rankItemPrefab", (1, Kind.Prefab, new[] { "Collider" }) },
		{ "Navigation_RaceCommunity.community_Track_Rate_Stars_RatePanel", (5, Kind.Scene, new string[0]) },
		{ "Navigation_RaceCommunity.community_Track_Rate_Stars_RateAverage", (5, Kind.Scene, new string[0]) },
		{ "Navigation_RaceCommunity.community_Track_Rate_Stars_RatedSuccessPanel", (5, Kind.Scene, new string[0]) },
		{ "Navigation_Contest.contest_Track_Rate_Stars_RatePanel", (5, Kind.Scene, new string[0]) },
		{ "Navigation_Contest.contest_Track_Rate_Stars_RateAverage", (5, Kind.Scene, new string[0]) },
		{ "Navigation_Contest.contest_Track_Rate_Stars_RatedSuccessPanel", (5, Kind.Scene, new string[0]) },
		// Older screens
		{ "MenuInicial.carrosplayers", (20, Kind.Prefab, Car) },
		{ "MenuInicial.cameraSelec", (3, Kind.Scene, new string[0]) },
		{ "MenuInicial.dificuldadeSelec", (3, Kind.Scene, new string[0]) },
		{ "MenuInicial.botoesPistas", (5, Kind.Scene, new string[0]) },
		{ "MenuInicial.botoesPistasSetas", (5, Kind.Scene, new[] { "MeshRenderer" }) },
		{ "MenuInicial.botoesPistasCadeados", (5, Kind.Scene, new string[0]) },
		{ "MenuInicialMobile.carrosplayers", (20, Kind.Empty, null) },
		{ "MenuInicialMobile.cameraSelec", (3, Kind.Scene, new string[0]) },
		{ "MenuInicialMobile.dificuldadeSelec", (3, Kind.Scene, new string[0]) },
		{ "Garage.carrosplayers", (20, Kind.Prefab, Car) },
		{ "GarageButton.carrosplayers", (20, Kind.Prefab, Car) },
		{ "GarageButton.botao", (4, Kind.Scene, new string[0]) },
		{ "GarageButton.botoesMouseScroll", (4, Kind.Scene, new[] { "EstadosBotaoGarage" }) },
		{ "ArrumaPaineisCarros.carrosFeatured", (4, Kind.Scene, new string[0]) },
		{ "GarageButton.setasSelecaoActive", (4, Kind.Scene, new string[0]) },
		{ "GarageButton.posicaoElementos", (3, Kind.Scene, new string[0]) },
		{ "GarageButton.nomeCampo", (3, Kind.Scene, new string[0]) },
		{ "GarageButton.precoItens", (3, Kind.Scene, new string[0]) },
		{ "GarageButton.botoesEstadoItens", (3, Kind.Scene, new string[0]) },
		{ "GarageButton.textoEstadoItens", (3, Kind.Scene, new string[0]) },
		{ "GarageButton.sinalVezes", (3, Kind.Scene, new string[0]) },
		{ "GarageButton.spriteMoeda", (3, Kind.Scene, new string[0]) },
		{ "GarageButton.objetosCarros", (20, Kind.Scene, new string[0]) },
		{ "GarageButton.objetosEngine", (6, Kind.Scene, new string[0]) },
		{ "GarageButton.objetosChassi", (6, Kind.Scene, new string[0]) },
		{ "GarageButton.objetosWheel", (6, Kind.Scene, new string[0]) },
		{ "GaragePlusMobile.carrosplayers", (20, Kind.Empty, null) },
		{ "GaragePlusMobile.botao", (4, Kind.Scene, new string[0]) },
		{ "GaragePlusMobile.setasSelecaoActive", (4, Kind.Scene, new string[0]) },
		{ "GaragePlusMobile.nomeCampo", (3, Kind.Scene, new string[0]) },
		{ "GaragePlusMobile.pacoteMoedasObj", (6, Kind.Scene, new string[0]) },
		{ "GaragePlusMobile.objetosEngine", (6, Kind.Scene, new string[0]) },
		{ "GaragePlusMobile.objetosChassi", (6, Kind.Scene, new string[0]) },
		{ "GaragePlusMobile.objetosWheel", (6, Kind.Scene, new string[0]) },
		{ "TrackEditor.botoesPecasOver", (20, Kind.Scene, new string[0]) },
		{ "TrackEditor.BotaoPecas", (26, Kind.Scene, new string[0]) },
		{ "TrackEditorMobile.BotaoPecas", (26, Kind.Scene, new string[0]) },
		{ "TrackEditorMobile.trackPiecesBG", (26, Kind.Scene, new string[0]) },
		{ "HUDController.iconesCarros", (20, Kind.Scene, new string[0]) },
		{ "HUDController.boxLapAceso", (4, Kind.Scene, new string[0]) },
		{ "HUDController.botoesRadio", (3, Kind.Scene, new string[0]) },
		{ "Contest.cameraQualifier", (4, Kind.Scene, new string[0]) },
		{ "Contest.pistasQualifiers", (3, Kind.Scene, new string[0]) },
		{ "Contest.nomePistaQualifiers", (3, Kind.Scene, new string[0]) },
		{ "Contest.nomeCriadorQualifiers", (3, Kind.Scene, new string[0]) },
		{ "Contest.botoesMouseScroll", (4, Kind.Scene, new string[0]) },
		{ "Contest.botoesSelecaoPistas", (3, Kind.Scene, new string[0]) },
		{ "Contest.botoesTelas", (2, Kind.Scene, new string[0]) },
		{ "Contest.slicedSpritesBotoesTelas", (2, Kind.Scene, new string[0]) },
		{ "Contest.spriteSetasBotoesTelas", (2, Kind.Scene, new string[0]) },
		{ "Contest.estrelasWinner", (5, Kind.Scene, new string[0]) },
		{ "Contest.ratedButton", (5, Kind.Scene, new string[0]) },
		{ "Contest.ratedSprite", (5, Kind.Scene, new string[0]) },
		{ "Contest.estrelasDestaqueQualifiers", (5, Kind.Scene, new string[0]) },
		{ "Contest.estrelasQualifiers1", (5, Kind.Scene, new string[0]) },
		{ "Contest.estrelasQualifiers2", (5, Kind.Scene, new string[0]) },
		{ "Contest.estrelasQualifiers3", (5, Kind.Scene, new string[0]) },
	};

	// Prefabs the code loads by name from Resources (blank there) -> what the code looks up in them;
	// (the older mobile garage and menu load their cars by the names in their carrosplayers lists:
	// display models, left blank: no race parts, no slot guide).
	internal static readonly Dictionary<string, string[]> Loaded = new Dictionary<string, string[]> {
		{ "Music1", new[] { "MusicControl" } },
		{ "Music2", new[] { "MusicControl" } },
		{ "Music3", new[] { "MusicControl" } },
		{ "Music4", new[] { "MusicControl" } },
		{ "Mobile_Save_Icon", new[] { "MobileSaveIcon" } },
		{ "Sombra", new[] { "shadow" } },
		{ "Sombra_Indy", new[] { "shadow" } },
		{ "Sombra_F1", new[] { "shadow" } },
	};

	// A track piece prefab and a car prefab carry just what the code looks up in them (the older
	// editor finds each lane's end waypoint, W1u..W4u, by name).
	static string[] Piece { get { return new[] { "TrackData", "locator1", "joint2", "W1u:nextWay", "W2u:nextWay", "W3u:nextWay", "W4u:nextWay" }; } }
	// (the car's slot guide, WayFolow, is a child with its own body: it is destroyed off the track;
	// the body's collider and listener are switched off for a ghost, the collider made a trigger at the finish).
	static string[] Car { get { return new[] { "acelera", "OficialTimer", "Rigidbody", "AudioSource", "Collider", "AudioListener", "train", "guide:WayFolow" }; } }

	// GameObject fields by "Class.field" or by a field name prefix -> what their object carries
	// (buttons the code recolours, a car's chassis body).
	internal static readonly (string prefix, string[] parts)[] Named = {
		("WayFolow.Chassi", new[] { "Rigidbody" }),
		("TrackEditor.mainCam", new[] { "AudioSource" }),
		("TrackEditorMobile.mainCam", new[] { "AudioSource" }),
		("TrackEditorNetwork2.mainCam", new[] { "AudioSource" }),
		("wayprimeiro", new[] { "nextWay" }),
		("DownloadedTrackLoad.setas", new[] { "next", "prev" }),
		("NetworkRecordsView.tabela", RecordRows()),
		// (the prototype editor pairs the start line's waypoints one to one with the closing piece's 12)
		("TrackEditorNetwork2.largada", Array.ConvertAll(Numbered("way", 12), n => n + ":nextWay")),
		("topBtn_", new[] { "SimpleButtonHelper", "Label:tk2dTextMesh" }),
		("btnRanking", new[] { "SimpleButtonHelper" }),
		("moveBtn", new[] { "SimpleButtonHelper" }),
		("rotateBtn", new[] { "SimpleButtonHelper" }),
		("wayPointLargada_", new[] { "nextWay" }),
		("Functionality_TrackEditor.largada", new[] { "locator1" }),
		("Navigation_TrackEditor.btn_TrackListItem", new[] { "IdentifyListItem", "SimpleButtonHelper", "Label:tk2dTextMesh" }),
		("LOADING_RANKING", new[] { "Dots:PagingMarker" }),
	};

	// Objects the scene held hidden ("Class.field") beside the panels (named "PANEL_...").
	internal static readonly HashSet<string> Hidden = new HashSet<string> {
		"Navigation_RaceYourTracks.yourTracks_ContestInvalidEmailInfo",
	};

	// Lists the scene filled with its objects whose names start so ("Class.field" -> the start): a
	// screen's panel manager knows the screen's panels.
	internal static readonly Dictionary<string, string> Gathered = new Dictionary<string, string> {
		{ "SimplePanelTransitionManager.panels", "PANEL_" },
	};

	// Values the inspector set: "Class.field", or "object.field" on the object made for a field.
	internal static readonly Dictionary<string, object> Values = new Dictionary<string, object> {
		{ "Estrela.urlAndroidMarket", "http://market.android.com/details?id=com.galbelor.htr" },
		{ "input_SaveTrackName.emptyDisplayText", "NewTrack1" },
		// (the race's sound effects)
		{ "ControlaVolume.tipo", ControlaVolume.Tipo.Efeito },
	};

	// Where the scene placed these objects ("Class.field"): the editor's floor and ceiling.
	internal static readonly Dictionary<string, Vector3> Positions = new Dictionary<string, Vector3> {
		{ "Functionality_TrackEditor.plane", new Vector3(0f, -1f, 0f) },
		{ "Functionality_TrackEditor.roof", new Vector3(0f, 50f, 0f) },
	};

	// What an object of this script (or engine type) carries beside it: components, or "child:Type".
	internal static readonly Dictionary<string, string[]> Companions = new Dictionary<string, string[]> {
		{ "WayFolow", new[] { "Rigidbody" } },
		{ "tk2dTextMesh", new[] { "MeshRenderer" } },
		{ "UIPanelManager", new[] { "Panel:UIPanel" } },
		{ "MusicControl", new[] { "AudioSource" } },
		{ "ControlaVolume", new[] { "AudioSource" } },
		{ "musicavolume", new[] { "AudioSource" } },
		{ "Garage", new[] { "AudioSource" } },
		{ "FolowCar", new[] { "Camera" } },
		{ "OrbitCam", new[] { "Camera" } },
		{ "NetworkRecordsView", new[] { "RecordViewer" } },
		{ "CameraMovements", new[] { "Camera" } },
		{ "TrackEditor_CameraMoves", new[] { "Camera" } },
		{ "tk2dBaseSprite", new[] { "Collider", "MeshRenderer" } },
		{ "tk2dUIItem", new[] { "Collider" } },
	};

	// Panel managers ("Class.field") -> their panels, numbered from 1 in this order (the older
	// screens' EZGUI panel indexes); the first is shown at the start, the others hidden.
	internal static readonly Dictionary<string, string[]> Panels = new Dictionary<string, string[]> {
		{ "MenuInicial.panelManager", new[] { "Logo", "OPTIONS", "PROFILE", "CHAMPIONSHIP", "HOW TO PLAY", "HOW TO PLAY 02",
			"CREDITOS", "SAIR", "UPDATE CUSTOM TRACKS" } },
		{ "MenuLateral.PanelManagerInfo", new[] { "EMPTY", "SAIR", "CREDITOS", "HOW TO PLAY", "HOW TO PLAY 02" } },
		{ "Garage.panelManager", new[] { "GARAGE", "CARS", "CHASSIS", "ENGINES", "WHEELS", "FREE COINS", "BUY COINS",
			"NO MONEY", "BUYING NOTIFICATION", "EARNED COINS" } },
		{ "Garage.PanelManagerCreditsPopUp", new[] { "Popup_Empty", "CREDITOS", "HOW TO PLAY", "HOW TO PLAY 02" } },
		{ "Garage.carpanel", Numbered("CAR", 16) },
		{ "Garage.chassipanel", Numbered("CHASSI", 6) },
		{ "Garage.motorpanel", Numbered("ENGINE", 6) },
		{ "Garage.wheelpanel", Numbered("WHEEL", 6) },
		{ "Garage.Coinspanel", Numbered("COINS", 6) },
		{ "GarageButton.PanelManagerItens", new[] { "Carros_DT", "Engine_DT", "Chassi_DT", "Wheel_DT" } },
		{ "GarageButton.PanelManagerLoja", new[] { "INICIO_EMPTY", "BUY COINS", "NO MONEY", "BUYING NOTIFICATION" } },
		{ "GarageButton.Coinspanel", Numbered("COINS", 6) },
		{ "HUDController.manager", new[] { "Empty_HUD", "TELA PAUSE", "TELA PODIUM" } },
		{ "TrackEditor.panelManager", new[] { "EDITOR", "TIPS", "BUYING NOTIFICATION", "BUY RESPONSE" } },
		{ "TrackEditor.panelManagerPopUp", new[] { "EMPTY", "EDITOR SAVE", "SAVE", "SAVE OVERWRITE", "NOT CLOSED", "LOAD",
			"LOAD CONFIRM", "QUIT", "ERROR" } },
		{ "TrackEditor.pecasPanelManager", new[] { "Panel0", "Panel1", "Panel2" } },
		{ "TrackEditorNetwork2.panelManager", new[] { "EDITOR", "TIPS", "EDITOR SAVE", "SAVE", "SAVE OVERWRITE", "LOAD",
			"LOAD CONFIRM", "QUIT" } },
		{ "TrackEditorNetwork2.pecasPanelManager", Numbered("PIECE", 26) },
		{ "Contest.panelManager", new[] { "Loading", "Panel_Winner", "Panel_Qualifiers", "ConnectionError" } },
		{ "Contest.panelManagerPopUp", new[] { "EMPTY", "ERROR", "Panel_Dialog_Download" } },
		{ "NetworkRecordsView.panelManager", new[] { "RECORDS", "CARRO SELECIONADO" } },
	};

	// The older records table: rows "1".."8", each with its texts and a place for the car icon.
	static string[] RecordRows()
	{
		List<string> parts = new List<string>();
		for (int row = 1; row <= 8; row++)
			parts.AddRange(new[] { row + "/name:SpriteText", row + "/best lap:SpriteText", row + "/pos.:SpriteText", row + "/icone" });
		return parts.ToArray();
	}

	static string[] Numbered(string name, int n)
	{
		string[] names = new string[n];
		for (int i = 0; i < n; i++)
			names[i] = name + (i + 1);
		return names;
	}

	// Point at their owner's own object: each lane's waypoint leads to itself, a track of one point.
	internal static readonly HashSet<string> Self = new HashSet<string> { "nextWay.Proximo" };

	// Fields of a general type that the inspector pointed at a script of the scene (or at a component
	// beside it, as the editor's test camera on FolowCar's object): "Class.field" -> the script's type.
	internal static readonly Dictionary<string, string> Links = new Dictionary<string, string> {
		{ "TestTrack_Mobile.testTrackCam", "FolowCar" },
		{ "TestaTrack.editorScript", "TrackEditor" }, { "TestaTrackMobile.editorScript", "TrackEditorMobile" },
		{ "EstadosBotaoGarage.botao", "UIButton" },
	};

	// Set by the code at run time (or unset in the scene, as the editor's ezGUI load list): left empty by the fill-in.
	internal static readonly HashSet<string> RuntimeSet = new HashSet<string> {
		"Navigation_TrackEditor.loadTrackListScroll_ezgui",
		"MusicControl.inst", "SimplePanelTransitionManager.currentPanel", "SimplePanelTransitionManager.lastPanel",
		"Instanciador.objRecordGameplay", "Instanciador.ghostCar", "FolowCar.target",
		"FolowCar.targetfront", "Functionality_CarSetup.currentItem", "Navigation_TrackEditor.currentTrackPieceSelected",
	};

	// Game types the fill-in only links to the scene's own object, never makes (whole screens, cars, races).
	internal static readonly HashSet<string> LinkOnly = new HashSet<string> {
		"Instanciador", "acelera", "acelera_newcar", "OficialTimer", "Car", "WayFolow", "FolowCar", "HUDController",
		"RecordGameplay", "Replay", "GhostMode", "TrackEditor", "TrackEditorMobile", "MenuInicial", "MenuInicialMobile", "MenuStoreMobile",
		"Navigation_Ranking", "Navigation_TrackEditor", "Functionality_TrackEditor", "TrackEditor_CameraMoves", "OrbitCam",
		"OrbitMaxCamera",
	};

	// Prices and names the garage's items had in the scene (prices as Store_Mobile's lists).
	static readonly float[] CarPrices = { 0, 0, 0, 40000, 60000, 70000, 90000, 200000, 300000, 500000, 500000,
		500000, 500000, 500000, 500000, 500000, 0, 0, 0, 0 };
	static readonly float[] PartPrices = { 0, 3000, 10000, 25000, 50000, 55000 };

	// Where the end (locator1) of each track piece lies from its start. Pieces run along their -z, as
	// the start line: straights, 45-degree curves right (1, 2, 12; 21) and left (3, 4, 13; 20) of
	// three radii, rises (9, 16) and drops (11, 17).
	const float PieceLength = 60f, PieceRise = 20f;

	static void ShapePiece(GameObject piece, int id)
	{
		int radius = id == 1 || id == 3 || id == 20 || id == 21 ? 1 : id == 2 || id == 4 ? 2 : id == 12 || id == 13 ? 3 : 0;
		float turn = radius == 0 ? 0f : id == 1 || id == 2 || id == 12 || id == 21 ? 45f : -45f;
		float r = radius * PieceLength;
		float rise = id == 9 || id == 16 ? PieceRise : id == 11 || id == 17 ? -PieceRise : 0f;
		Vector3 end = radius == 0 ? new Vector3(0f, rise, -PieceLength)
			: new Vector3(-Math.Sign(turn) * r * (1f - (float)Math.Sqrt(0.5)), 0f, -r * (float)Math.Sqrt(0.5));
		Transform locator = piece.transform.Find("locator1");
		locator.localPosition = end;
		locator.localRotation = Quaternion.Euler(0f, turn, 0f);
	}

	// What the inspector set on each entry of a list: the garage items' kind, index, name and price;
	// the editor strip's piece ids; the track pieces' shapes.
	internal static void SetUp(string field, Object entry, int i)
	{
		if ((field == "piecesTypes" || field == "pecas") && entry is GameObject)
			ShapePiece((GameObject)entry, i);
		// The older downloaded-tracks screen's coins sit together under one parent.
		if (field == "moedas" && entry is GameObject)
		{
			Transform owner = ((GameObject)entry).transform.parent;
			Transform group = owner.Find("Moedas") ?? new GameObject("Moedas").transform;
			group.parent = owner;
			((GameObject)entry).transform.parent = group;
		}
		// The older garage's item list: its first three hover areas are the item slots, 1 to 3 (the
		// fourth, the scroll bar, clears the choice).
		EstadosBotaoGarage slot = entry is UIButton ? ((UIButton)entry).GetComponent<EstadosBotaoGarage>() : null;
		if (slot != null)
		{
			slot.botaoItens = i < 3;
			slot.selBotaoReferencia = i + 1;
		}
		// The special cars' panels (17 up), kept by ArrumaPaineisCarros for the cars owned, are the
		// last of the older garage's car panels.
		if (field == "carrosFeatured")
		{
			ArrumaPaineisCarros arrange = ((Component)entry).transform.parent.GetComponent<ArrumaPaineisCarros>();
			UIPanelManager cars = arrange.transform.parent.Find("Garage/carpanel").GetComponent<UIPanelManager>();
			if (arrange.panelManager != null && arrange.panelManager != cars)
				Object.DestroyImmediate(arrange.panelManager.gameObject);
			arrange.panelManager = cars;
			arrange.carrosFeaturedStartPanelIndex = 17;
			UIPanel panel = (UIPanel)entry;
			panel.transform.parent = cars.transform;
			panel.name = "CAR" + (17 + i);
			panel.index = 17 + i;
			panel.gameObject.SetActive(false);
		}
		TrackEditor_TrackPieceInfo button = entry as TrackEditor_TrackPieceInfo;
		if (button != null)
		{
			button.trackPieceID = StripPieces[i];
			button.transform.localPosition = new Vector3(i * 160f, 0f, 0f);
		}
		CarSetupItem item = entry as CarSetupItem;
		if (item == null)
			return;
		item.itemIndex = i;
		switch (field)
		{
		case "carItems":
			item.itemType = CarSetupItem.ItemType.Car;
			item.itemName = MainScript.nomesCarrosBD[i].Replace("MODEL", "");
			item.itemPrice = CarPrices[i];
			item.isSpecial = i >= 16;
			break;
		case "engineItems":
			item.itemType = CarSetupItem.ItemType.Engine;
			item.itemName = MainScript.nomesMotoresBD[i];
			item.itemPrice = PartPrices[i];
			break;
		case "chassiItems":
			item.itemType = CarSetupItem.ItemType.Chassi;
			item.itemName = MainScript.nomesChassisBD[i];
			item.itemPrice = PartPrices[i];
			break;
		case "wheelItems":
			item.itemType = CarSetupItem.ItemType.Wheel;
			item.itemName = MainScript.nomesRodasBD[i];
			item.itemPrice = PartPrices[i];
			break;
		}
	}

	// The root scripts of a scene; PistaNN share one entry. Unknown scenes have none.
	public static string[] RootsOf(string scene)
	{
		string[] roots;
		if (Roots.TryGetValue(scene, out roots))
			return roots;
		if (scene.Length == 7 && scene.StartsWith("Pista") && char.IsDigit(scene[5]) && char.IsDigit(scene[6]))
			return Roots["Pista"];
		return new string[0];
	}

	// Makes the host's scene list the engine's scene builder.
	public static void Install()
	{
		EngineLoop.SceneBuilder = scene => SceneFill.Build(RootsOf(scene));
	}
}

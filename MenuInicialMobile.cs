/*
 * Runs the mobile main menu: sliding panels, a spinning preview of the player's car, persisted
 * options and scene changes. Panels move with iTween either to their own target transform or off
 * to x = 4000, and the overloads that take a Hashtable fill in only the keys the caller left out.
 * Each scene change sets Navigation_Loading.nextLevel and then loads MainScript.loading, so the
 * loading scene decides what opens next. Option sliders and toggles are loaded into the UI in
 * Start, copied back to MainScript every frame, and written to PlayerPrefsX by SavePrefs, which
 * SetPlayerName calls before most exits.
 */
using System.Collections;
using UnityEngine;
using System;

public class MenuInicialMobile : MonoBehaviour {


  public const string menuMobile = "Menu_Plus_Mobile";
  public const string ediMobile = "Editor_plus_Mobile";
  public const string garMobile = "Garage_Plus_Mobile";


	public const string nov = "TrackselectionNovice";
	public const string adv = "TrackselectionAdvanced";
	public const string pro = "TrackselectionPro";
	public const string play = "TrackselectionPlayer";
	public const string track = "PistaPlayer";
	public const string extras = "TrackselectionExtra";
	public const string leader = "LeaderBoard_plus";

  /// <summary>
  /// Resource paths of the car prefabs, indexed by MainScript.Equipamentos[0].
  /// </summary>
  public string[] carrosplayers;


  /// <summary>
  /// When true, Start spawns the car preview and Update keeps rotating it, so CarroPlayer and
  /// carrosplayers must then be set.
  /// </summary>
  public bool temCarroNaCena;

  //Transform usado para apontar o ponto que o botao tem que sair
  public Transform targetButtonGoOut;

  //Transform usado para apontar o ponto que o logo tem que sair
  public Transform targetLogoGoOut;

  public ChooseTargetPanel principal;
  public ChooseTargetPanel raceItens;
  public ChooseTargetPanel customItens;
  public ChooseTargetPanel champShipItens;
  /// <summary>
  /// Snapped to its target and then tweened away at the start of BringObj and BringMenuPrincipal.
  /// </summary>
  public ChooseTargetPanel tampaCollider;
  public ChooseTargetPanel profile;
  public ChooseTargetPanel options;
  public ChooseTargetPanel howToPlayObj;
  public ChooseTargetPanel howToPlayObj2;
  public ChooseTargetPanel creditsObj;
  public ChooseTargetPanel earnedCoins;
  public ChooseTargetPanel champShipPanel;
  public ChooseTargetPanel buyingNotificationPanel;

  public ChooseTargetPanel barraOPTs;
  public ChooseTargetPanel barraPROFILE;
  public ChooseTargetPanel barraChampShip;
  public ChooseTargetPanel logo;
  public GameObject[] principalBtns;
  public Transform[] principalBtnsPosition;
  /// <summary>
  /// Resting positions for principalBtns, matched by index, so it needs at least as many entries as
  /// principalBtns.
  /// </summary>
  public Transform[] principalBtnsPos;

  //Audios
  public AudioSource MusicaMenu;
  public AudioSource Fxefect;

  //Profile Stuff
  public SpriteText playerName;
  public SpriteText playerEmail;
  public UITextField playerNameInput;
  public UITextField playerEmailInput;

  public SpriteText playerName_Race;
  public SpriteText playerName_Records;

  public UIPanelManager panelManager;

	//OPTIONS
	public tk2dUIScrollbar Musica;
	public tk2dUIScrollbar FX;
	
	public tk2dTextMesh MusicaPorcentagem;
	public tk2dTextMesh FXPorcentagem;
	
	public tk2dUIToggleControl[] cameraSelec;
	public tk2dUIToggleControl[] dificuldadeSelec;
	
	public bool atualizaPorcentSlider=false; //indica se a porcetagem pode ser atualizada

	public float timeItween;
	public float delayItween;
	public float delayButtonsMenuItween;
  public Vector3 eixoderotacao;

  public GameObject CarroPlayer;
	private GameObject atual;

  public bool carroRodandoVisivel;

  private bool once = false;
	 	
  Vector3 initialpositioncar;
  public GameObject cameraPrincipal;

  public void GerarCarroPlayer(){
    // The prefab's layer is changed before it is instantiated, so the copy starts on the interface
    // layer.
    GameObject temp = Resources.Load(carrosplayers[MainScript.Equipamentos[0]]) as GameObject;
    MainScript.MoveToLayer (temp.transform, LayerMask.NameToLayer("Elementos 3D Interface"));
    atual = Instantiate(temp, CarroPlayer.transform.position, CarroPlayer.transform.localRotation) as GameObject;

    LensFlare[] cameras = atual.GetComponentsInChildren<LensFlare>();
		if (cameras != null && cameras.Length > 0) {
			for (int i = 0; i < cameras.Length; ++i) {
      }
    }
    // Keeps the anchor's local position as it was when the car was spawned.
    initialpositioncar = CarroPlayer.transform.localPosition;
    UpdatePlayerCarStats();

  }

	public void Debug_NextCar()
	{



    // Wraps the selection: with 3 car paths, index 2 goes back to 0 and any lower index moves up
    // by one.
    if(MainScript.Equipamentos[0] + 1 >= carrosplayers.Length)
    {
      MainScript.Equipamentos[0] = 0;
    }
    else {
      MainScript.Equipamentos[0]++;
    }

    // The old preview is destroyed first so that only one spawned car sits under the anchor.
    Destroy(atual);   
    GerarCarroPlayer();


	}
	
	
	void Start(){

    // The menu buttons start their slide-in before the saved options are read.
    BringMenuPrincipal();

		// Prefs are loaded first because the slider and toggle values below are read from
		// MainScript.
		if (MainScript.IsPlayerPrefsLoaded() == false) {
			MainScript.LoadAllPlayerPrefsVariables ();
		}
		//Carrega as prefs para as options na tela
		FX.Value = MainScript.volumefx;
		FXPorcentagem.text = ((int)(FX.Value*100))+"%";
		FXPorcentagem.Commit();
		Musica.Value = MainScript.volumemusic;
		MusicaPorcentagem.text = ((int)(Musica.Value*100))+"%";
		MusicaPorcentagem.Commit();
		
		// The same index selects from both toggle arrays, so dificuldadeSelec needs at least as
		// many entries as cameraSelec.
		for(int i=0; i<cameraSelec.Length; i++)
		{
			if(MainScript.cameraSec == i)
				cameraSelec[i].IsOn = true;
			
			if(MainScript.dificuldade == i)
				dificuldadeSelec[i].IsOn = true;
		}

		// The profile inputs start with the saved name and e-mail, which SetPlayerName copies back.
		playerNameInput.Text = MainScript.PlayerName;
		playerEmailInput.Text = MainScript.PlayerEmail;
		
		//Gera carro player
		if(temCarroNaCena)
      		GerarCarroPlayer();



	}

	/// <summary>
	/// Runs each frame: copies slider values into the options and spins the car preview.
	/// </summary>
	void Update(){


		//atualiza o valor das options
			ChangeValueOptionsMusic();
			ChangeValueOptionsFX();
			
		
		if(temCarroNaCena)
		{
			// The car is parented to the anchor again on every frame, so rotating the anchor also
			// turns the car.
			atual.transform.parent = CarroPlayer.transform;
			CarroPlayer.transform.RotateAround(atual.transform.up, Time.deltaTime/6);
		}
    // Moving the car and all its children to layer 9 happens only on the first frame, guarded by
    // once.
    if(!once && temCarroNaCena)
    {
        SetLayerRecursively(atual, 9);
        once = true;
    }
	}

  /// <summary>
  /// Depth-first: sets the object itself, then each child and that child's descendants.
  /// </summary>
  void SetLayerRecursively(GameObject obj, int newLayer)
  {
       obj.layer = newLayer;
       
       foreach (Transform child in obj.transform)
       {
            SetLayerRecursively(child.gameObject, newLayer);  
       }
  }

	public void Novice() {
    // Each category stores its first track index (0 for Novice, 6 Advanced, 11 Pro, 14 Extra), and
    // all four load the same MainScript.novice scene through the loading scene.
    TrackLoadMobile.numerodapista = 0;
    MainScript.categoriaAjuste = 0;
		Navigation_Loading.nextLevel = MainScript.novice;
		Application.LoadLevel(MainScript.loading);
	}


	void Advanced(){
    TrackLoadMobile.numerodapista = 6;
    MainScript.categoriaAjuste = 6;
		Navigation_Loading.nextLevel = MainScript.novice;
		Application.LoadLevel(MainScript.loading);
	}


	void Pro(){
    TrackLoadMobile.numerodapista = 11;
    MainScript.categoriaAjuste = 11;
    Navigation_Loading.nextLevel = MainScript.novice;
		Application.LoadLevel(MainScript.loading);
	}

	void Extra() {
    TrackLoadMobile.numerodapista = 14;
    MainScript.categoriaAjuste = 14;
    Navigation_Loading.nextLevel = MainScript.novice;
		Application.LoadLevel(MainScript.loading);
	}

	void UpdatePlayerCarStats()
	{
	
	}
	
	
//CHAMPSHIP PANEL BEHAVIOR *********************************
	
	
  	public void BackChampShipPanel() {
    // The true flag turns the main camera back on once the panel has left.
    DismissObjAndCamPrincipal(champShipPanel, true);
    DismissObj(barraChampShip);
    BringMenuPrincipalAllItens();
    }

    public void Race() {
    HideMenuPrincipal();
    BringObj(raceItens);
    }

    public void BackRace() {
    DismissObj(raceItens);
    BringMenuPrincipalAllItens();
    }

  public void CustomTracks() {
    HideMenuPrincipal();
    BringObj(customItens);
  }

  public void BackCustomTracks()
  {
      DismissObj(customItens);
      BringMenuPrincipalAllItens();
  }

    /// <summary>
    /// Sends the main panel to targetButtonGoOut rather than to the default off-screen x.
    /// </summary>
    public void HideMenuPrincipal() {
    Hashtable args = new Hashtable();
    args["position"] = targetButtonGoOut;
    DismissObj(principal, args);
    }

    public void BringMenuPrincipalAllItens() {
    // Snaps the main panel back to its target without a tween, then replays the button slide-in.
    IgualaPosPai(principal);
    BringMenuPrincipal();
    }

    public void BringDismissEarnedCoins(bool bring) {
    if (bring) {
    BringObj(earnedCoins);
    }
    else {
    DismissObj(earnedCoins);
    }
    }
  public void IgualaPosPai (ChooseTargetPanel panel)
  {
    // An instant snap with no tween.
    panel.transform.position = panel.target.position;
  }
  public void BringMenuPrincipal()
  {
    IgualaPosPai(tampaCollider);

    // Every button jumps to x = 1500 with its own y kept (z becomes 0), so each slide-in starts
    // from the right.
    for (int i = 0; i < principalBtns.Length; ++i) {
      float tempy = principalBtns[i].transform.localPosition.y;
      principalBtns[i].transform.localPosition = new Vector3(1500,tempy);
    }

    Hashtable args = new Hashtable();
    args["easetype"] = iTween.EaseType.easeInSine;
    args["time"] = timeItween;

    // All buttons get the same delay, so they move together, each to the slot with the same index.
    for (int i = 0; i < principalBtns.Length; ++i) {
      args["position"] = principalBtnsPos[i];
      args["delay"] = delayItween;
      iTween.MoveTo(principalBtns[i], args);
    }

    // The time set before the loop still applies to this tween.
    args["easetype"] = iTween.EaseType.easeInSine;
    args["position"] = targetButtonGoOut;
    args["delay"] = delayItween;
    iTween.MoveTo(tampaCollider.gameObject, args);
  }
  public void BringObj(ChooseTargetPanel panel)
  {
    // Whatever the panel, tampaCollider is first put back at its target and then sent away.
    IgualaPosPai(tampaCollider);
    DismissObj(tampaCollider);

    Hashtable args = new Hashtable();
    args["delay"] = delayItween;
    args["time"] = timeItween;
    args["position"] = panel.target;
    args["easetype"] = iTween.EaseType.easeOutQuint;
    iTween.MoveTo(panel.gameObject, args);
  }

  public void BringObj(ChooseTargetPanel panel, Hashtable args)
  {
    IgualaPosPai(tampaCollider);
    DismissObj(tampaCollider);

    // Only missing keys get defaults, so a caller can pass, for example, time 0 and delay 0 and
    // still use panel.target and easeOutQuint.
    if (args["position"] == null)
      args["position"] = panel.target;
    if (args["easetype"] == null)
      args["easetype"] = iTween.EaseType.easeOutQuint;
    if (args["delay"] == null)
      args["delay"] = delayItween;
    if (args["time"] == null)
      args["time"] = timeItween;

    iTween.MoveTo(panel.gameObject, args);
  }
  public void DismissObj(ChooseTargetPanel panel)
  {
    Hashtable args = new Hashtable();
    // Off-screen exit: x = 4000, y kept, z = 0, with no delay.
    args["position"] = new Vector3(4000, panel.gameObject.transform.position.y);
    args["easetype"] = iTween.EaseType.easeInBack;
    args["time"] = timeItween;
    args["delay"] = 0f;

    iTween.MoveTo(panel.gameObject, args);
  }
  
  public void DismissObjAndCamPrincipal(ChooseTargetPanel panel, bool ActiveCam)
  {
    Hashtable args = new Hashtable();
    args["position"] = new Vector3(4000, panel.gameObject.transform.position.y);
    args["easetype"] = iTween.EaseType.easeInBack;
    args["time"] = timeItween;
    args["delay"] = 0f;
    // iTween calls the oncomplete method by name on this object, so the two strings must match the
    // method names below exactly.
    args["oncompletetarget"] = this.gameObject;
    if(ActiveCam)
    	args["oncomplete"] = "AtivaCamPricipal";
    else
    	args["oncomplete"] = "DesativaCamPrincipal";
    
    iTween.MoveTo(panel.gameObject, args);
  }

  public void DismissObj(ChooseTargetPanel panel, Hashtable args)
  {
    // Defaults are the same as in DismissObj(panel); keys the caller already set are left alone.
    if (args["position"] == null)
      args["position"] = new Vector3(4000, panel.gameObject.transform.position.y);
    if (args["easetype"] == null)
      args["easetype"] = iTween.EaseType.easeInBack;
    if (args["delay"] == null)
      args["delay"] = 0f;
    if (args["time"] == null)
      args["time"] = timeItween;

    iTween.MoveTo(panel.gameObject, args);
  }
  
  	void AtivaCamPricipal()
	{
	  	cameraPrincipal.SetActiveRecursively(true);
	}
	
	void DesativaCamPrincipal()
	{
		cameraPrincipal.SetActiveRecursively(false);
	}
	
	
	

//OPTIONS  	
 	void ChangeValueOptionsMusic()
	{
		// Called every frame, so the stored volume always follows the slider. Example: a value of
		// 0.456 is shown as "45%".
		MainScript.volumemusic = Musica.Value;
		
		PlayerPrefsX.SetFloat("volumemusic", MainScript.volumemusic);
		
		MusicaPorcentagem.text = ((int)(Musica.Value*100))+"%";
		MusicaPorcentagem.Commit();
		
	}
	
	void ChangeValueOptionsFX()
	{
		MainScript.volumefx = FX.Value;
		
		PlayerPrefsX.SetFloat("volumefx", MainScript.volumefx);
		
		FXPorcentagem.text = ((int)(FX.Value*100))+"%";
		FXPorcentagem.Commit();
		
	}
	
	
	/// <summary>
	/// Difficulty and camera handlers store fixed indexes 0, 1 or 2 and save them straight away.
	/// </summary>
	void ChangeValueOptionsDificult1()
	{
		MainScript.dificuldade = 0;
		PlayerPrefsX.SetInt("dificuldade", MainScript.dificuldade);
	}
	void ChangeValueOptionsDificult2()
	{
		MainScript.dificuldade = 1;
		PlayerPrefsX.SetInt("dificuldade", MainScript.dificuldade);
	}
	void ChangeValueOptionsDificult3()
	{
		MainScript.dificuldade = 2;
		PlayerPrefsX.SetInt("dificuldade", MainScript.dificuldade);
	}
	
	void ChangeValueOptionsCamera1()
	{
		MainScript.cameraSec = 0;
		PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
	}
	void ChangeValueOptionsCamera2()
	{
		MainScript.cameraSec = 1;
		PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
	}
	void ChangeValueOptionsCamera3()
	{
		MainScript.cameraSec = 2;
		PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
	}
	
	
	void GoToProfile()
	{
	
		// The labels and inputs are filled from the saved values, so the SetPlayerName call below
		// writes those same values back and saves prefs.
		playerName.Text = MainScript.PlayerName;
		playerNameInput.Text = playerName.Text;
		
		playerEmail.Text = MainScript.PlayerEmail;
		playerEmailInput.Text = playerEmail.Text;
		
		SetPlayerName();
		
		// Options leaves with the main camera turned off while the profile panel and its bar come
		// in.
		DismissObjAndCamPrincipal(options, false);
    	DismissObj(barraOPTs);
    	BringObj(profile);
    	BringObj(barraPROFILE);
		
	}
	
	
  	public void ProfileBack() {
    DismissObjAndCamPrincipal(profile, true);
    DismissObj(barraPROFILE);
    BringMenuPrincipalAllItens();
  	}
	
	
	
	
	public void QuickRace()
	{
		SetPlayerName();

		MainScript.isQuickPlay = true;
		
		// loopLimit ends as the count of leading entries equal to 1 in the difficulty row, capped
		// at the row's length - 1.
		int loopLimit = -1;
		
		for(int i = 0; i < MainScript.Colocacoes[MainScript.dificuldade].Length; i++)
		{
			loopLimit++;
			
			if(MainScript.Colocacoes[MainScript.dificuldade][i] != 1)
				break;
		}
		
		// Range with int arguments excludes the maximum, so rand is in 0..loopLimit. Example: row
		// {1,1,0} gives loopLimit 2 and rand 0, 1 or 2.
		int rand = UnityEngine.Random.Range(0, loopLimit+1);
		
		// An index at or past the last scene is moved down by one. Example: with 5 scenes, 4
		// becomes 3.
		if(rand>= MainScript.cenasGameplay.Length-1)
			rand--;
		

		Navigation_Loading.nextLevel = MainScript.cenasGameplay[rand];
		SendStatistics.send("QuickPlay_"+MainScript.cenasGameplay[rand]);
		Application.LoadLevel(MainScript.loading);
	}


	void championship() {
	
		SetPlayerName();
		DismissObj(raceItens);
		BringObj(champShipItens);

	}

    public void BackChampionship() {
      DismissObj(champShipItens);
      BringObj(raceItens);
    }

	
	void YourTracks() {
	
		SetPlayerName();
		Navigation_Loading.nextLevel = "TrackselectionPlayer_plus";
		Application.LoadLevel(MainScript.loading);
	}
	
	
	
	void community()
	{
	
		Navigation_Loading.nextLevel = "SelectionPistasPlayers_plus";
		Application.LoadLevel(MainScript.loading);
		
	}
	
	void contest()
	{
		Navigation_Loading.nextLevel = "contest_plus";
		Application.LoadLevel(MainScript.loading);		
	}
	
	public void Editore() {
		
		SetPlayerName();
		// Clearing the track name and info lets the editor open without a track loaded, and
		// GoBackScene sends it back to the mobile menu.
		TrackEditor.Pistanome = null;
		TrackEditor.PistaInfo = null;
		TrackEditor.GoBackScene =  menuMobile;
		Navigation_Loading.nextLevel = ediMobile;
		Application.LoadLevel(MainScript.loading);
	}
	
	public void Garage() {
	
		SetPlayerName();
		Navigation_Loading.nextLevel = garMobile;
		Application.LoadLevel(MainScript.loading);
	}
	
	void LeaderBoard() {
		
		// Set before the scene load so the leaderboard scene can read it.
		LeaderBoard_Plus.viewRecords = true;
	
    SetPlayerName();
    Navigation_Loading.nextLevel = leader;
    Application.LoadLevel(MainScript.loading);
  	}
	
	
//CONFIG *************************

  public void Options() {
    HideMenuPrincipal();
    SetPlayerName();
    BringObj(options);
    BringObj(barraOPTs);
    // The second how-to-play page is also sent away, and the main camera is turned off once it has
    // left.
    DismissObjAndCamPrincipal(howToPlayObj2, false);
	}

  public void BackOptions() {
    DismissObjAndCamPrincipal(options, true);
    DismissObj(barraOPTs);
    BringMenuPrincipalAllItens();
  	}
	
	
	
	void MoreGames() {

    SetPlayerName();
    Application.OpenURL("http://www.moregames.example/games/more_games/index2.php?identifier="+SystemInfo.deviceUniqueIdentifier+"&platform=Android&exclude="+WWW.EscapeURL("HTR Evolution")+"&store=GooglePlay");
    SendStatistics.send("MoreGames");
	}
	
	
	void chamaPopUpExit() {
	
		panelManager.BringIn("SAIR");
  }
  
  
  //HOW TO PLAY **************************

  	void HowToPlay() {
    SetPlayerName();
    DismissObjAndCamPrincipal(profile, false);
    DismissObj(barraPROFILE);
    Hashtable args = new Hashtable();
    // The logo leaves toward targetLogoGoOut instead of the default x = 4000.
    args["position"] = targetLogoGoOut;
    DismissObj(logo, args);
    DismissObj(howToPlayObj2);
    BringObj(howToPlayObj);
  	}

  public void BackHowToPlay()	{
    DismissObj(howToPlayObj);
    DismissObj(howToPlayObj2);
    BringObj(profile);
    BringObj(barraPROFILE);
    BringObj(logo);
  }

  void HowToPlay2() {
    Hashtable args = new Hashtable();
    // Zero time and zero delay make the page swap happen at once.
    args["time"] = 0f;
    args["delay"] = 0f;
    BringObj(howToPlayObj2, args);

    Hashtable args2 = new Hashtable();
    args2["time"] = 0f;
    args2["delay"] = 0f;
    DismissObj(howToPlayObj, args2);
  	}

  public void BackHowToPlay2() {
    Hashtable args = new Hashtable();
    args["time"] = 0f;
    args["delay"] = 0f;
    BringObj(howToPlayObj, args);

    Hashtable args2 = new Hashtable();
    args2["time"] = 0f;
    args2["delay"] = 0f;
    DismissObj(howToPlayObj2, args2);
  }

  //CREDITS
	
	void GoToCredits() {
    SetPlayerName();
    DismissObj(profile);
    DismissObj(barraPROFILE);
    Hashtable args = new Hashtable();
    args["position"] = targetLogoGoOut;
    DismissObj(logo, args);
    BringObj(creditsObj);
  }

  void CreditsButtonBack() {
    DismissObj(creditsObj);
    BringObj(profile);
    BringObj(barraPROFILE);
    Hashtable args = new Hashtable();
    // The logo is given its own target explicitly; without this key, BringObj would use
    // logo.target anyway.
    args["position"] = logo.target;
    BringObj(logo, args);
    BringObj(profile);
	    BringObj(barraPROFILE);
	}
	
	
	/// <summary>
	/// Copies the input fields to every name label and to MainScript, then saves, so text typed on
	/// the profile panel is kept when another screen opens.
	/// </summary>
	void SetPlayerName()
	{
		playerName.Text = playerNameInput.Text;
		playerName_Race.Text = playerName.Text;
		playerName_Records.Text = playerName.Text;
		playerEmail.Text = playerEmailInput.Text;
		
		MainScript.PlayerName = playerName.Text;
		MainScript.PlayerEmail = playerEmail.Text;

	    SavePrefs();
	}

  public void SavePrefs() {
    MainScript.volumefx = FX.Value;
    MainScript.volumemusic = Musica.Value;

    // Loops over dificuldadeSelec.Length and also indexes cameraSelec, so the camera array must be
    // at least as long. If several toggles are on, the highest index wins.
    for (int i = 0; i < dificuldadeSelec.Length; ++i) {
      if (dificuldadeSelec[i].IsOn) {
        MainScript.dificuldade = i;
      }
      if (cameraSelec[i].IsOn) {
        MainScript.cameraSec = i;
      }
    }

    // oponentes is not changed here; its current MainScript value is written back.
    PlayerPrefsX.SetInt("oponentes", MainScript.oponentes);
    PlayerPrefsX.SetInt("dificuldade", MainScript.dificuldade);
    PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
    PlayerPrefsX.SetFloat("volumefx", MainScript.volumefx);
    PlayerPrefsX.SetFloat("volumemusic", MainScript.volumemusic);
    PlayerPrefsX.SetString("playerName", playerName.Text);
    PlayerPrefsX.SetString("playerEmail", playerEmail.Text);
  }
	
}

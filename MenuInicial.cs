/*
 * Runs the main menu scene. Start loads saved settings into the sliders and radio buttons, spawns
 * the equipped car as a spinning showcase model, removes level locks and asks the server about
 * newer versions of downloaded community tracks. Update then runs every frame: it refreshes the
 * car stat sliders, slides the race sub menu, polls the ad requests, spins the car and applies the
 * volumes. Button handlers either swap panels through panelManager while switching a set of
 * cameras on or off, or leave the scene. Settings move between the UI controls, MainScript's
 * static fields and PlayerPrefsX, and SetPlayerName runs before most panel changes so name and
 * email edits are stored. Track updates take three steps: Start asks the server,
 * MessageSharingTrack keeps replies as pending "_tmp" entries, and UpdatingCommunityTracks commits
 * them.
 */
using UnityEngine;

public class MenuInicial:MonoBehaviour {
	/// <summary>
	/// Being static, this keeps its value across scene loads. The first Update brings in the named
	/// panel and then sets it to "Logo", which Update treats as nothing left to show.
	/// </summary>
	public static string painelInicial = "MENU";
	public const string menu = "Menu_Plus";
	public const string menuMobile = "Menu_Plus_Mobile";
	public const string edi = "Editor_plus";
	public const string ediMobile = "Editor_plus_Mobile";
	public UISlider grip;
	public UISlider handling;
	public UISlider speed;
	public AudioSource MusicaMenu,Fxefect;
	public GameObject CarroPlayer;
	public GameObject[] carrosplayers;
	GameObject atual;
	public UISlider Musica,FX;
	public tk2dTextMesh MusicaPorcentagem,FXPorcentagem;
	public UIRadioBtn[] cameraSelec,dificuldadeSelec;
	public bool carroRodandoVisivel=true;

	public SpriteText botao;
	
	public Transform credits;
	public Vector3 eixoderotacao;
    public UIPanelManager panelManager;

    public SpriteText playerName, playerName_Race, playerName_Records, playerEmail;

	public const string gar = "Garage_Plus";
	public const string nov ="TrackselectionNovice";
	public const string adv = "TrackselectionAdvanced";
	public const string pro = "TrackselectionPro";
	public const string play="TrackselectionPlayer";
	public const string track = "PistaPlayer";
	public const string extras = "TrackselectionExtra";

    public UITextField playerNameInput, playerEmailInput;

    public tk2dTextMesh playerCarName;
    public tk2dTextMesh playerNameAction;

    public const string leader = "LeaderBoard_plus";
    /// <summary>
    /// False until the first Update, which moves the showcase car to layer 9 and sets
    /// menuStore.processList; nothing here sets it back.
    /// </summary>
    bool once = false;
    /// <summary>
    /// Where CarroPlayer sits while the car is shown; Update puts it back here after hiding the car
    /// by moving the holder far away.
    /// </summary>
    Vector3 initialpositioncar;
	public MenuStoreMobile menuStore;

	TapjoyManager manager;

	/// <summary>
	/// Becomes true once the banner ad request has a response; ShowBanner shows the ad only after
	/// that.
	/// </summary>
	bool canShowBanner = false;

	/// <summary>
	/// True once a featured app response arrived and was shown; paired with
	/// checkResponseFeaturedBanner, which is true while a request is still waiting.
	/// </summary>
	bool showFeaturedBanner = false;
	bool checkResponseFeaturedBanner = false;

	public int novidadesCount = 1;
	public ShareTrackManager updateShareTrackManager;
	public GameObject updateLockedBtn;
	public SpriteText updateNumberLabel;
	public SpriteText updateLabel;
	public GameObject updateNumberBtn;
	public GameObject subMenu;
	public GameObject subMenuSeta;
	public GameObject infoSeta;
	public GameObject raceItens;
	public GameObject infoItens;
	public GameObject subItemFim;
	public GameObject subItemInicio;
	/// <summary>
	/// Open state of the two sub menus; ShowRaceItens and ShowInfoItens keep at most one of them
	/// true.
	/// </summary>
	bool showRaceItens = false;
	bool showInfoItens = false;

    public GameObject lockAdvanced;
    public GameObject lockPro;
	/*
		CAMERAS
	 */
	public GameObject logo;
	public GameObject cameraPrincipal;
	public GameObject cameraSecundaria;
	public GameObject cameraChampionship;
	public GameObject cameraPista;
	public GameObject cameraPistaProfile;
	public GameObject cameraCarroProfile;
	
	// guarda o nome do painel atual
	string currentPainelName;

	// barra de ferramentas da tela de championship
	public GameObject barraMenuPrincipal;

    /*
     * SELEÇÃO DE PISTAS 
     */ 
    //sprites dos botões da tela de championship
    public tk2dSlicedSprite[] botoesPistas;

    //setas dos botões de seleção de pistas no topo
    public GameObject[] botoesPistasSetas;

	//cadeados dos botões de nivel
	public GameObject[] botoesPistasCadeados;

	//auxiliares para selecionar e voltar o botaos de pistas ao normal
	public string nomeSelecionado, nomeNormal;
    //a id do botao que foi clicado
    public static int idSelecao = 0;

	public static int VerificaPassagem = 0;

    /// <summary>
    /// Read once by carregaPaineisDeOutrasCenas and then reset to 0. A value of 1 opens
    /// championship, 2 opens the profile, 3 opens options, and any other value opens the logo
    /// panel.
    /// </summary>
    public static int painel;//painel do menu na change scene


	void voltarJogo(){
		panelManager.BringIn("Logo");
	}
	void sairJogo(){
		Application.Quit();
	}
	void chamaPopUpExit(){
		panelManager.BringIn("SAIR");
	}
	/// <summary>
	/// Each ChangeCam handler sets the camera index and stores it under "camera", the same key that
	/// SavePrefs and ChangeValueOptions write.
	/// </summary>
	void ChangeCam0(){
		MainScript.cameraSec = 0;
		PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
	}
	void ChangeCam1(){
		MainScript.cameraSec = 1;
		PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
	}
	void ChangeCam2(){
		MainScript.cameraSec = 2;
		PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
	}
	void HowToPlay(){
        SetPlayerName();
		panelManager.BringIn("HOW TO PLAY");
		cameraPrincipal.active = false;
		logo.SetActiveRecursively(false);
		
		cameraPrincipal.SetActiveRecursively(true);
		cameraSecundaria.SetActiveRecursively(true);
		cameraPrincipal.SetActiveRecursively(false);
		cameraChampionship.SetActiveRecursively(false);
		cameraCarroProfile.SetActiveRecursively(false);
		cameraPista.SetActiveRecursively(false);
	}
	void HowToPlay2(){
		panelManager.BringIn("HOW TO PLAY 02");
	}
	void GoToCredits(){
        SetPlayerName();
		logo.SetActiveRecursively(false);
		cameraPrincipal.active = false;
		panelManager.BringIn("CREDITOS");
		logo.SetActiveRecursively(false);
		
		cameraPrincipal.SetActiveRecursively(true);
		cameraSecundaria.SetActiveRecursively(true);
		cameraPrincipal.SetActiveRecursively(false);
		cameraChampionship.SetActiveRecursively(false);
		cameraCarroProfile.SetActiveRecursively(false);
		cameraPista.SetActiveRecursively(false);
	}
	/// <summary>
	/// Turns back on the principal camera and logo that GoToCredits turned off.
	/// </summary>
	void CreditsButtonBack(){
		cameraPrincipal.active = true;
		logo.SetActiveRecursively(true);
		panelManager.BringIn("Logo");
		VerificaPassagem = 0;
	}
	void GoToProfile(){
		// Labels and inputs are filled from MainScript before SetPlayerName runs, so SetPlayerName
		// copies the stored values back and unsaved typing in the fields is replaced.
		playerName.Text = MainScript.PlayerName;
        playerNameInput.Text = playerName.Text;
		playerEmail.Text = MainScript.PlayerEmail;
        playerEmailInput.Text = playerEmail.Text;
        
        SetPlayerName();
		panelManager.BringIn("PROFILE");
		
		cameraPrincipal.SetActiveRecursively(true);
		cameraSecundaria.SetActiveRecursively(true);
		cameraChampionship.SetActiveRecursively(false);
		cameraCarroProfile.SetActiveRecursively(false);
		cameraPista.SetActiveRecursively(false);
		logo.SetActiveRecursively(false);
	}
	void community(){
		// Every scene change here works the same way: nextLevel names the target and the scene
		// named by MainScript.loading is loaded.
		Navigation_Loading.nextLevel = "SelectionPistasPlayers_plus";
		Application.LoadLevel (MainScript.loading);
	}
	private void OnEnable() {
		// Routes server replies, such as the version check started in Start, to
		// MessageSharingTrack; OnDisable removes the handler again.
		ShareTrackManager.onChangedState+=MessageSharingTrack;
	}

    private void OnDisable() {
		ShareTrackManager.onChangedState-=MessageSharingTrack;
	}

    /// <summary>
    /// Sets newLayer on obj and then, depth first, on every descendant.
    /// </summary>
    private void SetLayerRecursively(GameObject obj, int newLayer) {
        obj.layer = newLayer;
        foreach (Transform child in obj.transform) { SetLayerRecursively(child.gameObject, newLayer); }
    }
	// esse metodo configura os botoes de pista para ficar escondidos exceto o da id selecionada
	void esconderSetas(){
		// desativoparte 
		for (int i = 0; i < botoesPistasSetas.Length; i++) {
			// Every arrow is switched off and only the selected one back on, so exactly one arrow
			// shows when idSelecao is in range.
			botoesPistasSetas[i].renderer.enabled = false;
			if(idSelecao == i){
				botoesPistasSetas[i].renderer.enabled = true;
			}
		}

	}
	public void botaoPressionado(){
		// Called every frame from Update. The sprite is looked up by name, so nomeSelecionado must
		// exist in the collection of the button at idSelecao.
		botoesPistas[idSelecao].spriteId = botoesPistas[idSelecao].GetSpriteIdByName(nomeSelecionado);
	}



    void leaderBoard() {
        // The flag is set before loading so the leaderboard scene can read it.
        LeaderBoard_Plus.viewRecords = true;
        SetPlayerName();
        Navigation_Loading.nextLevel = leader;
        Application.LoadLevel(MainScript.loading);
    }

	void carregaPaineisDeOutrasCenas(){
		switch (painel) {
		
		// carrega o painel championship
		case (1): 
			championship();
			break;

		// Painel do profile
		case (2): 
			GoToProfile();
			break;

		// carrega o painel option
		case (3): 
			Options();
			break;
		
		// carrega o painel Neutro
		default: 
			neutro();
			break;
		}
		// Cleared so a later load of this scene opens the logo panel unless painel is set again.
		painel = 0;
	}
	void Start () {
		MainScript.isQuickPlay = false;

		infoItens.SetActiveRecursively(false);
		cameraCarroProfile.SetActiveRecursively(false);
		cameraPistaProfile.SetActiveRecursively(false);
		cameraPista.SetActiveRecursively(false);
		barraMenuPrincipal.SetActiveRecursively(false);
		// Settings are read from storage only once; if an earlier scene already loaded them,
		// MainScript's current values are used as they are.
		if (MainScript.IsPlayerPrefsLoaded() == false) {
			MainScript.LoadAllPlayerPrefsVariables ();
		}
		carroRodandoVisivel=true;
		FX.Value = MainScript.volumefx;
		// Slider values run from 0 to 1 and are shown as a whole percent by truncation, so 0.456
		// becomes "45%"; Commit applies the new text.
		FXPorcentagem.text = ((int)(FX.Value*100))+"%";
		FXPorcentagem.Commit();
		Musica.Value = MainScript.volumemusic;
		MusicaPorcentagem.text = ((int)(Musica.Value*100))+"%";
		MusicaPorcentagem.Commit();
		// From here on every slider and radio change goes through ChangeValueOptions, which stores
		// it at once.
		FX.AddValueChangedDelegate(ChangeValueOptions);
		Musica.AddValueChangedDelegate(ChangeValueOptions);
		// Both radio arrays use the same index, so dificuldadeSelec needs at least as many entries
		// as cameraSelec.
		for(int i =0;i<cameraSelec.Length;i++){
			cameraSelec[i].AddValueChangedDelegate(ChangeValueOptions);
			dificuldadeSelec[i].AddValueChangedDelegate(ChangeValueOptions);
			if(MainScript.cameraSec == i){
				cameraSelec[i].Value = true;
			}
			if(MainScript.dificuldade == i){
				dificuldadeSelec[i].Value = true;
			}
		}
		// Equipamentos[0] picks the prefab and must be a valid index into carrosplayers. Update
		// parents the copy under CarroPlayer later.
		atual = (GameObject)Instantiate(carrosplayers[MainScript.Equipamentos[0]],CarroPlayer.transform.position,CarroPlayer.transform.localRotation);
		playerCarName.text = carrosplayers[MainScript.Equipamentos[0]].name.ToUpper();
		playerCarName.Commit();

		acelera aceleracao = (acelera)atual.GetComponent("acelera");
		aceleracao.player = true;
        aceleracao.onlinemode = true;
		aceleracao.carenagem = MainScript.Equipamentos[0];
		// Kinematic, so physics does not move the showcase car while it spins.
		atual.rigidbody.isKinematic = true;
		atual.rigidbody.interpolation = RigidbodyInterpolation.None;

        // Dims every lens flare found on the car to 0.3.
        LensFlare[] luzes = atual.GetComponentsInChildren<LensFlare>();
        if(luzes!=null && luzes.Length>0){
            for(int j=0; j<luzes.Length; j++){
                luzes[j].brightness = 0.3f;
            }
        }
		initialpositioncar = CarroPlayer.transform.localPosition;

        UpdatePlayerCarStats();

        playerName.Text = MainScript.PlayerName;
        playerName_Race.Text = playerName.Text;
        playerName_Records.Text = playerName.Text;
        playerNameInput.Text = playerName.Text;

		playerEmail.Text = MainScript.PlayerEmail;
        playerEmailInput.Text = playerEmail.Text;


		if (MainScript.IsAdvancedLevelUnLocked()) {
			Destroy(lockAdvanced);
		}

		if (MainScript.IsProLevelUnLocked()) {
			Destroy(lockPro);
		}

		manager = TapjoyManager.GetInstance();
		TapjoyManager.GetInstance().EnableLogging(true);
		TapjoyManager.GetInstance().RequestDisplayAd();

		// Empty when no tracks were downloaded. If pending "_tmp" entries remain from an earlier
		// reply, their count is shown and the server is not asked again.
		string[] trackInfo_to_update = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
		if(trackInfo_to_update.Length > 0){
			int updatingCount = 0;
			for(int ctrl = 0; ctrl  < trackInfo_to_update.Length; ctrl ++){
				if(PlayerPrefsX.HasKey("trackInfo_"+trackInfo_to_update[ctrl]+"_tmp"))
					updatingCount ++;
			}

			if(updatingCount > 0){
				UpdateStateButton(true, updatingCount);
			} else {
				string[] trackInfoStrings = new string[trackInfo_to_update.Length];
				for(int ctrl = 0; ctrl  < trackInfo_to_update.Length; ctrl ++){
					CustomTrackInfo trackInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_"+trackInfo_to_update[ctrl]));
					// Each entry becomes "id-version"; track 42 at version 3 is sent as "42-3".
					trackInfoStrings[ctrl] = trackInfo.TrackID+"-"+trackInfo.TrackVersion;
				}
				// The reply arrives through MessageSharingTrack.
				updateShareTrackManager.RequestCheckTrackVersions(trackInfoStrings, MainScript.PLATFORM, MainScript.VERSION);
			}
		}

		esconderSetas();
		// Runs on a later frame, after Start has set up cameras and texts, and opens the panel
		// chosen by painel.
		Invoke("carregaPaineisDeOutrasCenas", 0.01f);
	}
	
	void Update () {

        float estab = MainScript.Equipamentos[4];
        float freios = MainScript.Equipamentos[1];
        float carrenagem = MainScript.Equipamentos[0];
        float pneus = MainScript.Equipamentos[8];

        if (carrenagem == 19)
        {
            speed.Value = 1f;
            handling.Value = 0.95f;
            grip.Value = 0.8f;
        }
        else if (carrenagem == 18)
        {
            speed.Value = 0.95f;
            handling.Value = 0.9f;
            grip.Value = 0.9f;
        }
        else if (carrenagem == 17 || carrenagem == 16)
        {
            speed.Value = 0.85f;
            handling.Value = 0.8f;
            grip.Value = 1f;
        }
        else
        {
            speed.Value = (1 + (freios / 2) + pneus) / 10 / 1.4f + (carrenagem / 50);
            handling.Value = (1 + freios + (pneus / 2)) / 10 / 1.4f + (carrenagem / 50);
            grip.Value = (1 + freios + estab + estab + (MainScript.Equipamentos[5] / 2) + (MainScript.Equipamentos[6] / 2)) / 18;
        }

        // Recomputes the stat sliders every frame from the current equipment.
        UpdatePlayerCarStats();

        // Keeps the selected level button's sprite and arrow in step with idSelecao.
        botaoPressionado();
        esconderSetas();

		if (showRaceItens) {
			// Eases toward the target: at 60 frames per second t is about 0.047, so each frame
			// covers about 4.7% of the remaining distance.
			Vector3 newPosition = Vector3.Lerp(subMenu.transform.position, subItemFim.transform.position, Time.deltaTime * 2.8f);
			subMenu.transform.position = newPosition;
		} else {
			Vector3 newPosition = Vector3.Lerp(subMenu.transform.position, subItemInicio.transform.position, Time.deltaTime * 2.8f);
			if(raceItens.active){
				// Race items are hidden only once the closing slide has nearly stopped, when a
				// frame's step is shorter than about 0.71 units (squared length under 0.5).
				if((newPosition - subMenu.transform.position).sqrMagnitude < 0.5f){
					raceItens.SetActiveRecursively(false);
				}
			}
			subMenu.transform.position = newPosition;
		}

        if (!once)
        {
            // Runs once, on the first frame, after the car instance exists.
            SetLayerRecursively(atual, 9);

            once = true;
            menuStore.processList = true;
        }


		// Polls each frame until the banner request has a response. On a reported failure it asks
		// again, so retries keep going until a response arrives.
		if (!canShowBanner) {
			if (TapjoyManager.GetInstance().DidResponseReceived(2)) {
				canShowBanner = true;
				TapjoyManager.GetInstance().ShowBannerAd(0, 0, 320);
			} else {
				if (TapjoyManager.GetInstance().DidRequestFailed(2)) {
					TapjoyManager.GetInstance().RequestDisplayAd();
				}
			}
		}

		if (!checkResponseFeaturedBanner) {
			// MainScript decides when a featured app may be shown; once it may, one request is
			// sent and polling starts below.
			if (MainScript.CanShowFeaturedBanner()) {
				TapjoyManager.GetInstance().RequestGetFeaturedApp();
				checkResponseFeaturedBanner = true;
				showFeaturedBanner = false;
			} 
		}

		if (checkResponseFeaturedBanner && !showFeaturedBanner) {
			// On a response the full-screen featured app is shown and polling stops; on failure
			// the request is sent again.
			if (TapjoyManager.GetInstance().DidResponseReceived(1)) {
				showFeaturedBanner = true;
				checkResponseFeaturedBanner = false;
				TapjoyManager.GetInstance().ShowFeaturedAppFullScreen();
			} else {
				if (TapjoyManager.GetInstance().DidRequestFailed(1)) {
					TapjoyManager.GetInstance().RequestGetFeaturedApp();
				}
			}
		}



        // Shows the panel requested through painelInicial once, then marks it done.
        if (painelInicial != "Logo")
        {
            panelManager.BringIn(painelInicial);
            painelInicial = "Logo";
        }
		// The car is hidden by moving its holder 10000 units away rather than by turning it off,
		// and the banner is shown only while the car is visible.
		if(carroRodandoVisivel){
			
			CarroPlayer.transform.localPosition = initialpositioncar;
			ShowBanner();
			
			
		}else{
			CarroPlayer.transform.localPosition = new Vector3(10000f,0f,0f);
			
			HideBanner();
		}
		// The car is re-parented each frame; the turn angle scales with deltaTime, so the spin
		// speed does not depend on the frame rate.
		atual.transform.parent = CarroPlayer.transform;
		CarroPlayer.transform.RotateAround(atual.transform.up, Time.deltaTime / 6);
		// Sliders drive the audio volume every frame, so changes can be heard before they are
		// saved.
		MusicaMenu.volume = Musica.Value;
		Fxefect.volume = FX.Value;
	}
	public void Credits(){
		// Moves the credits object to the world origin.
		credits.transform.position = Vector3.zero;
	}
	public void Quit(){
		Application.Quit();	
	}
	public void QuickRace(){
        SetPlayerName();
		MainScript.isQuickPlay = true;
		// aux counts the leading entries equal to 1, plus the first entry that is not 1. For
		// {1,1,3,...} it ends at 2; if every entry is 1, it ends at length minus 1.
		int aux = -1;
		for(int i = 0; i<MainScript.Colocacoes[MainScript.dificuldade].Length;i++){

			aux++;

			if(MainScript.Colocacoes[MainScript.dificuldade][i] != 1){
				break;
			}
		}
		// The integer Random.Range excludes its upper bound, so rand falls in 0..aux, e.g. 0..2
		// for the example above.
		int rand = Random.Range(0,aux + 1);

		// The last gameplay scene index is shifted down by one: with 5 scenes, a rand of 4 becomes
		// 3.
		if(rand >= MainScript.cenasGameplay.Length - 1){
			rand--;
		}
		HideBanner();

		Navigation_Loading.nextLevel = MainScript.cenasGameplay[rand];
		SendStatistics.send("QuickPlay_"+MainScript.cenasGameplay[rand]);
		Application.LoadLevel(MainScript.loading);
	}
	public void Garage(){
        SetPlayerName();
		HideBanner();
		Navigation_Loading.nextLevel = gar;
		Application.LoadLevel(MainScript.loading);
	}
	public void Editore(){ 
        SetPlayerName();
		
        // Clearing the editor statics makes it open with no track loaded and return to the menu
        // scene.
        TrackEditor.Pistanome = null;
        TrackEditor.PistaInfo = null;
		TrackEditor.GoBackScene = menu;
        HideBanner();
		Navigation_Loading.nextLevel = edi;
		Application.LoadLevel (MainScript.loading);
	}
	public void Options(){
        SetPlayerName();
		panelManager.BringIn("OPTIONS");

		logo.SetActiveRecursively(false);

		cameraPrincipal.SetActiveRecursively(false);
		cameraChampionship.SetActiveRecursively(false);
		cameraCarroProfile.SetActiveRecursively(false);
		cameraPista.SetActiveRecursively(false);
	}
	void neutro(){
		
		cameraPrincipal.SetActiveRecursively(true);
		panelManager.BringIn("Logo");

		logo.SetActiveRecursively(true);
	}
	void championship(){
        SetPlayerName();
        cameraPrincipal.SetActiveRecursively(false);
		cameraSecundaria.SetActiveRecursively(false);
		cameraChampionship.SetActiveRecursively(true);
		cameraPista.SetActiveRecursively(true);
		cameraPistaProfile.SetActiveRecursively(false);
		barraMenuPrincipal.SetActiveRecursively(true);
		cameraCarroProfile.SetActiveRecursively(false);
		panelManager.BringIn("CHAMPIONSHIP");

		logo.SetActiveRecursively(false);
	}
    public void Player()
    {
		// Marks the next race as a custom track before loading track selection.
		MainScript.isCustomTrack = true;
        SetPlayerName();
		HideBanner();
        Navigation_Loading.nextLevel = play;
        Application.LoadLevel(MainScript.loading);
    }

	public void RecordsPlayer()
	{
		HideBanner();
		Navigation_Loading.nextLevel = "TrackRecordsSelectionPlayer";
		Application.LoadLevel(MainScript.loading);
	}
	public void Control(){
		// Toggles the control mode, and the label names the mode now active: true shows "Wheel".
		if(MainScript.controle){
			MainScript.controle = false;
			botao.Text = "Touch";
		}else{
			MainScript.controle = true;
			botao.Text = "Wheel";
		}
	}
	/// <summary>
	/// Wipes all saved data except money and the three unlock flags. Those are read before
	/// DeleteAll and written back after it; the result is saved and read back into MainScript, and
	/// then the scene reloads with the defaults.
	/// </summary>
	public void Reset(){

		bool editorExtraSet1 = PlayerPrefsX.HasKey("editorExtraSet1");
		bool UnlockAdvancedLevel = PlayerPrefsX.HasKey("UnlockAdvancedLevel");
		bool UnlockProLevel = PlayerPrefsX.HasKey("UnlockProLevel");

		PlayerPrefsX.DeleteAll();
		// Money is written back as an int, so any fraction from getGrana is dropped.
		PlayerPrefsX.SetInt("grana",(int)MainScript.getGrana());

		if (editorExtraSet1) {
			PlayerPrefsX.SetInt("editorExtraSet1", 1);
		}
		if (UnlockAdvancedLevel) {
			PlayerPrefsX.SetInt("UnlockAdvancedLevel", 1);
		}
		if (UnlockProLevel) {
			PlayerPrefsX.SetInt("UnlockProLevel", 1);
		}
		PlayerPrefsX.Save();
		MainScript.LoadAllPlayerPrefsVariables();
		// Reloads this scene so every control picks up the reset values.
		Application.LoadLevel(Application.loadedLevel);
	}

    /// <summary>
    /// Copies the typed name and email to every label and to MainScript, then stores them through
    /// SavePrefs; panel and scene changes call this first so edits are kept.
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

    void FxPlay(){
    	// Plays the effect only if it is not already playing and more than 5 seconds have passed
    	// since the level loaded.
    	if(!Fxefect.isPlaying && Time.timeSinceLevelLoad > 5){
    		Fxefect.Play();
    	}
    }

    /// <summary>
    /// Copies the UI state into MainScript and writes every setting, name and email to
    /// PlayerPrefsX.
    /// </summary>
    public void SavePrefs(){

		MainScript.volumefx = FX.Value;
		MainScript.volumemusic = Musica.Value;
		// When several radios in a group are checked, the last checked index wins. cameraSelec is
		// read with the same index, so it must be at least as long as dificuldadeSelec.
		for(int i = 0; i < dificuldadeSelec.Length; i++){
			if(dificuldadeSelec[i].Value){
				MainScript.dificuldade = i;
			}
			if(cameraSelec[i].Value){
				MainScript.cameraSec = i;
			}
		}
		PlayerPrefsX.SetInt("oponentes", MainScript.oponentes);
		PlayerPrefsX.SetInt("dificuldade", MainScript.dificuldade);
		PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
		PlayerPrefsX.SetFloat("volumefx", MainScript.volumefx);
		PlayerPrefsX.SetFloat("volumemusic", MainScript.volumemusic);
        PlayerPrefsX.SetString("playerName", playerName.Text);
		PlayerPrefsX.SetString("playerEmail", playerEmail.Text);
	}
	/// <summary>
	/// Puts the controls back to the values held in MainScript, dropping unsaved changes in the UI.
	/// </summary>
	public void DiscardPrefsChange(){
		dificuldadeSelec[MainScript.dificuldade].Value = true;
		cameraSelec[MainScript.cameraSec].Value = true;
		FX.Value = MainScript.volumefx;
		Musica.Value = MainScript.volumemusic;
	}

	/// <summary>
	/// Called before scene changes so the banner and logo do not stay on screen.
	/// </summary>
	void HideBanner(){
		TapjoyManager.GetInstance().HideBannerAd();
		HookedViews.RemoveLogo();
	}

	void ShowBanner(){
		if (canShowBanner) {
			TapjoyManager.GetInstance().ShowBannerAd(0, 0, 320);
		}
		// Integer math places the logo at 5% of the width and 25% of the height above the bottom
		// edge; on 854x480 that is x 42 and y 360.
		HookedViews.ShowLogo(Screen.width * 5/100, Screen.height - (Screen.height * 25/100));
	}

	private void MoreGames() {
		SetPlayerName();
		// Opens an external page in the browser with the device's unique identifier and platform
		// in the query, then records a "MoreGames" statistic.
		Application.OpenURL("http://www.moregames.example/games/more_games/index2.php?identifier="+SystemInfo.deviceUniqueIdentifier+"&platform=Android&exclude="+WWW.EscapeURL("HTR Evolution")+"&store=GooglePlay");
		SendStatistics.send("MoreGames");
	}

	/// <summary>
	/// Removes the lock overlay for each level that MainScript reports unlocked, as Start does.
	/// </summary>
	private void CheckUnlocks() {
		if (MainScript.IsAdvancedLevelUnLocked()) {
			Destroy(lockAdvanced);
		}

        if (MainScript.IsProLevelUnLocked()) {
			Destroy(lockPro);
		}
	}

	private void YourTracks() {
		SetPlayerName();
		Navigation_Loading.nextLevel = "TrackselectionPlayer_plus";
		Application.LoadLevel(MainScript.loading);
	}

	private void contest(){
		Navigation_Loading.nextLevel = "contest_plus";
		Application.LoadLevel(MainScript.loading);
	}

	public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message) {
		// Acts only on a successful reply that carries a non-empty track list; other states and
		// message types are ignored.
		if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK) {
			if (message is ListTrackMessageJSON) {
				ListTrackMessageJSON data = ((ListTrackMessageJSON)message);
				if (data != null && data.listTracks.Count > 0) {
					CustomTrackInfo[] trackInfoList = new CustomTrackInfo[data.listTracks.Count];
					for (int ctrl = 0; ctrl < data.listTracks.Count; ctrl ++) {
						TrackInfo trackInfo = (TrackInfo) data.listTracks[ctrl];
						
						trackInfoList[ctrl] = new CustomTrackInfo();
						trackInfoList[ctrl].TrackName = trackInfo.name;
						trackInfoList[ctrl].Username = trackInfo.createdBy;
						// int.Parse throws on a non-numeric string, which ends the loop. Tracks
						// stored before that stay pending, but the button is not updated.
						trackInfoList[ctrl].TrackID = int.Parse(trackInfo.idUserTrack);
						trackInfoList[ctrl].TotalDownloads = trackInfo.downloaded;
						trackInfoList[ctrl].TrackDesign = trackInfo.content;
						trackInfoList[ctrl].RateAverage = int.Parse(trackInfo.ratingAverage);
						trackInfoList[ctrl].TrackVersion = int.Parse(trackInfo.trackVersion);
						// The best lap is formatted and then parsed back into the stored value.
						string bestLapFmt = HTRUtils.FmtTime(trackInfo.bestLap);
						trackInfoList[ctrl].BestLap = HTRUtils.GetFromFmtTime(bestLapFmt);
						trackInfoList[ctrl].IsPlayer = false;
						trackInfoList[ctrl].IsShared = true;
						trackInfoList[ctrl].IsClosed = true;
						
						// Kept under a "_tmp" key as a pending update; the track's saved entry
						// stays as it is until UpdatingCommunityTracks commits it.
						PlayerPrefsX.SetStringArray("trackInfo_"+trackInfoList[ctrl].TrackID+"_tmp", trackInfoList[ctrl].ToStringArray());
					}
					// Shows the update button with the number of tracks that have a newer version.
					UpdateStateButton(true, data.listTracks.Count);
				}
			}
		}
	}

	/// <summary>
	/// With show true, the numbered button replaces the locked one and the label turns white; with
	/// false, the locked state returns, the count is cleared and the label turns gray.
	/// </summary>
	public void UpdateStateButton(bool show, int total) {
		if (show) {
			updateLockedBtn.SetActiveRecursively(false);
			updateNumberBtn.SetActiveRecursively(true);
			updateNumberLabel.Text = total.ToString();
			updateLabel.SetColor(Color.white);
		} else {
			updateLockedBtn.SetActiveRecursively(true);
			updateNumberBtn.SetActiveRecursively(false);
			updateNumberLabel.Text = "";
			updateLabel.SetColor(Color.gray);
		}
	}

	public void PainelUpdateTracks() {
		panelManager.BringIn("UPDATE CUSTOM TRACKS");
	}

	/// <summary>
	/// Moves each pending "_tmp" entry into its main "trackInfo_&lt;id&gt;" key.
	/// </summary>
	public void UpdatingCommunityTracks() {
		string[] trackInfoList = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
		
		if (trackInfoList.Length > 0) {
			bool updated = false;
			for (int ctrl = 0; ctrl < trackInfoList.Length; ctrl ++) {
				string key = "trackInfo_"+trackInfoList[ctrl]+"_tmp";
				if (PlayerPrefsX.HasKey(key)) {
					CustomTrackInfo trackInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray(key));
					PlayerPrefsX.SetStringArray("trackInfo_"+trackInfo.TrackID, trackInfo.ToStringArray());
					// The pending key is deleted so Start does not count this track as pending
					// again.
					PlayerPrefsX.DeleteKey(key);
					updated = true;
				}
			}

			if (updated) {
				// The button is locked again only if at least one entry was moved.
				UpdateStateButton(false, 0);
			}
		}
	}

	public void ShowRaceItens(){
		// Toggles the race sub menu, and opening it closes the info items.
		showRaceItens = !showRaceItens;
		if (showRaceItens) {
			showInfoItens = false;
			subMenuSeta.SetActiveRecursively (true);
			infoSeta.SetActiveRecursively (false);
			raceItens.SetActiveRecursively (true);
			infoItens.SetActiveRecursively (false);
		} else {
			// Only the arrow is hidden on close; raceItens stays active until Update's slide back
			// has nearly stopped.
			subMenuSeta.SetActiveRecursively (false);
		}
        SetPlayerName();
	}

	public void ShowInfoItens(){
		SetPlayerName();
		// Toggles the info items, and opening them closes the race sub menu; unlike the race menu,
		// closing hides the items at once.
		showInfoItens = !showInfoItens;
		if (showInfoItens) {
			showRaceItens = false;
			subMenuSeta.SetActiveRecursively (false);
			infoSeta.SetActiveRecursively (true);
			raceItens.SetActiveRecursively (false);
			infoItens.SetActiveRecursively (true);
		} else {
			infoItens.SetActiveRecursively (false);
			infoSeta.SetActiveRecursively (false);
		}
	}

    void InputPlayerName(IKeyFocusable field)
    {
        ChangeLabelButton();
    }

    void OnFocusInputPlayerName(IKeyFocusable field)
    {
        ChangeLabelButton();
    }

    void ChangeLabelButton()
    {
        // Switches the action label from "EDIT" to "SAVE" on the first focus or input; nothing
        // here switches it back.
        if (playerNameAction.text == "EDIT")
        {
            playerNameAction.text = "SAVE";
            playerNameAction.Commit();
        }
    }

	/// <summary>
	/// Stores the changed control straight away: the two volume sliders update their percent
	/// labels, and the radios store their index.
	/// </summary>
	void ChangeValueOptions(IUIObject obj)
	{
		if(obj == FX){
			MainScript.volumefx = FX.Value;
			PlayerPrefsX.SetFloat("volumefx", MainScript.volumefx);
			FXPorcentagem.text = ((int)(FX.Value*100))+"%";
			FXPorcentagem.Commit();
		}else if(obj == Musica){
			MainScript.volumemusic = Musica.Value;
			PlayerPrefsX.SetFloat("volumemusic", MainScript.volumemusic);
			MusicaPorcentagem.text = ((int)(Musica.Value*100))+"%";
			MusicaPorcentagem.Commit();
		}else{

			for(int i = 0; i < cameraSelec.Length; i++){

				// For each index the camera radio is checked before the difficulty radio, and the
				// loop stops at the first match.
				if(obj == cameraSelec[i]){
					MainScript.cameraSec = i;
					PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
					break;
				}else if(obj == dificuldadeSelec[i]){
					MainScript.dificuldade = i;
					PlayerPrefsX.SetInt("dificuldade", MainScript.dificuldade);
					break;
				}
			}
		}

	}

	void UpdatePlayerCarStats(){
		// Bodies 19, 18, 17 and 16 have fixed stats; any other body is computed from its parts.
		if (MainScript.Equipamentos[0] == 19)
		{
			speed.Value = 0.95f;
			handling.Value = 1f;
			grip.Value = 0.8f;
		}
		else if (MainScript.Equipamentos[0] == 18)
		{
			speed.Value = 0.9f;
			handling.Value = 0.95f;
			grip.Value = 0.9f;
		}
		else if (MainScript.Equipamentos[0] == 17 || MainScript.Equipamentos[0] == 16)
		{
			speed.Value = 0.8f;
			handling.Value = 0.85f;
			grip.Value = 1f;
		}
		else
		{
			float estab = MainScript.Equipamentos[4];
			float freios = MainScript.Equipamentos[1];
			float carrenagem = MainScript.Equipamentos[0];
			float pneus = MainScript.Equipamentos[8];
			// With freios 2, pneus 3 and body 5: speed is 5/14 + 0.1, about 0.46, and handling is
			// 4.5/14 + 0.1, about 0.42.
			speed.Value = (1 + (freios / 2) + pneus) / 10 / 1.4f + (carrenagem / 50);
			handling.Value = (1 + freios + (pneus / 2)) / 10 / 1.4f + (carrenagem / 50);
			// With freios 2, estab 1, Equipamentos[5] 2 and Equipamentos[6] 4: grip is
			// (1+2+1+1+1+2)/18, about 0.44.
			grip.Value = (1 + freios + estab + estab + (MainScript.Equipamentos[5] / 2) + (MainScript.Equipamentos[6] / 2)) / 18;
		}
	}
}

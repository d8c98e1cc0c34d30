/*
 * Edits a race track built as a chain of pieces: pistavec holds one piece id per slot, with -1
 * marking the first unused slot, and pecascolocadas holds the object built for each slot. Button
 * and input handlers mostly rewrite pistavec and raise one-shot flags such as GeraPista,
 * CarregaPista and GravaPista. Update then acts on those flags, using GeraPistaM and MataPistaF to
 * build or remove pieces, CarregaPistaF to load from PlayerPrefsX, and GravaPistaF to save. Each
 * piece is placed at the "locator1" child of the piece before it and parented to that piece, so
 * moving an earlier piece carries the rest along. Alongside this, the class runs a camera target,
 * iTween popup panels and mouse and touch handling for picking pieces and panning.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TrackEditorMobile : MonoBehaviour
{
	public Transform mainCam;

	/// <summary>
	/// Build request read by Update: it calls GeraPistaM and MataPistaF for the current index, then
	/// returns for the frame. GeraPistaM clears the flag.
	/// </summary>
	public bool GeraPista = false;
	/// <summary>
	/// One-shot flag read by EscolhePeca: the slot at index gets a straight (0) instead of
	/// proximapeca. DeleteFromHere sets it so the cut track ends in a straight.
	/// </summary>
	public bool entraDel = false;
	/// <summary>
	/// When set, Update calls MataPistaF(index) and returns; MataPistaF clears the flag.
	/// </summary>
	public bool MataPista = false;
	/// <summary>
	/// Save request set by OverwriteConfirm; Update runs GravaPistaF on the next frame and skips
	/// the rest of that frame.
	/// </summary>
	public bool GravaPista = false;
	/// <summary>
	/// Load request set by Start and LoadConfirm; Update clears the scene, reads the stored ids and
	/// rebuilds every slot in order.
	/// </summary>
	public bool CarregaPista = false;
	/// <summary>
	/// Makes OrganizarArray shift both arrays from slot 0 instead of from index; the flag is
	/// cleared as soon as it is read.
	/// </summary>
	public bool varrerTodoArray = false;
	/// <summary>
	/// While true, EscolheReta only records index as the last slot and recentres the camera; it
	/// builds nothing.
	/// </summary>
	public bool abrindoPista = true;
	public bool modificandoPeca;
	public bool entraLabelPeca = false;
	public bool deletando = false;
	public bool zoomIn = false;
	public bool zoomOut = false;
	public bool trazendoFundo=false;
	
	/// <summary>
	/// Time.time of the last piece pick; further picks are ignored until 2.5 seconds have passed.
	/// </summary>
	float timeToClickOnPiece=0;
	/// <summary>
	/// Limits re-showing DeleteFromHereButton to once per second, so the button does not flicker.
	/// </summary>
	float timeToShowDeleteFromHere=0;

	public bool AllTrackLocal = true;
	/// <summary>
	/// The first MataPistaF call only clears this flag and MataPista and returns, so nothing is
	/// destroyed on that call.
	/// </summary>
	public bool notStart = true;
	public bool clickPeca = true;

	public bool menuEstaNaTela = true;

	/// <summary>
	/// Popup now on screen. DismissPopUpPanel moves this panel away and BringInPopUp replaces it.
	/// </summary>
	ChooseTargetPanel panelAtual;
	public ChooseTargetPanel LASTPIECE;
	public ChooseTargetPanel BUYINGNOTIFICATION;
	public ChooseTargetPanel EARNEDCOINS;
	public ChooseTargetPanel EDITORSAVE;
	public ChooseTargetPanel EMPTY;
	public ChooseTargetPanel ERROR;
	public ChooseTargetPanel LOAD;
	public ChooseTargetPanel LOADCONFIRM;
	public ChooseTargetPanel NEWTRACK;
	public ChooseTargetPanel NOTCLOSED;
	public ChooseTargetPanel QUIT;
	public ChooseTargetPanel SAVE;
	public ChooseTargetPanel SAVEOVERWRITE;
	public ChooseTargetPanel TEST;
	public ChooseTargetPanel TIPS;
	public ChooseTargetPanel FUNDO;
	
	/// <summary>
	/// Root of the piece chain: slot 0 is parented to it and each later piece to the one before.
	/// MataTodaPista destroys it, taking every piece with it, and creates a new empty root.
	/// </summary>
	public GameObject Paidetodos;
	public GameObject Farol_Spotlight;
	public GameObject Farol_esq;
	public GameObject Farol_dir;
	public GameObject Farol_freio_esq;
	public GameObject Farol_freio_dir;

	public GameObject setaMenuEsq;
	public GameObject setaMenuDir;
	public GameObject tampaCloseTrack;
	public GameObject tampaDeleteFromHere;
	public GameObject tampaUndoLastPiecel;
	public GameObject tampaMenu;
	public GameObject scrollDePecas;
	public GameObject orbitBTN, moveBTN, fitToViewBTN;
	public GameObject SetaDirectPista;
	public GameObject SetaLastPiece;
	/// <summary>
	/// DeadPiece holds the object a slot held before GeraPistaM rebuilt it; MataPistaF destroys it
	/// afterwards, so a rebuilt slot does not leave its old object behind.
	/// </summary>
	public GameObject Pos1, Pos2, DeadPiece;
	
	// guarda topwaypoints
	public GameObject wayprimeiro1;
	public GameObject wayultimo1;
	public GameObject wayprimeiro2;
	public GameObject wayultimo2;
	public GameObject wayprimeiro3;
	public GameObject wayultimo3;
	public GameObject wayprimeiro4;
	public GameObject wayultimo4;
	/// <summary>
	/// Per-lane cursors used while OrganizaWP links waypoints; each starts at its lane's
	/// wayprimeiro object.
	/// </summary>
	GameObject wayatual1;
	GameObject wayatual2;
	GameObject wayatual3;
	GameObject wayatual4;
	public GameObject PanelTest;
	//Matriz guarda peca Index
	public int[] pistavec;

	/// <summary>
	/// Prefabs indexed by the piece ids stored in pistavec.
	/// </summary>
	public GameObject[] pecas;
	/// <summary>
	/// Object built for each slot of pistavec. The code reads slot i + 1 without a bounds check, so
	/// this array must keep at least one empty slot after the last piece.
	/// </summary>
	public GameObject[] pecascolocadas;

	//encaixes waypoints
	public int W1P = 0;
	public int W2P = 1;
	public int W3P = 2;
	public int W4P = 3;

	public int W1U = 4;
	public int W2U = 5;
	public int W3U = 6;
	public int W4U = 7;

	public GameObject[] posMarcadorDePecas;
	public GameObject marcadorPecas;
	public GameObject alertaBotao;
	/// <summary>
	/// Pose for the next Instantiate. GeraPistaM builds at positione and rotatione, and
	/// OrganizaPista then sets them from the previous piece's locator1, so they carry over between
	/// calls.
	/// </summary>
	Vector3 angulo = Vector3.zero;
	Quaternion rotatione;
	Vector3 positione;
	
	// guarda index da peca
	int proximapeca = 0, index = 0, tamanhoVetor = 0;
	/// <summary>
	/// guardaIndexRevisao keeps a slot's id from before an edit so LastPiece can swap it back.
	/// guardaUltimoIndexPeca is the last slot. A button press stores its id in pecaEscolhida, and
	/// pecaSelecionada remembers the previous press; pressing the same button twice confirms the
	/// choice.
	/// </summary>
	public int guardaIndexRevisao = 0, guardaIdPeca = 0, guardaUltimoIndexPeca = 0, pecaEscolhida=0, pecaSelecionada=0, pecaOver = 0;
	public int activePeca = 0, indexAnterior=0;
	
	/// <summary>
	/// Counts up to 0.6 s; each time it passes that, Update toggles the waypoints of the piece at
	/// index.
	/// </summary>
	float blinkTimer = 0;
	
	/// <summary>
	/// Added as a vertical offset to the world points hit by touch rays before the pan delta is
	/// taken.
	/// </summary>
	float zoom = 0;
	
	//localizadores de ponto de partida e pivo
	public Transform largada, largadapivo;
	Transform child;
	
	/// <summary>
	/// True once a closing piece (id 10) is placed or loaded. It stops picking, blinking and the
	/// direction arrow.
	/// </summary>
	bool pistaFechada = false;

	public UITextField pistalabel;
	
	// botoes
	public GameObject[] BotaoPecas;

	int[,] setDePecas;

	public GameObject botaoCloseTrack;
	public GameObject botaoReopenTrack;
	public GameObject botaoTestTrack;
	public GameObject botaoBackTest;
	public GameObject botaoNewTrack;
	public GameObject DeleteButton;
	public GameObject DeleteFromHereButton;

	public UIScrollList listaDePistas;
	public GameObject itemDaLista;
	
	public OrbitCam orbitCamScript;

	/// <summary>
	/// When false, a one-finger drag pans the camera; the orbit camera script handles touch in
	/// either mode.
	/// </summary>
	static public bool isOrbit = true;

	/// <summary>
	/// Cleared while a touch moves and set again when it ends, so a drag does not also pick a
	/// piece.
	/// </summary>
	static public bool canClickOnPiece = true;
	
	Vector3 rotacaoinicial = new Vector3(0,0,0);
	Vector3 lastTouchPos;
	bool isTouching = false;
	Vector3 lastTouchWorldPos =Vector3.zero;
	Vector3 curTouchWorldPos =Vector3.zero;
	
	/// <summary>
	/// Touch that started the current gesture; its fingerId lets TouchOfFinger find the same finger
	/// in later frames.
	/// </summary>
	Touch touchStart;
	
	TrackData tdata;
	
	public Vector3 targetPos2 = new Vector3();
	
	// The menus and the stores set TrackEditor's statics; these stand for the same values.
	public static string Pistanome { get { return TrackEditor.Pistanome; } set { TrackEditor.Pistanome = value; } }

	public static CustomTrackInfo PistaInfo { get { return TrackEditor.PistaInfo; } set { TrackEditor.PistaInfo = value; } }

	public static bool[] extraSetUnlocked { get { return TrackEditor.extraSetUnlocked; } }

	/// <summary>
	/// Scene loaded through the loading scene when the user quits; Start sets it from the current
	/// scene name.
	/// </summary>
	public static string GoBackScene = "Menu_Plus";
	
	/// <summary>
	/// One-shot request to aim the camera at the centre of the track bounds; closeTrack sets it.
	/// </summary>
	bool goToCenterTrack = false;
	
	[HideInInspector]
	public bool modificando = false;
	/// <summary>
	/// Running x/z bounds of built piece positions. They start at zero, so the origin always lies
	/// inside the box: pieces at x = 10 and x = 40 give min.x 0 and max.x 40, which puts the centre
	/// at 20.
	/// </summary>
	Vector3 minTrackPos = Vector3.zero;
	Vector3 maxTrackPos = Vector3.zero;
	public Vector3 centerTrackPos;
	/// <summary>
	/// World units the main camera moves in one frame while a touch drag is past its threshold.
	/// </summary>
	float moveSpeed = 7.0f;
	
	/// <summary>
	/// Update copies this into orbitCamScript.target every frame.
	/// </summary>
	Vector3 newTargetCamPos = Vector3.zero; //guarda a posição que a camera vai ir.
	
	float timeSetas = 0;
	/// <summary>
	/// Last slot of the track; SetaDirectPista follows the locator1 of the piece in this slot.
	/// </summary>
	int ultimo;
	
	public Transform chao;
	public MenuStoreMobile editorStore;
	
	public GameObject[] locks;
	
	/// <summary>
	/// One-shot, static request; Update eases the camera target toward the piece at index and then
	/// clears it.
	/// </summary>
	public static bool centralizarCam = true;
	
	//panels
	public ChooseTargetPanel btnsMenuPai;
	/// <summary>
	/// Default iTween time and delay used by BringObj and DismissObj when the caller gives none.
	/// </summary>
	public float timeItween, delayItween;
	//texto da esquerda em baixo (umdo - orbit)
	public tk2dTextMesh orbitTranslateTxt, undoLastPiece;
	
	public Color normalColor; //cor padrao do botão
	public Color selectedColor; //cor do botão que foi selecionado
	
	// cor dos botões de orbit, move e fit to view
	public tk2dSprite orbitButtonSprite, moveButtonSprite, fitToViewButtonSprite;
	
	public GameObject[] helpPanels;
	private bool onHelp = false; //guarda o estado do help (exibindo ou não)
	
	public tk2dSlicedSprite[] trackPiecesBG;
	
	//camera 2d
	public tk2dCamera cam2d;
	/// <summary>
	/// True from a touch that starts on a HUD layer until every finger lifts; while set, touch
	/// panning does not move the camera.
	/// </summary>
	private bool isTouchingHUD;
	
	void Awake()
	{
		//Garante que só possa haver uma instancia desta classe
		if (_instance != null && _instance != this)
		{
			//Se já houver uma instancia, destroi-la.
			Destroy(this);
			return;
		}
		_instance = this;
	}

	private static TrackEditorMobile _instance = null;
	public static TrackEditorMobile Instance { get { return _instance; } }

	// Use this for initialization
	void Start()
	{
		// cam2d is taken from the tk2d UI camera only when every link in that chain exists;
		// otherwise the inspector value stays.
		if (tk2dUIManager.Instance != null && tk2dUIManager.Instance.UICamera != null && tk2dUIManager.Instance.UICamera.GetComponent<tk2dCamera>() != null)
		{
			cam2d = tk2dUIManager.Instance.UICamera.GetComponent<tk2dCamera>();
		}

		//ajuste volume
		mainCam.gameObject.audio.volume = MainScript.volumemusic;

		//cor dos botões de orbit, move e fit to view
		orbitButtonSprite.color = selectedColor;
		moveButtonSprite.color = normalColor;
		fitToViewButtonSprite.color = normalColor;
		
		maxTrackPos = Vector3.zero;
		minTrackPos = Vector3.zero;

		wayatual1 = wayprimeiro1;
		wayatual2 = wayprimeiro2;
		wayatual3 = wayprimeiro3;
		wayatual4 = wayprimeiro4;
		
		// Every slot starts empty (-1) before a track is loaded or built.
		for(int i = 0;i< pistavec.Length;i++)
		{
			pistavec[i] = -1;
		}
		
		botaoBackTest.gameObject.SetActive(false);
		botaoCloseTrack.gameObject.SetActive(false);
		botaoReopenTrack.gameObject.SetActive(false);
		botaoTestTrack.gameObject.SetActive(false);

		minTrackPos = Vector3.zero;
		maxTrackPos = Vector3.zero;
		newTargetCamPos = Vector3.zero;
		
		//integer para saber que peça será gerada no proximo click
		//2d matriz contendo conjuntos de pecas organizadas por horario 1-5-2-4-3
		setDePecas = new int[5,4] {
			{ 1, 2, 12, 21},
			{ 3, 4, 13, 20},
			{ 0, 7, 6, 5},
			{ 9, 11, 16, 17},
			{22, 23, 24, 25}};

		proximapeca = 0;

		// A name or info already set before the scene loaded means a stored track, so loading is
		// deferred to Update through CarregaPista. Otherwise a piece with id proximapeca (0, a
		// straight) is built in slot 0, and a fresh CustomTrackInfo supplies the name.
		if (Pistanome != null || PistaInfo != null)
		{
			index = 0;
			CarregaPista = true;
		}
		else
		{
			EscolhePeca();

			PistaInfo = new CustomTrackInfo();

			Pistanome = PistaInfo.TrackName;
		}

		// Only entry 0 is read from PlayerPrefsX here; the other entries keep whatever TrackEditor
		// holds. Each unlocked set with a lock object has that lock hidden.
		extraSetUnlocked[0] = PlayerPrefsX.HasKey("editorExtraSet1");

		for (int i = 0; i < extraSetUnlocked.Length; i++)
		{
			if (extraSetUnlocked[i] && locks[i]) {
				locks[i].SetActiveRecursively(false);
			}
		}
		
		BringBtnsMenuPai(true);
		TrocaSetaMenu();

		panelAtual = EMPTY;
		
		ActiveDeleteBtns(true);
		
		BringLastPieceBtn();

		AtivarAlertaBotao(false);

		DeleteFromHereButton.SetActive(false);

		CallHelpPanels(false);
		
		// The return scene follows the current scene name; any other scene keeps the value set
		// before.
		if (Application.loadedLevelName == "Editor_plus_Mobile") {
			GoBackScene = "Menu_Plus_Mobile";
		} else if(Application.loadedLevelName == "Editor_plus"){
			GoBackScene = "Menu_Plus";
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		//atualiza estado dos botoes conforme pista
		if(pistaFechada)
		{
			//pista fechada, pode abrir
			botaoNewTrack.gameObject.SetActive(true);
			DeleteButton.gameObject.SetActive(false);
			DeleteFromHereButton.gameObject.SetActive(false);
		}
		else
		{
			//pista aberta, pode fechar ou deletar.
			botaoNewTrack.gameObject.SetActive(false);
			DeleteButton.gameObject.SetActive(true);
		}

		// A negative index is repaired by Voltar, which resets the chain to a single straight in
		// slot 0.
		if(index < 0)
		{
			Voltar();
		}
		
		// Input handling and the camera target copy run every frame, before the one-shot flags
		// below, some of which return early.
		MovimentaTela2D();
		MovimentaTelaOrbit();

		orbitCamScript.target = newTargetCamPos;
		
		// GeraPista, GravaPista and MataPista each end the frame after acting, so arrow, blink,
		// button and camera code waits a frame; CarregaPista does not return.
		if(GeraPista) //entra modo criação
		{
			GeraPistaM(index); //cria pista
			MataPistaF(index); //destroi pista segundo o comando do usuário
			return;
		}

		if(GravaPista) //grava
		{
			GravaPistaF();
			return;
		}

		if(CarregaPista)
		{
			MataTodaPista();
			CarregaPistaF();
			
			// guardaUltimoIndexPeca is set to i before each build, so OrganizaPista takes its
			// last-piece path and places slot i at the locator1 of slot i - 1.
			for (int i = 0; i < tamanhoVetor; i++)
			{
				guardaUltimoIndexPeca = i;
				GeraPistaM(i);
			}
			
			pistaFechada = false;

			// The first slot holding 10 or -1 decides the buttons: [0,1,10,-1] counts as closed,
			// while [0,1,-1] stays open with all three buttons hidden.
			for (int i = 0; i < pistavec.Length; i++)
			{
				if (pistavec[i] == 10)
				{
					botaoCloseTrack.gameObject.SetActive(false);
					botaoReopenTrack.gameObject.SetActive(true);
					botaoTestTrack.gameObject.SetActive(true);

					pistaFechada = true;

					break;
				}
				else if (pistavec[i] == -1)
				{
					botaoCloseTrack.gameObject.SetActive(false);
					botaoReopenTrack.gameObject.SetActive(false);
					botaoTestTrack.gameObject.SetActive(false);
					break;
				}
			}

			//guarda min e max da pista
			centerTrackPos.x = (maxTrackPos.x + minTrackPos.x)/2;
			centerTrackPos.z = (maxTrackPos.z + minTrackPos.z)/2;
		}

		if(MataPista)
		{
			MataPistaF (index);
			return;
		}
		
		// timeSetas grows by a tenth of elapsed time; Avancar and Voltar reset it.
		timeSetas += Time.deltaTime/10f;
		
		// fit to view position
		if (goToCenterTrack)
		{
			centerTrackPos.x = (maxTrackPos.x + minTrackPos.x)/2;
			centerTrackPos.z = (maxTrackPos.z + minTrackPos.z)/2;
			
			// The y argument assigns 1100 to orbitCamScript.atualZoomCam and also uses it as the
			// target height. After blending 60% toward that point, a result still more than 1.7
			// units from targetPos2 jumps straight to targetPos2.
			if (orbitCamScript.target != targetPos2)
			{
				Vector3 target = new Vector3(centerTrackPos.x, orbitCamScript.atualZoomCam = 1100, centerTrackPos.z);
				newTargetCamPos = Vector3.Lerp(newTargetCamPos, target ,0.6f);
				if(Vector3.Distance(newTargetCamPos, targetPos2) > 1.7f)
				{
					newTargetCamPos = targetPos2;
				}
			}

			goToCenterTrack = false;
		}
		
		if(centralizarCam)
		{
			// coloca camera na peca
			if (index < pecascolocadas.Length && index >= 0 && pecascolocadas[index])
			{
				proximapeca = pistavec[index];
				Vector3 target = pecascolocadas[index].transform.position;
				// Easing by 0.6 leaves 40% of the gap; from 10 units away that is 4, which exceeds
				// 1.7, so the target snaps. Only gaps of 4.25 units or less end up eased.
				newTargetCamPos = Vector3.Lerp(newTargetCamPos, target, 0.6f);
				
				if(Vector3.Distance(newTargetCamPos, target) > 1.7f)
				{
					newTargetCamPos = target;
				}
			}
			
			centralizarCam = false;
		}
		
		// ajusta setaDirectPista
		if(pecascolocadas[ultimo] && (SetaDirectPista.transform.position != pecascolocadas[ultimo].transform.Find("locator1").transform.position || SetaDirectPista.transform.rotation != pecascolocadas[ultimo].transform.Find("locator1").transform.rotation))
		{
			SetaDirectPista.transform.position = pecascolocadas[ultimo].transform.Find("locator1").transform.position;
			SetaDirectPista.transform.rotation = pecascolocadas[ultimo].transform.Find("locator1").transform.rotation;
		}
		
		if(pistaFechada)
		{
			SetaDirectPista.gameObject.SetActiveRecursively(false);
		}
		else
		{
			SetaDirectPista.gameObject.SetActiveRecursively(true);	
		}

		// While the track is open and no piece is being changed, the waypoints of the piece at
		// index toggle about every 0.6 s. An empty entry moves i ahead by four, from a P index to
		// the matching U index.
		if(blinkTimer > 0.6f && pistaFechada == false && modificandoPeca == false)
		{
			blinkTimer = 0;
			
			if(pecascolocadas[index] && pecascolocadas[index].GetComponent("TrackData"))
			{
				TrackData pecaBusca = (TrackData)pecascolocadas[index].GetComponent("TrackData");
				
				for(int i = 0; i < pecaBusca.wayPoints.Length; i++)
				{
					if(!pecaBusca.wayPoints[i])
						i = i + 4;
					
					pecaBusca.wayPoints[i].active = !pecaBusca.wayPoints[i].active;
				}
			}
		}
		else
		{
			blinkTimer += Time.deltaTime;
		}
		
		// mostra/esconde alerta
		if(!botaoCloseTrack.activeInHierarchy && !pistaFechada && closeAtivo())
		{
			botaoCloseTrack.gameObject.SetActive(true);
			AtivarAlertaBotao(true);
		}
		else if(botaoCloseTrack.gameObject.active && !closeAtivo())
		{
			AtivarAlertaBotao(false);
			botaoCloseTrack.gameObject.SetActive(false);
		}

		// Delete-from-here is offered only while a slot before the last is selected.
		if(index < ultimo)
		{
			//delay para nao ficar piscando
			if(timeToShowDeleteFromHere + 1.0f < Time.time)
			{
				timeToShowDeleteFromHere = Time.time;
				DeleteFromHereButton.SetActive(true);
			}
		}
		else
		{
			DeleteFromHereButton.SetActive(false);
		}
		
		// The cover objects mirror the state of the buttons they sit over.
		tampaUndoLastPiecel.SetActive(modificando);
		tampaDeleteFromHere.SetActive(DeleteFromHereButton.activeSelf);
		tampaCloseTrack.SetActive(botaoCloseTrack.activeSelf);
		tampaMenu.SetActive(menuEstaNaTela);
	}
	
	//verifica se a peça que esta tocando é igual a peça existente
	
	bool VerificaPecaSelecionada()
	{
		// A second press of the same button confirms the choice: Avancar runs and the caller
		// returns without rebuilding. A first press records the choice and lets the caller swap
		// the piece in place; when a slot before the last is being edited, the undo label reads
		// UNDO.
		proximapeca = pecaEscolhida;
		if(pecaSelecionada == pecaEscolhida)
		{
			Avancar();
			return true;
		}
		
		if(index < ultimo)
		{
			undoLastPiece.text = "  UNDO";
			undoLastPiece.Commit();
		}
		
		pecaSelecionada = pecaEscolhida;
		return false;
	}
	
	public void CallHelpPanels(bool activate)
	{
		// The help state is stored even when there are no panels to switch.
		onHelp = activate;
		
		if(helpPanels.Length <= 0)
			return; //sai do método se não houver objetos help
		
		foreach(GameObject helpObj in helpPanels)
		{
			//alterna estado de ativo e inativo dos paineis de ajuda
			if (helpObj != null) helpObj.SetActive(activate);
		}
	}
	
	public void SetOrbitView()
	{
		orbitButtonSprite.color = selectedColor;
		moveButtonSprite.color = normalColor;
		fitToViewButtonSprite.color = normalColor;
		
		isOrbit = true;
	}
	
	public void SetMoveView()
	{
		orbitButtonSprite.color = normalColor;
		moveButtonSprite.color = selectedColor;
		fitToViewButtonSprite.color = normalColor;
		
		isOrbit = false;
	}
	
	public void CallHelp()
	{
		CallHelpPanels(true);
	}
	
	public void DismissHelp()
	{
		CallHelpPanels(false);
	}
	
	public void TrocaOrbitTranslate()
	{
		// Toggles the mode and sets the label to name the mode now in force.
		if(isOrbit == true)
		{
			orbitTranslateTxt.text = "MOVE";
			orbitTranslateTxt.Commit();
			isOrbit = false;
		}
		else if(isOrbit == false)
		{
			isOrbit = true;
			orbitTranslateTxt.text = "ORBIT";
			orbitTranslateTxt.Commit();
		}
	}
	
	public void TrocaSetaMenu()
	{
		// Exactly one of the two arrows is shown, matching menuEstaNaTela.
		setaMenuDir.SetActive(menuEstaNaTela);
		setaMenuEsq.SetActive(!menuEstaNaTela);
	}
	
	void ActiveDeleteBtns(bool stat)
	{
		DeleteButton.SetActive(stat);
		DeleteFromHereButton.SetActive(stat);
	}
	
	public void BringTipsPanel()
	{
		BringInPopUp(TIPS);
	}

	void BringPanelBtns()
	{
		// The alert is cleared first; AtivarAlertaBotao ignores the call while the menu is already
		// on screen.
		AtivarAlertaBotao(false);

		if(menuEstaNaTela)
		{
			menuEstaNaTela = false;
			TrocaSetaMenu();
			BringBtnsMenuPai(false);
		}
		else
		{
			menuEstaNaTela = true;
			TrocaSetaMenu();
			BringBtnsMenuPai(true);
		}
	}
	
	public void BringBtnsMenuPai(bool trazer)
	{
		if(!trazer)
		{
			
			// Hiding sends the menu to a fixed local position through DismissObj, while showing
			// sends it back to panel.target.
			Hashtable args = new Hashtable();
			args["islocal"] = true;
			args["position"] = new Vector3(-1047.341f, -556.9987f, 0f);
			
			DismissObj(btnsMenuPai, args);
		}
		else
		{
			BringObj(btnsMenuPai);
		}
	}
	
	public void DismissPopUpPanel()
	{
		// Time and delay are zero, so the panel leaves at once. The background stays when
		// BringInPopUp is in the middle of swapping panels.
		Hashtable args = new Hashtable();
		args["time"] = 0f;
		args["delay"] = 0f;
		
		DismissObj(panelAtual, args);

		if (!trazendoFundo) BringFundo (false);

		trazendoFundo = false;
	}
	
	public void BringNewTrackPanel()
	{
		BringInPopUp(NEWTRACK);
	}
	
	public void BringObj(ChooseTargetPanel panel)
	{
		// Eases the panel to its own target with the inspector time and delay.
		Hashtable args = new Hashtable();
		args["delay"] = delayItween;
		args["time"] = timeItween;
		
		// Bring Obj in 
		// setTarget
		args["position"] = panel.target;
		args["easetype"] = iTween.EaseType.easeOutQuint;
		iTween.MoveTo(panel.gameObject, args);
	}

	public void BringObj(ChooseTargetPanel panel, Hashtable args)
	{		
		// setTarget
		if (args["position"] == null) args["position"] = panel.target;
		
		if (args["easetype"] == null) args["easetype"] = iTween.EaseType.easeOutQuint;
		if (args["delay"] == null) args["delay"] = delayItween;
		if (args["time"] == null) args["time"] = timeItween;
		
		iTween.MoveTo(panel.gameObject, args);
	}
	
	public void DismissObj(ChooseTargetPanel panel)
	{
		Hashtable args = new Hashtable();
		// This Vector3 constructor takes x and y only, so z becomes 0.
		args["position"] = new Vector3(4000, panel.gameObject.transform.position.y);
		args["easetype"] = iTween.EaseType.easeInBack;
		args["time"] = timeItween;
		args["delay"] = 0f;
		
		iTween.MoveTo(panel.gameObject, args);
	}

	public void DismissObj(ChooseTargetPanel panel, Hashtable args)
	{
		// Returns when the panel's GameObject is already destroyed. Missing keys send it to x =
		// 2500, keeping its y and z.
		if (!panel.gameObject) return;
		
		if (args == null) args = new Hashtable();
		
		if (args["position"] == null) args["position"] = new Vector3(2500, panel.gameObject.transform.position.y, panel.gameObject.transform.position.z);
		if (args["easetype"] == null) args["easetype"] = iTween.EaseType.easeInBack;
		if (args["delay"] == null) args["delay"] = 0f;
		if (args["time"] == null) args["time"] = timeItween;
		
		iTween.MoveTo(panel.gameObject, args);
	}
	
	public void BringLastPieceBtn()
	{
		Hashtable args = new Hashtable();
		args["time"] = 0f;
		args["delay"] = 0f;
		
		// The LASTPIECE panel is on screen exactly while a piece is being changed; either move is
		// instant.
		if(modificando)
			BringObj(LASTPIECE, args);
		else
			DismissObj(LASTPIECE, args);
	}
	
	public void BringInPopUp(ChooseTargetPanel panel)
	{
		// trazendoFundo is raised before DismissPopUpPanel runs, so the background brought in just
		// now is not sent away again. The previous panel then leaves and the new one arrives
		// instantly.
		trazendoFundo = true;
		BringFundo (true);
		DismissPopUpPanel();
		panelAtual = panel;

		Hashtable args = new Hashtable();
		args["time"] = 0f;
		args["delay"] = 0f;
		
		// Bring in - posição da tela.
		BringObj(panel, args);
	}

	public void BringFundo(bool bring)
	{
		Hashtable args = new Hashtable();
		args["time"] = 0f;
		args["delay"] = 0f;

		if (bring)
		{
			BringObj (FUNDO, args);
		}
		else
		{
			DismissObj(FUNDO, args);
		}		
	}
	
	public void NewTrack()
	{
		// Clears slots up to the last one; MataTodaPista then destroys the chain and sets index to
		// 0, so the new straight goes in slot 0.
		for(int i = 0; i <= guardaUltimoIndexPeca; i++)
		{
			pistavec[i] = -1;
		}
		
		MataTodaPista();
		
		pistavec[index] = 0;
		GeraPistaM(index);
		reopenTrack();
		maxTrackPos = Vector3.zero;
		minTrackPos = Vector3.zero;
		DismissPopUpPanel();
	}
	
	void ChangeFitToViewColor()
	{
		orbitButtonSprite.color = normalColor;
		moveButtonSprite.color = normalColor;
		fitToViewButtonSprite.color = selectedColor;
	}
	
	void GoToCenterTrackPos()
	{
		// SetMoveView is used only for its side effects, and the saved mode is then put back. The
		// net result is a centring request on the piece at index, with the button colours matching
		// the saved mode.
		bool orbit = isOrbit; //guarda estado
		SetMoveView();
		goToCenterTrack = false;
		
		if(!goToCenterTrack)
		{
			AllTrackLocal = false;
			centralizarCam = true;
		}
		
		isOrbit = orbit; //restaura estado
		
		if(isOrbit)
			SetOrbitView();
		else
			SetMoveView();
	}
	
	//Apagar farol
	public void ApagarFarol()
	{
		// Each light is found by name, kept in its field and deactivated; names not found are
		// skipped.
		if (GameObject.Find("farol_orient-dir"))
		{
			Farol_dir = GameObject.Find("farol_orient-dir");
			Farol_dir.gameObject.SetActiveRecursively(false);
		}
		if (GameObject.Find("farol_orient_esq"))
		{
			Farol_esq = GameObject.Find("farol_orient_esq");
			Farol_esq.gameObject.SetActiveRecursively(false);
		}
		if (GameObject.Find("Spotlight"))
		{
			Farol_Spotlight = GameObject.Find("Spotlight");
			Farol_Spotlight.gameObject.SetActiveRecursively(false);
		}
		if (GameObject.Find("freio_orient_esq"))
		{
			Farol_freio_esq = GameObject.Find("freio_orient_esq");
			Farol_freio_esq.gameObject.SetActiveRecursively(false);
		}
		if (GameObject.Find("freio_orient_dir"))
		{
			Farol_freio_dir = GameObject.Find("freio_orient_dir");
			Farol_freio_dir.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void OrganizaWP()
	{
		
		wayatual1 = wayprimeiro1;
		wayatual2 = wayprimeiro2;
		wayatual3 = wayprimeiro3;
		wayatual4 = wayprimeiro4;
		
		print ("guardaultimo" + guardaUltimoIndexPeca);
		
		// Links the four waypoint lanes across pieces 0 to guardaUltimoIndexPeca. A piece whose
		// P waypoint is empty is joined at its U waypoint, and a closing piece (id 10) loops the
		// lane back to its first waypoint.
		for (int i = 0; i <= guardaUltimoIndexPeca; i++) 
		{
			// Each lane cursor's nextWay points at this piece's P waypoint, or at its U waypoint
			// when P is empty. The cursor then moves to the U waypoint for the next piece. Every
			// slot up to guardaUltimoIndexPeca needs an object with TrackData.
			TrackData peca = (TrackData)pecascolocadas[i].GetComponent("TrackData");
			
			nextWay w1 = (nextWay)wayatual1.GetComponent("nextWay");
			
			if (peca.wayPoints[W1P])
			{
				wayatual1 = peca.wayPoints[W1P];
				w1.Proximo = wayatual1;
			}
			else
			{
				wayatual1 = peca.wayPoints[W1U];
				
				w1.Proximo = wayatual1;
				
				if(pistavec[i] == 10)
				{	
					w1.Proximo = wayprimeiro1;
				}
				
			}
			wayatual1 = peca.wayPoints[W1U];
			
			nextWay w2 = (nextWay)wayatual2.GetComponent("nextWay");
			
			if (peca.wayPoints[W2P])
			{
				wayatual2 = peca.wayPoints[W2P];
				w2.Proximo = wayatual2;
			}
			else
			{
				wayatual2 = peca.wayPoints[W2U];
				
				w2.Proximo = wayatual2;
				
				if(pistavec[i] == 10)
				{
					w2.Proximo = wayprimeiro2;
				}
			}
			wayatual2 = peca.wayPoints[W2U];
			
			nextWay w3 = (nextWay)wayatual3.GetComponent("nextWay");
			
			if (peca.wayPoints[W3P])
			{
				wayatual3 = peca.wayPoints[W3P];
				w3.Proximo = wayatual3;
			}
			else
			{
				wayatual3 = peca.wayPoints[W3U];
				
				w3.Proximo = wayatual3;
				
				
				if(pistavec[i] == 10)
				{
					w3.Proximo = wayprimeiro3;
				}
				
			}
			wayatual3 = peca.wayPoints[W3U];
			
			nextWay w4 = (nextWay)wayatual4.GetComponent("nextWay");
			
			if (peca.wayPoints[W4P])
			{
				wayatual4 = peca.wayPoints[W4P];
				w4.Proximo = wayatual4;
			}
			else
			{
				wayatual4 = peca.wayPoints[W4U];
				
				w4.Proximo = wayatual4;
				
				
				if(pistavec[i] == 10)
				{
					w4.Proximo = wayprimeiro4;
				}
				
			}
			wayatual4 = peca.wayPoints[W4U];
			
		}
		
		
		// After the loop each cursor is the last piece's U waypoint, and it is linked to its
		// lane's fixed end waypoint.
		nextWay w1F = (nextWay)wayatual1.GetComponent("nextWay");
		
		w1F.Proximo = wayultimo1;
		
		
		nextWay w2F = (nextWay)wayatual2.GetComponent("nextWay");
		
		w2F.Proximo = wayultimo2;
		
		nextWay w3F = (nextWay)wayatual3.GetComponent("nextWay");
		
		w3F.Proximo = wayultimo3;
		
		nextWay w4F = (nextWay)wayatual4.GetComponent("nextWay");
		
		w4F.Proximo = wayultimo4;
		return;
	}
	
	//coloca peca com trackdata
	void GeraPistaM(int i)
	{
		
		bool teste = true;
		
		// Clearing the flag here stops Update from building again on the next frame.
		GeraPista = false; //desliga geraPista parametro
		

		// ------------  ordena pista  --------------
		
		//reinicia posicoes de lay a cada 
		if(i == 0)
		{
			wayatual1 = wayprimeiro1;
			wayatual2 = wayprimeiro2;
			wayatual3 = wayprimeiro3;
			wayatual4 = wayprimeiro4;
		}

		if(Paidetodos)
		{
			Paidetodos.transform.position = largadapivo.transform.position;
		}
		
		// -----------
		
		if(pistavec[i] == -1)
		{
			
			teste = false;
		}
		
		// Skips empty slots and ids whose prefab entry is empty.
		if(teste && pecas[pistavec[i]])
		{
			
			//matabug
			DeadPiece = pecascolocadas[i];
			
			
			// nova peca
			pecascolocadas[i] = (GameObject)Instantiate(pecas[pistavec[i]], positione, rotatione);
			
			//GUARDA MAX MIN
			if(pecascolocadas[i].transform.position.x > maxTrackPos.x)
			{
				maxTrackPos.x = pecascolocadas[i].transform.position.x;
			}
			
			if(pecascolocadas[i].transform.position.z > maxTrackPos.z)
			{
				maxTrackPos.z = pecascolocadas[i].transform.position.z;
			}
			
			if(pecascolocadas[i].transform.position.x < minTrackPos.x)
			{
				minTrackPos.x = pecascolocadas[i].transform.position.x;
			}
			
			if(pecascolocadas[i].transform.position.z < minTrackPos.z)
			{
				minTrackPos.z = pecascolocadas[i].transform.position.z;
			}
			
			//nomeia
			pecascolocadas[i].name = pecascolocadas[i].name + i;
			
			// For a closing piece, joint2 is unparented and put on the start marker with zero
			// rotation, and positione moves to this piece's locator1.
			if(pistavec[i] == 10)
			{
				//ajusta - transform dos pivos dos postes (obstáculos) que estão dentro da peça 10.
				child = pecascolocadas[i].transform.FindChild ("joint2").transform;
				child.transform.parent = null;
				child.position = largada.transform.position;
				child.transform.rotation= Quaternion.Euler(rotacaoinicial);
				
				positione = pecascolocadas[i].transform.FindChild ("locator1").transform.position;
			}
			
			OrganizaPista(i);
			
			//ajusta index
			tdata = (TrackData)pecascolocadas[i].GetComponent("TrackData");
			tdata.DataIndex = i;
		}
		
		// For the last used slot, the piece is parented under the piece before it, or under the
		// root for slot 0, and the root returns to the start pivot.
		if(!pecascolocadas[i + 1])
		{
			if(pecascolocadas[i] && i > 0)
			{
				pecascolocadas[i].transform.parent = pecascolocadas[i-1].transform; //pai da primeira peça é o pivo da prancheta.
			}
			else if(pecascolocadas[i] && i == 0)
			{
				pecascolocadas[i].transform.parent = Paidetodos.transform; //pai da primeira peça é o pivo da prancheta.
			}
			Paidetodos.transform.position = largadapivo.transform.position; //volta pistoleto pro inicio
			return;
		}
	}
	
	void MataTodaPista()
	{
		// Destroying the root takes every piece with it. A destroyed Unity object compares equal
		// to null, so a new root is always created here.
		DestroyImmediate(Paidetodos);
		
		if(!Paidetodos) Paidetodos = new GameObject("Paidetodos");
		guardaUltimoIndexPeca = 0;
		ultimo = 0;
		index = 0;

		SetaDirectPista.transform.position = Paidetodos.transform.position;
		SetaDirectPista.transform.rotation = Paidetodos.transform.rotation;
	}
	
	void MataPistaF(int i)
	{
		bool teste = true;
		
		// The first call after start does nothing but clear the flags.
		if (notStart) {
			notStart = false;
			MataPista=false;
			return;
		}
		MataPista = false;
		
		
		if(pistavec[i] == -1){
			teste = false;
		}
		
		if(teste && pecas[pistavec[i]])
		{
			// Deleting with a following piece: the next piece is re-linked to the previous piece's
			// locator1, or to the root when index (the field, not i) is 0, and then slot i is
			// destroyed.
			if(pecascolocadas[i + 1] && deletando)
			{
				if(index == 0)
				{
					if(pecascolocadas[i + 1])
					{
						pecascolocadas[i + 1].transform.parent = Paidetodos.transform;
						
						pecascolocadas[i + 1].transform.position = Paidetodos.transform.position;
						
						pecascolocadas[i + 1].transform.rotation = Paidetodos.transform.rotation;
					}
					DestroyImmediate(pecascolocadas[i]);
					deletando = false;
					
					
					return;
				}
				
				pecascolocadas[i + 1].transform.parent = pecascolocadas[i - 1].transform;
				
				pecascolocadas[i + 1].transform.position = pecascolocadas[i - 1].transform.Find("locator1").transform.position;
				
				pecascolocadas[i + 1].transform.rotation = Quaternion.Euler(pecascolocadas[i - 1].transform.Find("locator1").transform.rotation.eulerAngles);
				
				deletando = false;
				
				DestroyImmediate(pecascolocadas[i]);
				return;
			}
			
			// When no deletion is under way, only the object replaced by GeraPistaM is destroyed.
			DestroyImmediate(DeadPiece);
		}
		
	}

	
	void OrganizaPista(int i)
	{
		int j = 0; //veifica se chegou no 2 loop
		bool l = true; //veifica se chegou no 2 loop
		int k;
		
		// ajusta ultima peça
		if(i == guardaUltimoIndexPeca)
		{
			if(i > 0)
			{
				positione = pecascolocadas[i-1].transform.Find("locator1").transform.position; //encontra o posicionador precio da peça
				angulo = pecascolocadas[i-1].transform.Find("locator1").transform.rotation.eulerAngles;
				rotatione = Quaternion.Euler(angulo); //ajusta a rotação da próxima peça com a do posicionador
			}
			else
			{
				positione = Paidetodos.transform.position;
				rotatione = Paidetodos.transform.rotation;
			}
			
			//posição da peça gerada conforme peça gerada antes dela
			pecascolocadas[i].transform.position = positione;
			pecascolocadas[i].transform.rotation = rotatione;
			
			return;
		}
		
		// verifica loop
		if(i == guardaUltimoIndexPeca - 2)
		{
			k = guardaUltimoIndexPeca;
			
			pecascolocadas[k-1].transform.parent = pecascolocadas[k-2].transform;
			pecascolocadas[k-2].transform.position = pecascolocadas[k-1].transform.Find("locator1").transform.position;
			pecascolocadas[k-2].transform.rotation = Quaternion.Euler(pecascolocadas[k-1].transform.Find("locator1").transform.rotation.eulerAngles);
		}
		
		//ajusta
		while(j < 3)
		{
			j++; //veifica se chegou no 2 loop
			
			if(pistavec[i] == -1 || i < 0 || !pecascolocadas[i])
			{
				return;
			}
			
			if(i == 0 && l)
			{
				j++; //pula
			}
			else if(i > 0 && l)
			{
				i--; //volta i
				l = false;
			}
			
			
			if(i > 0)
			{
				positione = pecascolocadas[i-1].transform.Find("locator1").transform.position; //encontra o posicionador precio da peça
				angulo = pecascolocadas[i-1].transform.Find("locator1").transform.rotation.eulerAngles;
				rotatione = Quaternion.Euler(angulo); //ajusta a rotação da próxima peça com a do posicionador
			}
			else
			{
				positione = Paidetodos.transform.position;
				rotatione = Paidetodos.transform.rotation;
			}
			
			//posição da peça gerada conforme peça gerada antes dela
			pecascolocadas[i].transform.position = positione;
			pecascolocadas[i].transform.rotation = rotatione;
			
			
			if(pecascolocadas[i + 1])
			{
				
				if(pecascolocadas[i] && i > 0)
				{
					pecascolocadas[i].transform.parent = pecascolocadas[i-1].transform; //pai da primeira peça é o pivo da prancheta.
				}
				else if(pecascolocadas[i] && i == 0)
				{
					pecascolocadas[i].transform.parent = Paidetodos.transform; //pai da primeira peça é o pivo da prancheta.
					if(pecascolocadas[i + 1])
					{
						pecascolocadas[1].transform.parent = pecascolocadas[0].transform;
						
						pecascolocadas[1].transform.position = pecascolocadas[0].transform.Find("locator1").transform.position;
						
						pecascolocadas[1].transform.rotation = Quaternion.Euler(pecascolocadas[0].transform.Find("locator1").transform.rotation.eulerAngles);
					}
				}
			}
					
			i++;
		}
	}
	
	void matapeca()
	{
		// Shifts every id after index one place left and writes -1 where the last id was:
		// [0,1,2,-1] with index 1 becomes [0,2,-1,-1]. Update rebuilds on the next frame.
		int i = index;
		int k = index + 1;
		
		while(k < pistavec.Length && pistavec[k] >= 0)
		{
			pistavec[i] = pistavec[k];
			k++;
			i++;
			
		}
		
		if(i >= 0 && i < pistavec.Length)
			pistavec[i] = -1;
		
		GeraPista = true;
	}
	
	void GravaPistaF()
	{
		GravaPista = false; //parametro de grava
		
		// parametro para tamanho da pista (mede o 0 do fim)
		int i = System.Array.IndexOf(pistavec,-1);
		if(i < 0) {
			i = pistavec.Length;
		}
		
		PistaInfo.IsClosed = pistaFechada;

		PistaInfo.IsPlayer = true;
		
		PistaInfo.IsShared = false;

		PistaInfo.TrackName = Pistanome;

		PistaInfo.BestLap = 0f;
		
		// A save under an existing name keeps that entry's TrackID.
		if (PlayerPrefsX.HasKey (Pistanome + "_trackInfo")) {
			CustomTrackInfo lastInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray (Pistanome + "_trackInfo"));

			PistaInfo.TrackID = lastInfo.TrackID;
		}
		
		// comprime pistaVec
		int[] result = new int[i];
		
		// Only the used slots are saved, as a string, under the name plus "_trackInfo".
		System.Array.Copy(pistavec, result, i);
		
		//convert to string
		PistaInfo.TrackDesign = HTRUtils.IntArrayToString(result);
		
		// grava player prefs
		PlayerPrefsX.SetStringArray (Pistanome + "_trackInfo", PistaInfo.ToStringArray());
		
		// guarda nomes das pistas
		string[] pistaNomes = PlayerPrefsX.GetStringArray("pistaNomes", "", 0);
		int loc = System.Array.IndexOf(pistaNomes, Pistanome);
		// A name not yet in "pistaNomes" is appended, and the list is written back.
		if(loc < 0)
		{
			//aumenta array
			string[] temp = new string[pistaNomes.Length +1];
			
			System.Array.Copy(pistaNomes, temp, pistaNomes.Length);
			
			temp[pistaNomes.Length] = Pistanome;
			
			// copia tudo e grava
			PlayerPrefsX.SetStringArray("pistaNomes", temp);
		}
		else
		{
			// espelha array
			for(int h = loc; h < pistaNomes.Length -1; h++)
			{
				pistaNomes[h] = pistaNomes[h+1];
			}
			
			// reescreve a pista
			pistaNomes[loc] = Pistanome;
		}
		
		SendStatistics.send ("Editor_SaveTrack");
	}

	void CarregaPistaF()
	{
		CarregaPista = false;

		// Reads the "_trackInfo" entry first. Otherwise it reads the "_track" and "_record" pair,
		// deletes both keys and writes them back as a "_trackInfo" entry, with the record as
		// BestLap. The stored length must fit in pistavec. With neither key, nothing changes.
		if (PlayerPrefsX.HasKey (Pistanome + "_trackInfo")) {

			PistaInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray (Pistanome + "_trackInfo"));

			Debug.Log(PistaInfo.ToString());

			int[] pistavecTemp = PlayerPrefsX.ConvertStringtoIntArray (PistaInfo.TrackDesign);
			
			for(int q = 0; q < pistavecTemp.Length; q++)
			{
				pistavec[q] = pistavecTemp[q];
			}
			
			tamanhoVetor = pistavecTemp.Length; //auxilia controle de pintura do botao menu
			for(int y = pistavecTemp.Length; y < pistavec.Length; y++)
			{
				pistavec[y] = -1;
			}
			
			//define index
			index = ultimo = guardaUltimoIndexPeca = pistavecTemp.Length - 1;
		}
		else if (PlayerPrefsX.HasKey(Pistanome + "_track"))
		{
			int[] pistavecTemp = PlayerPrefsX.GetIntArray(Pistanome + "_track");

			float oldRecord = PlayerPrefsX.GetFloat (Pistanome + "_record");

			PlayerPrefsX.DeleteKey(Pistanome + "_track");

			PlayerPrefsX.DeleteKey(Pistanome + "_record");

			for(int q = 0; q < pistavecTemp.Length; q++)
			{
				pistavec[q] = pistavecTemp[q];
			}
			
			tamanhoVetor = pistavecTemp.Length;
			for(int y = pistavecTemp.Length; y < pistavec.Length; y++)
			{
				pistavec[y] = -1;
			}

			index = ultimo = guardaUltimoIndexPeca = pistavecTemp.Length - 1;
			PistaInfo = new CustomTrackInfo();

			PistaInfo.TrackName = Pistanome;

			PistaInfo.BestLap = oldRecord;

			PistaInfo.TrackDesign = HTRUtils.IntArrayToString(pistavecTemp);
			PlayerPrefsX.SetStringArray (Pistanome + "_trackInfo", PistaInfo.ToStringArray());
		}
	}
	
	void ProximaPeca()
	{
	}

	void PecaAnterior()
	{
	}

	void AtivarAlertaBotao(bool ativar)
	{
		//Nao ativa alerta caso o MenuBtn esteja na tela
		if(menuEstaNaTela) 
			return;
		
		alertaBotao.SetActive(ativar);
	}
	
	//Cria peças novas de acordo com o botão de id "proximapeca"
	void EscolhePeca()
	{
		// The slot takes proximapeca, or a straight when entraDel is set. It is built at once, not
		// through Update, and MataPistaF then removes the replaced object before the chain is
		// parented.
		pistavec[index] = proximapeca; //cria peça na pista (parâmetro).
		
		if(entraDel)
		{
			entraDel = false;
			
			pistavec[index] = 0;
		}
		
		GeraPistaM(index);
		MataPistaF(index);
		int i = index;
		
		if(
			!pecascolocadas[i + 1])
		{
			if(pecascolocadas[i] && i > 0)
			{
				pecascolocadas[i].transform.parent = pecascolocadas[i-1].transform; //pai da primeira peça é o pivo da prancheta.
			}
			else if(pecascolocadas[i] && i == 0)
			{
				pecascolocadas[i].transform.parent = Paidetodos.transform; //pai da primeira peça é o pivo da prancheta.
			}
			Paidetodos.transform.position = largadapivo.transform.position; //volta pistoleto pro inicio
		}
	}
	
	void MudaPosMarcadorPecas()
	{
	}
	
	// Escolhe as pecas para colocar na pista
	
	void SelecionaPeca_reta()
	{
		// Every SelecionaPeca_ method follows this pattern: the first press writes its id into the
		// slot at index, and Update rebuilds it next frame. A second press confirms through
		// Avancar, and LastPiece then ends an edit in progress.
		pecaEscolhida = 0;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 0;
		GeraPista = true;
		goToCenterTrack = false;
		centralizarCam = true;
	}
	
	void SelecionaPeca_45R1_dir()
	{
		pecaEscolhida = 1;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 1;
		GeraPista = true;
		goToCenterTrack = false;
		centralizarCam = true;
	}
	
	void SelecionaPeca_45R2_dir()
	{
		pecaEscolhida = 2;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 2;
		GeraPista = true;
		goToCenterTrack = false;
		centralizarCam = true;
	}
	
	void SelecionaPeca_45R1_esq()
	{
		pecaEscolhida = 3;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 3;
		GeraPista = true;
		goToCenterTrack = false;
		centralizarCam = true;
	}
	
	void SelecionaPeca_45R2_esq()
	{
		pecaEscolhida = 4;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 4;
		GeraPista = true;
		goToCenterTrack = false;
		centralizarCam = true;
	}
	
	void SelecionaPeca_rampa()
	{
		pecaEscolhida = 5;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 5;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_loop()
	{
		pecaEscolhida = 6;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 6;
		GeraPista = true;
		centralizarCam = true;
	}
	
	void SelecionaPeca_funil()
	{
		pecaEscolhida = 7;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 7;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_subidaPonte()
	{
		pecaEscolhida = 9;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 9;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_decidaPonte()
	{
		pecaEscolhida = 11;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 11;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_45R3_dir()
	{
		pecaEscolhida = 12;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 12;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_45R3_esq()
	{
		pecaEscolhida = 13;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 13;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_Subida2()
	{
		pecaEscolhida = 16;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 16;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_Decida2()
	{
		pecaEscolhida = 17;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 17;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_curva_funil_esq()
	{
		pecaEscolhida = 20;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 20;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_curva_funil_dir()
	{
		pecaEscolhida = 21;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 21;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_reta_cruzante()
	{
		pecaEscolhida = 22;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 22;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_reta_juncao()
	{
		pecaEscolhida = 23;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 23;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_reta_lombada()
	{
		pecaEscolhida = 24;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 24;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}
	
	void SelecionaPeca_reta_S()
	{
		pecaEscolhida = 25;
		
		if(VerificaPecaSelecionada())
		{
			if(modificando) LastPiece();
			return;
		}
		
		MudaPosMarcadorPecas();
		
		pistavec[index] = 25;
		GeraPista = true;
		centralizarCam = true;
		goToCenterTrack = false;
	}

	bool verificaPecasAbaixoChao(int indexModificado)
	{
		// Walks from the given slot to the first -1 and reports true as soon as a built piece's
		// locator1 lies below the floor object.
		for(int i = indexModificado; pistavec[i] > -1; i++)
		{
			if (pecascolocadas[i])
			{
				if(pecascolocadas[i].transform.FindChild("locator1").position.y < chao.position.y)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	void Avancar()
	{
		centralizarCam = true;
		// A closed track, or an index at the end of the array, only gets a recentre.
		if(pistaFechada || index >= pecascolocadas.Length - 1) return;
		
		pecascolocadas[index].SetActiveRecursively(true);
		
		// Editing mid-track: if any piece from index onward ends below the floor, the edit is
		// undone and ERROR is shown. Otherwise the slot keeps its new id.
		if(index < ultimo)
		{
			for(int i = index; pistavec[i] > -1; i++)
			{
				if(pecascolocadas[i].transform.FindChild("locator1").position.y < chao.position.y)
				{
					
					LastPiece();
					BringInPopUp(ERROR);
					return;
				}
			}
			
			guardaIndexRevisao = pistavec[index];
			EscolheReta();
			
			pecaSelecionada = -1;
		}
		else
		{
			// At the open end, the exit of the last piece must be above the floor before a new
			// slot is opened. That slot becomes the last one and gets proximapeca.
			if(pecascolocadas[ultimo].transform.FindChild("locator1").position.y < chao.position.y)
			{
				//Error
				BringInPopUp(ERROR);
				return;
			}
			
			index++;
			guardaUltimoIndexPeca = ultimo = index;
			EscolhePeca();
		}
		
		index = ultimo;
		
		centralizarCam = true;
		timeSetas = 0;
	}
	
	public void LastPiece()
	{
		// If the edited slot pushes any later piece below the floor, the saved id goes back and
		// ERROR is shown; the edit stays open.
		if(verificaPecasAbaixoChao(index))
		{
			pistavec[index] = guardaIndexRevisao;
			GeraPistaM(index);
			MataPistaF(index);
			//Error
			BringInPopUp(ERROR);
			return;
		}
		
		modificando = false;
		modificandoPeca = false;
		
		BringLastPieceBtn();
		
		// Swaps the slot's id with guardaIndexRevisao and rebuilds it. The editor then jumps to
		// the last slot, which becomes a straight again.
		int temp = pistavec[index];
		pistavec[index] = guardaIndexRevisao;
		guardaIndexRevisao = temp;
		
		GeraPistaM(index);
		MataPistaF(index);
		index = ultimo = guardaUltimoIndexPeca;
		pistavec[guardaUltimoIndexPeca] = 0;
		GeraPistaM(index);
		MataPistaF(index);
		
		centralizarCam = true;
		
		pecaOver = pecaEscolhida;
		
		pecaSelecionada = -1;
	}
	
	public void EscolheReta()
	{
		if (abrindoPista)
		{
			guardaUltimoIndexPeca = ultimo = index;
			centralizarCam = true;
			return;
		}
		
		GeraPistaM(index);
		MataPistaF(index);
		
		// When no piece is being changed, the last slot is reset to a straight and becomes the
		// edit point.
		if (!modificandoPeca)
		{
			index = ultimo = guardaUltimoIndexPeca;
			pistavec[guardaUltimoIndexPeca] = 0;
			GeraPistaM(index);
			centralizarCam = true;
			
			pecaOver = 0;
		}
	}
	
	public void OrganizarArray()
	{
		//varrer todo array de peca matriz e gameobj matriz se varrerTodoArray = true
		if(varrerTodoArray)
		{
			varrerTodoArray = false;
			
			int i = 0;
			
			// Drops slot 0 from both arrays and renumbers DataIndex. Both loops need a -1 and an
			// empty slot after the last piece.
			while(pistavec[i + 1] != -1)
			{
				pistavec[i] = pistavec[i + 1];
				i++;
			}
			
			pistavec[i] = -1;
			
			i = 0;
			
			while(pecascolocadas[i + 1])
			{
				pecascolocadas[i] = pecascolocadas[i + 1];
				tdata = (TrackData)pecascolocadas[i].GetComponent("TrackData");
				tdata.DataIndex = i;
				i++;
			}
			
			pecascolocadas[i] = null;
			return;
		}
		
		//guarda vetores
		int k = index;
		
		//organiza pecascolocadas
		while(pecascolocadas[k + 1])
		{
			pecascolocadas[k] = pecascolocadas[k + 1];
			tdata = (TrackData)pecascolocadas[k].GetComponent("TrackData");
			tdata.DataIndex = k;
			k++;
		}
		
		k = index;
		
		//organiza pecavetr
		while(pistavec[k + 1] != -1)
		{
			pistavec[k] = pistavec[k + 1];
			k++;
		}
		
		
		pistavec[k] = -1;
	}	
	
	void Voltar()
	{
		// && binds tighter than ||, so this is (sole piece at slot 0) or (negative index). Either
		// way the chain resets to one straight.
		if(index == 0 && pistavec[index + 1] == -1 || index < 0)
		{
			DestroyImmediate(Paidetodos);
			Paidetodos = new GameObject("Paidetodos");
			ultimo = guardaUltimoIndexPeca = index = 0;
			pistavec[index] = 0;
			GeraPistaM(index);
			return;
		}
		
		deletando = true;
		
		// Deleting slot 0 with pieces after it: the next piece moves onto the root, both arrays
		// shift from the start, and the track is one slot shorter.
		if(index <= 0 && pistavec[index + 1] != -1)
		{
			MataPistaF(index);
			varrerTodoArray = true;
			OrganizarArray();
			guardaUltimoIndexPeca--;
			index = ultimo = guardaUltimoIndexPeca;
			EscolheReta();
			centralizarCam = true;
		}
		else
		{
			centralizarCam = true;
			
			if(pistaFechada || index <= 0) return;
			
			pecascolocadas[index].SetActiveRecursively(true);
			
			// Mid-track delete: the slot is destroyed, later ids and objects shift down a slot,
			// and editing returns to the open end.
			if(index < ultimo)
			{
				// se a delecao for feita no meio da pista
				MataPistaF(index);
				pistavec[index] = -1;
				
				guardaUltimoIndexPeca--;
				OrganizarArray();
				
				modificandoPeca = false;
				
				EscolheReta();
				
			}
			else
			{
				// se for a ultima peça
				DeadPiece = pecascolocadas[index];
				MataPistaF(index);
				pistavec[index] = -1;
				index--;
				guardaUltimoIndexPeca = ultimo = index;
			}
			
			centralizarCam = true;
			
			timeSetas = 0;
			
			pecaSelecionada = -1;
		}
	}

	void DeleteFromHere()
	{
		modificando = false;
		BringLastPieceBtn();
		
		// From slot 0 with exactly two pieces, only slot 1 is removed. With one piece there is
		// nothing to cut.
		if(index == 0 && pistavec[1] != -1 && pistavec[2] == -1)
		{
			DeadPiece = pecascolocadas[1];
			MataPistaF(1);
			pistavec[1] = -1;
			guardaUltimoIndexPeca = ultimo = index = 0;
			return;
		}
		
		if(pistavec[1] == -1 && index == 0)
		{
			guardaUltimoIndexPeca = ultimo = index = 0;
			return;
		}
		
		// Destroys every piece from index to the first -1, then ends the track with a straight at
		// index and recentres.
		for(int i = index; pistavec[i] > -1; i++)
		{
			DestroyImmediate(pecascolocadas[i]);
			pistavec[i] = -1;
		}
		
		guardaUltimoIndexPeca = ultimo = index;
		
		entraDel = true;
		
		EscolhePeca();
		
		GoToCenterTrackPos();
		
		timeSetas = 0;
		
		pecaSelecionada = -1;
	}
	
	void UnlockSet1()
	{
		// The popup appears only when BuyItem(100) reports success.
		if (editorStore.BuyItem(100))
		{
			BringInPopUp(BUYINGNOTIFICATION);
		}
	}
	
	bool closeAtivo()
	{
		// verifica se habilita o botao close
		if(index > 3)
		{
			if(pistavec[index - 1] != -1)
			{
				Transform autoTransf;
				float dist;
				float angulo;
				
				autoTransf = pecascolocadas[index-1].transform.Find("locator1").transform;
				
				dist = Vector3.Distance(largada.position, autoTransf.position);
				
				angulo = Vector3.Angle(autoTransf.TransformDirection(Vector3.forward) , largada.TransformDirection(Vector3.forward));
				
				if(autoTransf.position.z > largada.position.z && dist < 80 && angulo <= 10)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	void closeTrack()
	{
		// Writes the closing piece into the edit slot and clears every later slot up to the first
		// -1. The editing UI goes away, and the rebuild and centring happen in Update.
		pistavec[index] = proximapeca = 10;
		for(int i = index + 1; i < pistavec.Length; i++)
		{
			if(pistavec[i] == -1) break;
			
			pistavec[i] = -1;
		}
		
		GeraPista = true;
		pistaFechada = true;
		
		pecascolocadas[ultimo].SetActive (true);
		scrollDePecas.SetActive(false);
		botaoCloseTrack.gameObject.SetActive(false);
		botaoReopenTrack.gameObject.SetActive(true);
		botaoTestTrack.gameObject.SetActive(true);
		
		ActiveDeleteBtns(false);
		
		goToCenterTrack = true;
	}
	
	void reopenTrack()
	{
		abrindoPista = true;
		pistaFechada = false;
		
		// The closing piece is replaced by a copy of the previous id, or a straight in slot 0:
		// [0,1,10] at index 2 becomes [0,1,1].
		if(index > 0)
		{
			pistavec[index] = proximapeca = pistavec[index -1];
			GeraPista = true;
		}
		else
		{
			pistavec[index] = proximapeca = 0;
			GeraPista = true;
		}
		
		EscolheReta();
		
		scrollDePecas.SetActive(true);
		orbitBTN.SetActive(true);
		moveBTN.SetActive(true);
		fitToViewBTN.SetActive(true);
		botaoReopenTrack.gameObject.SetActive(false);
		botaoTestTrack.gameObject.SetActive(false);
		ActiveDeleteBtns(true);
		
		centralizarCam = true;
	}
	
	void QuitDialog()
	{
		BringInPopUp(QUIT);
	}
	
	void ConfirmQuit()
	{
		// Quitting goes through the loading scene, which reads Navigation_Loading.nextLevel.
		Navigation_Loading.nextLevel = GoBackScene;
		Application.LoadLevel(MainScript.loading);
	}
	
	void LoadSaveDialog()
	{
		centralizarCam = true;
		BringInPopUp(EDITORSAVE);
	}
	
	void SaveDialog()
	{
		// An empty or null name is replaced by a default before the save panel opens.
		bool hasTrack = (Pistanome != null && Pistanome.Length > 0);
		
		if (!hasTrack)
			Pistanome = "NewTrack1";
		
		pistalabel.Text = Pistanome;
		
		BringInPopUp(SAVE);
	}
	
	void SaveConfirm()
	{
		DismissPopUpPanel();
		
		if(pistalabel.Text != null && pistalabel.Text.Length > 0)
		{
			
			// An existing key asks before overwriting. A new name gets TrackID -1 and saves
			// directly; GravaPistaF keeps a TrackID only when the name already exists.
			if(PlayerPrefsX.HasKey(pistalabel.Text + "_trackInfo"))
			{
				OverwriteDialog();
				Debug.Log("Overwrite Dialog");
			}
			else
			{
				//overwrite now
				Debug.Log("Overwrite now");

				PistaInfo.TrackID = -1;

				OverwriteConfirm();
			}
		}
	}
	
	void LoadDialog()
	{
		listaDePistas.ClearList(true);
		
		string[] pistaNomes = PlayerPrefsX.GetStringArray("pistaNomes", "", 0);
		
		// Items are added from the end of the stored list, so the most recently appended name
		// comes first.
		for (int i = pistaNomes.Length-1; i >= 0; i--)
		{
			UIListItem itemDaListaTemp = (UIListItem) listaDePistas.CreateItem(itemDaLista, pistaNomes[i]);
			itemDaListaTemp.Data = pistaNomes[i];
		}
		
		BringInPopUp(LOAD);
	}
	
	public void LoadSelectTrackOnList(UIListItem m_item)
	{
		//Percorre a lista procurando por qual item foi pressionado, e utiliza o "m_item.Index" para definir o item item selecionado
		for (int i = 0; i < listaDePistas.Count; i++)
		{
			// Selection changes only when the pressed item belongs to this list.
			UIListItem itemTemp = listaDePistas.GetItem(i);
			
			if(itemTemp == m_item)
			{
				listaDePistas.SetSelectedItem(m_item.Index);
				break;
			}
		}
	}
	
	public void SelectPieceInTrackPieceScrollList(tk2dUIItem m_item, int trackPieceIndex)
	{
		//Define que as pistas terá um código em int
		switch(trackPieceIndex)
		{
			case 0:
				SelecionaPeca_reta();
				break;
			
			case 1:
				SelecionaPeca_45R1_dir();
				break;
			case 2:
				SelecionaPeca_45R2_dir();
				break;
			case 3:
				SelecionaPeca_45R1_esq();
				break;
			case 4:
				SelecionaPeca_45R2_esq();
				break;
			case 5:
				SelecionaPeca_rampa();
				break;
			case 6:
				SelecionaPeca_loop();
				break;
			case 7:
				SelecionaPeca_funil();
				break;
			case 9:
				SelecionaPeca_subidaPonte();
				break;
			case 11:
				SelecionaPeca_decidaPonte();
				break;
			case 12:
				SelecionaPeca_45R3_dir();
				break;
			case 13:
				SelecionaPeca_45R3_esq();
				break;
			case 16:
				SelecionaPeca_Subida2();
				break;
			case 17:
				SelecionaPeca_Decida2();
				break;
			case 20:
				SelecionaPeca_curva_funil_esq();
				break;
			case 21:
				SelecionaPeca_curva_funil_dir();
				break;
			case 22:
				SelecionaPeca_reta_cruzante();
				break;
			case 23:
				SelecionaPeca_reta_juncao();
				break;
			case 24:
				SelecionaPeca_reta_lombada();
				break;
			case 25:
				SelecionaPeca_reta_S();
				break;
		}
		
		if (m_item == null) return;
		
		int tempItemIndex = 0;
		
		//Percorre a lista procurando por qual item foi pressionado
		for (int i = 0; i < BotaoPecas.Length; i++)
		{
			if(m_item.gameObject == BotaoPecas[i].gameObject)
			{
				tempItemIndex = i;
			}
		}

		SetTrackPieceBG(tempItemIndex);
	}

	void SetTrackPieceBG(int bgIndex)
	{
		// All backgrounds turn white and the chosen one green; an index out of range leaves all of
		// them white.
		for(int i = 0; i < trackPiecesBG.Length; i++)
		{
			//limpa controle de slice e acerta a cor do objeto
			trackPiecesBG[i].color = Color.white;

			if(i == bgIndex)
			{
				trackPiecesBG[i].color = Color.green;
			}
		}
	}
	
	void LoadConfirmDialog()
	{
		BringInPopUp(LOADCONFIRM);
	}
	
	void LoadConfirm()
	{
		// Needs a selected list item; the load itself runs in Update through CarregaPista.
		string loadedTrack = (string)listaDePistas.SelectedItem.Data;
		Pistanome = loadedTrack;
		index = 0;
		CarregaPista = true;
		scrollDePecas.SetActive(true);
		orbitBTN.SetActive(true);
		moveBTN.SetActive(true);
		fitToViewBTN.SetActive(true);
		DismissPopUpPanel();
	}
	
	void LoadCancel()
	{
		DismissPopUpPanel();
	}
	
	void OverwriteDialog()
	{
		BringInPopUp(SAVEOVERWRITE);
	}

	void OverwriteConfirm()
	{
		// The save runs next frame even when the track is open; NOTCLOSED is only shown in
		// addition.
		Pistanome = pistalabel.Text;
		GravaPista = true;
		DismissPopUpPanel();

		// fecha pista se estiver aberta
		if(!pistaFechada)
		{
			BringInPopUp(NOTCLOSED);
		}
	}
	
	void OverwriteCancel()
	{
		DismissPopUpPanel();
		// The label goes back to the current name before the save panel returns.
		pistalabel.Text = Pistanome;
		BringInPopUp(SAVE);
	}
	
	void HandleEscapeKey()
	{
	}
	
	void MovimentaTela2D()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer &&
			Application.platform != RuntimePlatform.Android)
		{
			//PC
			
			if(Input.GetMouseButton(0))
			{
				Ray r = mainCam.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				
				// Desktop left click: a hit on a piece collider whose parent has TrackData picks
				// that piece's slot for change, once every 2.5 s, while the track is open.
				if(Physics.Raycast(r, out hit) && !pistaFechada && Time.time - timeToClickOnPiece > 2.5f)
				{
					if(hit.collider.transform.parent != null)
					{
						TrackData tD = hit.collider.transform.parent.gameObject.GetComponent("TrackData") as TrackData;
					
						if(tD != null)
					 	{
							timeToClickOnPiece = Time.time;
							undoLastPiece.text = "LAST PIECE";
							undoLastPiece.Commit();
							
							// Leaving the open end to pick an earlier piece destroys the straight
							// at the last slot and clears that slot.
							if(index == guardaUltimoIndexPeca && index > 0 && tD.DataIndex != guardaUltimoIndexPeca)
							{
								DestroyImmediate(pecascolocadas[ultimo]);
								pistavec[ultimo] = -1;
								ultimo--;
								indexAnterior = tD.DataIndex;
							}
							
							index = tD.DataIndex;
							
							// The previously picked piece is made fully active again before the
							// pick moves on.
							if(index != indexAnterior)
							{
								pecascolocadas[indexAnterior].SetActiveRecursively(true);
							}
							
							indexAnterior = index;
							
							pistavec[index] = tD.pistaVecSelecionada;
							guardaIdPeca = tD.pistaVecSelecionada;
							
							guardaIndexRevisao = pistavec[index];
							
							modificando = true;
							
							BringLastPieceBtn();
							
							pecaOver = guardaIdPeca;
							
							pecaSelecionada = -1;
						}
						else
						{
							modificando = false;
						}
					}
				}
			}
			
			if(Input.GetMouseButton(2))
			{
				if(Input.GetMouseButtonDown(2))
				{
					lastTouchPos = Input.mousePosition; //guarda primeiro posição como origem da variação
				}
				
				// Middle-button pan: both rays ignore the HUD layers, and the target moves by the
				// negated x/z change. Lerp with t = 1 gives newTargetCamPos + swipeDelta exactly.
				if(!Input.GetMouseButtonUp(2))
				{
					Ray r1 = mainCam.camera.ScreenPointToRay(lastTouchPos);
					Ray r2 = mainCam.camera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit = new RaycastHit();
					
					if(Physics.Raycast(r1, out hit))
					{
						if(hit.collider.gameObject.layer != LayerMask.NameToLayer("HUD") && hit.collider.gameObject.layer != LayerMask.NameToLayer("Elementos 3D Interface"))
						{
							lastTouchWorldPos = hit.point;
						}
					}
					
					if(Physics.Raycast(r2, out hit))
					{
						if(hit.collider.gameObject.layer != LayerMask.NameToLayer("HUD") && hit.collider.gameObject.layer != LayerMask.NameToLayer("Elementos 3D Interface"))
						{
							curTouchWorldPos = hit.point;
						}
						else return;
					}
					
					Vector3 swipeDelta = curTouchWorldPos - lastTouchWorldPos; //calcula variação conforme posicao atual e posicao anterior
					lastTouchPos = Input.mousePosition; //atualiza
					swipeDelta = new Vector3(-swipeDelta.x, 0, -swipeDelta.z); //ajusta sinais pra coordenadas
					
					newTargetCamPos = Vector3.Lerp(newTargetCamPos, newTargetCamPos + swipeDelta ,1f); //move camera com inerca
				}
			}
		}
		
		// A new touch starts a gesture. If it lands on a HUD layer, HUDTouch holds isTouchingHUD
		// until every finger lifts.
		if(!isTouching && Input.touchCount > 0)
		{
			foreach(Touch t in Input.touches)
			{
				if(t.phase == TouchPhase.Began)
				{
					touchStart = t;
					isTouching = true;
					lastTouchPos = t.position; //pega primeira posição do  touch
					
					//excessão para HUD 2D - Pula um frame da camera não passar do container HUD ignorando tudo abaixo.
					RaycastHit hit;
					Ray r0 = cam2d.camera.ScreenPointToRay(t.position);
					if(Physics.Raycast(r0, out hit))
					{
						//ignora se for HUD 2D
						if(hit.collider.gameObject.layer == LayerMask.NameToLayer("HUD") || hit.collider.gameObject.layer == LayerMask.NameToLayer("Elementos 3D Interface"))
						{
							if(!isTouchingHUD) StartCoroutine(HUDTouch());
						}
					}
					
					break; //com apenas um toque, sai do loop
				}
			}
		}
		
		// Touch panning in move mode moves mainCam itself, not the target. lastTouchPos stays
		// where the finger landed, so the delta is measured from the start of the touch.
		if(isTouching && Input.touchCount > 0 && !isOrbit)
		{
			Touch currentTouch = TouchOfFinger(touchStart);
			
			if(currentTouch.phase == TouchPhase.Moved)
			{
				canClickOnPiece  = false;
				Ray r1 = mainCam.camera.ScreenPointToRay(lastTouchPos); //pega raycast do ponto do touch inicial com o plano
				Ray r2 = mainCam.camera.ScreenPointToRay(currentTouch.position); //pega raycast do ponto do touch atual (ultimo do swipe/fim)
				RaycastHit hit = new RaycastHit();
				
				//excessão para HUD 2D
				if(Physics.Raycast(r1, out hit))
				{
					if(hit.collider.gameObject.layer != LayerMask.NameToLayer("HUD") && hit.collider.gameObject.layer != LayerMask.NameToLayer("Elementos 3D Interface"))
					{
						lastTouchWorldPos = hit.point + Vector3.up * zoom;
					}
					else return;
				}
				
				if(Physics.Raycast(r2, out hit))
				{
					if(hit.collider.gameObject.layer != LayerMask.NameToLayer("HUD") && hit.collider.gameObject.layer != LayerMask.NameToLayer("Elementos 3D Interface"))
					{
						curTouchWorldPos = hit.point + Vector3.up * zoom;
					}
					else return;
				}
				
				Vector3 swipeDelta = curTouchWorldPos - lastTouchWorldPos; //calcula variação conforme posicao atual e posicao anterior
				
				swipeDelta.y = 0; //ajusta y
				
				//define variação permitida para o swipe, apenas para resoluções mobile
				if((Screen.width <= 480 && (Mathf.Abs(swipeDelta.x) > 2.3f || Mathf.Abs(swipeDelta.z) > 2.3f)) ||
				   (Screen.width > 480 && (Mathf.Abs(swipeDelta.x) > 1.1f || Mathf.Abs(swipeDelta.z) > 1.1f)))
				{
					//move camera somente apenas se não estiver deslizando com base de algum elemento section 2D (HUD)
					if(!isTouchingHUD)
					{
						mainCam.position = Vector3.Lerp(mainCam.position, mainCam.position + swipeDelta.normalized * moveSpeed, 1f); //move camera com inerca
					}
				}
				
			}
			else if (currentTouch.phase == TouchPhase.Ended)
			{
				isTouching = false;
				
				canClickOnPiece  = true;
			}
		}
		
		//click para scroll
		if(Input.touchCount > 0 && Time.time - timeToClickOnPiece > 2.5f)
		{
			Touch currentTouch = TouchOfFinger(touchStart);
			
			Ray r2 = mainCam.camera.ScreenPointToRay(currentTouch.position);
			RaycastHit hit = new RaycastHit();
			
			if(Physics.Raycast(r2, out hit) && !pistaFechada && canClickOnPiece)
			{
				if(hit.collider.transform.parent != null)
				{
					TrackData tD = hit.collider.transform.parent.gameObject.GetComponent("TrackData") as TrackData;
					
					if(tD != null)
					{
						timeToClickOnPiece = Time.time;
						undoLastPiece.text = "LAST PIECE";
						undoLastPiece.Commit();
						
						if(index == guardaUltimoIndexPeca && index > 0 && tD.DataIndex != guardaUltimoIndexPeca)
						{
							DestroyImmediate(pecascolocadas[ultimo]);
							pistavec[ultimo] = -1;
							ultimo--;
							indexAnterior = tD.DataIndex;
						}
						
						index = tD.DataIndex;
						
						if(index != indexAnterior)
						{
							pecascolocadas[indexAnterior].SetActiveRecursively(true);
						}
						
						indexAnterior = index;
						
						pistavec[index] = tD.pistaVecSelecionada;
						guardaIdPeca = tD.pistaVecSelecionada;
						
						guardaIndexRevisao = pistavec[index];
						
						modificando = true;
						
						BringLastPieceBtn();
						
						pecaSelecionada = -1;
					}
					else if(index == ultimo)
					{
						modificando = false;
					}
				}
			}
		}
	}
	
	// This frame's touch of the finger that start began with, or start once it is gone;
	// Input.GetTouch takes a list index, not a finger id.
	public static Touch TouchOfFinger(Touch start)
	{
		foreach(Touch t in Input.touches)
		{
			if(t.fingerId == start.fingerId)
				return t;
		}
		return start;
	}
	
	// helper, para liberar excessao em modo mobile que clica no menu sem tocar na camera
	IEnumerator HUDTouch()
	{
		// The flag stays set while any finger remains down.
		isTouchingHUD = true;
		while (Input.touchCount > 0) 
		{
			yield return null;
		}
		isTouchingHUD = false;
	}
	
	void MovimentaTelaOrbit()
	{	
		// Orbit input runs only when a ray from the pointer, up to 100 units long, hits nothing in
		// the orbit camera's mask. Mouse orbit is added off mobile, and the maximum zoom is reset
		// to 200 each frame.
		if (!Physics.Raycast (orbitCamScript.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), 100, orbitCamScript.mask))
		{
			if(Application.platform != RuntimePlatform.IPhonePlayer &&
				Application.platform != RuntimePlatform.Android)
			{
				//PC
				orbitCamScript.orbit_mouse();
			}

			orbitCamScript.maxZoomCam = 200;

			orbitCamScript.orbit_touch();
		}
	}
}

/*
 * Runs an in-game track editor in which a track is a chain of prefab pieces. pistavec holds the
 * piece id of each slot up to the first -1, and pecascolocadas holds the spawned object for each
 * slot. Each piece is placed at the previous piece's locator1 child and parented to that piece, so
 * the rest of the chain follows when one piece moves. UI handlers and mouse input mostly set flags
 * or change slots, and Update does the work once per frame: regenerating a slot, saving, or
 * rebuilding a loaded track. A slot is regenerated by GeraPistaM, which spawns and places the
 * piece through OrganizaPista, followed by MataPistaF, which destroys the object it replaced;
 * tracks persist through PlayerPrefsX, and piece id 10 closes the loop back to the start line.
 */
using UnityEngine;

public class TrackEditor : MonoBehaviour {
    public Transform mainCam;
    /// <summary>
    /// Static, so the value outlives a scene load; when this or PistaInfo is non-null as Start
    /// runs, the editor loads that track instead of starting a new one.
    /// </summary>
    public static string Pistanome = null;
    public static CustomTrackInfo PistaInfo = null;
    public bool GeraPista;
    public bool entraDel;
    public bool MataPista;
    public bool GravaPista;
    /// <summary>
    /// Set to request a full rebuild from saved data; the rebuild runs in the next Update, which
    /// clears the flag through CarregaPistaF.
    /// </summary>
    public bool CarregaPista = false;
    public bool AllTrackLocal = true;
    public bool notStart = true;
    public bool clickPeca = true;
    public bool varrerTodoArray;
    public bool abrindoPista;
    public bool modificandoPeca;
    public bool entraLabelPeca;
    public bool deletando;
    /// <summary>
    /// Indices into a piece's TrackData.wayPoints: each P field picks a lane's first waypoint on a
    /// piece and each U field its last. OrganizaWP uses them to chain the four lanes.
    /// </summary>
    public int W2P = 1, W3P = 2, W4P = 3, W1U = 4, W2U = 5, W3U = 6, W4U = 7;
    /// <summary>
    /// Paidetodos is the root object: piece 0 is parented to it and every later piece to the piece
    /// before, so destroying it removes the whole track.
    /// </summary>
    public GameObject Paidetodos = null, 
					  Farol_Spotlight, 
					  Farol_esq, 
					  Farol_dir, 
					  Farol_freio_esq, 
					  Farol_freio_dir, 
					  Marcador0,
                      Marcador1,
                      Marcador2,
                      SetaDireitaFim,
                      SetaEsquerdaFim,
                      SetaDireita,
                      SetaEsquerda,
                      OrganizadorPecas,
                      SetaDirectPista,
                      SetaLastPiece,
                      LastPieceObject,
                      LastPieceTampa;
	public GameObject mainTampa, 
					  deleteTampa, 
					  buttonsTampa, 
					  pecasTampa, 
					  popUpsTampa,
                      Pos1,
                      Pos2,
                      OrganizarBotoes,
                      DeadPiece;
    /// <summary>
    /// Start and end waypoints of the four lanes. OrganizaWP links each lane's start into the first
    /// piece and the last piece's final waypoint out to the lane's end.
    /// </summary>
    public GameObject wayprimeiro1, wayultimo1, wayprimeiro2, wayultimo2, wayprimeiro3, wayultimo3, wayprimeiro4, wayultimo4;
    /// <summary>
    /// Per-lane cursor: the waypoint whose next link is set next while OrganizaWP walks the pieces.
    /// </summary>
    GameObject wayatual1, wayatual2, wayatual3, wayatual4;
    public GameObject PanelTest;
    /// <summary>
    /// Piece id per slot, with -1 marking an unused slot. The used slots form a prefix, so most
    /// loops run until the first -1, and each id indexes into pecas.
    /// </summary>
    public int[] pistavec;
    /// <summary>
    /// Prefab per piece id; a null entry makes that id spawn nothing.
    /// </summary>
    public GameObject[] pecas;
    /// <summary>
    /// Spawned object per slot, kept parallel to pistavec. Each object's TrackData.DataIndex stores
    /// its slot, so a mouse hit can be mapped back to it.
    /// </summary>
    public GameObject[] pecascolocadas;
    /// <summary>
    /// Piece id kept while a middle piece is edited, so LastPiece can swap it back if the edit
    /// pushes the track under the floor.
    /// </summary>
    public int guardaIndexRevisao;
    public int guardaIdPeca;
    /// <summary>
    /// Slot of the tail piece; OrganizaPista treats a call for this slot as an append.
    /// </summary>
    public int guardaUltimoIndexPeca;
    /// <summary>
    /// Last id written by a SelecionaPeca method; LastPiece copies it into pecaOver.
    /// </summary>
    public int pecaEscolhida = 0;
    /// <summary>
    /// Id currently shown as a hover preview. -1 matches no palette button, so the next hover
    /// always regenerates.
    /// </summary>
    public int pecaOver = 0;
    public int activePeca;
    public int indexAnterior;
    /// <summary>
    /// Has no initializer, so it is 0 unless set in the Inspector. It serves as lane 1's
    /// first-waypoint index.
    /// </summary>
    public int W1P;
    /// <summary>
    /// The pose where GeraPistaM instantiates the next piece; OrganizaPista writes it from the
    /// previous piece's locator1 or from the root.
    /// </summary>
    private Quaternion rotatione;
    private Vector3 positione;
    public UIButton[] botoesPecasOver;
    /// <summary>
    /// index is the selected slot. proximapeca is refreshed from pistavec[index] in every Update
    /// that reaches the editing block, so a piece appended by Avancar repeats the id of the current
    /// piece.
    /// </summary>
    int proximapeca = 0, index = 0;
    /// <summary>
    /// Number of slots in the last loaded design; the rebuild in Update spawns that many slots.
    /// </summary>
    int tamanhoVetor;
    /// <summary>
    /// Seconds since the selected piece's waypoints last flipped visibility.
    /// </summary>
    float blinkTimer;

    /// <summary>
    /// largada is the start line that a closing piece connects back to and that closeAtivo measures
    /// against; largadapivo is where the root is kept.
    /// </summary>
    public Transform largada, largadapivo;
    Transform child;
    public SpriteText quitDialog;
    public SpriteText overwriteConfirmDialog;
    public SpriteText loadConfirmDialog;
    public UITextField pistalabel;
    public UIPanelManager panelManager, panelManagerPopUp, pecasPanelManager;
    public GameObject[] BotaoPecas;
	int[,] setDePecas;
	public UIButton botaoCloseTrack, botaoReopenTrack, botaoTestTrack, botaoBackTest, botaoNewTrack;
    public UIButton DeleteButton;
    public UIButton DeleteFromHereButton;
    public UIScrollList listaDePistas;
    public GameObject itemDaLista;
    /// <summary>
    /// True while the track ends in a closing piece; selecting, advancing and deleting middle
    /// pieces are blocked then.
    /// </summary>
    bool pistaFechada = false;
    public OrbitCam orbitCamScript;
    Vector3 lastTouchPos;
    bool isTouching = false;
    Touch touchStart;
    /// <summary>
    /// Shared by GeraPistaM and OrganizarArray to write DataIndex; several methods declare a local
    /// of the same name instead.
    /// </summary>
    TrackData tdata;
    public bool goToCenterTrack;
    bool dragScreen = false;
    bool centralizarCam = true;
    public bool modificando = false;
    Vector3 angulo = new Vector3(0, 0, 0);
    /// <summary>
    /// Bounding box of piece positions in x and z. It grows as pieces spawn and is reset only in
    /// Start and NewTrack. Its middle is the camera target for a whole-track view.
    /// </summary>
    Vector3 minTrackPos = Vector3.zero, maxTrackPos = Vector3.zero, centerTrackPos = Vector3.zero;
    Vector3 rotacaoinicial = new Vector3(0, 0, 0);
    /// <summary>
    /// Camera target handed to orbitCamScript on every Update.
    /// </summary>
    Vector3 newTargetCamPos = Vector3.zero;
    Vector3 lastTouchWorldPos = Vector3.zero, curTouchWorldPos = Vector3.zero;
    float timeSetas = 0;
    /// <summary>
    /// Slot of the last placed piece, where SetaDirectPista shows the next attachment point.
    /// </summary>
    int ultimo;
    public Transform chao;
    public Vector3 targetPos2 = new Vector3();
    public MenuStoreMobile editorStore;
    public GameObject[] locks;
    /// <summary>
    /// One flag per extra piece set, matched by position with the lock overlays in locks.
    /// </summary>
    public static bool[] extraSetUnlocked = new bool[1];
    public static string GoBackScene = "Menu_Plus";

    /// <summary>
    /// Resets the slots, dialogs and buttons. It then either queues a load of Pistanome or
    /// PistaInfo for the first Update, or places a straight piece in slot 0 for a new track.
    /// </summary>
    private void Start() {
		PecaInicio ();
        mainCam.gameObject.audio.volume = MainScript.volumemusic;
        maxTrackPos = Vector3.zero;
        minTrackPos = Vector3.zero;
        wayatual1 = wayprimeiro1;
        wayatual2 = wayprimeiro2;
        wayatual3 = wayprimeiro3;
        wayatual4 = wayprimeiro4;
        // Marks every slot unused, so a new track is empty until EscolhePeca below fills slot 0.
        for (int i = 0; i < pistavec.Length; i++) {
            pistavec[i] = -1;
        }
        quitDialog.Text = "QUIT TO MAIN MENU?\nANY UNSAVED ACTIONS\nWILL BE LOST.";
        overwriteConfirmDialog.Text = "NAME ALREADY EXISTS.\nDO YOU WANT\nTO OVERWRITE?";
		botaoBackTest.gameObject.SetActiveRecursively (false);
		botaoCloseTrack.gameObject.SetActiveRecursively (false);
		botaoReopenTrack.gameObject.SetActiveRecursively (false);
		botaoTestTrack.gameObject.SetActiveRecursively (false);
        minTrackPos = Vector3.zero;
        maxTrackPos = Vector3.zero;
        newTargetCamPos = Vector3.zero;
		int[,] lacoQualquer = new int[,]{ { 1, 2, 12, 21 }, { 3, 4, 13, 20 }, { 0, 7, 6, 5 }, { 9, 11, 16, 17 }, { 22, 23, 24, 25 } };
		setDePecas = lacoQualquer;
        proximapeca = 0;

        // Only a flag is set here; the rebuild itself runs in the next Update.
        if (Pistanome != null || PistaInfo != null) {
            index = 0;
            CarregaPista = true;
            panelManager.BringIn("EDITOR");
        } else {
            // proximapeca and index were both just set to 0, so this spawns a straight piece in
            // slot 0. MataPistaF does nothing on this first call because notStart is still set.
            EscolhePeca();
            PistaInfo = new CustomTrackInfo();
            Pistanome = PistaInfo.TrackName;
        }
        // Only the first extra set is read from storage, and each unlocked set has its lock
        // overlay hidden.
        extraSetUnlocked[0] = PlayerPrefsX.HasKey("editorExtraSet1");
        for (int i = 0; i < extraSetUnlocked.Length; i++) {
            if (extraSetUnlocked[i]) {
                locks[i].SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Per-frame driver. It lays out buttons and moves the camera, turns palette hovers into
    /// previews, then runs at most one of regenerate, save or rebuild. Otherwise it keeps the
    /// direction arrow, blink and close button current.
    /// </summary>
    private void Update() {
        // The covers are turned off every frame; MovimentaTela2D turns mainTampa back on only
        // while the left mouse button is held.
        mainTampa.gameObject.SetActiveRecursively(false);
        pecasTampa.gameObject.SetActiveRecursively(false);
        // A closed track offers New Track in place of the delete buttons, and the button group
        // moves to the matching anchor.
        if (pistaFechada)
        {
            botaoNewTrack.gameObject.SetActiveRecursively(true);
            DeleteButton.gameObject.SetActiveRecursively(false);
            DeleteFromHereButton.gameObject.SetActiveRecursively(false);
            OrganizarBotoes.transform.position = Pos1.transform.position;
        }
        else
        {
            botaoNewTrack.gameObject.SetActiveRecursively(false);
            DeleteButton.gameObject.SetActiveRecursively(true);
            DeleteFromHereButton.gameObject.SetActiveRecursively(true);
            OrganizarBotoes.transform.position = Pos2.transform.position;
        }
        // Voltar treats a negative index as a request to restart with a single straight piece.
        if (index < 0)
        {
            Voltar();
        }
        MovimentaTela2D();
        MovimentaTelaOrbit();
        // The target is pushed every frame, so the camera code and MovimentaTela2D only need to
        // change newTargetCamPos.
        orbitCamScript.target = newTargetCamPos;

        #region Seleção de peca over
        // Hovering a palette button swaps the current piece for a preview. pecaOver stores the
        // shown id so the same button does not regenerate the piece every frame.
        if (botoesPecasOver[0].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 0)
        {
            // Button order does not follow id order: button 0 previews id 0, button 1 id 7, and so
            // on down the chain. Only the first hovered button in the chain acts in a frame.
            SelecionaPeca_reta();
            pecaOver = 0;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[1].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 7)
        {
            SelecionaPeca_funil();
            pecaOver = 7;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[2].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 17)
        {
            SelecionaPeca_Decida2();
            pecaOver = 17;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[3].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 16)
        {
            SelecionaPeca_Subida2();
            pecaOver = 16;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[4].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 11)
        {
            SelecionaPeca_decidaPonte();
            pecaOver = 11;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[5].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 9)
        {
            SelecionaPeca_subidaPonte();
            pecaOver = 9;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[6].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 6)
        {
            SelecionaPeca_loop();
            pecaOver = 6;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[7].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 5)
        {
            SelecionaPeca_rampa();
            pecaOver = 5;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[8].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 20)
        {
            SelecionaPeca_curva_funil_esq();
            pecaOver = 20;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[9].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 21)
        {
            SelecionaPeca_curva_funil_dir();
            pecaOver = 21;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[10].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 13)
        {
            SelecionaPeca_45R3_esq();
            pecaOver = 13;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[11].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 12)
        {
            SelecionaPeca_45R3_dir();
            pecaOver = 12;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[12].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 4)
        {
            SelecionaPeca_45R2_esq();
            pecaOver = 4;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[13].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 2)
        {
            SelecionaPeca_45R2_dir();
            pecaOver = 2;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[14].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 3)
        {
            SelecionaPeca_45R1_esq();
            pecaOver = 3;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[15].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 1)
        {
            SelecionaPeca_45R1_dir();
            pecaOver = 1;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[16].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 25)
        {
            SelecionaPeca_reta_S();
            pecaOver = 25;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[17].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 24)
        {
            SelecionaPeca_reta_lombada();
            pecaOver = 24;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[18].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 23)
        {
            SelecionaPeca_reta_juncao();
            pecaOver = 23;
            modificandoPeca = false;
        }
        else if (botoesPecasOver[19].controlState == UIButton.CONTROL_STATE.OVER && pecaOver != 22)
        {
            SelecionaPeca_reta_cruzante();
            pecaOver = 22;
            modificandoPeca = false;
        }
        #endregion

        // Regeneration returns early, so the camera and arrow code below waits a frame. MataPistaF
        // then destroys the object that GeraPistaM replaced.
        if (GeraPista)
        {
            GeraPistaM(index);
            MataPistaF(index);
            return;
        }
        // Saving also returns early; GravaPistaF clears the flag, so it runs once.
        if (GravaPista)
        {
            GravaPistaF();
            return;
        }
        // Rebuild: MataTodaPista clears the scene and resets the indices, and CarregaPistaF fills
        // pistavec and puts index on the last slot. Each slot is spawned as if it were the tail by
        // moving guardaUltimoIndexPeca along with i.
        if (CarregaPista)
        {
            MataTodaPista();
            CarregaPistaF();
            // Example: a loaded design 0,5,10 gives tamanhoVetor 3. Slots 0, 1 and 2 spawn in
            // order, each at the previous one's locator1, and slot 2 closes the loop.
            for (int i = 0; i < tamanhoVetor; i++)
            {
                guardaUltimoIndexPeca = i;
                GeraPistaM(i);
            }
            pistaFechada = false;
            // Scans up to the first closing piece or the first unused slot. closeTrack clears
            // every slot after a closing piece, so finding 10 here marks the track as closed.
            for (int i = 0; i < pistavec.Length; i++)
            {
                if (pistavec[i] == 10)
                {
                    botaoCloseTrack.gameObject.SetActiveRecursively(false);
                    botaoReopenTrack.gameObject.SetActiveRecursively(true);
					botaoTestTrack.gameObject.SetActiveRecursively(true);
                    pistaFechada = true;
                    break;
                }
                else if (pistavec[i] == -1)
                {
                    botaoCloseTrack.gameObject.SetActiveRecursively(false);
                    botaoReopenTrack.gameObject.SetActiveRecursively(false);
					botaoTestTrack.gameObject.SetActiveRecursively(false);
					break;
                }
            }
            // Centre of the bounding box, used later by the whole-track view.
            centerTrackPos.x = (maxTrackPos.x + minTrackPos.x) / 2;
            centerTrackPos.z = (maxTrackPos.z + minTrackPos.z) / 2;
        }
        if (MataPista)
        {
            MataPistaF(index);
        }
        else
        {
            timeSetas += Time.deltaTime / 10;
            // Keeps proximapeca equal to the selected slot's id, which Avancar appends and
            // reopenTrack copies.
            proximapeca = pistavec[index];

            // Whole-track view: the target moves 60% of the way to a point over the centre, at a
            // height fixed by setting the zoom to 1100. It then snaps to targetPos2 if it ends
            // more than 1.7 units from that point.
            if (goToCenterTrack)
            {
                centerTrackPos.x = (maxTrackPos.x + minTrackPos.x) / 2;
                centerTrackPos.z = (maxTrackPos.z + minTrackPos.z) / 2;
                if (orbitCamScript.target != targetPos2)
                {
                    Vector3 newCamPos = new Vector3();
                    float x, y, z;
                    float zoomCam = orbitCamScript.atualZoomCam;
                    zoomCam = 1100;
                    orbitCamScript.atualZoomCam = zoomCam;
                    x = centerTrackPos.x;
                    z = centerTrackPos.z;
                    y = orbitCamScript.atualZoomCam;
                    newCamPos.x = x;
                    newCamPos.y = y;
                    newCamPos.z = z;
                    newTargetCamPos = Vector3.Lerp(newTargetCamPos, newCamPos, 0.6f);
                    if (Vector3.Distance(newTargetCamPos, targetPos2) > 1.7f)
                    {
                        newTargetCamPos = targetPos2;
                    }
                }
                goToCenterTrack = false;
            }

            // One-shot focus on the selected piece. Lerp with 0.6 leaves 40% of the gap, so any
            // gap over 4.25 units still exceeds 1.7 and snaps straight to the piece. For example,
            // a 10-unit gap snaps, while a 3-unit gap leaves the target 1.2 units short.
            if (centralizarCam)
            {
                if (index < pecascolocadas.Length && index >= 0)
                {
                    if (pecascolocadas[index])
                    {
                        proximapeca = pistavec[index];
                        Vector3 newCamPos = new Vector3();
                        newCamPos = pecascolocadas[index].transform.position;
                        newTargetCamPos = Vector3.Lerp(newTargetCamPos, newCamPos, 0.6f);
                        if (Vector3.Distance(newTargetCamPos, newCamPos) > 1.7f)
                        {
                            newTargetCamPos = newCamPos;
                        }
                    }
                }
                centralizarCam = false;
            }
            // SetaDirectPista marks where the next piece attaches, the locator1 of the last placed
            // piece. It is moved only when its pose differs.
            if (SetaDirectPista.transform.position != pecascolocadas[ultimo].transform.Find("locator1").transform.position
                || SetaDirectPista.transform.rotation != pecascolocadas[ultimo].transform.Find("locator1").transform.rotation)
            {
                SetaDirectPista.transform.position = pecascolocadas[ultimo].transform.Find("locator1").transform.position;
                SetaDirectPista.transform.rotation = pecascolocadas[ultimo].transform.Find("locator1").transform.rotation;
            }
            // The back-to-last-piece button is shown only while a slot other than the tail is
            // selected.
            if (index != guardaUltimoIndexPeca)
            {
                LastPieceObject.gameObject.SetActiveRecursively(true);
            }
            else
            {
                LastPieceObject.gameObject.SetActiveRecursively(false);
            }
            // A closed track has no open end, so the arrow and the last-piece button and cover are
            // hidden.
            if (pistaFechada)
            {
                SetaDirectPista.gameObject.SetActiveRecursively(false);
                LastPieceObject.gameObject.SetActiveRecursively(false);
                LastPieceTampa.gameObject.SetActiveRecursively(false);
            }
            else
            {
                SetaDirectPista.gameObject.SetActiveRecursively(true);
            }
            // About every 0.6 s, on an open track outside a middle-piece edit, the selected
            // piece's waypoints flip visibility, making the selection blink.
            if (blinkTimer > 0.6f && !pistaFechada && !modificandoPeca)
            {
                blinkTimer = 0;
                TrackData tdata = pecascolocadas[index].GetComponent<TrackData>();
                for (int i = 0; i < tdata.wayPoints.Length; i++)
                {
                    // A missing waypoint makes the loop jump four entries ahead before toggling.
                    if (!tdata.wayPoints[i])
                    {
                        i = i + 4;
                    }
                    tdata.wayPoints[i].active = !tdata.wayPoints[i].active;
                }
            }
            else
            {
                blinkTimer += Time.deltaTime;
            }

            // Shows or hides the close button as closeAtivo changes, touching it only when its
            // state differs.
            if (!botaoCloseTrack.gameObject.active && closeAtivo())
            {
                botaoCloseTrack.gameObject.SetActiveRecursively(true);
            }
            else if(botaoCloseTrack.gameObject.active && !closeAtivo())
            {
                botaoCloseTrack.gameObject.SetActiveRecursively(false);
            }
        }
    }
    /// <summary>
    /// Shows a popup panel and raises the popup cover for every panel except EMPTY, which stands
    /// for no popup.
    /// </summary>
    public void BringInPopUp(string panelName) {
        panelManagerPopUp.BringIn(panelName);
        bool ativar = true;
        switch (panelManagerPopUp.CurrentPanel.name) {
            case "EMPTY":
                AtivarTampaPopUps(false);
                ativar = false;
                break;
        }
        AtivarTampaPopUps(ativar);
    }
	/// <summary>
	/// The popup cover is raised while a popup is shown.
	/// </summary>
	public void AtivarTampaPopUps(bool ativar){
		popUpsTampa.SetActive (ativar);
	}
	/// <summary>
	/// Clears the used slots, destroys the track in the scene and places a straight piece in slot
	/// 0. It then reopens, so the palette and buttons match an open track, and clears the bounds.
	/// </summary>
	public void NewTrack(){
        for (int i = 0; i <= guardaUltimoIndexPeca; i++)
        {
            pistavec[i] = -1;
        }
        MataTodaPista();
        // MataTodaPista has just set index to 0, so this writes slot 0.
        pistavec[index] = 0;
        GeraPistaM(index);
        BringInPopUp("EMPTY");
        // With index at 0, reopenTrack writes a straight again and EscolheReta makes slot 0 the
        // tail.
        reopenTrack();
        maxTrackPos = Vector3.zero;
        minTrackPos = Vector3.zero;
	}
	/// <summary>
	/// Shows the first palette page's marker and only the right arrow, the same state VerificarSeta
	/// sets for Panel0.
	/// </summary>
	public void PecaInicio(){
        SetaDireita.gameObject.SetActiveRecursively(true);
        SetaDireitaFim.gameObject.SetActiveRecursively(false);
        SetaEsquerda.gameObject.SetActiveRecursively(false);
        SetaEsquerdaFim.gameObject.SetActiveRecursively(true);
        Marcador0.gameObject.SetActiveRecursively(true);
        Marcador1.gameObject.SetActiveRecursively(false);
        Marcador2.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Clears the whole-track request and asks Update to focus the selected piece on the next
    /// frame.
    /// </summary>
    private void GoToCenterTrackPos()
    {
        goToCenterTrack = false;
        if (!goToCenterTrack)
        {
            AllTrackLocal = false;
            centralizarCam = true;
        }
    }
    #region farol
    /// <summary>
    /// Turns off the light objects it finds by name and stores references to them in the fields.
    /// GameObject.Find returns only active objects, so a later call finds nothing that is already
    /// off.
    /// </summary>
    public void ApagarFarol() {
        if (GameObject.Find("farol_orient-dir")) {
            Farol_dir = GameObject.Find("farol_orient-dir");
            Farol_dir.gameObject.SetActiveRecursively(false);
        }
        if (GameObject.Find("farol_orient_esq")) {
            Farol_esq = GameObject.Find("farol_orient_esq");
            Farol_esq.gameObject.SetActiveRecursively(false);
        }
        if (GameObject.Find("Spotlight")) {
            Farol_Spotlight = GameObject.Find("Spotlight");
            Farol_Spotlight.gameObject.SetActiveRecursively(false);        
        }
		if (GameObject.Find("freio_orient_esq")) {
            Farol_freio_esq = GameObject.Find("freio_orient_esq");
            Farol_freio_esq.gameObject.SetActiveRecursively(false);
        }
		if (GameObject.Find("freio_orient_dir")) {
            Farol_freio_dir = GameObject.Find("freio_orient_dir");
            Farol_freio_dir.gameObject.SetActiveRecursively(false);
        }
    }
    #endregion
    #region organiza Way Points
    /// <summary>
    /// Relinks the four waypoint lanes through every placed piece from slot 0 to the tail. For each
    /// lane, the cursor's nextWay.Proximo points at the piece's first waypoint when it has one,
    /// otherwise at its last. The cursor then moves to the piece's last waypoint, which becomes the
    /// next link's source.
    /// </summary>
    public void OrganizaWP() {
        wayatual1 = wayprimeiro1;
        wayatual2 = wayprimeiro2;
        wayatual3 = wayprimeiro3;
        wayatual4 = wayprimeiro4;
        for (int i = 0; i <= guardaUltimoIndexPeca; i++) {
            TrackData tdata = pecascolocadas[i].GetComponent<TrackData>();
            nextWay next1 = (nextWay)wayatual1.GetComponent("nextWay");
            if (tdata.wayPoints[W1P]) {
                wayatual1 = tdata.wayPoints[W1P];
                next1.Proximo = wayatual1;
            }
            else {
                wayatual1 = tdata.wayPoints[W1U];
                next1.Proximo = wayatual1;
                // On a closing piece without a first waypoint, the link goes back to the lane's
                // start instead, turning the lane into a loop.
                if (pistavec[i] == 10) {
                    next1.Proximo = wayprimeiro1;
                }
            }
            // The cursor always ends on the piece's last waypoint, whichever link was made.
            wayatual1 = tdata.wayPoints[W1U];


            nextWay next2 = (nextWay)wayatual2.GetComponent("nextWay");
            if (tdata.wayPoints[W2P]) {
                wayatual2 = tdata.wayPoints[W2P];
                next2.Proximo = wayatual2;
            }
            else {
                wayatual2 = tdata.wayPoints[W2U];
                next2.Proximo = wayatual2;
                if (pistavec[i] == 10) {
                    next2.Proximo = wayprimeiro2;
                }
            }
            wayatual2 = tdata.wayPoints[W2U];

            nextWay next3 = (nextWay)wayatual3.GetComponent("nextWay");
            if (tdata.wayPoints[W3P]) {
                wayatual3 = tdata.wayPoints[W3P];
                next3.Proximo = wayatual3;
            }
            else {
                wayatual3 = tdata.wayPoints[W3U];
                next3.Proximo = wayatual3;
                if (pistavec[i] == 10) {
                    next3.Proximo = wayprimeiro3;
                }
            }
            wayatual3 = tdata.wayPoints[W3U];

            nextWay next4 = (nextWay)wayatual4.GetComponent("nextWay");
            if (tdata.wayPoints[W4P]) {
                wayatual4 = tdata.wayPoints[W4P];
                next4.Proximo = wayatual4;
            }
            else {
                wayatual4 = tdata.wayPoints[W4U];
                next4.Proximo = wayatual4;
                if (pistavec[i] == 10) {
                    next4.Proximo = wayprimeiro4;
                }
            }
            wayatual4 = tdata.wayPoints[W4U];
        }
        // After the walk, each lane's cursor sits on the tail's final waypoint, which is pointed
        // at the lane's end waypoint.
        nextWay ultNext1 = (nextWay)wayatual1.GetComponent("nextWay");
        ultNext1.Proximo = wayultimo1;
        nextWay ultNext2 = (nextWay)wayatual2.GetComponent("nextWay");
        ultNext2.Proximo = wayultimo2;
        nextWay ultNext3 = (nextWay)wayatual3.GetComponent("nextWay");
        ultNext3.Proximo = wayultimo3;
        nextWay ultNext4 = (nextWay)wayatual4.GetComponent("nextWay");
        ultNext4.Proximo = wayultimo4;

    }
    #endregion
    #region geradores de pista
    /// <summary>
    /// Spawns the prefab for slot i's id and keeps the old object in DeadPiece for MataPistaF. It
    /// then widens the bounds, places and parents the piece through OrganizaPista, and stamps the
    /// slot into TrackData. Unused slots (-1) and null prefabs spawn nothing.
    /// </summary>
    void GeraPistaM(int i) {
        bool ok = true;
        GeraPista = false;
        // Slot 0 starts a new walk, so the waypoint cursors go back to the lane starts.
        if (i == 0)
        {
            wayatual1 = wayprimeiro1;
            wayatual2 = wayprimeiro2;
            wayatual3 = wayprimeiro3;
            wayatual4 = wayprimeiro4;
        }

        // The root is pinned to largadapivo before placement and again after a tail is parented.
        if (Paidetodos)
        {
            Paidetodos.transform.position = largadapivo.transform.position;
        }
        if (pistavec[i] == -1)
        {
            ok = false;
        }
        // The -1 check comes first, and && stops before pecas[-1] would be read.
        if (ok && pecas[pistavec[i]])
        {
            DeadPiece = pecascolocadas[i];
            // The new piece starts at the pose from the last OrganizaPista run; OrganizaPista
            // below moves it to its real place.
            pecascolocadas[i] = (GameObject)Instantiate(pecas[pistavec[i]], positione, rotatione);
            // The bounds use the position at instantiation, before OrganizaPista moves the piece.
            if (pecascolocadas[i].transform.position.x > maxTrackPos.x)
            {
                maxTrackPos.x = pecascolocadas[i].transform.position.x;
            }
            if (pecascolocadas[i].transform.position.z > maxTrackPos.z)
            {
                maxTrackPos.z = pecascolocadas[i].transform.position.z;
            }
            if (pecascolocadas[i].transform.position.x < minTrackPos.x)
            {
                minTrackPos.x = pecascolocadas[i].transform.position.x;
            }
            if (pecascolocadas[i].transform.position.z < minTrackPos.z)
            {
                minTrackPos.z = pecascolocadas[i].transform.position.z;
            }
            // The slot number is appended to the instance name; for example, a clone of a prefab
            // named P in slot 3 becomes P(Clone)3.
            pecascolocadas[i].name += i.ToString();
            // A closing piece detaches its joint2 child and lays it on the start line with
            // rotacaoinicial (all zero), so the track end meets the start. positione moves to the
            // piece's locator1.
            if (pistavec[i] == 10)
            {
                child = pecascolocadas[i].transform.FindChild("joint2").transform;
                child.transform.parent = null;
                child.position = largada.transform.position;
                child.transform.rotation = Quaternion.Euler(rotacaoinicial);
				positione = pecascolocadas[i].transform.FindChild("locator1").transform.position;
            }
            OrganizaPista(i);
            tdata = pecascolocadas[i].GetComponent<TrackData>();
            tdata.DataIndex = i;
        }
        // With no piece after it, slot i is the tail and is parented to the piece before or to the
        // root. A destroyed object also compares as null under Unity's object equality, so this
        // test holds right after MataTodaPista.
        if (!pecascolocadas[i + 1])
        {
            if (pecascolocadas[i] && i > 0)
            {
                pecascolocadas[i].transform.parent = pecascolocadas[i - 1].transform;
            }
            else if (pecascolocadas[i] && i == 0)
            {
                pecascolocadas[i].transform.parent = Paidetodos.transform;
            }
            Paidetodos.transform.position = largadapivo.transform.position;
        }
    }
	/// <summary>
	/// Destroys the root and with it every parented piece, makes a fresh root, and resets the
	/// index, tail and last slot to 0. pistavec is left for the caller to set.
	/// </summary>
	private void MataTodaPista(){
        DestroyImmediate(Paidetodos);
        // DestroyImmediate acts at once, so the null test is true and a new root replaces the old
        // one.
        if (!Paidetodos)
        {
            Paidetodos = new GameObject("Paidetodos");
        }
        guardaUltimoIndexPeca = ultimo = index = 0;
        SetaDirectPista.transform.position = Paidetodos.transform.position;
        SetaDirectPista.transform.rotation = Paidetodos.transform.rotation;
	}
    /// <summary>
    /// Second half of a regeneration or a deletion. While deletando is set, it re-seats the next
    /// piece on the previous piece (or on the root for slot 0) at that piece's locator1 pose, then
    /// destroys slot i. Otherwise it destroys DeadPiece, the object that GeraPistaM replaced.
    /// </summary>
    void MataPistaF(int i) {
        bool ok = true;
        // The first call, made from Start, only clears the flags, since nothing exists to destroy
        // yet.
        if (notStart)
        {
            notStart = false;
            MataPista = false;
            return;
        }
        MataPista = false;
        if (pistavec[i] == -1)
        {
            ok = false;
        }
        if (ok && pecas[pistavec[i]])
        {
            // Destroying a piece also destroys its children, and the next piece is one of them. It
            // must therefore be moved off first, or the rest of the track would go too.
            if (pecascolocadas[i + 1] && deletando) {
                if (index == 0)
                {
                    if (pecascolocadas[i + 1])
                    {
                        pecascolocadas[i + 1].transform.parent = Paidetodos.transform;
                        pecascolocadas[i + 1].transform.position = Paidetodos.transform.position;
                        pecascolocadas[i + 1].transform.rotation = Paidetodos.transform.rotation;
                    }
                    DestroyImmediate(pecascolocadas[i]);
                    deletando = false;
                }
                else
                {
                    pecascolocadas[i + 1].transform.parent = pecascolocadas[i - 1].transform;
                    pecascolocadas[i + 1].transform.position = pecascolocadas[i - 1].transform.Find("locator1").transform.position;
                    pecascolocadas[i + 1].transform.rotation = Quaternion.Euler(pecascolocadas[i - 1].transform.Find("locator1").transform.rotation.eulerAngles);
                    deletando = false;
                    DestroyImmediate(pecascolocadas[i]);
                }
            }
            else {
                DestroyImmediate(DeadPiece);
            }
        }
    }
    #endregion
    #region organiza pista
    /// <summary>
    /// Places slot i in the chain. A tail slot goes to the previous piece's locator1, or to the
    /// root for slot 0. For a middle slot it walks up to three slots starting one before i. It
    /// moves each slot to its predecessor's locator1 and parents it there when a later piece
    /// exists, so the new piece and its neighbours are re-seated.
    /// </summary>
    void OrganizaPista(int i) {
        int c = 0;
        bool hasPista = true;

        if (i == guardaUltimoIndexPeca)
        {
            if (i > 0)
            {
                positione = pecascolocadas[i - 1].transform.Find("locator1").transform.position;
                angulo = pecascolocadas[i - 1].transform.Find("locator1").transform.rotation.eulerAngles;
                rotatione = Quaternion.Euler(angulo);
            }
            else
            {
                positione = Paidetodos.transform.position;
                rotatione = Paidetodos.transform.rotation;
            }
            pecascolocadas[i].transform.position = positione;
            pecascolocadas[i].transform.rotation = rotatione;
        }
        else
        {
            // When i is two before the tail, the next-to-last piece is parented under slot i
            // before the walk.
            if (i == guardaUltimoIndexPeca - 2)
            {
                int organiza = guardaUltimoIndexPeca;
                pecascolocadas[organiza - 1].transform.parent = pecascolocadas[organiza - 2].transform;
                pecascolocadas[organiza - 2].transform.position = pecascolocadas[organiza - 1].transform.Find("locator1").transform.position;
                pecascolocadas[organiza - 2].transform.rotation = Quaternion.Euler(pecascolocadas[organiza - 1].transform.Find("locator1").transform.rotation.eulerAngles);

            }
            // Example: i = 5 with the tail at 8 walks slots 4, 5 and 6. For i = 0 the count gets
            // an extra step up front, so only slots 0 and 1 are walked.
            while (c < 3)
            {
                c++;
                // The walk stops at the first unused slot or missing object, so it never runs past
                // the tail.
                if (pistavec[i] == -1 || i < 0 || !pecascolocadas[i])
                {
                    return;
                }
                else
                {
                    if (i == 0 && hasPista)
                    {
                        c++;
                    }
                    else if (i > 0 && hasPista)
                    {
                        i--;
                        hasPista = false;
                    }
                    if (i > 0)
                    {
                        positione = pecascolocadas[i - 1].transform.Find("locator1").transform.position;
                        angulo = pecascolocadas[i - 1].transform.Find("locator1").transform.rotation.eulerAngles;
                        rotatione = Quaternion.Euler(angulo);
                    }
                    else
                    {
                        positione = Paidetodos.transform.position;
                        rotatione = Paidetodos.transform.rotation;
                    }
                    pecascolocadas[i].transform.position = positione;
                    pecascolocadas[i].transform.rotation = rotatione;
                }
                // Parenting happens only while a later piece exists; a tail is parented by
                // GeraPistaM instead.
                if (pecascolocadas[i + 1])
                {
                    if (pecascolocadas[i] && i > 0)
                    {
                        pecascolocadas[i].transform.parent = pecascolocadas[i - 1].transform;
                    }
                    else if (pecascolocadas[i] && i == 0)
                    {
                        pecascolocadas[i].transform.parent = Paidetodos.transform;
                        // At slot 0, slot 1 is also put back on slot 0's locator1 and under it.
                        if (pecascolocadas[i + 1])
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
    }
    #endregion
    #region mata pista
    /// <summary>
    /// Removes slot index from pistavec by shifting the used slots after it one place left and
    /// marking the freed last slot -1. The scene is rebuilt on the next Update through GeraPista.
    /// For example, 0,5,7,-1 with index 1 becomes 0,7,-1,-1.
    /// </summary>
    void matapeca() {
        int i = index;
        int a = index + 1;
        while (a < pistavec.Length && pistavec[a] >= 0)
        {
            pistavec[i] = pistavec[a];
            a++;
            i++;
        }
        if (i >= 0 && i < pistavec.Length)
        {
            pistavec[i] = -1;
        }
        GeraPista = true;
    }
    #endregion
    #region grava pista
    /// <summary>
    /// Stores the used prefix of pistavec and the track flags under the name's _trackInfo key,
    /// keeping an existing TrackID. The name is also recorded in the pistaNomes list.
    /// </summary>
    void GravaPistaF() {
        GravaPista = false;
        // The used length is the position of the first -1, or the whole array when no slot is
        // unused.
        int count = System.Array.IndexOf(pistavec, -1);
        if (count < 0)
        {
            count = pistavec.Length;
        }
        PistaInfo.IsClosed = pistaFechada;
        PistaInfo.IsPlayer = true;
        PistaInfo.IsShared = false;
        PistaInfo.TrackName = Pistanome;
		PistaInfo.BestLap = 0;
        // Overwriting keeps the stored TrackID, whereas SaveConfirm sets it to -1 for a new name.
        if (PlayerPrefsX.HasKey(Pistanome + "_trackInfo"))
        {
            CustomTrackInfo oldInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray(Pistanome + "_trackInfo"));
            PistaInfo.TrackID = oldInfo.TrackID;
        }
        int[] track = new int[count];
        System.Array.Copy(pistavec, track, count);
        PistaInfo.TrackDesign = HTRUtils.IntArrayToString(track);
        PlayerPrefsX.SetStringArray(Pistanome + "_trackInfo", PistaInfo.ToStringArray());

        string[] names = PlayerPrefsX.GetStringArray("pistaNomes", string.Empty, 0);
        count = System.Array.IndexOf(names, Pistanome);
        // A name not yet in the list is appended, and the list is stored again.
        if (count < 0) {
            string[] newnames = new string[names.Length + 1];
            System.Array.Copy(names, newnames, names.Length);
            newnames[names.Length] = Pistanome;
            PlayerPrefsX.SetStringArray("pistaNomes", newnames);
        }
        else {
            for (int i = count; i < names.Length - 1; i++) {
                names.SetValue(names.GetValue(i + 1), i);
            }
            names.SetValue(Pistanome, count);
        }

        SendStatistics.send("Editor_SaveTrack");
    }
    #endregion
    #region carrega pista
    /// <summary>
    /// Reads the named track into pistavec and puts index, ultimo and the tail on its last slot.
    /// The current format is a _trackInfo string array. The older _track int array with its _record
    /// lap time is converted to that format and its keys deleted. With neither key present, only
    /// the camera flag changes.
    /// </summary>
    void CarregaPistaF() {
        CarregaPista = false;
        if (PlayerPrefsX.HasKey(Pistanome + "_trackInfo"))
        {
            PistaInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray(Pistanome + "_trackInfo"));
            Debug.Log(PistaInfo.ToString());

            int[] loadTrack = PlayerPrefsX.ConvertStringtoIntArray(PistaInfo.TrackDesign);
            for (int i = 0; i < loadTrack.Length; i++)
            {
                pistavec[i] = loadTrack[i];
            }
            tamanhoVetor = loadTrack.Length;
            // Slots past the design are cleared, so loops that run to the first -1 stop at the
            // design's end.
            for (int i = loadTrack.Length; i < pistavec.Length; i++)
            {
                pistavec[i] = -1;
            }
            // A design of length n puts the selection on slot n-1, the tail.
            index = ultimo = guardaUltimoIndexPeca = loadTrack.Length - 1;
        }
        else if (PlayerPrefsX.HasKey(Pistanome + "_track"))
        {
            int[] loadTrack = PlayerPrefsX.GetIntArray(Pistanome + "_track");
            float bestLap = PlayerPrefsX.GetFloat(Pistanome + "_record");
            PlayerPrefsX.DeleteKey(Pistanome + "_track");
            PlayerPrefsX.DeleteKey(Pistanome + "_record");

            for (int i = 0; i < loadTrack.Length; i++)
            {
                pistavec[i] = loadTrack[i];
            }
            tamanhoVetor = loadTrack.Length;
            for (int i = loadTrack.Length; i < pistavec.Length; i++)
            {
                pistavec[i] = -1;
            }
            index = ultimo = guardaUltimoIndexPeca = loadTrack.Length - 1;
            PistaInfo = new CustomTrackInfo();
            PistaInfo.TrackName = Pistanome;
            PistaInfo.BestLap = bestLap;
            PistaInfo.TrackDesign = HTRUtils.IntArrayToString(loadTrack);
            PlayerPrefsX.SetStringArray(Pistanome + "_trackInfo", PistaInfo.ToStringArray());
        }
        // Asks for a focus on the selected slot once the track is rebuilt.
        centralizarCam = true;
    }
    #endregion

    /// <summary>
    /// Shows the page marker that matches the palette's current page (Panel0 to Panel2); any other
    /// name leaves the markers unchanged.
    /// </summary>
    void verificaMarcador() {

        if (pecasPanelManager.CurrentPanel.name == "Panel0")
        {
            Marcador0.gameObject.SetActiveRecursively(true);
            Marcador1.gameObject.SetActiveRecursively(false);
            Marcador2.gameObject.SetActiveRecursively(false);
        }
        else if (pecasPanelManager.CurrentPanel.name == "Panel1")
        {
            Marcador0.gameObject.SetActiveRecursively(false);
            Marcador1.gameObject.SetActiveRecursively(true);
            Marcador2.gameObject.SetActiveRecursively(false);
        }
        else if (pecasPanelManager.CurrentPanel.name == "Panel2")
        {
            Marcador0.gameObject.SetActiveRecursively(false);
            Marcador1.gameObject.SetActiveRecursively(false);
            Marcador2.gameObject.SetActiveRecursively(true);
        }

    }
    /// <summary>
    /// Sets the left and right arrows by page: the first page turns off the left arrow and the last
    /// page the right one.
    /// </summary>
    void VerificarSeta() {

        if (pecasPanelManager.CurrentPanel.name == "Panel0")
        {
            SetaDireita.gameObject.SetActiveRecursively(true);
            SetaDireitaFim.gameObject.SetActiveRecursively(false);
            SetaEsquerda.gameObject.SetActiveRecursively(false);
            SetaEsquerdaFim.gameObject.SetActiveRecursively(true);
        }
        else if (pecasPanelManager.CurrentPanel.name == "Panel1")
        {
            SetaDireita.gameObject.SetActiveRecursively(true);
            SetaDireitaFim.gameObject.SetActiveRecursively(false);
            SetaEsquerda.gameObject.SetActiveRecursively(true);
            SetaEsquerdaFim.gameObject.SetActiveRecursively(false);
        }
        else if (pecasPanelManager.CurrentPanel.name == "Panel2")
        {

            SetaDireita.gameObject.SetActiveRecursively(false);
            SetaDireitaFim.gameObject.SetActiveRecursively(true);
            SetaEsquerda.gameObject.SetActiveRecursively(true);
            SetaEsquerdaFim.gameObject.SetActiveRecursively(false);
        }

    }

    /// <summary>
    /// Moves the palette one page forward, then refreshes the marker and arrows, which read the new
    /// current panel.
    /// </summary>
    void ProximaPeca()
    {

        pecasPanelManager.MoveForward();
        verificaMarcador();
        VerificarSeta();
    }


    /// <summary>
    /// Same as ProximaPeca, one page back.
    /// </summary>
    void PecaAnterior()
    {

        pecasPanelManager.MoveBack();
        verificaMarcador();
        VerificarSeta();
    }

    /// <summary>
    /// Writes proximapeca, or a straight when entraDel is set, into the selected slot and
    /// regenerates it. It then parents the slot as tail when nothing follows. entraDel is cleared,
    /// so only one call forces the straight.
    /// </summary>
    void EscolhePeca() {
            pistavec[index] = proximapeca;
            if (entraDel)
            {
                entraDel = false;
                pistavec[index] = 0;
            }
            GeraPistaM(index);
            MataPistaF(index);
            int nextindex = index;
            if (!pecascolocadas[nextindex + 1]) {
                if (pecascolocadas[nextindex] && nextindex > 0) {
                    pecascolocadas[nextindex].transform.parent = pecascolocadas[nextindex - 1].transform;
                }
                else if (pecascolocadas[nextindex] && nextindex == 0) {
                    pecascolocadas[nextindex].transform.parent = Paidetodos.transform;
                }
                Paidetodos.transform.position = largadapivo.transform.position;
            }
    }
    

    /// <summary>
    /// Each SelecionaPeca method writes its id into the selected slot and sets GeraPista, so Update
    /// regenerates the slot on the next frame. It also asks for a focus on the piece. The straight
    /// is id 0.
    /// </summary>
    void SelecionaPeca_reta()
    {
        pistavec[index] = 0;
        pecaEscolhida = 0;
        GeraPista = true;
        modificando = false;
        goToCenterTrack = false;
        centralizarCam = true;
    }

    void SelecionaPeca_45R1_dir()
    {

        pistavec[index] = 1;
        pecaEscolhida = 1;
        GeraPista = true;
        modificando = false;
        goToCenterTrack = false;
        centralizarCam = true;
    }



    void SelecionaPeca_45R2_dir()
    {
        pistavec[index] = 2;
        pecaEscolhida = 2;

        GeraPista = true;
        modificando = false;
        goToCenterTrack = false;
        centralizarCam = true;
    }

    void SelecionaPeca_45R1_esq()
    {
        pistavec[index] = 3;
        pecaEscolhida = 3;

        GeraPista = true;
        modificando = false;
        goToCenterTrack = false;
        centralizarCam = true;
    }



    void SelecionaPeca_45R2_esq()
    {

        pistavec[index] = 4;
        pecaEscolhida = 4;

        GeraPista = true;
        modificando = false;
        goToCenterTrack = false;
        centralizarCam = true;
    }

    void SelecionaPeca_rampa()
    {


        pistavec[index] = 5;
        pecaEscolhida = 5;

        GeraPista = true;

        modificando = false;
        centralizarCam = true;
        goToCenterTrack = false;
    }

    /// <summary>
    /// Unlike the other SelecionaPeca methods, this one leaves goToCenterTrack as it is.
    /// </summary>
    void SelecionaPeca_loop()
    {
        pistavec[index] = 6;
        pecaEscolhida = 6;

        GeraPista = true;
        centralizarCam = true;
        modificando = false;
    }

    void SelecionaPeca_funil()
    {
        pistavec[index] = 7;
        pecaEscolhida = 7;
        GeraPista = true;

        modificando = false;

        centralizarCam = true;
        goToCenterTrack = false;
    }

    void SelecionaPeca_subidaPonte()
    {


        pistavec[index] = 9;
        pecaEscolhida = 9;
        GeraPista = true;

        modificando = false;

        centralizarCam = true;
        goToCenterTrack = false;

    }

    void SelecionaPeca_decidaPonte()
    {


        pistavec[index] = 11;
        pecaEscolhida = 11;
        GeraPista = true;


        modificando = false;

        centralizarCam = true;
        goToCenterTrack = false;
    }

    void SelecionaPeca_45R3_dir()
    {

        pistavec[index] = 12;
        pecaEscolhida = 12;

        GeraPista = true;
        modificando = false;
        centralizarCam = true;
        goToCenterTrack = false;
    }

    void SelecionaPeca_45R3_esq()
    {
        pistavec[index] = 13;
        pecaEscolhida = 13;

        GeraPista = true;
        modificando = false;
        centralizarCam = true;
        goToCenterTrack = false;
    }

    void SelecionaPeca_Subida2()
    {

        pistavec[index] = 16;
        pecaEscolhida = 16;

        GeraPista = true;

        modificando = false;

        centralizarCam = true;
        goToCenterTrack = false;
    }
    void SelecionaPeca_Decida2()
    {

        pistavec[index] = 17;
        pecaEscolhida = 17;

        GeraPista = true;
        modificando = false;

        centralizarCam = true;
        goToCenterTrack = false;
    }
    void SelecionaPeca_curva_funil_esq()
    {

        pistavec[index] = 20;
        pecaEscolhida = 20;

        GeraPista = true;
        modificando = false;
        centralizarCam = true;
        goToCenterTrack = false;
    }
    void SelecionaPeca_curva_funil_dir()
    {

        pistavec[index] = 21;
        pecaEscolhida = 21;

        GeraPista = true;
        modificando = false;
        centralizarCam = true;
        goToCenterTrack = false;
    }

    void SelecionaPeca_reta_cruzante()
    {
        pistavec[index] = 22;
        pecaEscolhida = 22;

        GeraPista = true;
        modificando = false;

        centralizarCam = true;
        goToCenterTrack = false;
    }
    void SelecionaPeca_reta_juncao()
    {
        pistavec[index] = 23;
        pecaEscolhida = 23;
        GeraPista = true;

        modificando = false;

        centralizarCam = true;
        goToCenterTrack = false;
    }
    void SelecionaPeca_reta_lombada()
    {
        pistavec[index] = 24;
        pecaEscolhida = 24;
        GeraPista = true;


        modificando = false;

        centralizarCam = true;
        goToCenterTrack = false;
    }
    void SelecionaPeca_reta_S()
    {
        pistavec[index] = 25;
        pecaEscolhida = 25;
        GeraPista = true;

        centralizarCam = true;
        modificando = false;

        goToCenterTrack = false;
    }

    /// <summary>
    /// Returns true when any piece from the given slot to the tail has its locator1 below the
    /// floor's y. The walk stops at the first -1.
    /// </summary>
    bool verificaPecasAbaixoChao(int indexModificado)
    {
        for (int i = indexModificado; pistavec[i] > -1; i++)
        {
            if (pecascolocadas[i].transform.FindChild("locator1").position.y < chao.position.y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Confirms the current piece. On a middle piece it checks the rest of the track against the
    /// floor, keeps the id for LastPiece and regenerates the slot. On the tail it checks the tail's
    /// exit and appends a new slot that copies the tail's id through proximapeca.
    /// </summary>
    private void Avancar()
    {
        centralizarCam = true;
        if (!pistaFechada && index < pecascolocadas.Length - 1)
        {
            pecascolocadas[index].SetActiveRecursively(true);
            // Editing a middle piece moves every later piece, so each of them is checked against
            // the floor.
            if (index < ultimo)
            {
                for (int i = index; pistavec[i] > -1; i++)
                {
                    if(pecascolocadas[i].transform.FindChild("locator1").position.y < chao.position.y)
                    {
                        LastPiece();
                        BringInPopUp("ERROR");
                        return;
                    }
                }
                guardaIndexRevisao = pistavec[index];
                modificandoPeca = true;
                EscolheReta();
            }
            else
            {
                // At the tail only the current exit point can be under the floor.
                if (pecascolocadas[ultimo].transform.FindChild("locator1").position.y < chao.position.y)
                {
                    BringInPopUp("ERROR");
                    return;
                }
                index++;
                guardaUltimoIndexPeca = index;
                ultimo = index;
                EscolhePeca();
            }
            // Appending leaves modificandoPeca false, so the selection follows the new tail.
            if (modificandoPeca == false)
            {
                index = ultimo;
            }
            centralizarCam = true;
            timeSetas = 0;
        }
    }

    /// <summary>
    /// Leaves a middle-piece edit and returns to the tail. It swaps the slot's id with
    /// guardaIndexRevisao and regenerates the slot. If the track then dips below the floor, it
    /// undoes the swap and shows ERROR. Otherwise it turns the tail slot into a straight and
    /// selects it.
    /// </summary>
    public void LastPiece()
    {
        if (verificaPecasAbaixoChao(index))
        {
            BringInPopUp("ERROR");
            return;
        }
        modificandoPeca = false;
        if (modificandoPeca == false)
        {
            // Example: the slot holds 7 and guardaIndexRevisao holds 2. After the swap the slot
            // has 2 and the saved value is 7, so the undo below writes 7 back.
            int heyo = pistavec[index];
            pistavec[index] = guardaIndexRevisao;
            guardaIndexRevisao = heyo;
            GeraPistaM(index);
            MataPistaF(index);
        }
        if (verificaPecasAbaixoChao(index))
        {
            pistavec[index] = guardaIndexRevisao;
            GeraPistaM(index);
            MataPistaF(index);
            BringInPopUp("ERROR");
            return;
        }

        index = ultimo= guardaUltimoIndexPeca;
        pistavec[guardaUltimoIndexPeca] = 0;
        GeraPistaM(index);
        MataPistaF(index);
        centralizarCam = true;
        pecaOver = pecaEscolhida;
    }



    /// <summary>
    /// While a track is being reopened, this only makes the selected slot the tail. Otherwise it
    /// regenerates the selected slot and, unless a middle piece is being edited, moves the
    /// selection to the tail and makes the tail a straight.
    /// </summary>
    public void EscolheReta()
    {
        if (abrindoPista) {
            guardaUltimoIndexPeca = index;
            ultimo = index;
            centralizarCam = true;
        }
        else {
            GeraPistaM(index);
            MataPistaF(index);
            if (modificandoPeca == false)
            {
                index = ultimo = guardaUltimoIndexPeca;
                pistavec[guardaUltimoIndexPeca] = 0;
                GeraPistaM(index);
                centralizarCam = true;
                pecaOver = 0;
            }
        }
        
    }


    /// <summary>
    /// Closes the gap left by a removed slot. It shifts pistavec and pecascolocadas one place left
    /// and updates each moved object's DataIndex so mouse picks map to the new slots. With
    /// varrerTodoArray set it removes slot 0 and clears the flag; otherwise the shift starts at
    /// index.
    /// </summary>
    public void OrganizarArray()
    {
        if (varrerTodoArray)
        {
            varrerTodoArray = false;
            int indexo = 0;
            // Example: 0,5,7,-1 shifted from slot 0 becomes 5,7,-1,-1.
            while (pistavec[indexo + 1] != -1)
            {
                pistavec[indexo] = pistavec[indexo + 1];
                indexo++;
            }
            pistavec[indexo] = -1;
            indexo = 0;
            while (pecascolocadas[indexo + 1])
            {
                pecascolocadas[indexo] = pecascolocadas[indexo + 1];
                tdata = pecascolocadas[indexo].GetComponent<TrackData>();
                tdata.DataIndex = indexo;
                indexo++;
            }
            pecascolocadas[indexo] = null;
        }
        else
        {
            int indexo = index;
            while (pecascolocadas[indexo + 1])
            {
                pecascolocadas[indexo] = pecascolocadas[indexo + 1];
                tdata = pecascolocadas[indexo].GetComponent<TrackData>();
                tdata.DataIndex = indexo;
                indexo++;
            }
            indexo = index;
            while (pistavec[indexo + 1] != -1)
            {
                pistavec[indexo] = pistavec[indexo + 1];
                indexo++;
            }
            pistavec[indexo] = -1;
        }
    }

    /// <summary>
    /// Deletes the selected piece. A lone piece or a negative index restarts with a single
    /// straight. Slot 0 with pieces after it is removed, and the rest is re-seated on the root. A
    /// middle slot is removed and the arrays shifted. The tail is destroyed, and the selection
    /// steps back one.
    /// </summary>
    private void Voltar()
    {
        if ((index == 0 && pistavec[index + 1] == -1) || index < 0)
        {
            DestroyImmediate(Paidetodos);
            Paidetodos = new GameObject("Paidetodos");
            ultimo = guardaUltimoIndexPeca = index = 0;
            pistavec[index] = 0;
            GeraPistaM(index);
        }
        else
        {
            // Tells MataPistaF to re-seat the next piece before destroying this one.
            deletando = true;
            if (index <= 0 && pistavec[index + 1] != -1)
            {
                MataPistaF(index);
                // MataPistaF has already moved slot 1 onto the root, so shifting from slot 0 makes
                // it the new first piece.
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
                if (!pistaFechada && index > 0)
                {
                    pecascolocadas[index].SetActiveRecursively(true);
                    if (index < ultimo)
                    {
                        MataPistaF(index);
                        pistavec[index] = -1;
                        guardaUltimoIndexPeca--;
                        OrganizarArray();
                        modificandoPeca = false;
                        EscolheReta();
                    }
                    else
                    {
                        // With nothing after the tail, MataPistaF takes its DeadPiece branch, so
                        // the tail is stored there first.
                        DeadPiece = pecascolocadas[index];
                        MataPistaF(index);
                        pistavec[index] = -1;
                        index--;
                        guardaUltimoIndexPeca = index;
                        ultimo = index;
                    }
                    centralizarCam = true;
                    timeSetas = 0;
                    // -1 matches no palette id, so the next hover always shows a preview.
                    pecaOver = -1;
                }
            }
        }
    }
	/// <summary>
	/// Deletes from the selected slot to the end. With index 0 and exactly two pieces, only slot 1
	/// goes; with a single piece nothing is destroyed. Otherwise every slot from index on is
	/// destroyed and cleared, and a straight is placed at index as the new tail through entraDel.
	/// </summary>
	private void DeleteFromHere(){
		if (index == 0 && pistavec[1] != -1 && pistavec[2] == -1) {
            DeadPiece = pecascolocadas[1];
            MataPistaF(1);
			pistavec[1] = -1;
			guardaUltimoIndexPeca = ultimo = index = 0;
		} else if (pistavec[1] == -1 && index == 0) {
			guardaUltimoIndexPeca = ultimo = index = 0;
		} else {
			// Example: 0,5,7,3,-1 with index 2 destroys slots 2 and 3 and ends as 0,5,0,-1 once
			// EscolhePeca writes the straight.
			for (int i = index; pistavec [i] > -1; i++) {
				DestroyImmediate(pecascolocadas[i]);
				pistavec [i] = -1;
			}
			guardaUltimoIndexPeca = ultimo = index;
			entraDel = true;
			EscolhePeca ();
			centralizarCam = true;
			timeSetas = 0;
			pecaOver = -1;
		}
	}

    /// <summary>
    /// Opens the purchase notification when editorStore.BuyItem reports success.
    /// </summary>
    private void UnlockSet1() {
        if (editorStore.BuyItem(100))
        {
            panelManager.BringIn("BUYING NOTIFICATION");
        }
    }

    /// <summary>
    /// Offers closing when the selected slot is past 3 and the previous piece's exit (locator1)
    /// meets three tests: it lies beyond the start line in z, within 80 units of it, and faces
    /// within 10 degrees of the start line's forward. For example, an exit 50 units away and 8
    /// degrees off, past the line in z, qualifies; at 90 units it does not.
    /// </summary>
    bool closeAtivo()
    {
        if(index > 3 && pistavec[index - 1] != -1)
        {
            Transform pistaMinus1 = pecascolocadas[index - 1].transform.FindChild("locator1");
            float distParaLarga = Vector3.Distance(largada.position,
                                                   pistaMinus1.position);
            float angulo = Vector3.Angle(pistaMinus1.TransformDirection(Vector3.forward),
                                         largada.TransformDirection(Vector3.forward));
            if (pistaMinus1.position.z > largada.position.z && 
                distParaLarga < 80f && 
                angulo <= 10f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Puts the closing piece (id 10) in the selected slot, clears every slot after it and lets
    /// Update regenerate the slot. The palette is hidden, and the camera is asked for a whole-track
    /// view.
    /// </summary>
    private void closeTrack()
    {
        pistavec[index] = proximapeca = 10;
        for (int i = index + 1; i < pistavec.Length && pistavec[i] != -1; i++)
        {
            pistavec[i] = -1;
        }
        GeraPista = true;
        pistaFechada = true;
        pecascolocadas[ultimo].SetActiveRecursively(true);
        OrganizadorPecas.gameObject.SetActiveRecursively(false);
        botaoCloseTrack.gameObject.SetActiveRecursively(false);
        botaoReopenTrack.gameObject.SetActiveRecursively(true);
        botaoTestTrack.gameObject.SetActiveRecursively(true);
        goToCenterTrack = true;
    }



    /// <summary>
    /// Replaces the closing piece with a copy of the previous slot's id, or with a straight at slot
    /// 0. With abrindoPista set, EscolheReta then makes the selected slot the tail, and the palette
    /// comes back.
    /// </summary>
    void reopenTrack() {
        abrindoPista = true;
        pistaFechada = false;
        if (index > 0)
        {
            pistavec[index] = proximapeca = pistavec[index - 1];
            GeraPista = true;
        }
        else {
            pistavec[index] = proximapeca = 0;
            GeraPista = true;
        }
        EscolheReta();
        OrganizadorPecas.gameObject.SetActiveRecursively(true);
        botaoReopenTrack.gameObject.SetActiveRecursively(false);
		botaoTestTrack.gameObject.SetActiveRecursively(false);
        centralizarCam = true;
        verificaMarcador();
        VerificarSeta();
    }


    private void QuitDialog() {
        BringInPopUp("QUIT");
    }

    /*
     * QUIT
     */

    private void ConfirmQuit() {
        // Sets the scene to open after the loading scene, then loads the loading scene.
        Navigation_Loading.nextLevel = GoBackScene;
        Application.LoadLevel(MainScript.loading);
    }

    private void CancelQuit() {
        panelManager.BringIn("EDITOR");
    }

    /*
     * LOAD AND SAVE
     */

    private void LoadSaveDialog() {
        centralizarCam = true;
        BringInPopUp("EDITOR SAVE");
    }

    /// <summary>
    /// Fills the name field, using a default name when none is set.
    /// </summary>
    private void SaveDialog() {
        if (Pistanome == null || Pistanome.Length == 0)
        {
            Pistanome = "NewTrack1";
        }
        pistalabel.Text = Pistanome;
        BringInPopUp("SAVE");
    }

    /// <summary>
    /// An empty name is ignored. An existing name asks before overwriting, while a new one is saved
    /// with TrackID -1.
    /// </summary>
    private void SaveConfirm() {
        if (pistalabel.Text != null && pistalabel.Text.Length > 0) {
            if (PlayerPrefsX.HasKey(pistalabel.Text + "_trackInfo")) {
                OverwriteDialog();
            }
            else {
                PistaInfo.TrackID = -1;
                OverwriteConfirm();
            }
        }
    }

    /// <summary>
    /// Rebuilds the list from pistaNomes in reverse order, so the last stored name comes first.
    /// Each item's Data carries its name for the confirm step.
    /// </summary>
    private void LoadDialog() {
        listaDePistas.ClearList(true);
        string[] names = PlayerPrefsX.GetStringArray("pistaNomes", string.Empty, 0);
        for (int i = names.Length - 1; i >= 0; i--) {
            UIListItem listItem = (UIListItem)listaDePistas.CreateItem(itemDaLista, names[i]);
            listItem.Data = names[i];
        }
        BringInPopUp("LOAD");
    }

    private void LoadConfirmDialog() {
        string trackName = (string)listaDePistas.SelectedItem.Data;
        loadConfirmDialog.Text = "LOAD TRACK " + trackName + "?\nANY UNSAVED ACTIONS\nWILL BE LOST.";
        BringInPopUp("LOAD CONFIRM");
    }

    /// <summary>
    /// Queues a rebuild of the chosen track for the next Update and hides the palette.
    /// </summary>
    private void LoadConfirm() {
        string trackName = (string)listaDePistas.SelectedItem.Data;
        Pistanome = trackName;
        index = 0;
        CarregaPista = true;
        BringInPopUp("EMPTY");
		OrganizadorPecas.gameObject.SetActiveRecursively (false);
    }

    private void LoadCancel() {
        BringInPopUp("EMPTY");
    }

    private void OverwriteDialog() {
        BringInPopUp("SAVE OVERWRITE");
    }

    /// <summary>
    /// Saving happens on the next Update through GravaPista. An open track still saves, but shows a
    /// NOT CLOSED notice instead of closing the popups.
    /// </summary>
    private void OverwriteConfirm() {
        Pistanome = pistalabel.Text;
        GravaPista = true;
        if (!pistaFechada)
        {
            BringInPopUp("NOT CLOSED");
        }
        else
        {
            BringInPopUp("EMPTY");
        }
    }

    /// <summary>
    /// Drops the edited name and returns to the save popup.
    /// </summary>
    private void OverwriteCancel() {
        pistalabel.Text = Pistanome;
        BringInPopUp("SAVE");
    }

    /// <summary>
    /// Maps the back key to the open popup: EMPTY asks to quit, sub-dialogs step back to their
    /// menu, and the others close.
    /// </summary>
    void HandleEscapeKey()
    {
        switch (panelManagerPopUp.CurrentPanel.name)
        {
            case "EMPTY":
                QuitDialog();
                break;
            case "SAVE OVERWRITE":
                OverwriteCancel();
                break;
            case "EDITOR SAVE":
                BringInPopUp("EMPTY");
                break;
            case "LOAD":
            case "SAVE":
                BringInPopUp("EDITOR SAVE");
                break;
            case "LOAD CONFIRM":
                LoadCancel();
                break;
            case "QUIT":
                CancelQuit();
                break;
            case "TIPS":
                panelManager.BringIn("EDITOR");
                break;
        }
    }

    /// <summary>
    /// Handles mouse input on platforms other than iPhone and Android. A left click selects the
    /// piece under the cursor, the right and middle buttons raise the palette cover, and a middle
    /// drag pans the camera target.
    /// </summary>
    void MovimentaTela2D()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.Android)
        {
            if (Input.GetMouseButton(0))
            {
                mainTampa.gameObject.SetActiveRecursively(true);
                // While a button is held, mainTampa stays up; the delete and button covers drop
                // when they have no buttons to cover.
                if (pistaFechada)
                {
                    deleteTampa.gameObject.SetActiveRecursively(false);
                    buttonsTampa.gameObject.SetActiveRecursively(false);
                }
                else if (!botaoCloseTrack.active)
                {
                    buttonsTampa.gameObject.SetActiveRecursively(false);
                }
                if (!LastPieceObject.active)
                {
                    LastPieceTampa.gameObject.SetActiveRecursively(false);
                }
                Ray ray = mainCam.camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();

                if (Physics.Raycast(ray, out hit))
                {
                    // Colliders sit on children of a piece, so the TrackData is read from the
                    // hit's parent.
                    if(!pistaFechada && hit.collider.transform.parent != null)
                    { 
                    TrackData tdata = (hit.collider.transform.parent).gameObject.GetComponent<TrackData>();
                    if (tdata != null)
                    {
                        // Picking another piece while the tail is selected discards the tail piece
                        // and steps ultimo back.
                        if (index == guardaUltimoIndexPeca && 
                            index > 0 && tdata.DataIndex != guardaUltimoIndexPeca)
                        {
                            DestroyImmediate(pecascolocadas[ultimo]);
                            pistavec[ultimo] = -1;
                            ultimo--;
                            indexAnterior = tdata.DataIndex;
                        }
                        centralizarCam = true;
                        index = tdata.DataIndex;

                        // The previously selected piece is made active again, which also turns
                        // back on any waypoints the blink hid.
                        if (index != indexAnterior)
                        {
                            pecascolocadas[indexAnterior].SetActiveRecursively(true);
                        }

                        indexAnterior = index;
                        pistavec[index] = tdata.pistaVecSelecionada;
                        guardaIdPeca = tdata.pistaVecSelecionada; //id tecnico de peca (ex: reta == 0)
                        guardaIndexRevisao = pistavec[index]; //flag tecnico de peca (ex: reta == 0)
                        modificando = true;
                        // Matching pecaOver to the picked id stops the hover code from
                        // regenerating the piece just selected.
                        pecaOver = guardaIdPeca; //flag de peca sendo hovered
                    }
                    else
                    {
                        modificando = false;
                    }
                    }
                }
            }
            if (Input.GetMouseButton(1))
            {
                pecasTampa.gameObject.SetActiveRecursively(true);
            }
            if (Input.GetMouseButton(2))
            {
                pecasTampa.gameObject.SetActiveRecursively(true);
                // The pan anchor is taken when the middle button goes down.
                if (Input.GetMouseButtonDown(2))
                {
                    lastTouchPos = Input.mousePosition;
                }
                if (!Input.GetMouseButtonUp(2))
                {
                    Ray ray = mainCam.camera.ScreenPointToRay(lastTouchPos);
                    Ray ray2 = mainCam.camera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit = new RaycastHit();
                    // Layers 8 and 9 are skipped as pan surfaces; if the current ray hits one of
                    // them, the pan stops for this frame.
                    if (Physics.Raycast(ray, out hit) && hit.collider.gameObject.layer != 8 && hit.collider.gameObject.layer != 9)
                    {
                        lastTouchWorldPos = hit.point;
                    }
                    if (Physics.Raycast(ray2, out hit))
                    {
                        if (hit.collider.gameObject.layer != 8 && hit.collider.gameObject.layer != 9)
                        {
                            curTouchWorldPos = hit.point;
                        }
                        else
                        {
                            return;
                        }
                    }

                    // Example: a last hit at (10,0,5) and a current hit at (12,0,4) give a delta
                    // of (2,0,-1), so the target moves by (-2,0,1). lastTouchPos updates every
                    // frame, so each delta is per frame.
                    Vector3 delta = curTouchWorldPos - lastTouchWorldPos;
                    lastTouchPos = Input.mousePosition;
                    delta = new Vector3(-delta.x, 0, -delta.z);
                    // Lerp with t = 1 returns the end point, so this adds the delta directly.
                    newTargetCamPos = Vector3.Lerp(newTargetCamPos, newTargetCamPos + delta, 1);
                }
            }
        }
    }
    /// <summary>
    /// Passes orbit input to the camera script: mouse on desktop, touch on iPhone and Android.
    /// </summary>
    void MovimentaTelaOrbit()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.Android)
        {
            orbitCamScript.orbit_mouse();
        }
        else
        {
            orbitCamScript.orbit_touch();
        }
    }
}

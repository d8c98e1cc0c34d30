/*
 * Drives a track editor in which the track is an array of piece ids and -1 marks an empty slot.
 * Every edit rebuilds the whole layout from that array. Handlers and navigation set request flags,
 * and Update services them on the next frame, so a rebuild always sees the array change that asked
 * for it. GeraPistaM instantiates each piece at the previous piece's locator1 and chains four
 * waypoint lanes through nextWay links; MataPistaF destroys the pieces. index is the slot being
 * edited and is shared by navigation, camera focus, blinking, closing and mode logic.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class TrackEditorNetwork2 : MonoBehaviour {
	
	public Transform mainCam;

	/// <summary>
	/// Mode ids for MudarModo; ProximoModo cycles through them in this order with modulo 3.
	/// </summary>
	private const int kModoBuild = 0;
	private const int kModoModify = 1;
	private const int kModoView = 2;

	/// <summary>
	/// Request flags are set by handlers or in the inspector and consumed by Update; each one is
	/// cleared by the method that services it.
	/// </summary>
	public bool GeraPista;
	public bool MataPista;
	
	public bool GravaPista;
	public bool CarregaPista;
	
	public GameObject Paidetodos;
	
	/// <summary>
	/// Start-line waypoints for the four lanes. When the last array slot is filled, each lane links
	/// back to these.
	/// </summary>
	public GameObject wayprimeiro1;
	public GameObject wayprimeiro2;
	public GameObject wayprimeiro3;
	public GameObject wayprimeiro4;
	/// <summary>
	/// Tail of each lane's waypoint chain while GeraPistaM walks the pieces.
	/// </summary>
	private GameObject wayatual1;
	private GameObject wayatual2;
	private GameObject wayatual3;
	private GameObject wayatual4;

	/// <summary>
	/// One piece id per slot: an index into pecas, -1 for empty, and 10 for the closing piece.
	/// Filled slots are expected to be contiguous from slot 0, and several loops stop at the first
	/// -1.
	/// </summary>
	public int[] pistavec;
	public GameObject[] pecas;
	/// <summary>
	/// Instances built from pistavec, in the same slot order and of the same length.
	/// </summary>
	public GameObject[] pecascolocadas;

	/// <summary>
	/// Spawn pose for the next piece during GeraPistaM, taken from the previous piece's locator1.
	/// </summary>
	private Quaternion rotatione;
	private Vector3 positione;
	private int proximapeca;
	
	private Vector3 angulo = Vector3.zero;
	private int index;
	
	/// <summary>
	/// Seconds since the selected piece last toggled visibility; it flips once this passes 0.8.
	/// </summary>
	private float blinkTimer;

	public Transform largada;
	public Transform largadapivo;
		
	private Transform child;
	
	public string Pistanome = "Nova1";
	
	private Vector3 rotacaoinicial = new Vector3(0, 0, 0);
	
	/// <summary>
	/// Set once the track ends in a closing piece. Navigation and mode cycling are blocked until
	/// reopenTrack clears it.
	/// </summary>
	private bool pistaFechada;
	
	public GameObject controles;
	
	public SpriteText modeText;
	public SpriteText quitDialog;
	public SpriteText overwriteConfirmDialog;
	public SpriteText loadConfirmDialog;
	
	public UITextField pistalabel;
	public UIPanelManager panelManager;
        public UIPanelManager pecasPanelManager;
        public UIButton botaoCloseTrack; 
        public UIButton botaoReopenTrack; 				
        public UIButton botaoTestTrack;
	public UIButton botaoChangeMode;
        public UIScrollList listaDePistas;
        public GameObject itemDaLista;

        private int modoAtual;

	/// <summary>
	/// Camera height above ground hit points, used by drag panning and atualizazoom; it is reset to
	/// kMinCamZoom on every frame spent centering.
	/// </summary>
	private float zoom;
    private const float kMinCamZoom = 210f;
    private const float kMaxCamZoom = 510f;

    private const float kMinCamDist = 1f;

	/// <summary>
	/// Screen position of the previous drag sample; both world positions are recomputed from screen
	/// points on every drag frame.
	/// </summary>
	private Vector3 lastTouchPos;
	private Vector3 lastTouchWorldPos = Vector3.zero;
	private Vector3 curTouchWorldPos = Vector3.zero;
	private bool isTouching;
	private Touch touchStart;

        /// <summary>
        /// While true, Update glides the camera toward the selected piece.
        /// </summary>
        private bool centralizarCam = true;

	void Start() {
		mainCam.gameObject.audio.volume = MainScript.volumemusic;
		
		wayatual1 = wayprimeiro1;
		wayatual2 = wayprimeiro2;
		wayatual3 = wayprimeiro3;
		wayatual4 = wayprimeiro4;
		
		// The slots are cleared before MudarModo so that build mode's scan leaves index at 0.
		// EscolhePeca then writes the panel's current piece into slot 0 and requests the first
		// build.
		for (int f=0;f<pistavec.Length;f++) {
			pistavec[f] = -1;
		}
		
		MudarModo(kModoBuild);
		
		EscolhePeca();

		quitDialog.Text = "QUIT TO MAIN MENU?\nANY UNSAVED ACTIONS\nWILL BE LOST.";
		overwriteConfirmDialog.Text = "NAME ALREADY EXISTS.\nDO YOU WANT\nTO OVERWRITE?";
		
               botaoCloseTrack.gameObject.SetActiveRecursively(false); 
               botaoReopenTrack.gameObject.SetActiveRecursively(false); 
        botaoTestTrack.gameObject.SetActiveRecursively(false); 
	}

	void Update() {

		// A rebuild always starts from scratch: the old instances are destroyed, then everything
		// is instantiated from pistavec.
		if (GeraPista) {
			MataPistaF();
			GeraPistaM();
			return;
		}
		else if (GravaPista) {
			GravaPistaF();
			return;
		}
		else if (CarregaPista) {
			// Loading replaces the array from storage and rebuilds. It then sets the buttons from
			// the first slot that is either a closing piece or empty. For example, [0,3,10,-1]
			// reaches 10 at slot 2, so the track counts as closed and reopen and test are shown.
			MataPistaF();
			CarregaPistaF();
			GeraPistaM();
                        pistaFechada = false;
                        for (int i=0;i<pistavec.Length;i++) {
                                if (pistavec[i] == 10) { // Pedaco de pista fechada
                                        botaoCloseTrack.gameObject.SetActiveRecursively(false);
                                        botaoReopenTrack.gameObject.SetActiveRecursively(true);
                                        botaoChangeMode.gameObject.SetActiveRecursively(false);
                                        botaoTestTrack.gameObject.SetActiveRecursively(true);
					pistaFechada = true;
                                        break;
                                } else if (pistavec[i] == -1) {
                                        botaoCloseTrack.gameObject.SetActiveRecursively(false);
                                        botaoReopenTrack.gameObject.SetActiveRecursively(false);
                                        botaoChangeMode.gameObject.SetActiveRecursively(true);
                                        botaoTestTrack.gameObject.SetActiveRecursively(false); 
                                        break;
                                }
                        }
		}
		if (MataPista) {
			MataPistaF();
			return;
		}
		
		// In editing modes the controls follow the selected piece, the camera recenters, the piece
		// blinks, and the close button tracks closeAtivo.
		if (modoAtual != kModoView) {
			if (pecascolocadas[index]) {
			// Slot 0 uses identity rotation while other slots take the piece's world rotation. The
			// -21 x offset is added to localPosition after the world position has been set.
			controles.transform.localRotation = (index > 0) ? pecascolocadas[index].transform.rotation : Quaternion.identity;
			
			controles.transform.position = pecascolocadas[index].transform.position;
			controles.transform.localPosition += new Vector3(-21.0f, 0.0f, 0);
			}

		        	if (centralizarCam) {
			                 
			                 if (index < pecascolocadas.Length && index >= 0 && pecascolocadas[index]) {
			                 	proximapeca = pistavec[index];
			                 	Vector3 destino = pecascolocadas[index].transform.position + (Vector3.up * 210 + Vector3.left*1f);
			                 	// A lerp factor of 0.6 closes 60% of the remaining gap each frame,
			                 	// so 100 units becomes 40, 16, 6.4, 2.56 and then 1.024. Below 1.7
			                 	// the camera snaps to the target, looks at the piece and stops
			                 	// centering.
			                 	mainCam.position = Vector3.Lerp(mainCam.position, destino, 0.6f);
			                 	Debug.Log(Vector3.Distance(mainCam.position, destino));
			                 	if (Vector3.Distance(mainCam.position, destino) < 1.7f) 
			                 	{
			                 		mainCam.position = destino;
			                 		mainCam.LookAt(pecascolocadas[index].transform);
			                 		centralizarCam = false;
			                 	}
			                 }
			        	
                        	     	zoom = kMinCamZoom;
		        	}
		  
		         
		        if (blinkTimer > 0.8f && pecascolocadas[index]) {
				blinkTimer = 0;
				// Toggling the active state makes the piece blink. Avancar, Voltar and view mode
				// reactivate it so it is not left hidden.
				pecascolocadas[index].SetActiveRecursively(!pecascolocadas[index].active);
			} else {
				blinkTimer += Time.deltaTime;
			}
			
			if (modoAtual == kModoBuild) {
				// The close button is only shown in build mode, and its state changes only when
				// closeAtivo disagrees with it.
				if (!botaoCloseTrack.gameObject.active && closeAtivo()) {
					botaoCloseTrack.gameObject.SetActiveRecursively(true); 
				} else if (botaoCloseTrack.gameObject.active && !closeAtivo()) {
                                        botaoCloseTrack.gameObject.SetActiveRecursively(false); 
				}
			} else {
				if (botaoCloseTrack.gameObject.active) {
					 botaoCloseTrack.gameObject.SetActiveRecursively(false);
				}
			}
			
		        MovimentaTela2D();

		} else {
			// In view mode a closed track shows the reopen button whenever the editor panel is up.
			if (panelManager.CurrentPanel.name == "EDITOR"
				&& pistaFechada && !botaoReopenTrack.gameObject.active)
			{
				   	botaoReopenTrack.gameObject.SetActiveRecursively(true); 
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
                        HandleEscapeKey();
		}
	}

	/// <summary>
	/// Uses this object's transform as a cursor. Each piece spawns at the cursor, and the cursor
	/// then moves to that piece's locator1 and takes its rotation. For every lane, the previous
	/// tail's Proximo points to the piece's W#p if it exists and otherwise to W#u; the tail then
	/// becomes W#u.
	/// </summary>
	void GeraPistaM() {
		GeraPista = false;
		wayatual1 = wayprimeiro1;
		wayatual2 = wayprimeiro2;
		wayatual3 = wayprimeiro3;
		wayatual4 = wayprimeiro4;
		
		// Paidetodos is kept or created as the parent that later holds every piece.
		if (Paidetodos) {
			Paidetodos.transform.position = largadapivo.transform.position;
		} else {
			Paidetodos = new GameObject("Paidetodos");
		}
		
		// The cursor starts from this object's pose, which MataPistaF resets to largadapivo with
		// zero rotation.
		positione = transform.position;
		rotatione = transform.rotation;
		
		for (int aux = 0; aux < pistavec.Length; aux++) {
			// Negative ids are skipped here rather than ending the loop.
			if (pistavec[aux] >= 0) {
				if (pecas[pistavec[aux]]) {
				   pecascolocadas[aux] = (GameObject)Instantiate(pecas[pistavec[aux]], positione, rotatione);
				   // The slot number is appended so that the Find paths below reach this
				   // instance's children. Paths starting with '/' only match root objects, which
				   // is why the pieces are parented under Paidetodos only after the loop.
				   pecascolocadas[aux].name += aux.ToString();
				   
				    // The closing piece detaches its joint2 child to the world origin with
				    // rotacaoinicial. It then links each of its nextWay children to the largada
				    // child at the same array position, so it must not have more nextWay children
				    // than largada.
				    if (pistavec[aux] == 10) {
				    	 child = pecascolocadas[aux].transform.FindChild("joint2").transform;
					 child.transform.parent = null;
					 child.position = Vector3.zero;
					 child.transform.rotation = Quaternion.Euler(rotacaoinicial);
				         positione = pecascolocadas[aux].transform.FindChild("locator1").transform.position;
				       	
				        	nextWay[] pedacofeito = pecascolocadas[aux].GetComponentsInChildren<nextWay>();
				        	nextWay[] pedacoprimeiro = largada.GetComponentsInChildren<nextWay>();

			        		for(int cont = 0; cont < pedacofeito.Length; cont++)
			        		{
			        			pedacofeito[cont].Proximo = pedacoprimeiro[cont].gameObject;
			        		}
				    }
				    // The cursor moves to the end of this piece.
				    positione = pecascolocadas[aux].transform.Find("locator1").transform.position;				    

				    nextWay w1 = (nextWay)wayatual1.GetComponent("nextWay");
				    if (GameObject.Find("/" + pecascolocadas[aux].name + "/W1p")) {
				    	wayatual1 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W1p");
				    	w1.Proximo = wayatual1;
				    } else {
				    	wayatual1 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W1u");
				    	w1.Proximo = wayatual1;
				    	// Only when the last array slot is filled does the lane link back to its
				    	// start waypoint.
				    	if (aux == pistavec.Length-1) {
				    		w1.Proximo = wayprimeiro1;
				    	}
				    }
				    
				    // The tail always ends on W#u, even when Proximo went to W#p.
				    wayatual1 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W1u");
				    
				    nextWay w2 = (nextWay)wayatual2.GetComponent("nextWay");
				    if (GameObject.Find("/" + pecascolocadas[aux].name + "/W2p")) {
				    	wayatual2 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W2p");
				    	w2.Proximo = wayatual2;
				    } else {
				    	wayatual2 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W2u");
				    	w2.Proximo = wayatual2;
				    	if (aux == pistavec.Length-1) {
				    		w2.Proximo = wayprimeiro2;
				    	}
				    }
				    
				    wayatual2 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W2u");
				    
				    nextWay w3 = (nextWay)wayatual3.GetComponent("nextWay");
				    if (GameObject.Find("/" + pecascolocadas[aux].name + "/W3p")) {
				    	wayatual3 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W3p");
				    	w3.Proximo = wayatual3;
				    } else {
				    	wayatual3 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W3u");
				    	w3.Proximo = wayatual3;
				    	if (aux == pistavec.Length-1) {
				    		w3.Proximo = wayprimeiro3;
				    	}
				    }
				    
				    wayatual3 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W3u");
				    
				    nextWay w4 = (nextWay)wayatual4.GetComponent("nextWay");
				    if (GameObject.Find("/" + pecascolocadas[aux].name + "/W4p")) {
				    	wayatual4 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W4p");
				    	w4.Proximo = wayatual4;
				    } else {
				    	wayatual4 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W4u");
				    	w4.Proximo = wayatual4;
				    	if (aux == pistavec.Length-1) {
				    		w4.Proximo = wayprimeiro4;
				    	}
				    }
				    
				    wayatual4 = GameObject.Find ("/" + pecascolocadas[aux].name + "/W4u");

				    // The next piece's rotation comes from this piece's locator1 when one exists;
				    // otherwise the previous rotation is kept.
				    if (pecascolocadas[aux].transform.Find("locator1") != null) {
				    	angulo = pecascolocadas[aux].transform.Find("locator1").transform.rotation.eulerAngles;
				    	rotatione = Quaternion.Euler(angulo);
				    }

				    transform.position = positione;
				    transform.rotation = rotatione;
				}
			}
		}
		
  		// The finished group is parented and then moved as a whole to largadapivo.
  		if (Paidetodos) {
  			for( int aux = 0; aux < pistavec.Length; aux++) {
  				if (pecascolocadas[aux]) {
  					pecascolocadas[aux].transform.parent = Paidetodos.transform;
  				}
  			}

  			Paidetodos.transform.position = largadapivo.transform.position;
  		}
	}
	
	/// <summary>
	/// Resets the cursor to largadapivo with zero rotation and destroys the built pieces, stopping
	/// at the first empty slot. It then destroys the parent, which removes any children still under
	/// it, and leaves a fresh empty Paidetodos.
	/// </summary>
	void MataPistaF() {
		MataPista = false;
		positione = largadapivo.transform.position;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		transform.position = largadapivo.transform.position;
		
		for( int aux = 0; aux < pistavec.Length; aux++) {
			if (pistavec[aux] >= 0) {
				if (pecas[pistavec[aux]]) {
					DestroyImmediate(pecascolocadas[aux]);
				}
			} else {
				break;
			}
		}
		
		DestroyImmediate(Paidetodos);

		// joint2 was detached from the closing piece, so destroying the parent does not reach it
		// and it is destroyed on its own.
		if (child) {
			DestroyImmediate(child.gameObject);
		}
		
		// After DestroyImmediate the old reference compares as null, so a new parent is created.
		if (!Paidetodos) {
			Paidetodos = new GameObject("Paidetodos");
		}
	}
	
	/// <summary>
	/// Removes slot index by shifting the following filled slots down by one and writing -1 into
	/// the freed slot, then requests a rebuild. For example, [0,2,5,-1] with index 1 becomes
	/// [0,5,-1,-1].
	/// </summary>
	void matapeca() {
		int aux2 = index;
		int aux3 = index+1;
		while (aux3 < pistavec.Length && pistavec[aux3] >= 0) {
			pistavec[aux2] = pistavec[aux3];
			aux3++;
			aux2++;
		}
		if (aux2 >= 0 && aux2 < pistavec.Length) {
			pistavec[aux2] = -1;
		}
		
		GeraPista = true;
	}

	
	void GravaPistaF() {
		GravaPista = false;
		
		// Because filled slots are contiguous, the position of the first -1 equals the number of
		// pieces. For example, [0,3,10,-1,-1] saves [0,3,10], and an array with no -1 is saved
		// whole.
		int trackSize = System.Array.IndexOf(pistavec, -1);
		if (trackSize < 0) {
			PlayerPrefsX.SetIntArray(Pistanome, pistavec);
		} else {
			int[] trimmedTrack = new int[trackSize];
			System.Array.Copy(pistavec, trimmedTrack, trackSize);
			PlayerPrefsX.SetIntArray(Pistanome, trimmedTrack);
		}
		
		// A name not yet in the pistaNomes list is appended to it and the list is stored.
		string[] trackNameList = PlayerPrefsX.GetStringArray("pistaNomes");
		int trackIndex = System.Array.IndexOf(trackNameList, Pistanome);
		if (trackIndex < 0) {
			string[] newTrackNameList = new string[trackNameList.Length+1];
			System.Array.Copy(trackNameList, newTrackNameList, trackNameList.Length);
			newTrackNameList[trackNameList.Length] = Pistanome;
			
			trackNameList = newTrackNameList;
			PlayerPrefsX.SetStringArray("pistaNomes", trackNameList);
		} else {
			for(int i=trackIndex; i < trackNameList.Length-1; i++) {
				trackNameList[i] = trackNameList[i+1];
			}
			trackNameList[trackIndex] = Pistanome;
		}
	}

	/// <summary>
	/// Copies the stored array into the start of pistavec and pads the rest with -1; nothing
	/// changes if the key is absent. The stored array must be no longer than pistavec.
	/// </summary>
	void CarregaPistaF() {
		CarregaPista = false;
		
		if (PlayerPrefsX.HasKey(Pistanome)) {
			int[] trackArray = PlayerPrefsX.GetIntArray(Pistanome);
			for (int i=0; i < trackArray.Length; i++) {
				pistavec[i] = trackArray[i];
			}
			for (int i=trackArray.Length; i < pistavec.Length; i++) {
				pistavec[i] = -1;
			}
		}
	}
	
	/// <summary>
	/// View mode hides the controls and forces the selected piece visible, in case blinking left it
	/// hidden.
	/// </summary>
	void MudarModo(int aModo) {
		switch(aModo) {
		case kModoBuild:
			// Build mode moves index to the last filled slot.
			while ((index+1) < pistavec.Length && pistavec[(index+1)] >= 0) {
				index += 1;
			}
			controles.SetActiveRecursively(true);
			modeText.Text = "BUILD MODE";
			break;
		case kModoModify:
			controles.SetActiveRecursively(true);
			modeText.Text = "MODIFY MODE";
			break;
		case kModoView:
			controles.SetActiveRecursively(false);
			pecascolocadas[index].SetActiveRecursively(true);
			modeText.Text = "VIEW MODE";
			break;
		}
		modoAtual = aModo;
	}
	
	void ProximoModo() {
		if (!pistaFechada) {
			// Cycles build, modify, view and back to build; does nothing while the track is
			// closed.
			MudarModo ((modoAtual+1) % 3);
		}
	}

	void ProximaPeca(){
		pecasPanelManager.MoveForward();
		EscolhePeca();
	}
	
	void PecaAnterior() {
		pecasPanelManager.MoveBack();
		EscolhePeca();
	}

	/// <summary>
	/// Panel indices are one above piece ids, so panel 1 is piece 0; BringIn(id+1) in Avancar and
	/// Voltar applies the reverse. The chosen id overwrites the current slot and a rebuild is
	/// requested.
	/// </summary>
	void EscolhePeca() {
		proximapeca = pecasPanelManager.CurrentPanel.index - 1;
		pistavec[index] = proximapeca;
		GeraPista = true;
	}
	

	void Avancar() {
		if (pistaFechada || index >= pecascolocadas.Length-1 || modoAtual == kModoView) {
			return;
		}
		pecascolocadas[index].SetActiveRecursively(true);
		
		// Build mode appends a new slot filled from the current panel. Modify mode only steps onto
		// a slot that is already filled and shows that slot's piece in the panel.
		if (modoAtual == kModoBuild) {
			index++;
			EscolhePeca();
		} else if (pistavec[index+1] >= 0) {
			index++;
			pecasPanelManager.BringIn(pistavec[index]+1);
		}
		// focar camera na peça atual
		centralizarCam = true;
	}
	
	void Voltar() {
		if (pistaFechada || index <= 0 || modoAtual == kModoView) {
			return;
		}
		pecascolocadas[index].SetActiveRecursively(true);
		
		// Build mode removes the current slot through matapeca and steps back. EscolhePeca then
		// overwrites the previous slot with the panel's current piece.
		if (modoAtual == kModoBuild) {
			pistavec[index] = -1;
			matapeca();
			index--;
			EscolhePeca();
		} else {
			index--;
			pecasPanelManager.BringIn(pistavec[index]+1);
		}
		// focar camera na peça atual
		centralizarCam = true;
	}
	
	/// <summary>
	/// Places the camera zoom units above the ground point directly below it. The camera stays put
	/// if the ray misses or hits layer 8.
	/// </summary>
	void atualizazoom() {
		Ray ray = new Ray(mainCam.position, Vector3.down);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit)) {
		     	if (hit.collider.gameObject.layer != 8) {
		     		mainCam.position = hit.point + Vector3.up * zoom;
		     	}
	        }
	}
	
	/// <summary>
	/// Closing is offered only when index is above 3 and the end of the previous piece (locator1 of
	/// slot index-1) meets three conditions. It must lie beyond largada in z, be within 80 units of
	/// it, and face within 10 degrees of its forward direction. For example, an end point 60 units
	/// away at 5 degrees with a greater z qualifies.
	/// </summary>
	bool closeAtivo() {
		if (index > 3) {
		       Transform lastPiece = pecascolocadas[index - 1].transform.FindChild("locator1");
               	       float distanceToStart = Vector3.Distance(largada.position, lastPiece.position);
               	       float angleToStart = Vector3.Angle(lastPiece.TransformDirection(Vector3.forward), largada.TransformDirection(Vector3.forward));
               	       if (lastPiece.position.z > largada.position.z && distanceToStart < 80 && angleToStart <= 10) { 
			       return true;
	               }
		}
		return false;
	}
	
	/// <summary>
	/// Writes the closing id 10 into the current slot, clears every filled slot after it, requests
	/// a rebuild, and switches to view mode with the reopen and test buttons.
	/// </summary>
	void closeTrack()
	{
		pistavec[index] = proximapeca = 10;
		for (int i=index+1; i < pistavec.Length && pistavec[i] != -1; i++) {
		        pistavec[i] = -1;		
		}
		
		GeraPista = true;
		pistaFechada = true;
		MudarModo(kModoView);
		botaoCloseTrack.gameObject.SetActiveRecursively(false);
		botaoReopenTrack.gameObject.SetActiveRecursively(true);
		botaoChangeMode.gameObject.SetActiveRecursively(false);
        	botaoTestTrack.gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// MudarModo's build scan leaves index on the closing slot, because closeTrack cleared every
	/// slot after it. That slot then becomes a copy of the previous piece, or piece 0 when index is
	/// 0.
	/// </summary>
	void reopenTrack() {
	        pistaFechada = false;
		MudarModo(kModoBuild);
		if (index > 0) {
                        // repete ultima peca
			pistavec[index] = proximapeca = pistavec[index - 1];
			GeraPista = true;
		} else {
		        pistavec[index] = proximapeca = 0;
			GeraPista = true;
		}
		botaoReopenTrack.gameObject.SetActiveRecursively(false);
		botaoChangeMode.gameObject.SetActiveRecursively(true);	
		botaoTestTrack.gameObject.SetActiveRecursively(false);
		centralizarCam = true;
	}
	
	void QuitDialog() {
		controles.SetActiveRecursively(false);
		panelManager.BringIn("QUIT");
	}
	
	void ConfirmQuit() {
		Navigation_Loading.nextLevel = "Menu_Plus";
		Application.LoadLevel(MainScript.loading);
	}
	
	void CancelQuit() {
		// Calling MudarModo with the current mode restores the controls that the dialog hid.
		MudarModo(modoAtual);
		panelManager.BringIn("EDITOR");
	}
	
	void LoadSaveDialog() {
		controles.SetActiveRecursively(false);
        	panelManager.BringIn("EDITOR SAVE");
	}
	
	void LoadSaveCancel() {
		MudarModo(modoAtual);
        	panelManager.BringIn("EDITOR");
	}
	
	void SaveDialog() {
		pistalabel.Text = Pistanome;
 		panelManager.BringIn("SAVE");
	}

	void SaveConfirm() {
		// Asks before overwriting when a saved key with the typed name already exists.
		if (PlayerPrefsX.HasKey(pistalabel.Text)) {
			OverwriteDialog();
		} else {
			OverwriteConfirm();
		}
	}
	
	void LoadDialog() {
		listaDePistas.ClearList(true);
		string[] trackNameList = PlayerPrefsX.GetStringArray("pistaNomes");
		// Lists saved names in reverse storage order, so the most recently added appears first.
		// Each item carries its name in Data for the confirm handlers.
		for (int i = trackNameList.Length - 1; i >= 0; i--) {
                        UIListItem obj = (UIListItem)listaDePistas.CreateItem(itemDaLista, trackNameList[i]);
                        obj.Data = trackNameList[i];
		}
		panelManager.BringIn("LOAD");
	}
	
	void LoadConfirmDialog() {
		string trackName = (string)listaDePistas.SelectedItem.Data;
		loadConfirmDialog.Text = "LOAD TRACK " + trackName + "?\nANY UNSAVED ACTIONS\nWILL BE LOST.";
		panelManager.BringIn("LOAD CONFIRM");
	}
	
	void LoadConfirm() {
		string trackName = (string)listaDePistas.SelectedItem.Data;
		Pistanome = trackName;
		
		// The load is deferred to Update through CarregaPista, and it starts from slot 0.
		index = 0;
		CarregaPista = true;
		
		MudarModo(kModoView);
		panelManager.BringIn("EDITOR");
	}
	
	void LoadCancel() {
		panelManager.BringIn("LOAD");
	}
			
	void OverwriteDialog() {
		panelManager.BringIn("SAVE OVERWRITE");
	}
	
	void OverwriteConfirm() {
		// Commits the typed name and defers the save to the next Update.
		Pistanome = pistalabel.Text;
		GravaPista = true;
		
		MudarModo(modoAtual);
		
		panelManager.BringIn("EDITOR");
	}
	
	void OverwriteCancel() {
		pistalabel.Text = Pistanome;
		panelManager.BringIn("SAVE");
	}
	
	/// <summary>
	/// Escape steps back one dialog level according to the current panel's name; panels not listed
	/// ignore it.
	/// </summary>
	void HandleEscapeKey() {
		switch (panelManager.CurrentPanel.name)
		{
			case "EDITOR":
				QuitDialog();
				break;
			case "SAVE OVERWRITE":
				OverwriteCancel();
				break;
			case "EDITOR SAVE":
				LoadSaveCancel();
				break;
			case "LOAD":
			case "SAVE":
				panelManager.BringIn("EDITOR SAVE");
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
	/// Pans the camera by dragging. Both screen points are projected onto ground hits and raised by
	/// zoom, and the camera moves by the negated XZ difference. For example, a ground point moving
	/// from x 10 to x 13 moves the camera by -3 in x. The desktop uses mouse button 0, while phones
	/// follow the first touch that began until it ends or disappears.
	/// </summary>
	void MovimentaTela2D()
	{
	        // se não estiver em um celular
	        if (Application.platform != RuntimePlatform.IPhonePlayer
	         && Application.platform != RuntimePlatform.Android)
		{
                        if (Input.GetMouseButton(0)) 
                        {
                                if (Input.GetMouseButtonDown(0)) 
                                {
                                        lastTouchPos = Input.mousePosition;
                                }
                                if (!Input.GetMouseButtonUp(0)) 
                                {
                                        Ray firstTouchRay = mainCam.camera.ScreenPointToRay(lastTouchPos);
                                        Ray curTouchRay = mainCam.camera.ScreenPointToRay(Input.mousePosition);
		     	
                                        RaycastHit hit = new RaycastHit();
                                        // When a ray misses or hits layer 8, the previous world
                                        // position is reused.
                                        if (Physics.Raycast(firstTouchRay, out hit))
                                        {
                                                if (hit.collider.gameObject.layer != 8)
                                                {
                                                        lastTouchWorldPos = hit.point + Vector3.up * zoom;
                                                }
                                        }
                                        if (Physics.Raycast(curTouchRay, out hit))
                                        {
                                                if (hit.collider.gameObject.layer != 8)
                                                {
                                                        curTouchWorldPos = hit.point + Vector3.up * zoom;
                                                }
                                        }
			
                                        Vector3 moveToPosition = curTouchWorldPos - lastTouchWorldPos;
                                        lastTouchPos = Input.mousePosition;
                                        // Negating x and z and zeroing y keeps the camera height
                                        // unchanged; a lerp factor of 1 lands exactly on the
                                        // target.
                                        moveToPosition = new Vector3(-moveToPosition.x, 0, -moveToPosition.z);

                                        // move a câmera para o objetivo
                                        mainCam.position = Vector3.Lerp(mainCam.position, mainCam.position + moveToPosition, 1);
                                }
                        }
                }
                else
                {
			if (!isTouching && Input.touchCount > 0)
			{
				// Only a touch in the Began phase starts a drag, and its fingerId is followed from
				// then on.
				foreach(Touch aTouch in Input.touches)
				{
					if (aTouch.phase == TouchPhase.Began)
					{
						touchStart = aTouch;
						isTouching = true;
			                        lastTouchPos = aTouch.position;
						break;
					}
				}
			}
			if (isTouching)
			{
				Touch aTouch = touchStart;
				bool achouToque = false;
				foreach (Touch t in Input.touches)
				{
					if (t.fingerId == touchStart.fingerId)
					{
						aTouch = t;
						achouToque = true;
						break;
					}
				}
				// If the followed finger is gone, the drag ends without moving the camera.
				if (!achouToque)
				{
					isTouching = false;
					return;
				}
				if (aTouch.phase == TouchPhase.Moved)
				{
					Ray firstTouchRay = mainCam.camera.ScreenPointToRay(lastTouchPos);
					Ray curTouchRay = mainCam.camera.ScreenPointToRay(aTouch.position);

					RaycastHit hit = new RaycastHit();
					if (Physics.Raycast(firstTouchRay, out hit))
					{
						if (hit.collider.gameObject.layer != 8)
							lastTouchWorldPos = hit.point + Vector3.up * zoom;
					}
					if (Physics.Raycast(curTouchRay, out hit))
					{
						if (hit.collider.gameObject.layer != 8)
							curTouchWorldPos = hit.point + Vector3.up * zoom;
					}
					
					Vector3 moveToPosition = curTouchWorldPos - lastTouchWorldPos;
			               	lastTouchPos = Input.mousePosition;
			               	moveToPosition = new Vector3(-moveToPosition.x, 0, -moveToPosition.z);
					Debug.Log(moveToPosition);

					// Steps smaller than a dead zone are ignored: 2.3 units on screens up to 480
					// pixels wide and 1.1 on wider ones. A 1.5 step therefore pans on a 1080-wide
					// screen but not on a 480-wide one.
					if ((Screen.width <= 480 && (Mathf.Abs(moveToPosition.x) > 2.3f
					                          || Mathf.Abs(moveToPosition.z) > 2.3f))
					 || (Screen.width > 480 && (Mathf.Abs(moveToPosition.x) > 1.1f
					                         || Mathf.Abs(moveToPosition.z) > 1.1f)))
					{	// move a câmera para o objetivo
			                        mainCam.position = Vector3.Lerp(mainCam.position, mainCam.position + moveToPosition, 1);
					}
				}
				else if (aTouch.phase == TouchPhase.Ended)
				{
					// The drag ends when the finger lifts, so the next Began touch starts a new
					// one.
					isTouching = false;
				}
			}
		}
	}
}

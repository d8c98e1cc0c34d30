/*
 * Shows the player's downloaded custom tracks one at a time. Start reads the saved track names and
 * each track's info from PlayerPrefsX into Pistas, and Update rebuilds the 3D preview whenever a
 * request flag such as GeraPista is raised. next and prev move numerodapista through the list,
 * update the arrows, best time and title, and raise GeraPista, so on the next frame MataPistaF
 * tears down the old preview and GeraPistaM lays out the new one. The remaining methods store data
 * for the next scene in static fields and load the loading scene, which opens the scene named in
 * Navigation_Loading.nextLevel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DownloadedTrackLoad : MonoBehaviour
{
	public List<CustomTrackInfo> Pistas = new List<CustomTrackInfo>();

	public GameObject Paidetodos;
	
	/// <summary>
	/// Request flags polled by Update; each handler clears its own flag, so setting one runs its
	/// work once, on the next frame.
	/// </summary>
	public bool GeraPista = false ;
	public bool MataPista= false ;
	
	public bool GravaPista = false ;
	public bool CarregaPista = false ;
	
	/// <summary>
	/// Piece indices of the shown track; each entry indexes pecas, and the piece built for entry i
	/// goes into pecascolocadas[i], so that array needs at least as many slots.
	/// </summary>
	public int[] pistavec;
	
	public GameObject[] pecas;
	
	public int indextrack;
	

	
	public GameObject[] pecascolocadas;
	
	
	/// <summary>
	/// Placement cursor for the next piece while GeraPistaM chains pieces end to end.
	/// </summary>
	public Quaternion rotatione;
	
	public Vector3 positione;
	

	
	public SpriteText Titulo;
	public GameObject botaoRace;
	public GameObject botaoBrowse;
	bool aready = false;
	
	public Transform largadapivo;

	
	public Vector3 angulo = Vector3.zero;
	
	
	private Vector3 posicaoinicial = new Vector3(0f,0f,0f);
	private Vector3 rotacaoinicial = new Vector3(0f,0f,0f);
	
	Transform child;
	
	public static int peca = 1;
	
	
	
	public int numerodapista;
	
	public Transform centro;
	
	public SpriteText bestTime;
	
	public GameObject setas;
	
	/// <summary>
	/// Formats seconds as minutes:seconds.hundredths, truncating rather than rounding; e.g. 75.456
	/// gives intTime 75, minutes 1, seconds 15, fraction 45, so "1:15.45". Minutes are not
	/// zero-padded.
	/// </summary>
	private String formata(float tempo)
	{
		int intTime = Mathf.FloorToInt(tempo);
		int minutes = intTime / 60;
		int seconds = intTime % 60;
		int fraction = Mathf.FloorToInt((tempo-intTime)*100);
		string SSeconds = (seconds < 10) ? "0" + seconds : "" + seconds;
		string SFraction = (fraction < 10) ? "0" + fraction : "" + fraction;
		return minutes + ":" + SSeconds + "." + SFraction ;
		
	}
	
	/// <summary>
	/// Set by Details so the track browser scene can tell which track's details to show.
	/// </summary>
	public static int PistaAtualID;
	
	public UIPanelManager panelManager;
	
	public ShareTrackManager detailsManager;
	
	// Use this for initialization
	void Start () {
		// The arrows must be children named next and prev of setas; prev starts hidden because the
		// list starts at index 0.
		setaNext = setas.transform.FindChild("next").gameObject;
		setaPrev = setas.transform.FindChild("prev").gameObject;
		setaPrev.SetActiveRecursively(false);
		// A non-empty moedas array is the switch throughout for showing the best time, hiding the
		// coins and the EMPTY title check.
		if (moedas.Length > 0)
		{
			bestTime.Text = HTRUtils.FmtTime(MainScript.MelhoresTempos[0]);
			
			
			paidasMoedas = moedas[0].transform.parent;
			
			// Turns off the coin parent and all its children, then turns only the parent back on,
			// so the coins stay hidden.
			paidasMoedas.gameObject.SetActiveRecursively(false);
			paidasMoedas.gameObject.active = true;
		}
		
		// Each saved name keys its own string array, trackInfo_ followed by the name, from which
		// CustomTrackInfo is built.
		String[] namespistas = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
		if (namespistas.Length > 0)
		{
			
			for (int i = 0;i<namespistas.Length;i++)
			{
				String[] trackInfo = PlayerPrefsX.GetStringArray("trackInfo_" + namespistas[i]);
				CustomTrackInfo customTrackInfo = new CustomTrackInfo(trackInfo);
				Pistas.Add(customTrackInfo);
			}
			
			if (moedas.Length > 0)
			{
				bestTime.Text = HTRUtils.FmtTime(Pistas[0].BestLap);
			}
			
			MudarLayout();
			
			// The preview for numerodapista is built on the next Update, not here.
			GeraPista = true;
		}
		else
		{
			// With no downloaded tracks the scene goes straight to the track browser.
			Browse();
			return;
		}
		
		
		
		// A single track has no next item, so both arrows end up hidden.
		if (Pistas.Count == 1)
		{
			setaNext.SetActiveRecursively(false);
		}
		
	}
	
	/// <summary>
	/// Instantiates the chosen track's pieces in order, each at the position and rotation of the
	/// previous piece's locator1 child, and records the X/Z extent of piece origins so centro lands
	/// in the middle. The bounds start at 0, so the origin is always inside them: pieces at x 10
	/// and 30 give maiorX 30, menorX 0 and a centre x of 15.
	/// </summary>
	void GeraPistaM(int indicedaspistas){
		GeraPista = false;
		aready = true;
		
		float maiorX = 0;
		float menorX = 0;
		float maiorZ = 0;
		float menorZ = 0;
		
		// Reuses the existing parent, moved to the start pivot, or creates a new one.
		if(Paidetodos){
			Paidetodos.transform.position = largadapivo.transform.position;
		}
		else{
			Paidetodos = new GameObject("Paidetodos");
		}
		// A track without a design gets an empty piece list, so MataPistaF has nothing to destroy.
		if (Pistas[indicedaspistas].TrackDesign == null) 
		{
			this.positione = Vector3.zero;
			this.rotatione = Quaternion.Euler(Vector3.zero);
			pistavec = new int[0];
			return;	
		}
		pistavec = PlayerPrefsX.ConvertStringtoIntArray(Pistas[indicedaspistas].TrackDesign);
		
		// The chain starts from this object's own transform, which MataPistaF resets to the start
		// pivot with zero rotation.
		positione = this.transform.position;
		rotatione = this.transform.rotation;
		for (int i = 0; i < pistavec.Length;i++){
			// Entries whose prefab slot is empty are skipped and leave their pecascolocadas slot
			// unset.
			if (pecas[pistavec[i]]){
				pecascolocadas[i] = Instantiate (pecas[pistavec[i]] ,positione ,rotatione) as GameObject;
				pecascolocadas[i].name = pecascolocadas[i].name+i.ToString();
				// Piece type 10 has a joint2 child that is detached to the world root at the
				// origin; child keeps it so MataPistaF can destroy it, and only the last such
				// piece is remembered.
				if (pistavec[i] == 10) {
					child = pecascolocadas[i].transform.FindChild("joint2").transform;
					child.transform.parent = null;
					child.position = Vector3.zero;
					child.transform.rotation = Quaternion.Euler(rotacaoinicial);
					positione = pecascolocadas[i].transform.FindChild("locator1").transform.position;
				}
				
				if(pecascolocadas[i].transform.position.x > maiorX){
					maiorX = pecascolocadas[i].transform.position.x;
				}
				if(pecascolocadas[i].transform.position.x < menorX){
					menorX = pecascolocadas[i].transform.position.x;
				}
				if(pecascolocadas[i].transform.position.z > maiorZ){
					maiorZ= pecascolocadas[i].transform.position.z;
				}
				if(pecascolocadas[i].transform.position.z < menorZ){
					menorZ = pecascolocadas[i].transform.position.z;
				}
				
				
				positione = pecascolocadas[i].transform.Find("locator1").transform.position;
				if (pecascolocadas[i].transform.Find("locator1") != null) 
				{
					
					
					angulo = pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;					
					rotatione = Quaternion.Euler(angulo);
				}
				// Moving this transform along keeps it at the open end of the chain.
				this.transform.position = positione;
				this.transform.rotation = rotatione;
				
				
				
			}
			
			if (pecas[pistavec[i]]){
				pecascolocadas[i].transform.parent = Paidetodos.transform;
			}
			
		
			
		}
	
		
		centro.position = new Vector3((maiorX + menorX) / 2f, 0 , (maiorZ + menorZ) / 2f);///////////POSICIONA QUADRO DE KARTS
					
	}
	
	/// <summary>
	/// Destroys the preview pieces and their parent, puts the cursor back at the start pivot, and
	/// creates a fresh empty parent so GeraPistaM always has one.
	/// </summary>
	void MataPistaF(){
		MataPista = false;	
		 
		aready = false;
		
		positione = largadapivo.transform.position;
		this.transform.rotation = Quaternion.Euler(Vector3.zero);
		this.transform.position = largadapivo.transform.position;
	
		for (int i = 0; i < pistavec.Length;i++){
			if (pecas[pistavec[i]]){
					
				DestroyImmediate(pecascolocadas[i]);
				
			}
		
		}
		
		DestroyImmediate(Paidetodos);
		if (child) {
			DestroyImmediate(child.gameObject);
		}
		
		if(!Paidetodos){
			Paidetodos = new GameObject("Paidetodos");	
		}

		
		
	}
		
	/// <summary>
	/// Saves the piece list under the first track's name, whichever track is selected.
	/// </summary>
	void GravaPistaF(){
		GravaPista = false;
		PlayerPrefsX.SetIntArray(Pistas[0].TrackName, pistavec);	
	}
	
	/// <summary>
	/// Loads a piece list stored by GravaPistaF under the first track's name, if one exists.
	/// </summary>
	void CarregaPistaF(){
		CarregaPista = false;
		
		if(PlayerPrefsX.HasKey(Pistas[0].TrackName)){
			pistavec = PlayerPrefsX.GetIntArray(Pistas[0].TrackName);	
		}			
	}
	
	// Update is called once per frame
	void Update () {
		
		// Flags are handled in priority order: saving ends the frame at once, loading falls
		// through so GeraPista is still checked, and the later handlers also end the frame.
		if(GravaPista){
			GravaPistaF();
			return;
		}
		if(CarregaPista){
			MataPistaF();
			CarregaPistaF();
			GeraPistaM(numerodapista);
		}
		if(GeraPista){
			MataPistaF();
			GeraPistaM(numerodapista);
			return;
		}
		if(MataPista){
			MataPistaF();
			return;
		}
		if (centro)
		{
			// Slowly spins the preview around its centre.
			centro.transform.RotateAroundLocal(Vector3.up,Time.deltaTime / 5f);
		}
		
		
		
		// Escape, which Unity also reports for the Android back key, returns to the menu.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			back();
		}
		
	}
	
	
	
	public GameObject[] moedas;
	
	Transform paidasMoedas;
	
	GameObject setaNext;
	
	GameObject setaPrev;
	
	
	/// <summary>
	/// Shows the selected track's name; when moedas is present, a title of EMPTY hides the title
	/// and the race and browse buttons.
	/// </summary>
	void MudarLayout()
	{
		Titulo.Text = Pistas[numerodapista].TrackName;
		
		
		if (moedas.Length > 0)
		{
			bool vazio = Titulo.Text == "EMPTY";
			Titulo.transform.gameObject.SetActiveRecursively(!vazio);
			
			botaoRace.SetActiveRecursively(!vazio);
			botaoBrowse.SetActiveRecursively(!vazio);
		}
		
		
	}
	
	/// <summary>
	/// Advances the selection, clamped to the last index; e.g. with 3 tracks at index 1 it moves to
	/// 2, which is Count minus 1, so the next arrow hides. The prev arrow is then shown, and the
	/// preview is rebuilt on the next frame.
	/// </summary>
	void next()
	{
		
		if (Pistas.Count < 2)
		{
			return;
		}
		
		if (numerodapista+1 < Pistas.Count)
		{
			numerodapista++;
			
		}
		
		
		if (numerodapista + 1 == Pistas.Count)
		{
			setaNext.SetActiveRecursively(false);
			
		}
		setaPrev.SetActiveRecursively(true);
		
		if (moedas.Length > 0)
		{
			paidasMoedas.gameObject.SetActiveRecursively(false);
			paidasMoedas.gameObject.active = true;
			bestTime.Text = HTRUtils.FmtTime(Pistas[numerodapista].BestLap);
		}
		
		GeraPista = true;
		MudarLayout();
	}
	
	/// <summary>
	/// Mirrors next: steps back without going below 0 and hides the prev arrow on reaching 0.
	/// </summary>
	void prev()
	{
		if (Pistas.Count < 2)
		{
			return;
		}
		
		if (numerodapista > 0)
		{
			numerodapista--;
		}
		
		
		if (numerodapista == 0)
		{
			setaPrev.SetActiveRecursively(false);
			
		}
		setaNext.SetActiveRecursively(true);
		if (moedas.Length > 0)
		{
			paidasMoedas.gameObject.SetActiveRecursively(false);
			paidasMoedas.gameObject.active = true;
			bestTime.Text = HTRUtils.FmtTime(Pistas[numerodapista].BestLap);
		}
		
		GeraPista = true;
		
		MudarLayout();
	}
	
	/// <summary>
	/// Chooses the panel the menu scene opens on, then loads the menu through the loading scene.
	/// </summary>
	void back()
	{
		
		if (moedas.Length > 0)
		{
			MenuInicial.painelInicial = "CUSTOM TRACKS";
		}
		else
		{
			MenuInicial.painelInicial = "RECORDS";
		}
		Navigation_Loading.nextLevel = "Menu_Plus";
		Application.LoadLevel(MainScript.loading);
	}
	
	/// <summary>
	/// Passes the piece list, title and track info to the race scene through static fields.
	/// </summary>
	void run()
	{
		TrackEditor.Pistanome = Titulo.Text;
		PistaPlayerEd.pistaPlayerVec = pistavec;
		PistaPlayerEd.customTrackInfo = Pistas[numerodapista];
		MainScript.isCustomTrack = true;
		Navigation_Loading.nextLevel = "PistaPlayer";
		Application.LoadLevel(MainScript.loading);
		
	}
	
	void Browse()
	{
		Navigation_Loading.nextLevel = "SelectionPistasPlayers";
		Application.LoadLevel(MainScript.loading);
		
	}
	
	void Edit()
	{
	
		TrackEditor.Pistanome = Titulo.Text;
		
		Navigation_Loading.nextLevel = "Editor";
		Application.LoadLevel(MainScript.loading);
	
	}
	
	void Details()
	{
		PistasPlayers.DetailsPista = true;
		PistasPlayers.detailshared = true;
		PistaAtualID = Pistas[numerodapista].TrackID;
		Navigation_Loading.nextLevel = "SelectionPistasPlayers";
		Application.LoadLevel(MainScript.loading);
	}
}

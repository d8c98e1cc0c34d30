/*
 * Drives a track-contest screen with two tabs: a winner view and a qualifiers view. Start asks
 * ShareTrackManager for as many contest tracks as the static trackinfo array holds and fills that
 * array with blank entries. MessageSharingTrack, subscribed in OnEnable, copies the server list
 * into those entries and records which one is the winner. Update then polls every frame: it
 * repaints tab and arrow sprites from button states, handles star-rating hover and clicks, shows
 * the winner panel once tracks exist, switches race/download/delete buttons against the
 * downloaded-track list in PlayerPrefs, and follows hover and scroll over the qualifier slots.
 * CustomTrackInfo keeps every track field as a string in a 14-slot array, and that same array is
 * what gets saved to and read from PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Contest : MonoBehaviour 
{
	/// <summary>
	/// Indexed by rating button position in ratePista, so ratedButton must have no more than these
	/// five entries.
	/// </summary>
	private string[] feedBacks = new string[]{"hate it", "don't like it", "it's ok", "it's good", "it's great"};
	public UIPanelManager panelManager;
    public Camera cameraWinner;
    public Camera[] cameraQualifier;
    /// <summary>
    /// telaAtual holds one of these values, and mudaTrackAtualID, Downloaded and the qualifier
    /// button toggles branch on it.
    /// </summary>
    private enum telas {winner, qualifiers};

	public UIButton[] botoesTelas;
	public tk2dSlicedSprite[] slicedSpritesBotoesTelas;
	public GameObject[] spriteSetasBotoesTelas;
	public string nomeSpriteOver;
	public string nomeSpriteNormal;
	public string nomeSpriteActive;
	
	/// <summary>
	/// One flag per tab in botoesTelas, starting with the first tab active; estadosBotao reads it
	/// and mudaEstadoBotaoAtivo rewrites it.
	/// </summary>
	private bool[] botaoAtivado = new bool[]{true, false};

	//use ShareTrack
	public ShareTrackManager shareTrackManager;
	/// <summary>
	/// Derived in MessageSharingTrack by integer division, e.g. 10 tracks / 3 per page = 3.
	/// </summary>
	private int totalPag;
	private int totalPistas;
	/// <summary>
	/// Number of entries the last list reply filled; it stays 0 until a reply arrives, which holds
	/// back the winner panel in ocultarMensagemLoading and bounds FillPanelDetailsWinner.
	/// </summary>
	private int pistasAvailable;

    //Track Info
    public SpriteText trackNameWinner;
    public SpriteText playerNameWinner;
    public SpriteText downloadTotalWinner;
    public SpriteText countryWinner;
    public SpriteText BestLapWinner;
    public MontaPista pistaWinner;
    public tk2dSprite[] estrelasWinner;

	public string estrelaSim;
	public string estrelaNao;
	private string estadoEstrela;

	/// <summary>
	/// Static, so it is shared by every Contest and outlives the object; its Length (11) is also
	/// the count asked of the server, and entries past pistasAvailable keep the defaults set in
	/// inicializaTrackInfo.
	/// </summary>
	static CustomTrackInfo[] trackinfo = new CustomTrackInfo[11];
	public UIButton[] ratedButton;
	public tk2dSprite[] ratedSprite;
	public tk2dTextMesh ratedMensagem;
	private string estrelaRateEstado;

	public UIButton botaoNeutro;
	/// <summary>
	/// With ratedTrackAnterior, the last rating and track sent, compared in ratePista so a held
	/// press sends once.
	/// </summary>
	private int ratedserverAnterior;
	private int ratedTrackAnterior;
	public UIButton BotaoFundoNeutro;

	/// <summary>
	/// Rating sent to the server, 1 to 5: the pressed button index plus one.
	/// </summary>
	private int ratedserver = 1;
	private int TrackAtualID;

	/// <summary>
	/// Set once the winner panel is first shown after tracks arrive; from then on
	/// ocultarMensagemLoading does nothing.
	/// </summary>
	private bool loadingPrimeiraVez = false;

	//botoes desta window
	public GameObject botaoDelete;
    public GameObject botaoRace;
    public GameObject botaoDownload;
    public GameObject boxRate;
    public GameObject botaoWinner;
    public GameObject botaoQualifiers;

	private int numeroPistaSelecionada;
	private telas telaAtual = telas.winner;
	/// <summary>
	/// Position in trackinfo of the entry flagged TrackWinner 1; -1 until a reply names one, which
	/// several methods check before indexing.
	/// </summary>
	private int indexWinner = -1;
	/// <summary>
	/// Entry used by run for its name-based lookup; set to the winner or to the selected qualifier.
	/// </summary>
	private int index = -1;
	/// <summary>
	/// Rebuilt from PlayerPrefs by inicializaListaPistasBaixadas at Start and after each delete.
	/// </summary>
	private static List<CustomTrackInfo> PistasDownload = new List<CustomTrackInfo>();

	//qualifiers
	public UIPanelManager panelManagerPopUp;
	public MontaPista[] pistasQualifiers;
	public MontaPista pistaDestaqueQualifiers;
	private int pistasPorPag = 3;
	/// <summary>
	/// trackinfo position of the first qualifier slot; Next and Prev keep it in 0..Length-4, i.e.
	/// 0..7 with 11 entries.
	/// </summary>
	private int indiceQualifiers = 0;
	private int pistaSelecionadaQualifiers;

	public SpriteText nomePistaDestaqueQualifiers;
	public SpriteText nomeCriadorDestaqueQualifiers;
	public SpriteText nomeDownloadDestaqueQualifiers;
	public SpriteText nomePaisDestaqueQualifiers;
	public SpriteText nomeBestLapDestaqueQualifiers;
	public tk2dSprite[] estrelasDestaqueQualifiers;

	public tk2dTextMesh[] nomePistaQualifiers;
	public tk2dTextMesh[] nomeCriadorQualifiers;

	public tk2dSprite[] estrelasQualifiers1;
	public tk2dSprite[] estrelasQualifiers2;
	public tk2dSprite[] estrelasQualifiers3;


	/// <summary>
	/// Filled from the three star arrays in inicializarMatrizEstrelasQualifiers; its bounds allow
	/// at most three slots of five stars.
	/// </summary>
	public tk2dSprite[,] estrelasQualifiers = new tk2dSprite[3,5];
	public MontaPista pistaQualifiers;


	/// <summary>
	/// TrackID of the winner, matched against the downloaded list by botoesRaceDownloadDelete.
	/// </summary>
	private int trackIdWinner;

	public GameObject mensagemLoading;


	/// <summary>
	/// Loads entry idx into the large qualifier panel: the design goes to MontaPista with geraPista
	/// raised, then texts and stars; star a is lit when a &lt; RateAverage, so a rate of 3 lights
	/// stars 0, 1 and 2.
	/// </summary>
	private void fillPistaQualifiersDestaque(int idx)
	{
		pistaQualifiers.pistaTracado = trackinfo[idx].TrackDesign;
		pistaQualifiers.geraPista = true;

		nomePistaDestaqueQualifiers.Text = trackinfo[idx].TrackName.ToString();
		nomeBestLapDestaqueQualifiers.Text = HTRUtils.FmtTime(trackinfo[idx].BestLap).ToString();
		nomeCriadorDestaqueQualifiers.Text = trackinfo[idx].Username.ToString();
		nomeDownloadDestaqueQualifiers.Text = trackinfo[idx].TotalDownloads.ToString();
		nomePaisDestaqueQualifiers.Text = trackinfo[idx].GetPlayerCountryFormatado().ToString();
		
		for(int a=0; a < estrelasDestaqueQualifiers.Length; a++)
		{
			estadoEstrela = a < trackinfo[idx].RateAverage ? estrelaSim : estrelaNao;
			estrelasDestaqueQualifiers[a].spriteId = estrelasDestaqueQualifiers[a].GetSpriteIdByName(estadoEstrela);
		}
	}


	//mostra estados das setas
    public GameObject prev;
    public GameObject next;
    public UIButton buttonNext;
    public UIButton buttonPrev;
    public tk2dSprite spriteNext;
    public tk2dSprite spritePrev;

	public string setaNormal;
	public string setaOver;
	public string setaActive;
	public string setaDisable;

    /// <summary>
    /// Paints both arrow sprites: spriteNext shows disabled at the window start (indiceQualifiers
    /// 0) and spritePrev at the end (Length-4, 7 with 11 entries); otherwise each follows its
    /// button's NORMAL, OVER or ACTIVE state.
    /// </summary>
    private void setasEstados()
    {
		if (indiceQualifiers <= 0)
        {
			spriteNext.spriteId = spriteNext.GetSpriteIdByName(setaDisable);
		}
        else
        {
            if  (buttonNext.controlState == UIButton.CONTROL_STATE.NORMAL)
			{
				spriteNext.spriteId = spriteNext.GetSpriteIdByName(setaNormal);
			}
            
            if  (buttonNext.controlState == UIButton.CONTROL_STATE.OVER)
            {
				spriteNext.spriteId = spriteNext.GetSpriteIdByName(setaOver);
			}
            
            if  (buttonNext.controlState == UIButton.CONTROL_STATE.ACTIVE)
            {
				spriteNext.spriteId = spriteNext.GetSpriteIdByName(setaActive);
			}
		}
        
        if(indiceQualifiers >= trackinfo.Length - 4)
        {
		    spritePrev.spriteId = spritePrev.GetSpriteIdByName(setaDisable);
        }
        else
        {
            if  (buttonPrev.controlState == UIButton.CONTROL_STATE.NORMAL)
            {
				spritePrev.spriteId = spritePrev.GetSpriteIdByName(setaNormal);
			}
            
            if  (buttonPrev.controlState == UIButton.CONTROL_STATE.OVER)
            {
				spritePrev.spriteId = spritePrev.GetSpriteIdByName(setaOver);
			}
            
            if  (buttonPrev.controlState == UIButton.CONTROL_STATE.ACTIVE)
            {
				spritePrev.spriteId = spritePrev.GetSpriteIdByName(setaActive);
			}
        }
    }
    
	/// <summary>
	/// OnDisable removes the handler added here; a new delegate with the same target and method
	/// compares equal, so the -= there finds this subscription.
	/// </summary>
	void OnEnable()
	{
		ShareTrackManager.onChangedState += new ShareTrackManager.ChangedEventHandler(MessageSharingTrack);
	}

	void OnDisable()
	{
		ShareTrackManager.onChangedState -=  new ShareTrackManager.ChangedEventHandler(MessageSharingTrack);
	}

	/// <summary>
	/// Handles every ShareTrackManager state change: REQUEST shows the loading panel, failure or
	/// timeout shows the error panels, and a successful reply is parsed only when it is a
	/// ListTrackMessageJSON.
	/// </summary>
	public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message)
	{
		if (state == ServerManager.SMStates.REQUEST)
		{
            panelManager.BringIn("Loading");
			mensagemLoading.active = true;
		}
		
		if (state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT ) 
		{
			panelManagerPopUp.BringIn("ERROR");
			panelManager.BringIn("ConnectionError");
			mensagemLoading.active = false;
		}

		if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK && message is ListTrackMessageJSON)
        {
			ListTrackMessageJSON msg = (ListTrackMessageJSON)message;
			int.TryParse(((ListTrackMessageJSON)message).numPages, out totalPag);
			int.TryParse(((ListTrackMessageJSON)message).totalTracks, out totalPistas);
			// Integer division, e.g. 10 total tracks over 3 per page gives 3.
			totalPag = totalPistas / pistasPorPag;
			// Entry i is written for each listed track, so the list must not be longer than
			// trackinfo (the count requested in inicializaTrackInfo).
			pistasAvailable = msg.listTracks.Count;
			
			for (int i =0; i< pistasAvailable ; i++)
			{
				TrackInfo info = (TrackInfo)msg.listTracks[i];	
				trackinfo[i].TrackName = info.name;
				trackinfo[i].Username = info.createdBy;
				// int.Parse throws on a non-numeric field, which stops the copy for the remaining
				// tracks.
				trackinfo[i].TrackID = int.Parse(info.idUserTrack);
				trackinfo[i].TotalDownloads = info.downloaded;
				trackinfo[i].TrackDesign = info.content;
				trackinfo[i].RateAverage = int.Parse(info.ratingAverage);
				trackinfo[i].TrackVersion = int.Parse(info.trackVersion);
				trackinfo[i].PlayerCountry = info.country;
				trackinfo[i].TrackWinner = int.Parse(info.trackWinner);

				// If more than one track were flagged, the last one in the list would become the
				// winner.
				if (trackinfo[i].TrackWinner == 1)
				{
					indexWinner = i;
					index = indexWinner;
					trackIdWinner = trackinfo[i].TrackID;
				}

				string lap = HTRUtils.FmtTime(info.bestLap);
				trackinfo[i].BestLap = HTRUtils.GetFromFmtTime(lap);
				// These flags travel with the entry's array when Downloaded saves it to
				// PlayerPrefs.
				trackinfo[i].IsPlayer = false;
				trackinfo[i].IsShared = true;
				trackinfo[i].IsClosed = true;
				trackinfo[i].TrackContest = 1;
			}
		}
	}
	
	/// <summary>
	/// Dismisses the popup panel and hides the loading message.
	/// </summary>
	private void fecharPopUp()
	{
		panelManagerPopUp.Dismiss();
		mensagemLoading.active = false;
	}

	/// <summary>
	/// Runs every frame so TrackAtualID follows the shown track: the winner (kept unchanged while
	/// there is none) or the selected qualifier; run, DeleteTrack and RatedOK all use it.
	/// </summary>
	private void mudaTrackAtualID()
	{
		if (telaAtual == telas.winner)
		{
		   	if(indexWinner >= 0)
			{
				TrackAtualID = trackinfo[indexWinner].TrackID;
			}
		}

		if (telaAtual == telas.qualifiers)
		{
			TrackAtualID = trackinfo[pistaSelecionadaQualifiers].TrackID;
		}
	}

	/// <summary>
	/// Loads saved info for the current track, first under "trackInfo_" plus its ID, then under
	/// trackinfo[index]'s name plus "_trackInfo"; if neither key exists nothing happens.
	/// </summary>
	private void run()
	{
        MainScript.cenaRetornoPlayerTrack = Application.loadedLevelName;
		CustomTrackInfo info = null;
		if (PlayerPrefsX.HasKey("trackInfo_"+ TrackAtualID.ToString()) )
		{
			info = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_"+ TrackAtualID.ToString()));
		}
		else if (PlayerPrefsX.HasKey(trackinfo[index].TrackName+"_trackInfo"))
		{
			info = new CustomTrackInfo(PlayerPrefsX.GetStringArray(trackinfo[index].TrackName+"_trackInfo"));
		}

		if (info != null)
		{
			TrackEditor.Pistanome = info.TrackName;
			// The track design is stored as a string and converted to the int array the editor
			// reads.
			PistaPlayerEd.pistaPlayerVec = PlayerPrefsX.ConvertStringtoIntArray(info.TrackDesign);
			PistaPlayerEd.customTrackInfo = info;
			MainScript.isCustomTrack = true;	
			Navigation_Loading.nextLevel = "PistaPlayer_plus";
			// The loading scene reads Navigation_Loading.nextLevel, so every static above must be set
			// before LoadLevel is called.
			Application.LoadLevel(MainScript.loading);	
		}
	}

	/// <summary>
	/// Removes the saved entry and every copy of its ID from the downloaded list, deletes the list
	/// key once it is empty, then rebuilds PistasDownload from what remains.
	/// </summary>
	private void DeleteTrack()
	{
		string pistaAtual = string.Empty;

		PlayerPrefsX.DeleteKey("trackInfo_"+ TrackAtualID.ToString());

		pistaAtual = TrackAtualID.ToString();

		string[] listaPistas = PlayerPrefsX.GetStringArray("pistaNomes_downloaded",string.Empty,0);
		List<string> newListaPistas = new List<string>();

		for( int a = 0; a < listaPistas.Length; a++)
		{
			if (listaPistas[a] != pistaAtual)
			{
				newListaPistas.Add(listaPistas[a]);
			}
		}

		if (newListaPistas.Count == 0)
		{
			PlayerPrefsX.DeleteKey("pistaNomes_downloaded");
		}
		else
		{
			PlayerPrefsX.SetStringArray("pistaNomes_downloaded", newListaPistas.ToArray());
		}

		inicializaListaPistasBaixadas();
	}

	/// <summary>
	/// Compares trackIdWinner with each downloaded ID; each mismatch hides race/delete/rate until a
	/// match shows them and stops the loop, so the final state says whether any ID matched, and an
	/// empty list hides them.
	/// </summary>
	private void botoesRaceDownloadDelete(int indice)
	{
		string[] listaPistasDownload = PlayerPrefsX.GetStringArray("pistaNomes_downloaded"," ",0);

		if (listaPistasDownload.Length == 0)
		{
			mostrarBotoes(false);
		}
		else
		{
			for (int a = 0; a < listaPistasDownload.Length; a++)
			{
				if (trackIdWinner.ToString() == listaPistasDownload[a])
				{
					mostrarBotoes(true);
					break;
				}
				else
				{
					 mostrarBotoes(false);
				}
			}
		}
	}

	public GameObject botaoDeleteQualifiers;
	public GameObject botaoRaceQualifiers;
	public GameObject botaoDownloadQualifiers;

	/// <summary>
	/// indice is replaced from telaAtual; in Update this runs after botoesRaceDownloadDelete, so
	/// when the list is non-empty and indice &gt;= 0 its boxRate setting replaces the one just
	/// made, and with indice -1 the buttons are left as they were.
	/// </summary>
	private void botoesRaceDownloadDeleteQualifiers(int indice)
	{

		if (telaAtual == telas.winner)
		{
			indice = indexWinner;
		}

		if (telaAtual == telas.qualifiers)
		{
			indice =  pistaSelecionadaQualifiers;
		}

		string[] listaPistasDownload = PlayerPrefsX.GetStringArray("pistaNomes_downloaded"," ",0);

		if (listaPistasDownload.Length == 0)
		{
			botaoRaceQualifiers.SetActiveRecursively(false);
			botaoDeleteQualifiers.SetActiveRecursively(false);
			botaoDownloadQualifiers.SetActiveRecursively(true);
		}
		else
		{
			if (indice >= 0)
			{
				for (int a = 0; a < listaPistasDownload.Length; a++)
				{
					if (listaPistasDownload[a] == trackinfo[indice].TrackID.ToString())
					{
						botaoRaceQualifiers.SetActiveRecursively(true);
						botaoDeleteQualifiers.SetActiveRecursively(true);
						botaoDownloadQualifiers.SetActiveRecursively(false);
	            		boxRate.SetActiveRecursively(true);
						break;
					}
					else
					{
						botaoRaceQualifiers.SetActiveRecursively(false);
						botaoDeleteQualifiers.SetActiveRecursively(false);
						botaoDownloadQualifiers.SetActiveRecursively(true);
	            		boxRate.SetActiveRecursively(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Saves the shown entry's string array under "trackInfo_" plus its TrackID and appends the ID
	/// to "pistaNomes_downloaded"; the winner branch needs an existing winner.
	/// </summary>
	private void Downloaded()
	{
		// With no winner listed (indexWinner -1) there is nothing to download.
		if (telaAtual == telas.winner && indexWinner >= 0)
		{
			//salva Prefs PISTA 
			PlayerPrefsX.SetStringArray("trackInfo_" + trackinfo[indexWinner].TrackID.ToString(), trackinfo[indexWinner].ToStringArray());

			//salva Prefs lista de pistas
			string[] listaPistasDownload = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
			// The list is grown by copying, e.g. 2 stored IDs become a 3-slot array with the new
			// ID last.
			string[] listaPistasDownloadFinal = new string[listaPistasDownload.Length+1];
			Array.Copy(listaPistasDownload, listaPistasDownloadFinal, listaPistasDownload.Length);
			listaPistasDownloadFinal[listaPistasDownload.Length] = trackinfo[indexWinner].TrackID.ToString();
			PlayerPrefsX.SetStringArray("pistaNomes_downloaded", listaPistasDownloadFinal);
			
			SendStatistics.send("CustomTrack_Download");
			panelManagerPopUp.BringIn("Panel_Dialog_Download");	
			mensagemLoading.active = false;
		}
	
		if (telaAtual == telas.qualifiers)
		{
			//salva Prefs PISTA 
			PlayerPrefsX.SetStringArray("trackInfo_" + trackinfo[pistaSelecionadaQualifiers].TrackID.ToString(), trackinfo[pistaSelecionadaQualifiers].ToStringArray());

			//salva Prefs lista de pistas
			string[] listaPistasDownload = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
			string[] listaPistasDownloadFinal = new string[listaPistasDownload.Length+1];
			Array.Copy(listaPistasDownload, listaPistasDownloadFinal, listaPistasDownload.Length);
			listaPistasDownloadFinal[listaPistasDownload.Length] = trackinfo[pistaSelecionadaQualifiers].TrackID.ToString();
			PlayerPrefsX.SetStringArray("pistaNomes_downloaded", listaPistasDownloadFinal);
			
			SendStatistics.send("CustomTrack_Download");
			panelManagerPopUp.BringIn("Panel_Dialog_Download");	
			mensagemLoading.active = false;
		}
	}

	/// <summary>
	/// With ativado true, the tab idBotao gets its flag and arrow turned on and every other tab
	/// off; with false the pattern is inverted.
	/// </summary>
	private void mudaEstadoBotaoAtivo(bool ativado, int idBotao)
	{
		for(int a=0; a < botaoAtivado.Length ; a++)
		{
			if (a == idBotao)
			{
				botaoAtivado[a] = ativado;
				spriteSetasBotoesTelas[a].active = ativado;
			}
			else
			{
				botaoAtivado[a] = !ativado;
				spriteSetasBotoesTelas[a].active = !ativado;
			}
		}
	}

	/// <summary>
	/// An active tab keeps the active sprite; an inactive one that is pressed becomes active
	/// through mudaEstadoBotaoAtivo, which clears the others, so a click moves the active state
	/// between tabs.
	/// </summary>
	private void estadosBotao()
	{
		for(int a = 0; a < botoesTelas.Length; a++)
		{			
			if (botaoAtivado[a])
			{
				slicedSpritesBotoesTelas[a].spriteId = slicedSpritesBotoesTelas[a].GetSpriteIdByName(nomeSpriteActive);
			}
			else
			{
				if (botoesTelas[a].controlState == UIButton.CONTROL_STATE.ACTIVE)
				{
					mudaEstadoBotaoAtivo(true , a);
					slicedSpritesBotoesTelas[a].spriteId = slicedSpritesBotoesTelas[a].GetSpriteIdByName(nomeSpriteActive);			
				}
				
				if  (botoesTelas[a].controlState == UIButton.CONTROL_STATE.OVER)
				{
					slicedSpritesBotoesTelas[a].spriteId = slicedSpritesBotoesTelas[a].GetSpriteIdByName(nomeSpriteOver);
				}
				
				if (botoesTelas[a].controlState == UIButton.CONTROL_STATE.NORMAL)
				{
					slicedSpritesBotoesTelas[a].spriteId = slicedSpritesBotoesTelas[a].GetSpriteIdByName(nomeSpriteNormal);
				}
			}
		}
	}


	/// <summary>
	/// true shows the qualifier cameras and hides the winner camera, false the reverse, so only one
	/// view renders.
	/// </summary>
	private void esconderMostrarCameras(bool esconder)
	{
		cameraWinner.enabled = !esconder ;
		
		for (int a = 0; a<cameraQualifier.Length; a++)
		{
			cameraQualifier[a].enabled = esconder;
		}
	}

	//telas
	
	private void telaWinner()
	{
		index = indexWinner;

		esconderMostrarCameras(false);
		FillPanelDetailsWinner(indexWinner);
		telaAtual = telas.winner;
		panelManager.BringIn("Panel_Winner");
		mensagemLoading.active = false;
	}

	/// <summary>
	/// Shows the qualifiers view, filling the three slots and the large panel from the current
	/// window start.
	/// </summary>
	private void telaQualifiers()
	{
		index = pistaSelecionadaQualifiers;

		esconderMostrarCameras(true);
		telaAtual = telas.qualifiers;
		fillPistasQualifiers(indiceQualifiers);
		fillPistaQualifiersDestaque(indiceQualifiers);
		panelManager.BringIn("Panel_Qualifiers");
		mensagemLoading.active = false;
	}

	/// <summary>
	/// The request asks for trackinfo.Length tracks starting at "0"; MessageSharingTrack writes
	/// fields into the blank entries made here rather than replacing them.
	/// </summary>
	private void inicializaTrackInfo()
	{ 
		shareTrackManager.RequestListTrackQualifiers(trackinfo.Length.ToString(), "0", MainScript.PLATFORM, MainScript.VERSION ); 

        for (int i = 0; i < trackinfo.Length; i++)
        {
            trackinfo[i] = new CustomTrackInfo ();
        }
	}

	//mostra a quantidade de estrelas
	private void estrelaSelecionada()
	{
		int rateWinner = indexWinner >= 0 ? trackinfo[indexWinner].RateAverage : 0;

		for(int i=0; i < estrelasWinner.Length; i++)
		{
			if (rateWinner > i)
			{
				estadoEstrela = estrelaSim;
			}
			else
			{
				estadoEstrela = estrelaNao;
			}
			
			estrelasWinner[i].spriteId = estrelasWinner[i].GetSpriteIdByName(estadoEstrela);
		}
	}

	/// <summary>
	/// Texts and track are only filled for an index among the received tracks, but the stars are
	/// repainted either way.
	/// </summary>
	private void FillPanelDetailsWinner(int idx)
	{          
        //Track Info

		if (idx < pistasAvailable && idx >= 0)
		{
			downloadTotalWinner.Text = trackinfo[idx].TotalDownloads;
	        playerNameWinner.Text = trackinfo[idx].Username;
	        trackNameWinner.Text = trackinfo[idx].TrackName;
	        BestLapWinner.Text = HTRUtils.FmtTime(trackinfo[idx].BestLap).ToString();
	        countryWinner.Text = trackinfo[idx].GetPlayerCountryFormatado();
	       	pistaWinner.pistaTracado =  trackinfo[idx].TrackDesign;
	        pistaWinner.geraPista = true;
		}
       	estrelaSelecionada();
	}
	
	/// <summary>
	/// Clears the rating stars and message and turns off every camera until a view is shown.
	/// </summary>
	private void inicializaestrelasRate()
	{
		ratedMensagem.text = " ";
		ratedMensagem.Commit();
		
		for(int i = 0; i < ratedSprite.Length ; i++)
		{
			ratedSprite[i].spriteId = ratedSprite[i].GetSpriteIdByName(estrelaNao);	
		}

		cameraWinner.enabled = false;

		for(int i=0; i< cameraQualifier.Length; i++)
		{
			cameraQualifier[i].enabled = false;
		}
	}

	/// <summary>
	/// Sends ratedserver (1 to 5) for TrackAtualID.
	/// </summary>
	private void RatedOK()
	{
		SendStatistics.send("CustomTrack_Rate");
		shareTrackManager.RequestRateTrack(TrackAtualID.ToString(), ratedserver.ToString(), MainScript.PLATFORM, MainScript.VERSION, "1");
		mensagemLoading.active = false;
	}
	
	/// <summary>
	/// Hovering rating button i lights stars 0..i and shows feedBacks[i], e.g. index 2 lights three
	/// stars with "it's ok"; pressing it sets ratedserver to 3; hovering either neutral button
	/// clears stars and text.
	/// </summary>
	private void ratePista()
	{
		for (int i = 0; i < ratedButton.Length; i++)
		{
			if (ratedButton[i].controlState == UIButton.CONTROL_STATE.OVER)
			{
				for (int a = 0; a < ratedSprite.Length; a++)
				{
					if (i >= a)
					{
						estrelaRateEstado = estrelaSim;
					}
					else
					{
						estrelaRateEstado = estrelaNao;
					}
						
					ratedSprite[a].spriteId = ratedSprite[a].GetSpriteIdByName(estrelaRateEstado);	    
				}  
				
				ratedMensagem.text = feedBacks[i];
				ratedMensagem.Commit();
			}	   
			
			
			if(ratedButton[i].controlState == UIButton.CONTROL_STATE.ACTIVE)
			{
				ratedserver = i + 1;
				
				// A request is sent only when the rating or the track changes, so holding the
				// button across frames sends it once.
				if (ratedserverAnterior != ratedserver || ratedTrackAnterior != TrackAtualID)
				{
					ratedserverAnterior = ratedserver;
					ratedTrackAnterior = TrackAtualID;
					
					RatedOK();
				}			
			}
			
			if(BotaoFundoNeutro.controlState == UIButton.CONTROL_STATE.OVER)
			{
				for (int a = 0; a < ratedSprite.Length; a++)
				{
					ratedSprite[a].spriteId = ratedSprite[a].GetSpriteIdByName(estrelaNao);	    
				}  
				
				ratedMensagem.text = " ";
				ratedMensagem.Commit();
			}
		}
		
		
		if(botaoNeutro.controlState == UIButton.CONTROL_STATE.OVER)
		{
			for (int a = 0; a < ratedSprite.Length; a++)
			{
				ratedSprite[a].spriteId = ratedSprite[a].GetSpriteIdByName(estrelaNao);	    
			}  
			
			ratedMensagem.text = " ";
			ratedMensagem.Commit();
		}
	}

	/// <summary>
	/// Until tracks arrive, every frame hides all buttons; on the first frame with tracks it shows
	/// the winner tab and enables both tab buttons once.
	/// </summary>
	private void ocultarMensagemLoading()
	{
		if (!loadingPrimeiraVez)
		{
			if (pistasAvailable > 0)
			{
				telaWinner();
				loadingPrimeiraVez = true;
				primeiroAcesso();
				// Shows only the download button; the button checks later in the same Update call
				// set the real state.
				mostrarBotoes(false);
				panelManager.BringIn("Panel_Winner");
				mensagemLoading.active = false;
			}
			else
			{
				esconderBotoes();
			}
		}
	}

	/// <summary>
	/// Hides both tab buttons and all action buttons, then repaints the tab sprites.
	/// </summary>
	private void esconderBotoes()
	{
		botaoQualifiers.SetActiveRecursively(false);
		botaoWinner.SetActiveRecursively(false);
		botaoRace.SetActiveRecursively(false);
		botaoDelete.SetActiveRecursively(false);
        botaoDownload.SetActiveRecursively(false);
        boxRate.SetActiveRecursively(false);
		estadosBotao();
	}

	/// <summary>
	/// Race, delete and rate follow estado; download takes the opposite, since a track is either
	/// downloaded or not.
	/// </summary>
	private void mostrarBotoes(bool estado)
	{
		botaoRace.SetActiveRecursively(estado);
		botaoDelete.SetActiveRecursively(estado);
        botaoDownload.SetActiveRecursively(!estado);
        boxRate.SetActiveRecursively(estado);
	}

	/// <summary>
	/// Shows both tab buttons and marks the second as inactive so the winner tab starts selected.
	/// </summary>
	private void primeiroAcesso()
	{
		botaoQualifiers.SetActiveRecursively(true);
		botaoWinner.SetActiveRecursively(true);
		botaoAtivado[1] = false;
		spriteSetasBotoesTelas[1].active = false;
	}

	/// <summary>
	/// Each listed ID must have a "trackInfo_" key, as the entry is rebuilt straight from it.
	/// </summary>
	private void inicializaListaPistasBaixadas()
	{
		PistasDownload.Clear();
		
		string[] listaPistasDownload = PlayerPrefsX.GetStringArray("pistaNomes_downloaded",string.Empty,0);
		
		if (listaPistasDownload.Length > 0)
		{
			for( int a=0; a < listaPistasDownload.Length; a++)
			{
				CustomTrackInfo info  = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_"+listaPistasDownload[a]));
				PistasDownload.Add(info);
			}
		}
	}

	public UIButton[] botoesMouseScroll;
	public tk2dSlicedSprite[] botoesSelecaoPistas;

	/// <summary>
	/// Needs at least four hover buttons; while any is hovered, scrolling back moves the window
	/// forward (Next) and scrolling forward moves it back (Prev).
	/// </summary>
	public void mudarScroll()
	{
		if (botoesMouseScroll[0].controlState.ToString() == "OVER" || botoesMouseScroll[1].controlState.ToString() == "OVER" || botoesMouseScroll[2].controlState.ToString() == "OVER" || botoesMouseScroll[3].controlState.ToString() == "OVER" )
		{
			if (Input.GetAxis("Mouse ScrollWheel") < 0) // back
			{
				Next();
			}
			if (Input.GetAxis("Mouse ScrollWheel") > 0) // forward
			{
				Prev();
			}
		}

	}


	/// <summary>
	/// The start is capped at Length-4 (7 with 11 entries) so three slots plus one skipped winner
	/// stay in range: starting at 7, the last read is entry 10.
	/// </summary>
	private void Next()
	{
		if (indiceQualifiers < trackinfo.Length-4)
		{
			indiceQualifiers++;
			fillPistasQualifiers(indiceQualifiers);
		}
	}
	
	private void Prev()
	{
		if (indiceQualifiers > 0)
		{
			indiceQualifiers--;
			fillPistasQualifiers(indiceQualifiers);
		}
	}

	/// <summary>
	/// The second and third arrays must be at least as long as the first, and none longer than
	/// five.
	/// </summary>
	private void inicializarMatrizEstrelasQualifiers()
	{
		for (int a = 0; a < estrelasQualifiers1.Length; a++)
		{
			estrelasQualifiers[0, a] = estrelasQualifiers1[a];
			estrelasQualifiers[1, a] = estrelasQualifiers2[a];
			estrelasQualifiers[2, a] = estrelasQualifiers3[a];
		}
	}

	/// <summary>
	/// Walks idx from the window start; each slot takes idx, or idx+1 when idx is the winner, then
	/// moves past it. E.g. start 0 with the winner at 1 gives slots 0, 2 and 3.
	/// </summary>
	private void fillPistasQualifiers(int idx)
	{
		//definidos 3 botoes
		for (int i=0; i< pistasQualifiers.Length; i++)
		{
			if (trackinfo[idx].TrackWinner != 1)
			{
				pistasQualifiers[i].pistaTracado = trackinfo[idx].TrackDesign;
				pistasQualifiers[i].geraPista = true;
				
				nomePistaQualifiers[i].text = trackinfo[idx].TrackName;
				nomePistaQualifiers[i].Commit();
				nomeCriadorQualifiers[i].text = trackinfo[idx].Username;
				nomeCriadorQualifiers[i].Commit();
				
				for (int a = 0; a < estrelasQualifiers1.Length; a++)
				{
					if (trackinfo[idx].RateAverage > a)
					{
						estadoEstrela = estrelaSim;
					}
					else
					{
						estadoEstrela = estrelaNao;
					}
					
					estrelasQualifiers[i,a].spriteId = estrelasQualifiers[i,a].GetSpriteIdByName(estadoEstrela);		
				}
				
				idx++;
			}
			else
			{
				idx++;
				pistasQualifiers[i].pistaTracado = trackinfo[idx].TrackDesign;
				pistasQualifiers[i].geraPista = true;
				
				nomePistaQualifiers[i].text = trackinfo[idx].TrackName;
				nomePistaQualifiers[i].Commit();
				nomeCriadorQualifiers[i].text = trackinfo[idx].Username;
				nomeCriadorQualifiers[i].Commit();
				
				for (int a = 0; a < estrelasQualifiers1.Length; a++)
				{
					if (trackinfo[idx].RateAverage > a)
					{
						estadoEstrela = estrelaSim;
					}
					else
					{
						estadoEstrela = estrelaNao;
					}
					
					estrelasQualifiers[i,a].spriteId = estrelasQualifiers[i,a].GetSpriteIdByName(estadoEstrela);		
				}
				idx++;
			}
		}
	}

	/// <summary>
	/// Highlights the hovered or pressed slot and loads its track into the large panel; e.g. start
	/// 0, winner at 1 and slot 1 hovered select entry 2, the same entry fillPistasQualifiers put
	/// there.
	/// </summary>
	public void identificarOverPistaSelecionada()
	{
		for (int i=0; i < botoesSelecaoPistas.Length; i++)
		{
			if (botoesMouseScroll[i].controlState == UIButton.CONTROL_STATE.OVER || botoesMouseScroll[i].controlState == UIButton.CONTROL_STATE.ACTIVE )
			{
				botoesSelecaoPistas[i].renderer.enabled = true;
				// The selected track is the window start plus the hovered slot, one further on once
				// the winner, which fillPistasQualifiers skips, lies at or before it.
				pistaSelecionadaQualifiers = indiceQualifiers + i + (indexWinner >= indiceQualifiers && indexWinner <= indiceQualifiers + i ? 1 : 0);
				fillPistaQualifiersDestaque(pistaSelecionadaQualifiers);
				index = pistaSelecionadaQualifiers;
				
			}
			else
			{
				botoesSelecaoPistas[i].renderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// The list request goes out first; the rating reset, downloaded-track list and star grid do
	/// not depend on the reply.
	/// </summary>
	void Start()
	{
		inicializaTrackInfo();
		inicializaestrelasRate();
		numeroPistaSelecionada = 0;
		inicializaListaPistasBaixadas();
		inicializarMatrizEstrelasQualifiers();
	}

	/// <summary>
	/// ocultarMensagemLoading runs before the button checks so its default button state is
	/// corrected the same frame; mudaTrackAtualID runs after ratePista, so a rating press uses the
	/// previous frame's track ID.
	/// </summary>
	void Update()
	{
		estadosBotao();
		ratePista();
		ocultarMensagemLoading();
		botoesRaceDownloadDelete(indexWinner);
		botoesRaceDownloadDeleteQualifiers(pistaSelecionadaQualifiers);
		mudaTrackAtualID();
		setasEstados();
		mudarScroll();
		identificarOverPistaSelecionada();
	}
}

/// <summary>
/// Holds one track's fields as strings at fixed positions, so the array can go to and from
/// PlayerPrefs as it is.
/// </summary>
public class CustomTrackInfo
{
    /// <summary>
    /// These positions are the stored layout: changing one changes how saved arrays are read, and
    /// infoLength must stay one past the last.
    /// </summary>
    private const int trackIDIdx = 0;
    private const int isPlayerIdx = 1;
    private const int isSharedIdx = 2;
    private const int isTrackClosedIdx = 3;
    private const int trackDesignIdx = 4;
    private const int userNameIdx = 5;
    private const int trackNameIdx = 6;
    private const int bestLapIdx = 7;
    private const int ratesAverageIdx = 8;
    private const int totalDownloadsIdx = 9;
    private const int trackVersionIdx = 10;
    private const int userCountryIdx = 11;
	private const int trackWinnerIdx = 12;
	private const int trackContestIdx = 13;
    private const int infoLength = 14;


    private string[] infoList;

    /// <summary>
    /// Default values for a track not yet filled: ID -1, flags false, zero numbers and the current
    /// player's name.
    /// </summary>
    public CustomTrackInfo ()
    {
        infoList = new string[infoLength];
        infoList[trackIDIdx] = "-1";
        infoList[isPlayerIdx] = "false";
        infoList[isSharedIdx] = "false";
        infoList[isTrackClosedIdx] = "false";
        infoList[trackDesignIdx] = string.Empty;
        infoList[userNameIdx] = MainScript.PlayerName;
        infoList[trackNameIdx] = "NewTrack1";
        infoList[bestLapIdx] = "0.0";
        infoList[ratesAverageIdx] = "0";
        infoList[totalDownloadsIdx] = "0";
        infoList[trackVersionIdx] = "0";
        infoList[userCountryIdx] = string.Empty;
		infoList[trackWinnerIdx] = "0"; 
		infoList[trackContestIdx] = "0";
    }

    /// <summary>
    /// Keeps the given array itself; an array shorter than infoLength throws when a missing field
    /// is read.
    /// </summary>
    public CustomTrackInfo (string[] prefs)
    {
        infoList = prefs;
    }

    /// <summary>
    /// int.Parse throws on a non-numeric stored value.
    /// </summary>
    public int TrackID
    {
        get
        {
            return int.Parse(infoList[trackIDIdx]);
        }
        set
        {
            infoList[trackIDIdx] = value.ToString();
        }
    }

    /// <summary>
    /// Only the exact text "true" reads as true; anything else reads false.
    /// </summary>
    public bool IsPlayer
    {
        get
        {
            return infoList[isPlayerIdx] == "true";
        }
        set
        {
            infoList[isPlayerIdx] = value ? "true" : "false";
        }
    }

    public bool IsShared
    {
        get
        {
            return infoList[isSharedIdx] == "true";
        }
        set
        {
            infoList[isSharedIdx] = value ? "true" : "false";
        }
    }

    public bool IsClosed
    {
        get
        {
            return infoList[isTrackClosedIdx] == "true";
        }
        set
        {
            infoList[isTrackClosedIdx] = value ? "true" : "false";
        }
    }

    public string TrackDesign
    {
        get
        {
            return infoList[trackDesignIdx];
        }
        set
        {
            infoList[trackDesignIdx] = value;
        }
    }

    public string Username
    {
        get
        {
            return infoList[userNameIdx];
        }
        set
        {
            infoList[userNameIdx] = value;
        }
    }

    public string TrackName
    {
        get
        {
            return infoList[trackNameIdx];
        }
        set
        {
            infoList[trackNameIdx] = value;
        }
    }

    /// <summary>
    /// float.Parse and ToString use the current culture, so the stored text reads back under the
    /// same culture.
    /// </summary>
    public float BestLap
    {
        get
        {
            return float.Parse(infoList[bestLapIdx]);
        }
        set
        {
            infoList[bestLapIdx] =value.ToString();
        }
    }

    public int RateAverage
    {
        get
        {
            return int.Parse(infoList[ratesAverageIdx]);
        }
        set
        {
            infoList[ratesAverageIdx] = value.ToString();
        }
    }

    /// <summary>
    /// Kept as text and shown as it is.
    /// </summary>
    public string TotalDownloads
    {
        get
        {
            return infoList[totalDownloadsIdx];
        }
        set
        {
            infoList[totalDownloadsIdx] = value;
        }
    }

    public int TrackVersion
    {
        get
        {
            return int.Parse(infoList[trackVersionIdx]);
        }
        set
        {
            infoList[trackVersionIdx] = value.ToString();
        }
    }

    public string PlayerCountry
    {
        get
        {
            return infoList[userCountryIdx];
        }
        set
        {
            infoList[userCountryIdx] = value;
        }
    }

    

    /// <summary>
    /// Returns the trimmed text before the first dash, e.g. "BR - Brazil" gives "BR"; an empty
    /// value or one without a dash gives an empty string.
    /// </summary>
    public string GetPlayerCountryFormatado()
    {
        string country = PlayerCountry;

        if (!string.IsNullOrEmpty(country))
        {
            int dashIdx = country.IndexOf("-");
            if (dashIdx >= 0)
            {
                return country.Substring(0, dashIdx).Trim();
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the trimmed text after the first dash, e.g. "BR - Brazil" gives "Brazil".
    /// </summary>
    public string GetPlayerCountryFullNameFormatado()
    {
        string country = PlayerCountry;

        if (!string.IsNullOrEmpty(country))
        {
            // The name follows the dash of a "code - name" text; a text without a dash is the
            // name itself (IndexOf gives -1, so the whole text is returned).
            int dashIdx = country.IndexOf("-") + 1;
            if (dashIdx >= 0)
            {
                return country.Substring(dashIdx, country.Length - dashIdx).Trim();
            }
        }

        return string.Empty;
    }

	public int TrackWinner
	{
		get
		{
			return int.Parse(infoList[trackWinnerIdx]);
		}
		set
		{
			infoList[trackWinnerIdx] = value.ToString();
		}
	
	}

	public int TrackContest
	{
		get
		{
			return int.Parse(infoList[trackContestIdx]);
		}
		set
		{
			infoList[trackContestIdx] = value.ToString();
		}
		
	}

    /// <summary>
    /// Goes through the getters, so a malformed numeric field throws here too.
    /// </summary>
    public override string ToString()
    {
        return string.Format ("CustomTrackInfo:\nTrackID={0}\nIsPlayer={1}\nIsShared={2}\nIsClosed={3}\nTrackDesign={4}\nUsername={5}\nTrackName={6}\nBestLap={7}\nRateAverage={8}\nTotalDownloads={9}\nTrackVersion={10}\nPlayerCountry={11}\nTrackWinner={12}\nTrackContest={13}",
            TrackID, IsPlayer, IsShared, IsClosed, TrackDesign, Username, TrackName, BestLap, RateAverage, TotalDownloads, TrackVersion, PlayerCountry, TrackWinner, TrackContest);
    }

    /// <summary>
    /// Returns the live array, so later setter calls change the returned array too.
    /// </summary>
    public string[] ToStringArray ()
    {
        return infoList;
    }        
}

/*
 * Fetches pages of shared tracks from the server through ShareTrackManager, or loads the locally
 * downloaded tracks, and lets the player step through them one track at a time while a MontaPista
 * preview and the Navigation_RaceCommunity interface follow along. The list calls reset paging and
 * send a request. The reply arrives in MessageSharingTrack, which is subscribed while the
 * component is enabled; it rebuilds serverTrackAvailableList and selects a track. SetCurrentTrack
 * moves curPag, an absolute position across all pages, and asks for a new server page when it
 * crosses a page boundary. CurrentTrackSelected maps curPag back to a list index and refreshes the
 * preview and buttons. The race, download, delete and rate actions all read currentTrackInfo, so a
 * track must be selected before they run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Functionality_Community : MonoBehaviour
{
	#region Singleton
    /// <summary>
    /// Number of tracks asked for in each server request, and the page size PageSize returns for
    /// server lists.
    /// </summary>
    private const int TRACK_CACHE_SIZE = 10;
	
	private static Functionality_Community _instance = null;
	
	public static Functionality_Community Instance {
		get{
			return _instance;
		}
	}
	
	/// <summary>
	/// Keeps the first instance as the singleton. A later duplicate destroys only this component,
	/// not its GameObject.
	/// </summary>
	private void Awake()
	{
		if(_instance != null && _instance != this)
		{
			Destroy(this);
		}
		else
		{
			_instance = this;
		}
	}
	#endregion
	
	#region LIST TRACK GENERIC
	/// <summary>
	/// Holds one server page at a time, or the whole downloaded list. Several methods assign a new
	/// list object here instead of reusing the old one.
	/// </summary>
	public List<CustomTrackInfo> serverTrackAvailableList = new List<CustomTrackInfo>(TRACK_CACHE_SIZE);//guarda as pistas
	public CustomTrackInfo currentTrackInfo;
	/// <summary>
	/// One of the three LIST_ constants. It decides what PageSize returns and whether paging sends
	/// server requests.
	/// </summary>
	public string searchMode = LIST_NEWEST;
	#endregion
	
	public MontaPista trackPreviewLoader;
	
	/// <summary>
	/// Index into serverTrackAvailableList, always derived from curPag in CurrentTrackSelected.
	/// </summary>
	private int currentTrackIndex;
	/// <summary>
	/// Set by the list calls so that the next REQUEST state shows the connecting message only once.
	/// </summary>
	private bool showMessage;

	#region PAG CONTROL
	public const string LIST_TOP_RATED = "TOP_RATED";
	public const string LIST_NEWEST = "NEWEST";
	public const string LIST_DOWNLOADED = "DOWNLOADED";
	
	/// <summary>
	/// Zero-based server page number, sent as the page argument of RequestListTrack.
	/// </summary>
	private int pagcontrol = 0;//PAG 1 = 0; PAG 2 = 1 ; PAG 3 = 2 ... controla qual pag do server foi requisitada
	private int prevPagControl = 0;
	private int totalPag = 0;//total de PAG
	private int pistasAvailable = 0;//couting pistas

	/// <summary>
	/// Step curPag moves per press. With 1, curPag counts single tracks, so a total page count
	/// built from it equals the track count.
	/// </summary>
	private int pistasPorPag = 1;//Qnt Pistas por pag
	private int prevPag = 0;
	/// <summary>
	/// Absolute position of the selected track across server pages. For example, 13 means page 1,
	/// list index 3.
	/// </summary>
	private int curPag = 0;
	private int totalPistas = 0;
	#endregion

	void OnEnable()
	{
		// Paired with the unsubscribe in OnDisable, so a disabled instance receives no server
		// callbacks.
		ShareTrackManager.onChangedState += MessageSharingTrack;
	}
	
	void OnDisable()
	{
		ShareTrackManager.onChangedState -= MessageSharingTrack;
	}
	
	void Start()
	{
		currentTrackIndex = 0;
		if(serverTrackAvailableList.Count > 0)
		{
			currentTrackInfo = serverTrackAvailableList[currentTrackIndex];
		}
	}
	
	/// <summary>
	/// Records the scene to return to, sets Community mode, hands the track name, decoded design
	/// and info to static fields, then loads the loading scene with "PistaPlayer_plus" as the next
	/// level. currentTrackInfo must be set.
	/// </summary>
	public void StartRace()
	{
		MainScript.cenaRetornoPlayerTrack = Application.loadedLevelName;
		
		MainScript.currentGameMode = MainScript.GameModes.Community;
		
		TrackEditor.Pistanome = currentTrackInfo.TrackName;
		PistaPlayerEd.pistaPlayerVec = PlayerPrefsX.ConvertStringtoIntArray(currentTrackInfo.TrackDesign);
		PistaPlayerEd.customTrackInfo = currentTrackInfo;
		
		MainScript.isCustomTrack = true;
		
		Navigation_Loading.nextLevel = "PistaPlayer_plus";
		
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	public void DownloadTrack()
	{
		// Records the track locally first, then sends the server download request keyed by the
		// track ID.
		Navigation_Intermediate.DownloadTrack(currentTrackInfo);
		
		ShareTrackManager.Instance.RequestDownloadTrack(currentTrackInfo.TrackID.ToString(), MainScript.PLATFORM, MainScript.VERSION,"0");
	}
	
	/// <summary>
	/// REQUEST shows the connecting message once per list call. An OK transaction rebuilds the list
	/// when the reply is a track list. Any state whose integer value is above 3 closes the message
	/// and shows the error.
	/// </summary>
	public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message)
	{
		if(state == ServerManager.SMStates.REQUEST && showMessage == true)
		{
			Navigation_RaceCommunity.Instance.ConnectingMessage();
			showMessage = false;
		}
		
		else if(state == ServerManager.SMStates.TRANSACTION_FINISHED_OK)
		{
			// Other OK replies skip the rebuild but still reselect the track and close the
			// message.
			if(message is ListTrackMessageJSON)
			{
				ListTrackMessageJSON listTrackMessage = (ListTrackMessageJSON) message;
	
				// totalPag counts server pages (numPages), as the pagcontrol it is compared with.
				int.TryParse((message as ListTrackMessageJSON).numPages, out totalPag);
				int.TryParse((message as ListTrackMessageJSON).totalTracks, out totalPistas);
				int.TryParse((message as ListTrackMessageJSON).totalTracks, out totalPistas);
				// The loop bound is the number of entries actually returned, not the reported
				// total.
				pistasAvailable = listTrackMessage.listTracks.Count;

				//Cada vez que eu entro aqui eu preciso limpar a list. Pq eu peco de 10 em 10 com o total real de pag
				serverTrackAvailableList.Clear();
				for(int i = 0; i < pistasAvailable; i++)
				{
					TrackInfo trackInfo = (TrackInfo) (listTrackMessage.listTracks[i]);
					
					CustomTrackInfo newInfo = new CustomTrackInfo();
					
					newInfo.TrackName = trackInfo.name;
					newInfo.Username = trackInfo.createdBy;
					// int.Parse throws on a non-numeric server field. The handler then stops, so
					// the connecting message stays open.
					newInfo.TrackID = int.Parse(trackInfo.idUserTrack);
					newInfo.TotalDownloads = trackInfo.downloaded;
					newInfo.TrackDesign = trackInfo.content;	
					newInfo.RateAverage =  int.Parse(trackInfo.ratingAverage);
					newInfo.TrackVersion = int.Parse(trackInfo.trackVersion);
					
					// The best lap is formatted to text and parsed back into the stored value.
					string newTime = HTRUtils.FmtTime(trackInfo.bestLap);
					newInfo.BestLap = HTRUtils.GetFromFmtTime(newTime);
					
					// Marks the entry as someone else's shared track, not a player-made one.
					newInfo.IsPlayer = false;
					newInfo.IsShared = true;
					newInfo.IsClosed = true;

					serverTrackAvailableList.Add(newInfo);
				}
				
				// Example with pistasPorPag 1 and 23 tracks: totalPages is 23, and Next is off
				// only at curPag 22. When the list is non-empty, CurrentTrackSelected below sets
				// both buttons again.
				int totalPages = Mathf.CeilToInt((float)totalPistas/pistasPorPag);
				Navigation_RaceCommunity.Instance.EnableButtonPrev(curPag != 0);
				
				if(totalPages > 0)
				{
					Navigation_RaceCommunity.Instance.EnableButtonNext( (curPag/pistasPorPag) != (totalPages-1));
				}
				else
				{
					Navigation_RaceCommunity.Instance.EnableButtonNext( false );
				}
			}
			
			// Runs for every OK transaction, whatever the message type.
			CurrentTrackSelected();
			
			Navigation_RaceCommunity.Instance.ConnectingMessageClose();
		}
		
		else if( (int)state > 3 )
		{
			Navigation_RaceCommunity.Instance.ConnectingMessageClose();
			Navigation_RaceCommunity.Instance.ConnectingMessageError();
		}
		
	}

	#region List Types
	/// <summary>
	/// Saves the old paging in the prev fields, returns to the first page and requests page "0" of
	/// the newest tracks. The list is filled later by MessageSharingTrack.
	/// </summary>
	public void CallNewestTracks()
	{
		searchMode = LIST_NEWEST;
		
		showMessage = true;
		
		prevPagControl = pagcontrol;
		prevPag = curPag;
		
		pagcontrol = 0;
		curPag = 0;
		
		serverTrackAvailableList.Clear();
		serverTrackAvailableList = new List<CustomTrackInfo>(TRACK_CACHE_SIZE);
		
		ShareTrackManager.Instance.RequestListTrack(TRACK_CACHE_SIZE.ToString(),"0",searchMode,MainScript.PLATFORM,MainScript.VERSION);
				
	}


	/// <summary>
	/// Same sequence as CallNewestTracks, with the top-rated mode.
	/// </summary>
	public void CallTopRatedTracks()
	{
		searchMode = LIST_TOP_RATED;
		
		showMessage = true;
		
		prevPagControl = pagcontrol;
		prevPag = curPag;
		
		pagcontrol = 0;
		curPag = 0;
		
		serverTrackAvailableList.Clear();
		serverTrackAvailableList = new List<CustomTrackInfo>(TRACK_CACHE_SIZE);
		
		ShareTrackManager.Instance.RequestListTrack(TRACK_CACHE_SIZE.ToString(),"0",searchMode,MainScript.PLATFORM,MainScript.VERSION);
		
	}
	#endregion

	/// <summary>
	/// No server request is made here: the list is loaded synchronously. totalPag is computed after
	/// the load, so it equals the downloaded count divided by pistasPorPag.
	/// </summary>
	public void CallDownloadedTracks()
	{
		searchMode = LIST_DOWNLOADED;

		DownloadedTracks();

		totalPag = serverTrackAvailableList.Count/pistasPorPag;
		prevPagControl = pagcontrol;
		prevPag = curPag;
		
		pagcontrol = 0;
		curPag = 0;
		
		// Called after curPag has been reset to 0, so it selects list index 0.
		CurrentTrackSelected();
	}


	#region DOWNLOADED VALUES IN THE LIST
	/// <summary>
	/// Replaces the list with the downloaded tracks and previews the first one. When the list is
	/// empty, it stops and destroys the preview instead.
	/// </summary>
	private void DownloadedTracks()
	{
		Navigation_RaceCommunity.Instance.ConnectingMessage();

		serverTrackAvailableList.Clear();
		serverTrackAvailableList = Navigation_Intermediate.GetDownloadedTracksList();
		
		currentTrackIndex = 0;
		if(serverTrackAvailableList.Count > 0)
		{
			currentTrackInfo = serverTrackAvailableList[currentTrackIndex];
			
			if(currentTrackInfo != null)
			{
				if(trackPreviewLoader)
				{
					// Stopping by name before restarting keeps only one preview build running.
					// StopCoroutine(string) only reaches coroutines started with the string
					// overload, as here.
					trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
					trackPreviewLoader.pistaTracado = currentTrackInfo.TrackDesign;
					trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
				}
				
				Navigation_RaceCommunity.Instance.UpdateInterface();
			}
		}
		else
		{
			trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
			trackPreviewLoader.DestroiPista();
		}
		
		Navigation_RaceCommunity.Instance.ConnectingMessageClose();
	}
	#endregion

	/// <summary>
	/// Forward example: curPag 9 becomes 10, and 10 % 10 is 0, so pagcontrol becomes 1 and page 1
	/// is requested. The reply then selects index 0. Backward example: curPag 10 becomes 9, and 9 %
	/// 10 is 9, so pagcontrol goes back to 0 and that page is fetched.
	/// </summary>
	public void SetCurrentTrack(bool pageUp)
	{
		if(pageUp)
		{
			prevPagControl = pagcontrol;
			prevPag = curPag;
			
			curPag = curPag + (pistasPorPag);
			// Stepping past the last track of a page wraps curPag to a multiple of the page size,
			// which triggers a fetch of the next server page; for downloaded tracks only
			// pagcontrol changes.
			if(serverTrackAvailableList.Count >0 && curPag % PageSize() == 0)
			{
				pagcontrol ++;
				
				if(searchMode != LIST_DOWNLOADED)
				{
					ShareTrackManager.Instance.RequestListTrack(TRACK_CACHE_SIZE.ToString(),pagcontrol.ToString(),searchMode,MainScript.PLATFORM,MainScript.VERSION);
				}
			}
			else
			{
				CurrentTrackSelected();
			}
		}
		else
		{
			prevPagControl = pagcontrol;
			prevPag = curPag;
			
			curPag = curPag - (pistasPorPag);

			// Stepping back from the first track of a page lands on the last slot of the previous
			// page and triggers a fetch.
			if(curPag % PageSize() == (PageSize()-pistasPorPag))
			{
				pagcontrol --;
				
				if(searchMode != LIST_DOWNLOADED)
				{
					ShareTrackManager.Instance.RequestListTrack(TRACK_CACHE_SIZE.ToString(), pagcontrol.ToString(), searchMode, MainScript.PLATFORM, MainScript.VERSION);
				}
			}
			else
			{
				CurrentTrackSelected();
			}
		}
	}
	
	/// <summary>
	/// Does nothing on an empty list, leaving the previous currentTrackInfo in place. Otherwise it
	/// selects the entry, updates Prev and Next, restarts the preview and refreshes the interface.
	/// </summary>
	private void CurrentTrackSelected()
	{
		if( serverTrackAvailableList.Count == 0)
			return;
		
		// The list index is the absolute position modulo the page size, e.g. curPag 13 with
		// pages of 10 gives index 3.
		currentTrackIndex = curPag % PageSize();
		
		if(serverTrackAvailableList.Count > 0 && serverTrackAvailableList[currentTrackIndex] != null)
		{
			currentTrackInfo = serverTrackAvailableList[currentTrackIndex];
			
			// Prev is off only at the first track of the first page.
			if((pagcontrol == 0 && currentTrackIndex == 0))
			{
				Navigation_RaceCommunity.Instance.EnableButtonPrev(false);
			}
			else
			{
				Navigation_RaceCommunity.Instance.EnableButtonPrev(true);
			}
			
			// Example: totalPag 3, pagcontrol 2, 5 entries and index 4 turns Next off. In
			// downloaded mode only the last entry matters.
			if((searchMode == LIST_DOWNLOADED && currentTrackIndex == (serverTrackAvailableList.Count-1)) || (pagcontrol == (totalPag-1) && currentTrackIndex == (serverTrackAvailableList.Count-1)))
			{
				Navigation_RaceCommunity.Instance.EnableButtonNext(false);
			}
			else
			{
				Navigation_RaceCommunity.Instance.EnableButtonNext(true);
			}
			
			if(trackPreviewLoader)
			{
				trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
				trackPreviewLoader.pistaTracado = currentTrackInfo.TrackDesign;
				trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
			}
			
			Navigation_RaceCommunity.Instance.UpdateInterface();
		}
	}
	
	/// <summary>
	/// Tracks a server page holds; the downloaded list is one page of all its tracks.
	/// </summary>
	private int PageSize()
	{
		return searchMode == LIST_DOWNLOADED ? serverTrackAvailableList.Count : TRACK_CACHE_SIZE;
	}
	
	/// <summary>
	/// Thin wrapper that deletes the selected track through Navigation_Intermediate.
	/// </summary>
	public void DeleteTrack()
	{
		CallDeleteTrack();
	}

	private void CallDeleteTrack()
	{
		Navigation_Intermediate.DeleteTrack(currentTrackInfo);
	}
	
	public void RateTrack(int rateStars)
	{
		CallRateTrack( rateStars );
	}
	
	private void CallRateTrack(int rateStars)
	{
		// Same call Functionality_Contest makes, but with "0" as the last argument instead of "1".
		Navigation_Intermediate.RateTrack(currentTrackInfo, rateStars,"0");
	}
	
	void Update()
	{
	}
}

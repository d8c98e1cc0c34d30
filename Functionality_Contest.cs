/*
 * Loads the contest qualifier list from the server, takes out the track flagged as winner,
 * shuffles the rest and lets the player cycle through them with a MontaPista preview. Request
 * sends the list call. MessageSharingTrack, subscribed while the component is enabled, receives
 * the reply and rebuilds serverTrackAvailableList. The winner and qualifier categories switch
 * currentTrackInfo between winnerTrack and the list. Race, download, delete and rate then act on
 * that selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Functionality_Contest : MonoBehaviour {
	#region Singleton
	
	private static Functionality_Contest _instance = null;
	
	public static Functionality_Contest Instance {
		get {
			return _instance;
		}
	}
	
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
	
	/// <summary>
	/// Number of tracks asked for per qualifier request.
	/// </summary>
	public const int MAX_QUALIFIERS = 11;
	
	//--------------------------------------------------------
	
	public List<CustomTrackInfo> serverTrackAvailableList = new List<CustomTrackInfo>();//guarda a lista final em random mode para q o user nao consiga prever o ultimo.
	public CustomTrackInfo currentTrackInfo;
	
	
	public MontaPista trackPreviewLoader;
	
	private int currentTrackIndex;
	
	private int totalTracksAvailable;
	
	/// <summary>
	/// Entry whose TrackWinner is 1. It is kept out of the list, and if several arrive the last one
	/// wins. It keeps its old value when a reply carries no winner.
	/// </summary>
	private CustomTrackInfo winnerTrack; 
	
	private bool showMessage;	

	void OnEnable()
	{
		ShareTrackManager.onChangedState += MessageSharingTrack;
	}
	
	void OnDisable()
	{
		ShareTrackManager.onChangedState -= MessageSharingTrack;
	}

	void Start()
	{
        // While the warning panel is shown, nothing is requested automatically, so Request has to
        // be called from elsewhere.
        if (!Navigation_Contest.Instance.PANEL_CONTEST_USER_GENERATED_CONTENT_WARNING.activeSelf)
        {
            Request();
        }
	}
	
	public void Request()
	{
		showMessage = true;
		ShareTrackManager.Instance.RequestListTrackQualifiers(MAX_QUALIFIERS.ToString(),"0",MainScript.PLATFORM,MainScript.VERSION);
		// After 0.15 s this selects the first list entry. If the reply has not arrived by then,
		// the list is still empty or stale and nothing new is selected.
		StartCoroutine(CallInitializeContestFunctionality());
	}

	private IEnumerator CallInitializeContestFunctionality()
	{
		yield return new WaitForSeconds(.15f);

		currentTrackIndex = 0;
		if(serverTrackAvailableList.Count > 0)
		{
			currentTrackInfo = serverTrackAvailableList[currentTrackIndex];
		}
	}

    /// <summary>
    /// Changes only the selection and the preview, not the interface.
    /// </summary>
    public void CallWinnerCategory()
    {
        if (winnerTrack == null)
        {
            Debug.Log("NO WINNER!");
            return;
        }

		currentTrackInfo = winnerTrack;
		
		if (trackPreviewLoader)
		{
			trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
			trackPreviewLoader.pistaTracado = currentTrackInfo.TrackDesign;
			trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
		}
    }

    public void CallQualifiersCategory()
    {
        currentTrackIndex = 0;
		if(serverTrackAvailableList.Count > 0)
		{
        	currentTrackInfo = serverTrackAvailableList[currentTrackIndex];
		}
		else
		{
			return;
		}
		    
        if (trackPreviewLoader)
        {
            trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
            trackPreviewLoader.pistaTracado = currentTrackInfo.TrackDesign;
            trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
        }
    }

	/// <summary>
	/// Wraps at both ends. With 4 tracks, index 3 going up becomes 0, and index 0 going down
	/// becomes 3. On an empty list the lookup throws ArgumentOutOfRangeException.
	/// </summary>
	public void SetCurrentTrack(bool pageUp)
	{
		if(pageUp)
		{
			if(currentTrackIndex < serverTrackAvailableList.Count-1)
			{
				currentTrackIndex++;
			}
			else
			{
				currentTrackIndex = 0;
			}
		}
		else
		{
			if(currentTrackIndex > 0)
			{
				currentTrackIndex--;
			}
			else
			{
				currentTrackIndex = serverTrackAvailableList.Count-1;
			}
		}
		
		currentTrackInfo = serverTrackAvailableList[currentTrackIndex];
		
		if(trackPreviewLoader)
		{
			trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
			trackPreviewLoader.pistaTracado = currentTrackInfo.TrackDesign;
			trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
		}
	}
	
	public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message)
	{
        if(state == ServerManager.SMStates.REQUEST && showMessage == true)
        {
            Navigation_Contest.Instance.ConnectingMessage();
            showMessage = false;
        }

        else if ( state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT )
        {
            Navigation_Contest.Instance.ConnectingMessageClose();
            Navigation_Contest.Instance.ConnectingMessageError();
        }
			
        else if ( state == ServerManager.SMStates.TRANSACTION_FINISHED_OK)
        {
            if (message is ListTrackMessageJSON)
            {
                ListTrackMessageJSON listTrackMessage = (ListTrackMessageJSON)message;
                
                serverTrackAvailableList.Clear();
                
                for (int i = 0; i < listTrackMessage.listTracks.Count; i++)
                {
                    TrackInfo trackInfo = (TrackInfo) (listTrackMessage.listTracks[i]);
                    
                    CustomTrackInfo newInfo = new CustomTrackInfo();
                    
                    newInfo.TrackName = trackInfo.name;
                    newInfo.Username = trackInfo.createdBy;
                    newInfo.TrackID = int.Parse(trackInfo.idUserTrack);
                    newInfo.TotalDownloads = trackInfo.downloaded;
                    newInfo.TrackDesign = trackInfo.content;
                    newInfo.RateAverage = int.Parse(trackInfo.ratingAverage);
                    newInfo.TrackVersion = int.Parse(trackInfo.trackVersion);
                    newInfo.PlayerCountry = trackInfo.country;

                    // Parsed like the other numeric fields, so a non-numeric value throws and ends
                    // the handler.
                    newInfo.TrackWinner = int.Parse(trackInfo.trackWinner);

                    string newTime = HTRUtils.FmtTime(trackInfo.bestLap);
                    newInfo.BestLap = HTRUtils.GetFromFmtTime(newTime);
                    
                    newInfo.IsPlayer = false;
                    newInfo.IsShared = true;
                    newInfo.IsClosed = true;

                    // Marks the entry as a contest track.
                    newInfo.TrackContest = 1;
                    
                    if(newInfo.TrackWinner == 1)
                    {
                        winnerTrack = newInfo;
                        // Switches selection and preview to the winner immediately, while parsing
                        // is still going on.
                        CallWinnerCategory();
                    }
                    else
                    {
                        serverTrackAvailableList.Add(newInfo);
                    }
                }

                // Shuffles only after the list is complete and the winner has been removed.
                RandomTrackInfo();
            }
			
			Navigation_Contest.Instance.ConnectingMessageClose();
		}
	}
	
	public void StartRace()
	{
        MainScript.cenaRetornoPlayerTrack = Application.loadedLevelName;

        MainScript.currentGameMode = MainScript.GameModes.Contest;

        // With nothing selected, the mode and return scene are set but no scene is loaded.
        if (currentTrackInfo != null)
        {
            TrackEditor.Pistanome = currentTrackInfo.TrackName;
            PistaPlayerEd.pistaPlayerVec = PlayerPrefsX.ConvertStringtoIntArray(currentTrackInfo.TrackDesign);
            PistaPlayerEd.customTrackInfo = currentTrackInfo;
            
            MainScript.isCustomTrack = true;
            
            Navigation_Loading.nextLevel = "PistaPlayer_plus";
            
            Application.LoadLevel("Loading_Plus_Mobile_New");
        }
	}
	
	public void DownloadTrack()
	{
        Navigation_Intermediate.DownloadTrack(currentTrackInfo);
	}

	public void DeleteTrack()
	{
		// The coroutine calls delete at once; its later wait does nothing else.
		StartCoroutine(CallDeleteTrack());
	}
	
	private IEnumerator CallDeleteTrack()
	{
        Navigation_Intermediate.DeleteTrack(currentTrackInfo);

		yield return new WaitForSeconds(.15f);
	}

	public void RateTrack(int rateStars)
	{
		StartCoroutine(CallRateTrack( rateStars ));
	}

	/// <summary>
	/// After rating and a 0.15 s wait, it re-selects the active contest tab to refresh it.
	/// </summary>
	private IEnumerator CallRateTrack(int rateStars)
	{
        Navigation_Intermediate.RateTrack(currentTrackInfo, rateStars, "1");

		yield return new WaitForSeconds(.15f);
        if (Navigation_Contest.Instance.MODE_CURR_WINNER)
        {
            Navigation_Contest.Instance.SelectContestModeCurrentWinner();
        }
        else
        {
            Navigation_Contest.Instance.SelectContestModeQualifiers();
        }
	}
	
	/// <summary>
	/// Shuffle by rejection: for each slot, it draws random indices until the track's ID is not yet
	/// in localCounter, swaps that track into the slot and records its ID. Example with IDs 7,8,9:
	/// slot 0 draws index 2 and gives 9,8,7. Slot 1 rejects 9 and accepts 8. Slot 2 keeps 7.
	/// </summary>
	private void RandomTrackInfo()
	{
		int total = serverTrackAvailableList.Count;
		
		int[] localCounter = new int[total]; 
		
		for(int currentTrackIndex = 0; currentTrackIndex < total; currentTrackIndex++)
		{
			int locatedOne = -1;
			int checkingOne = 0;
			
			do
			{
				locatedOne = Random.Range(0, total);
				
				for(checkingOne = 0; checkingOne < localCounter.Length; checkingOne++)
				{
					if(localCounter[checkingOne] == serverTrackAvailableList[locatedOne].TrackID)
					{
						//already exists
						break;
					}
				}
			}
			while(checkingOne < localCounter.Length);
			
			//switch info of new track
			
			CustomTrackInfo tempTrackStorage = serverTrackAvailableList[currentTrackIndex];
			serverTrackAvailableList[currentTrackIndex] = serverTrackAvailableList[locatedOne];
			serverTrackAvailableList[locatedOne] = tempTrackStorage;
			localCounter[currentTrackIndex] = serverTrackAvailableList[currentTrackIndex].TrackID;
		}
	}

	void Update()
	{
	}
}

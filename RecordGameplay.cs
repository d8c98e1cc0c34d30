using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class RecordGameplay : MonoBehaviour {

	private const string REQUEST_ADD_GHOST_DATA_URL	= "http://www.ghosts.example/games/htr/user_ghost_mode/add_ghost_data.php";

    ///What is the recording status?
    private RecordStatus recordStatus;
    ///When did we start recording?
    private float startedRecording;
    ///When did we Pause recording?
    private float pausedAt;
    ///Done?
    private bool done;
	///Data uploaded to the end?
	private bool uploadDone;
    
	public 	int 	size;
	
    ///We stored the total time when we have stopped
    ///our recording.
    private float stoppedAtLength;
    ///The actions we received.
    private List<RecordedEvent> replayData = new List<RecordedEvent>();

    ///The output buffer to avoid creating too much garbage.
    private StringBuilder output = new StringBuilder();
    
    void Update()
    {
    	size = replayData.Count;
    }
    
    
    void Awake()
    {
        //we auto-start the recording on awake.
        StartRecording();
    }

    /// <summary>
    /// Determines whether the output is done or not.
    /// </summary>
    /// <returns><c>true</c> if this instance is output done; otherwise, <c>false</c>.</returns>
    public bool IsOutputDone()
    {
        return done;
    }

    /// <summary>
    /// Returns the current record time.
    /// </summary>
    public float RecordTime()
    {
        return Time.realtimeSinceStartup - startedRecording;
    }

    /// <summary>
    /// Well... this method pauses the recording.
    /// </summary>
    public void PauseRecording()
    {
        pausedAt = RecordTime();
        recordStatus = RecordStatus.paused;
    }

    /// <summary>
    /// Restarts the recording at the specified time.
    /// </summary>
	/// <param name="startTime">time to start record.</param>
    public void StartRecording(float startTime)
    {
        if (replayData.Count >= 0)
        {
            for (int i = replayData.Count - 1;i >= 0; i--)
            {
                RecordedEvent action = replayData[i];
				if ( action.time >= startTime )
					replayData.Remove(action);
            }
        }

        pausedAt = startTime;
        StartRecording();
    }

    /// <summary>
    /// Starts the recording of a gameplay.
    /// </summary>
    public void StartRecording()
    {
        if (recordStatus == RecordStatus.paused)
        {
            startedRecording = Time.realtimeSinceStartup - pausedAt;
        }
        else
        {
            startedRecording = Time.realtimeSinceStartup;
            replayData = new List<RecordedEvent>();
        }
        recordStatus = RecordStatus.recording;
    }

    /// <summary>
    /// Determines whether this instance is recording.
    /// </summary>
    public bool IsRecording()
    {
        return recordStatus == RecordStatus.recording;
    }

    /// <summary>
    /// Determines whether this instance is paused.
    /// </summary>
    public bool IsPaused()
    {
        return recordStatus == RecordStatus.paused;
    }

    /// <summary>
    /// Adds an action.
    /// </summary>
    public void AddAction(RecordActions action)
    {
        AddAction(action, Vector3.zero);
    }

    /// <summary>
    /// Adds an action with a position.
    /// </summary>
    public void AddAction(RecordActions action, Vector3 position)
    {
        AddAction(action, position, Vector3.zero);
    }
    /// <summary>
    /// Adds an action.
    /// </summary>
    public void AddAction(RecordActions action, Vector3 position, Vector3 rotation)
    {
        if (!IsRecording())
        {
            return;
        }
        
        RecordedEvent obj = new RecordedEvent();
        obj.recordedAction = action;
        obj.position = position;
		obj.rotation = rotation;
        obj.time = RecordTime();
        
        replayData.Add(obj);
    }
    
	public void AddAction(RecordActions actions, Vector3 position, Vector3 rotation, float time)
	{		
		RecordedEvent obj = new RecordedEvent();
		obj.recordedAction = actions;
		obj.position = position;
		obj.rotation = rotation;
		obj.time = time;
		replayData.Add(obj);
	}
	
	
    /// <summary>
    /// Stops the recording.
    /// </summary>
    public void StopRecording()
    {
        if (recordStatus != RecordStatus.recording)
        {
            Debug.LogError("Cant STOP!");
        }
        stoppedAtLength = RecordTime();
        recordStatus = RecordStatus.stopped;
    }
    
    /// <summary>
    /// Gets the last record length.
    /// </summary>
    public float LastRecordLength()
    {
        if (recordStatus == RecordStatus.paused)
        {
            return pausedAt;
        }
        if (recordStatus != RecordStatus.stopped)
        {
            return RecordTime();
        }
        return stoppedAtLength;
    }
    
    /// <summary>
    /// Returns a readable string of the data.
    /// </summary>
    public string RecordedDataToReadableString()
    {
        string returner = "Replay data:\n";
        
        foreach (RecordedEvent action in replayData)
        {
            returner += action.time + ": " + action.recordedAction +"\n";
        }
        
        return returner;
    }


	///Method to coroutine that convert record queue to a text file, so 
	///we can upload this raw data to server.
    public IEnumerator RecordedDataToString()
    {
        output = new StringBuilder();
        
        float timeStartMethod = Time.realtimeSinceStartup;
        done = false;

        int i = 0; // do not use foreach, not thread/time safe! 
        while (replayData.Count > i)
        {			
			RecordedEvent action = replayData[i];

			//wait at next frame if the method is taking too long
            if ((Time.realtimeSinceStartup - timeStartMethod) >= 0.1f)
            {
                timeStartMethod = Time.realtimeSinceStartup;
                yield return 0;
			}
			
            output.Append(action.time).Append("#");
            output.Append((int)action.recordedAction).Append("#");
            output.Append(Utils.Vector3ToString(action.position)).Append("#");
			output.Append(Utils.Vector3ToString(action.rotation)).Append("\n");

            i++;
        }
        
        done = true;
    }

    /// <summary>
    /// Gets the output data.
    /// </summary>
    public string GetOutputData()
    {
        if (!done)
        {
            Debug.LogError("Output isnt ready to be read!");
        }
        return output.ToString();
    }


    /// <summary>
    /// Gets the events list..
    /// </summary>
    public List<RecordedEvent> GetEventsList()
    {
        return replayData;
    }

	public void SetEventList(List<RecordedEvent> list){
		replayData = list;
	}
	
	public IEnumerator UploadData( float playerTotalTime, int playerSlotNumber ) {
		
		uploadDone = false;
		yield return null;
		
		//check if our ghost mode is the fastest...
		float totalTime = -1f;
		GameObject objFromServer = GameObject.Find ( MainScript.KEY_CURRENT_GHOST_MODE_DATA );
		if ( objFromServer != null ) {
			GhostModeFromServer ghostModeFromServer = objFromServer.GetComponent< GhostModeFromServer >();
			if ( ghostModeFromServer != null ) {				
				float.TryParse( ghostModeFromServer.GhostData.TotalTime, NumberStyles.Float, CultureInfo.InvariantCulture, out totalTime );
			}
		}
		
		if ( totalTime == -1f || totalTime > playerTotalTime ) {
			//upload our raw data to server, convert the queue into a text file
			StartCoroutine( RecordedDataToString() );
			while(IsOutputDone()==false)
				yield return null;
			
			string userLapData = GetOutputData();
			
			//create the www object and call the php method do add our data
			WWWForm form = new WWWForm();
	       	form.AddField ( "identifer", WWW.EscapeURL( SystemInfo.deviceUniqueIdentifier ) );
			if ( MainScript.PlayerCountryCode == null )
				MainScript.PlayerCountryCode = string.Empty;
			
			form.AddField ( "playerCountry", WWW.EscapeURL( MainScript.PlayerCountryCode ) );
	       	form.AddField ( "totalTime", WWW.EscapeURL( playerTotalTime.ToString() ) );
	       	
	       	//car log
			form.AddField ( "idCar", MainScript.Equipamentos[ 0 ] );
			form.AddField ( "idEngine", MainScript.Equipamentos[ 8 ] );
	       	form.AddField ( "idChassi", MainScript.Equipamentos[ 1 ] );
	       	form.AddField ( "idTire", MainScript.Equipamentos[ 4 ] );
	       	
	       	//track info
			form.AddField ( "trackName", HTRUtils.GetTrackName( Application.loadedLevelName ) );
	       	form.AddField ( "slotNumber", WWW.EscapeURL( playerSlotNumber.ToString() ) );
	       	
	       	//platform
			form.AddField ( "platform", WWW.EscapeURL( MainScript.PLATFORM ) );
			form.AddField ( "store", WWW.EscapeURL( MainScript.STORE ) );			
	       	form.AddField ( "version", WWW.EscapeURL( MainScript.VERSION ) );
	       	form.AddField ( "playerName", WWW.EscapeURL( MainScript.PlayerName ) );
	       	
	       	//raw data of lap
	       	form.AddField ( "rawData", WWW.EscapeURL( userLapData ) );
	       	form.AddField ( "hash", HTRUtils.Md5Sum( HTRUtils.GetRandomCoseno()) );
	       	
	       	WWW w = new WWW( RecordGameplay.REQUEST_ADD_GHOST_DATA_URL, form);
		}
		
		uploadDone = true;
		
	}    

}

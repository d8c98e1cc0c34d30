/*
 * Runs in a loading scene and chooses between loading the next scene at once and first fetching
 * ghost race data for it. Start clears any earlier ghost-data object and, when ghost mode is on
 * and nextLevel is a gameplay scene, starts RequestGhostModeData. Update keeps calling
 * LoadNextLevel until the coroutine sets requestFinished, then copies requestSucessful into
 * MainScript.GhostDataLoadedSucessful before loading. The coroutine posts the track and a random
 * slot, waits up to MAX_REQUEST_TIME, and parses a reply made of a length prefix, a JSON header
 * and newline-separated replay events. On success it leaves a persistent GameObject carrying
 * GhostModeFromServer for the next scene.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Navigation_Loading : MonoBehaviour {
	private const string REQUEST_GET_GHOST_DATA_URL = "http://www.trackserver.example/games/htr/user_ghost_mode/get_ghost_data.php";

    static int MAX_REQUEST_TIME = 2000;
	/// <summary>
	/// Being static, the value is held across scene loads and is what both Start and Update read.
	/// </summary>
	[NonSerialized] public static string nextLevel = "Menu_Plus_Mobile_New";

    const float maxLoadTime = 20f;

	/// <summary>
	/// Written only by the coroutine. In ghost mode, Update waits for this to become true before
	/// loading.
	/// </summary>
	bool requestFinished;
	bool requestSucessful;
	public bool isGameplayScene =false;
	AsyncOperation async = null;
	public GameObject loadingFeedback;
	public PagingMarker loadingFeedbackPaging;
	float loadTime;

	void Start () {
		// The previous ghost data object is found by name and destroyed so a failed request cannot
		// leave stale data for the next race.
		GameObject ghostData = GameObject.Find(MainScript.KEY_CURRENT_GHOST_MODE_DATA);
		if(ghostData != null)
		{
			Destroy(ghostData);
		}
		if (MainScript.currentGameMode == MainScript.GameModes.GhostMode)
		{
			MainScript.GhostModeEnabled = true;
		}
		else
		{
			MainScript.GhostModeEnabled = false;
		}
		if(nextLevel != null && MainScript.GhostModeEnabled)
		{
            isGameplayScene = false;
            // The loop stops before the last entry of cenasGameplay. With 15 names, only indices
            // 0–13 count as gameplay scenes.
            for (int i = 0; i < MainScript.cenasGameplay.Length - 1; i++)
            {
                if (nextLevel == MainScript.cenasGameplay[i])
                {
                    isGameplayScene = true;
                    break;
                }
            }
			if(isGameplayScene)
			{               
				// The integer overload excludes the upper bound, so the slot is 0 to 3.
				int slot = UnityEngine.Random.Range(0,4);
				loadingFeedback.SetActive(true);
				string trackName = HTRUtils.GetTrackName(nextLevel) ;
				StartCoroutine(RequestGhostModeData(slot,trackName));
			}
		}
	}

	void LoadNextLevel()
	{
		TapjoyManager.GetInstance().HideBannerAd();
		// These three scene names are loaded without sending a statistic.
		if(nextLevel != "GalbeLorIntro" && nextLevel != "GalbeLorAutoSaveInfo" && nextLevel != "Intro_pc") {
			SendStatistics.send(nextLevel);
		}
		Application.LoadLevel(nextLevel);
	}

	void Update () {
		if(nextLevel != null){
			if(MainScript.GhostModeEnabled && isGameplayScene)
			{
                if (requestFinished) {
                    MainScript.GhostDataLoadedSucessful = requestSucessful;
                    LoadNextLevel();
                }
			}
			else{
				LoadNextLevel();
			}
		}
	}

	IEnumerator RequestGhostModeData(int slotNumber,string trackName)
    {
		requestFinished = false;
		requestSucessful = false;
		string hash = HTRUtils.Md5Sum(HTRUtils.GetRandomCoseno());
		WWWManager manager = new WWWManager(REQUEST_GET_GHOST_DATA_URL, false);
		
		manager.AddField("track", trackName);
		manager.AddField("slot", slotNumber);
		manager.AddField("platform", MainScript.PLATFORM);
		manager.AddField("version", MainScript.VERSION);
		manager.AddField("hash", hash);
		
		float requestStartTime = Time.realtimeSinceStartup;
		
		manager.Submit();
		int countPoints = 0;
		// MAX_REQUEST_TIME is in milliseconds, realtimeSinceStartup in seconds.
		while(!manager.IsDone() && ((Time.realtimeSinceStartup- requestStartTime)*1000<= MAX_REQUEST_TIME))
		{	
			loadingFeedbackPaging.StartCoroutine(loadingFeedbackPaging.CallCoUpdate());
			
			yield return null;
		}
		if(manager.IsDone())
		{
			
			string json = manager.GetContent();
			// A reply without the length and brace below (a plain error message) is a failed
			// request.
			int pos = string.IsNullOrEmpty(json) ? -1 : json.IndexOf("{");
			int strLen;
			// pos > 0 requires at least one digit before the brace. For "27{…}rest", pos is 2 and
			// strLen 27, so jsonPart is the 27 characters from index 2 and rawData starts at index
			// 29.
			if(pos > 0 && int.TryParse(json.Substring(0,pos), out strLen))
			{
				string jsonPart = json.Substring(pos,strLen);
				string rawData = json.Substring(strLen+pos);
				object obj = MiniParseJSON.JsonDecode(jsonPart);
				if(obj is Hashtable)
				{
					Hashtable info = (Hashtable)obj;
					int error;
					int.TryParse(info[ "error" ].ToString(),out error);
					string msgError = (string)info["msgError"];
					// Only an error value of 0 leads to building ghost data.
					if(error == 0)
					{
						
						ArrayList listGhostTrackInfo = (ArrayList)info["arrInfo"];
						// Any existing data object is replaced by a freshly created one carrying a
						// GhostModeFromServer component.
						GameObject.Destroy(GameObject.Find(MainScript.KEY_CURRENT_GHOST_MODE_DATA));
						GameObject objFromServer = new GameObject(MainScript.KEY_CURRENT_GHOST_MODE_DATA);
						objFromServer.AddComponent<GhostModeFromServer>();
						GhostModeFromServer ghostModeFromServer = objFromServer.GetComponent<GhostModeFromServer>();
						float timeStartMethod = Time.realtimeSinceStartup;
						
						GhostTrackInfo ghostTrackInfo = null;
						if(error == 0)
						{
							// Each Hashtable entry overwrites ghostTrackInfo, so only the last one
							// is kept.
							for(int i=0;i<listGhostTrackInfo.Count;i++)
							{
								if(listGhostTrackInfo[i] is Hashtable)
								{
									Hashtable ghostInfo = (Hashtable)listGhostTrackInfo[i];
									
									ghostTrackInfo = new GhostTrackInfo();
									ghostTrackInfo.GhostId = (string)ghostInfo[ "id" ];
									ghostTrackInfo.IdCar = (string)ghostInfo[ "idCar" ];
									ghostTrackInfo.IdChassi = (string)ghostInfo[ "idChassi" ];
									ghostTrackInfo.IdEngine = (string)ghostInfo[ "idEngine" ];
									ghostTrackInfo.IdTire = (string)ghostInfo[ "idTire" ];
									ghostTrackInfo.IdTrack = (string)ghostInfo[ "idTrack" ];
									ghostTrackInfo.PlayerName = (string)ghostInfo[ "playerName" ];
									ghostTrackInfo.TotalTime = (string)ghostInfo[ "totalTime" ];
									ghostTrackInfo.Country = (string)ghostInfo["country"];
									ghostTrackInfo.SlotNumber = slotNumber.ToString();
								}
							}
						}
							
						// A header entry without replay text, or replay text without an entry,
						// leaves requestSucessful false.
						if(ghostTrackInfo != null && !String.IsNullOrEmpty(rawData))
						{	
							
							StringBuilder builder = new StringBuilder(rawData);
							List<RecordedEvent> replayData = new List<RecordedEvent>();
							// Returns control for a frame each time 0.03 s has passed since
							// timeStartMethod.
							for (int i = 0; i < builder.Length; i++) {
								//In this PC environment there is no problem to limmiting cpu usage.
								if (((Time.realtimeSinceStartup- timeStartMethod)>=0.03f))
								{
									loadingFeedbackPaging.StartCoroutine(loadingFeedbackPaging.CallCoUpdate());
									
									yield return null;
									timeStartMethod = Time.realtimeSinceStartup;
								}
								StringBuilder line = new StringBuilder();
								// Collects characters up to the newline. The outer loop's i++ then
								// steps past that newline.
								while (i < builder.Length && !builder[i].Equals('\n')) {
									line.Append(builder[i]);
									i++;
								}
								if (line.Length > 0) {
									// Lines have the form time#action#position#rotation. Missing
									// or unparsable fields become 0 or Vector3.zero, so "1.5#2"
									// gives time 1.5, action 2 and zero vectors.
									string[] chunks = line.ToString().Split('#');
									
									float time = 0.0f;
									if (chunks.Length >= 1) {
										float.TryParse(chunks[0], out time);
									}
									
									int action = 0;
									if (chunks.Length >= 2) {
										int.TryParse(chunks[1], out action);
									}
									
									Vector3 position;
									if (chunks.Length >= 3) {
										position = Utils.StringToVector3(chunks[2]);
									} else {
										position = Vector3.zero;
									}
									
									Vector3 rotation;
									if (chunks.Length >= 4) {
										rotation = Utils.StringToVector3(chunks[3]);
									} else {
										rotation = Vector3.zero;
									}
									
									RecordedEvent reEvent = new RecordedEvent();
									reEvent.recordedAction = (RecordActions)action;
									reEvent.time = time;
									reEvent.rotation = rotation;
									reEvent.position = position;
									replayData.Add(reEvent);
								}
							}
							
							ghostModeFromServer.GhostData = ghostTrackInfo;
							ghostModeFromServer.ReplayData = replayData;
							// The object must outlive the scene change that Update triggers right
							// after requestFinished is set.
							GameObject.DontDestroyOnLoad(objFromServer);
							requestSucessful = true;
						}
					}
				}
			}
		}
		// Set on every path, including timeout and bad replies, so Update never waits forever.
		requestFinished = true;
    }
}

/*
 * Downloads ghost data for a track into a four-entry array, with one coroutine for each slot from
 * 0 to 3. Each coroutine posts the track, slot, platform, version and a hash, then waits up to
 * MAX_REQUEST_TIME seconds of real time. On a JSON reply whose error is 0, it stores a
 * GhostTrackInfo in its slot. GetFastestPlayerData later reads either one slot or the fastest of
 * all four.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GhostModeRequestManager : MonoBehaviour {

	private const string REQUEST_GET_GHOST_DATA_URL = "http://www.games-server.example/games/htr/user_ghost_mode/get_ghost_data_sample.php";
	
	private static GhostModeRequestManager _instance;
	/// <summary>
	/// Seconds, compared against Time.realtimeSinceStartup, so Time.timeScale does not stretch the
	/// wait.
	/// </summary>
	private static int MAX_REQUEST_TIME = 60;
	private bool requestFinished;
	private bool requestSucessful;
	
	public PagingMarker loadingFeedbackPaging;
	
	private GhostTrackInfo[] ghostData;
	
	public static GhostModeRequestManager Instance {
		get {
			return _instance;
		}
	}
	
	private void Awake() {
		
        if(_instance != null && _instance != this) {
            Destroy(this);
        } else {
            _instance = this;
        }
	}
	
	public void LoadFastestPlayer(string trackName) {
		 
		// A fresh array discards earlier results. The four requests run at the same time and can
		// fill their slots in any order.
		ghostData = new GhostTrackInfo[4];
		
		for (int i = 0; i < 4; i++) {
			StartCoroutine(RequestGhostModeData(i, trackName));
		}
	}
	
	
	public void LoadFastestPlayer(string customTrackName, int customTrackId) {
		ghostData = new GhostTrackInfo[4];
		
		for (int i = 0; i < 4; i++) {
			StartCoroutine(RequestGhostModeData(i, customTrackName, customTrackId));
		}	
	}
	
	public GhostTrackInfo GetFastestPlayerData() {
		return this.GetFastestPlayerData(-1);
	}
	
	public GhostTrackInfo GetFastestPlayerData(int slotIndex) {
		// A negative index asks for the fastest slot, which is null until all four slots are
		// filled. With times 62.1, 58.4, 60.0 and 59.9, slot 1 is returned; on a tie the lower
		// slot wins.
		if (slotIndex < 0) {
			float minorTime = 0;
			int minorTimeIndex = 0;
			
			for (int i = 0; i < this.ghostData.Length; i++) {
				if (this.ghostData[i] == null) {
					return null;
				}
				
				if (i == 0) {
					minorTime = float.Parse(ghostData[i].TotalTime, CultureInfo.InvariantCulture);
				} 
	
				float timeValue = float.Parse(ghostData[i].TotalTime, CultureInfo.InvariantCulture);
				if (timeValue < minorTime) {
					minorTime = timeValue;
					minorTimeIndex = i;
				}
			}
			
			return this.ghostData[minorTimeIndex];
		} else {
			return this.ghostData[slotIndex];
		}
	}
	
	private IEnumerator RequestGhostModeData(int slotNumber, string trackName) {
		
		this.requestFinished = false;
		this.requestSucessful = false;
		
		ghostData[slotNumber] = null;
		trackName = HTRUtils.GetTrackName(trackName);

		string hash = HTRUtils.Md5Sum(HTRUtils.GetRandomCoseno()); 

		WWWManager manager = new WWWManager(REQUEST_GET_GHOST_DATA_URL, false);
	  	manager.AddField("track", trackName);
	  	manager.AddField("slot", slotNumber);
	  	manager.AddField("platform", MainScript.PLATFORM);
	  	manager.AddField("version", MainScript.VERSION);
	  	manager.AddField ("hash", hash);
	  	
	  	float requestStartTime = Time.realtimeSinceStartup;

		manager.Submit();
					
		// Polls once per frame until the download ends or the time limit passes, starting the
		// loading indicator's CallCoUpdate coroutine each frame.
		while (!manager.IsDone() && Time.realtimeSinceStartup - requestStartTime <= MAX_REQUEST_TIME) {

			if (this.loadingFeedbackPaging != null) {
				
				this.loadingFeedbackPaging.StartCoroutine(this.loadingFeedbackPaging.CallCoUpdate());

			}
				
			yield return null;
			
		}
		
		// A timeout leaves IsDone false, so it takes the failure branch and shows the connection
		// error. A reply whose error is not 0 leaves the slot null and shows no message.
		if (manager.IsDone() && string.IsNullOrEmpty(manager.GetErrorMsg())) {
			String str = manager.GetContent();
			
			if (!string.IsNullOrEmpty (str)) {
				object objectFromJSON = MiniParseJSON.JsonDecode(str);
				
				
				if (objectFromJSON is Hashtable) {
					Hashtable table = (Hashtable) objectFromJSON;
					int error;
					Int32.TryParse(table["error"].ToString(), out error);
					string msgError = (string) table["msgError"];
					
					if (error == 0){
						ArrayList listGhostTrackInfo = (ArrayList) table["arrInfo"];
						
						float timeStartMethod = Time.realtimeSinceStartup;
						GhostTrackInfo ghostTrackInfo = null;
						
						if( error == 0)
						{
							// Each Hashtable entry replaces the previous one, so only the last
							// entry of arrInfo is kept, tagged with this request's slot; an empty
							// list stores null.
							for (int i = 0; i < listGhostTrackInfo.Count; i++)
							{
								if( listGhostTrackInfo[i] is Hashtable )
								{
									Hashtable ghostInfo = (Hashtable) listGhostTrackInfo[i];
									
									ghostTrackInfo = new GhostTrackInfo ();
									
									ghostTrackInfo.GhostId = (string) ghostInfo["id"];
									ghostTrackInfo.IdCar = (string) ghostInfo["idCar"];
									ghostTrackInfo.IdChassi = (string) ghostInfo["idChassi"];
									ghostTrackInfo.IdEngine = (string) ghostInfo["idEngine"];
									ghostTrackInfo.IdTire = (string) ghostInfo["idTire"];
									ghostTrackInfo.IdTrack = (string) ghostInfo["idTrack"];
									ghostTrackInfo.PlayerName = (string) ghostInfo["playerName"];
									ghostTrackInfo.TotalTime = (string) ghostInfo["totalTime"];
									ghostTrackInfo.Country = (string) ghostInfo["country"];
									ghostTrackInfo.SlotNumber = slotNumber.ToString();
									
								}
							}
																					

							this.ghostData[slotNumber] = ghostTrackInfo;
						}
					}
				}
			}
		} else {
			Debug.Log ("Ghost request failed: "+manager.GetErrorMsg());
			Navigation_RaceGhostMode.Instance.ConnectionErrorMessage();
		}
		
		this.requestFinished = true;
		 
	}
	
	private IEnumerator RequestGhostModeData(int slotNumber, string customTrackName, int customTrackId) {
		yield return null;
	}
	
}

/*
 * Submits the player's best lap to an online leaderboard and reports progress through
 * sendRecordStatus. SendRecord builds and submits the form, and Update then polls the request each
 * frame until it finishes and sets SUCCESSFULLY or FAILED. Only the first instance is kept in
 * _instance. bestLap and the custom track fields are static, so other code fills them before a
 * send.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

public class NetworkRecords : MonoBehaviour {

	public enum Status { NONE, SENDING, SUCCESSFULLY, FAILED };

	public static string bestLap = null;
	private WWWManager toPost = null;
	private bool sent = false;
	private bool cancelSend = false;

	public static string idCustomTrack = null;
	public static string versionCustomTrack = null;

	private string hashStr = @"HASH_SECRET_PLACEHOLDER";
	private string addScoreURL = @"http://leaderboard.example/games/htr/leaderboard/addscore_htr_plus_psvita.php";



	public NetworkRecords.Status sendRecordStatus = NetworkRecords.Status.NONE;

	public static NetworkRecords Instance
	{
		get 
		{
			return _instance;
		}
	}
	private static NetworkRecords _instance; //singleton

	public static bool viewRecordBT = false;

	private void fechaPopUpConfirmacao()
	{
	}


	void Awake()
	{
		// A duplicate destroys only this component, not its GameObject, and the first instance
		// stays current.
		if (_instance != null && _instance != this) 
		{
			Destroy(this);
		}
		else 
		{
			_instance = this;
			// A custom track's id and version are set again by PistaPlayerEd.Start; any other
			// race sends none.
			idCustomTrack = null;
			versionCustomTrack = null;
		}
	}

	// Use this for initialization
	void Start ()
	{
		toPost = null;
		sent = false;
		cancelSend = false;
		sendRecordStatus = NetworkRecords.Status.NONE;
	}

	/// <summary>
	/// Returns after one frame; the outcome comes later through Update, not through this coroutine.
	/// </summary>
	public IEnumerator SendRecord()
	{
		sent = false;
		cancelSend = false;
		sendRecordStatus = NetworkRecords.Status.NONE;

		toPost = new WWWManager(addScoreURL, false);
		toPost.AddField("name", WWW.EscapeURL(MainScript.PlayerName));
		toPost.AddField("score", bestLap);
		toPost.AddField("hash", HTRUtils.Md5Sum(hashStr));
		toPost.AddField("ip", SystemInfo.deviceUniqueIdentifier);
		toPost.AddField("track", HTRUtils.GetTrackName(Application.loadedLevelName));
		// Equipamentos slots 0, 1, 8 and 4 fill NomeDaBolha (looked up through nomesCarrosBD),
		// chassi, motor and pneu.
		toPost.AddField("NomeDaBolha", MainScript.nomesCarrosBD[MainScript.Equipamentos[0]]);
		
		toPost.AddField("chassi", MainScript.Equipamentos[1]);
		toPost.AddField("motor", MainScript.Equipamentos[8]);
		toPost.AddField("pneu", MainScript.Equipamentos[4]);
		// A null country code is replaced with an empty string before it is escaped.
		if (MainScript.PlayerCountryCode == null)
			MainScript.PlayerCountryCode = string.Empty;

		toPost.AddField("country", WWW.EscapeURL(MainScript.PlayerCountryCode));

		if (idCustomTrack != null)
			toPost.AddField("id_user_track", idCustomTrack);

		if(versionCustomTrack != null)
			toPost.AddField("track_version", versionCustomTrack);

		toPost.AddField("plataforma", MainScript.PLATFORM);

		sendRecordStatus = NetworkRecords.Status.SENDING;
		sent = true; //start monitoring the webpage for completion
		
		cancelSend = false;
		toPost.Submit();
		
		yield return null;
	}

	// Update is called once per frame
	void Update () 
	{
		// A pending cancel takes priority over polling and reports FAILED once.
		if(cancelSend)
		{
			sendRecordStatus = NetworkRecords.Status.FAILED;
			cancelSend = false;
		}
		else if (sent && toPost.IsDone()) //if we are sending
		{
			// A null or empty error message counts as success.
			if (string.IsNullOrEmpty(toPost.GetErrorMsg())) {
				sendRecordStatus = NetworkRecords.Status.SUCCESSFULLY;
			} else {
				sendRecordStatus = NetworkRecords.Status.FAILED;
			}
			sent = false;
		}
	}

	private void numeroPista()
	{
		LeaderBoard_Plus.numerodapista = MainScript.getIndex(Application.loadedLevelName.ToString());
	}
	
	private void ViewRecord()
	{
		LeaderBoard_Plus.viewRecords = false;
		numeroPista();
		HookedViews.RemoveRate();		
		NetworkRecordsView.trackName = Application.loadedLevelName;
		// NetworkRecordsView.Start reads these two statics when the records view opens.
		NetworkRecordsView.bestLap = bestLap;
		viewRecordBT = true;

		HUDController.verificaLevel();
	}

	// The record buttons are this object's children, off until a race earns a record to send.
	public static void EnableBtns()
	 {
		_instance.gameObject.SetActiveRecursively(true);
	}

}

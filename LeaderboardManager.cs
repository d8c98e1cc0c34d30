using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Client of the leaderboard server: Leaderboard asks for a track's best laps and the caller polls
/// GetTransactionState until the request has finished.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
	/// <summary>
	/// The finished states come after REQUEST, the failures after TRANSACTION_FINISHED_OK (and
	/// after 3): callers test state > TRANSACTION_FINISHED_OK and (int)state > 3.
	/// </summary>
	public enum SMStates
	{
		NONE,
		REQUEST,
		TRANSACTION_FINISHED_OK,
		TRANSACTION_FINISHED_OK_NO_RECORDS,
		TRANSACTION_FINISHED_FAILED,
		TRANSACTION_FINISHED_TIMEOUT
	}

	private const float MAX_REQUEST_TIME = 30f;

	private static LeaderboardManager _instance;

	private SMStates state = SMStates.NONE;
	private ArrayList records = new ArrayList();
	/// <summary>
	/// Counts the requests, so an answer to one replaced by a newer request is dropped.
	/// </summary>
	private int requestNumber;

	/// <summary>
	/// Created on first use on its own GameObject, kept across scenes.
	/// </summary>
	public static LeaderboardManager GetInstance()
	{
		if (_instance == null)
		{
			GameObject me = new GameObject("LeaderboardManager");
			DontDestroyOnLoad(me);
			_instance = me.AddComponent<LeaderboardManager>();
		}
		return _instance;
	}

	/// <summary>
	/// Asks for the track's leaderboard. score is the player's lap text ("0" for none), filter the
	/// period: "0" all time, "1" day, "2" week, "3" month.
	/// </summary>
	public void Leaderboard(string trackName, string score, string filter)
	{
		requestNumber++;
		state = SMStates.REQUEST;
		records = new ArrayList();
		StartCoroutine(Request(requestNumber, trackName, score, filter));
	}

	public SMStates GetTransactionState()
	{
		return state;
	}

	/// <summary>
	/// The rows of the last finished request (Record items), best first.
	/// </summary>
	public ArrayList GetLeaderboard()
	{
		return records;
	}

	private IEnumerator Request(int number, string trackName, string score, string filter)
	{
		WWWManager manager = new WWWManager(MainScript.REQUEST_LEADERBOARD_URL, false);
		manager.AddField("track", trackName);
		manager.AddField("score", score);
		manager.AddField("period", filter);
		manager.AddField("ip", SystemInfo.deviceUniqueIdentifier);
		manager.AddField("plataforma", MainScript.PLATFORM);

		float requestStartTime = Time.realtimeSinceStartup;
		manager.Submit();
		do
		{
			yield return null;
		}
		while (!manager.IsDone() && Time.realtimeSinceStartup - requestStartTime <= MAX_REQUEST_TIME);

		if (number != requestNumber)
		{
			yield break;
		}
		if (!manager.IsDone())
		{
			state = SMStates.TRANSACTION_FINISHED_TIMEOUT;
			yield break;
		}

		Hashtable table = MiniParseJSON.JsonDecode(manager.GetContent()) as Hashtable;
		if (table == null || Convert.ToString(table[ParseJSON.FIELD_ERROR], CultureInfo.InvariantCulture) != "0")
		{
			state = SMStates.TRANSACTION_FINISHED_FAILED;
			yield break;
		}
		ArrayList rows = table["arrRecords"] as ArrayList;
		if (rows != null)
		{
			foreach (object row in rows)
			{
				if (row is Hashtable)
				{
					records.Add(new Record((Hashtable) row));
				}
			}
		}
		state = records.Count > 0 ? SMStates.TRANSACTION_FINISHED_OK : SMStates.TRANSACTION_FINISHED_OK_NO_RECORDS;
	}
}

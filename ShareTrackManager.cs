using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Client of the shared-tracks server. Each request raises REQUEST at once, then on a later frame
/// one TRANSACTION_FINISHED_* state with the parsed reply (null when nothing readable came back).
/// </summary>
public class ShareTrackManager : ServerManager
{
	public enum Action
	{
		CREATE,
		UPDATE
	}

	public delegate void ChangedEventHandler(ServerManager.SMStates state, MessageJSON message);

	public static event ChangedEventHandler onChangedState;

	private const float MAX_REQUEST_TIME = 30f;

	private static ShareTrackManager _instance;

	/// <summary>
	/// Created on first use on its own GameObject, kept across scenes.
	/// </summary>
	public static ShareTrackManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject me = new GameObject("ShareTrackManager");
				DontDestroyOnLoad(me);
				_instance = me.AddComponent<ShareTrackManager>();
			}
			return _instance;
		}
	}

	public void RequestShareTrack(ShareTrackManager.Action action, string trackId, string userName, string trackName, string trackDesign, string platform, string version, string store, bool checkDuplicates, string hasEmail)
	{
		StartCoroutine(Transaction(MainScript.REQUEST_SHARE_TRACK_URL, false,
			"action", action.ToString(), "id", trackId, "userName", userName, "name", trackName, "content", trackDesign,
			"country", MainScript.PlayerCountryCode, "platform", platform, "version", version, "store", store,
			"checkDuplicates", checkDuplicates ? "1" : "0", "hasEmail", hasEmail));
	}

	/// <summary>
	/// searchMode is NEWEST or TOP_RATED; page counts from 0.
	/// </summary>
	public void RequestListTrack(string numTracks, string page, string searchMode, string platform, string version)
	{
		StartCoroutine(Transaction(MainScript.REQUEST_LIST_TRACK_URL, true,
			"numTracks", numTracks, "page", page, "searchMode", searchMode, "platform", platform, "version", version));
	}

	/// <summary>
	/// The contest's tracks; exactly one of them carries trackWinner "1".
	/// </summary>
	public void RequestListTrackQualifiers(string numTracks, string page, string platform, string version)
	{
		StartCoroutine(Transaction(MainScript.REQUEST_LIST_TRACK_QUALIFIERS_URL, true,
			"numTracks", numTracks, "page", page, "platform", platform, "version", version));
	}

	/// <summary>
	/// Counts a download of the track.
	/// </summary>
	public void RequestDownloadTrack(string trackId, string platform, string version, string contest)
	{
		StartCoroutine(Transaction(MainScript.REQUEST_DOWNLOAD_TRACK_URL, false,
			"id", trackId, "platform", platform, "version", version, "contest", contest));
	}

	/// <summary>
	/// rate is 1 to 5 stars; contest is "1" from the contest screens, "0" from the community.
	/// </summary>
	public void RequestRateTrack(string trackId, string rate, string platform, string version, string contest)
	{
		StartCoroutine(Transaction(MainScript.REQUEST_RATE_TRACK_URL, false,
			"id", trackId, "rate", rate, "platform", platform, "version", version, "contest", contest));
	}

	/// <summary>
	/// Each entry is "id-version"; the reply lists the tracks that have a newer version.
	/// </summary>
	public void RequestCheckTrackVersions(string[] trackInfo, string platform, string version)
	{
		StartCoroutine(Transaction(MainScript.REQUEST_CHECK_TRACK_VERSIONS_URL, true,
			"tracks", string.Join(",", trackInfo), "platform", platform, "version", version));
	}

	/// <summary>
	/// Signs the player up for the contest with the e-mail.
	/// </summary>
	public void RequestShareTrackContestRules(string email, string platform, string version)
	{
		StartCoroutine(Transaction(MainScript.REQUEST_SHARE_TRACK_CONTEST_RULES_URL, false,
			"email", email, "platform", platform, "version", version));
	}

	/// <summary>
	/// fields holds name, value pairs; the device's identifier goes with every request.
	/// </summary>
	private IEnumerator Transaction(string url, bool isList, params string[] fields)
	{
		WWWManager manager = new WWWManager(url, false);
		for (int i = 0; i + 1 < fields.Length; i += 2)
		{
			manager.AddField(fields[i], fields[i + 1]);
		}
		manager.AddField(ParseJSON.FIELD_IDENTIFIER, SystemInfo.deviceUniqueIdentifier);

		ChangeState(SMStates.REQUEST, null);
		float requestStartTime = Time.realtimeSinceStartup;
		manager.Submit();
		do
		{
			yield return null;
		}
		while (!manager.IsDone() && Time.realtimeSinceStartup - requestStartTime <= MAX_REQUEST_TIME);

		if (!manager.IsDone())
		{
			ChangeState(SMStates.TRANSACTION_FINISHED_TIMEOUT, null);
			yield break;
		}
		MessageJSON message = Parse(manager.GetContent(), isList);
		ChangeState(message != null && message.error == 0 ? SMStates.TRANSACTION_FINISHED_OK : SMStates.TRANSACTION_FINISHED_FAILED, message);
	}

	private static void ChangeState(SMStates state, MessageJSON message)
	{
		if (onChangedState != null)
		{
			onChangedState(state, message);
		}
	}

	/// <summary>
	/// Null unless the text is a JSON object; a missing or unreadable error code gives -1.
	/// </summary>
	private static MessageJSON Parse(string content, bool isList)
	{
		Hashtable table = MiniParseJSON.JsonDecode(content) as Hashtable;
		if (table == null)
		{
			return null;
		}
		MessageJSON message = isList ? new ListTrackMessageJSON() : new MessageJSON();
		int number;
		message.error = int.TryParse(Text(table, ParseJSON.FIELD_ERROR), out number) ? number : -1;
		message.msgError = Text(table, ParseJSON.FIELD_MSG_ERROR);
		message.id = Text(table, ParseJSON.FIELD_ID);
		int.TryParse(Text(table, ParseJSON.FIELD_TRACK_VERSION), out message.trackVersion);

		if (isList)
		{
			ListTrackMessageJSON list = (ListTrackMessageJSON) message;
			list.numPages = Text(table, ParseJSON.FIELD_NUM_PAGES);
			list.totalTracks = Text(table, ParseJSON.FIELD_TOTAL_TRACKS);
			ArrayList tracks = table[ParseJSON.FIELD_TRACK_INFO] as ArrayList;
			if (tracks != null)
			{
				foreach (object item in tracks)
				{
					Hashtable track = item as Hashtable;
					if (track != null)
					{
						TrackInfo info = new TrackInfo();
						info.idUserTrack = Text(track, ParseJSON.FIELD_ID_USER_TRACK);
						info.name = Text(track, ParseJSON.FIELD_NAME);
						info.createdBy = Text(track, ParseJSON.FIELD_CREATED_BY);
						info.content = Text(track, ParseJSON.FIELD_CONTENT);
						info.downloaded = Text(track, ParseJSON.FIELD_DOWNLOADED);
						info.ratingAverage = Text(track, ParseJSON.FIELD_RATING_AVERAGE);
						info.trackVersion = Text(track, ParseJSON.FIELD_TRACK_VERSION);
						info.country = Text(track, ParseJSON.FIELD_COUNTRY);
						info.trackWinner = Text(track, ParseJSON.FIELD_TRACK_WINNER);
						info.bestLap = Text(track, ParseJSON.FIELD_BEST_LAP);
						list.listTracks.Add(info);
					}
				}
			}
		}
		return message;
	}

	/// <summary>
	/// The value as text (numbers in the invariant culture), empty when absent.
	/// </summary>
	private static string Text(Hashtable table, string key)
	{
		return Convert.ToString(table[key], CultureInfo.InvariantCulture);
	}
}

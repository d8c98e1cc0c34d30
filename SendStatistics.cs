/*
 * Posts one statistics entry per call as a form carrying build, device and event fields, without
 * blocking the caller.
 */
using UnityEngine;

public class SendStatistics {

	/// <summary>
	/// Shared by all calls, so each send replaces the reference to the previous request.
	/// </summary>
	private static WWW toPost;
	
	public SendStatistics() {

	}
	
	public static void send(string str) {
		WWWForm stats = new WWWForm();
		stats.AddField("platform", MainScript.PLATFORM);
		stats.AddField("store", MainScript.STORE);
		stats.AddField("identifier", SystemInfo.deviceUniqueIdentifier);
		stats.AddField("scene_item", WWW.EscapeURL(str));
		stats.AddField("game", WWW.EscapeURL(MainScript.APP_NAME));
		// Creating the WWW starts the POST at once, and nothing here reads its result.
		toPost = new WWW("http://www.studio.example/games/htr/statistics.php", stats);
	}
}

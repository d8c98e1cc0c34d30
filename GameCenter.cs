/*
 * Reports achievements to Unity's Social API through a singleton created on first use, so callers
 * never need to place it in a scene. ReportAchievement marks an id as 100 percent complete and
 * remembers it in a list, so each id is reported at most once per instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCenter : MonoBehaviour {
	public static GameCenter Instance 
	{ get 
		{
			// The first access builds a new GameObject and adds this component to it, and Start
			// then keeps it across scene loads.
			if(instance == null)
			{
				var me = new GameObject("Game_Center");
				instance = me.AddComponent<GameCenter>();
			}
			return instance;
		}
	}
	private static GameCenter instance;
	
	/// <summary>
	/// Holds every achievement this instance has reported, including ones whose report failed, so
	/// that ReportAchievement can skip those ids later.
	/// </summary>
	private List<UnityEngine.SocialPlatforms.IAchievement> lista = new List<UnityEngine.SocialPlatforms.IAchievement>();
	
	#region Set you achievement ide here
	public static string first_track = "com.galbelor.mobile.htrplus.gc.first_track";
	public static string share_5_tracks = "id de achievement2";
	public static string share_20_tracks = "id de achievement3";
	public static string download_20_tracks = "id de achievement4";
	public static string download_50_tracks = "id de achievement5";
	public static string download_100_tracks = "id de achievement6";
	public static string piece_of_cake = "id de achievement7";
	public static string novice_racer = "com.galbelor.mobile.htrplus.gc.novice_racer";
	public static string advanced_racer = "com.galbelor.mobile.htrplus.gc.advanced_racer";
	public static string pro_racer = "com.galbelor.mobile.htrplus.gc.pro_racer";
	public static string skilled_racer = "id de achievement11";
	#endregion
	
	void Start()
	{
		// To make the GameCenter class instance indestructable, thus living across level loads
		DontDestroyOnLoad(this);
	}
   
	public void Login()
	{
	}
   
	public void ProcessAuthentication (bool success)
	{
	}
	
	public void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements)
	{
	}
	
	/*!
	 * \brief Use this method to report achievement.
	 * Usually you would do something like,
	 * 
	 * 		ReportAchievement(GameCenter.first_track);
	*/
	public void ReportAchievement(string achievementid)
	{
		// This is a linear search by id, and a repeated id returns here without contacting the
		// Social API.
		foreach (UnityEngine.SocialPlatforms.IAchievement achie in lista) {
			if(achie.id == achievementid)
				return;
		}
		UnityEngine.SocialPlatforms.IAchievement iachiev = UnityEngine.Social.CreateAchievement();
		iachiev.percentCompleted = 100f;
		iachiev.id = achievementid;
		// The achievement is added before the result arrives, so a later call with the same id
		// will not retry a failed report.
		lista.Add(iachiev);
		UnityEngine.Social.ReportProgress(iachiev.id, iachiev.percentCompleted, delegate(bool result) {
			Debug.Log(result ? string.Format("Successfully reported achievement {0}", achievementid)
                         	: string.Format("Failed to report achievement {0}", achievementid));
		});
	}
}

/*
 * Moves game state between MainScript's static fields and PlayerPrefsX storage, and sends a race
 * start to the singleton of the chosen mode. Downloaded custom tracks are kept as one id list
 * under "pistaNomes_downloaded" plus one string array per id under "trackInfo_" + id; the
 * download, delete and lookup methods all read or rewrite that pair. Most Load methods write
 * defaults when their key is missing, while SaveSlotsData and SavePlayerPositions write only if
 * their key already exists, so the matching load or some earlier write must come first.
 * CheckLastLevelUnlocked records newly finished tiers after a first place and returns the scene to
 * go to next.
 */
using System.Collections.Generic;
using UnityEngine;

public class Navigation_Intermediate : MonoBehaviour {

	public enum RaceType{Practice,Championship,ExtraTracks,GhostMode,YourTracks,Community,Contest};

	/// <summary>
	/// A mode whose singleton is null at call time is skipped silently, so nothing starts and no
	/// error is raised.
	/// </summary>
	public static void StartRace(RaceType raceType){
		switch(raceType){
			case RaceType.Practice:
				if(Functionality_Practice.Instance!=null)
					Functionality_Practice.Instance.StartRace();
				break;
			case RaceType.Championship:
				if(Functionality_Championship.Instance!=null)
					Functionality_Championship.Instance.StartRace();
				break;
			case RaceType.ExtraTracks:
				if(Functionality_ExtraTracks.Instance!=null)
					Functionality_ExtraTracks.Instance.StartRace();
				break;
			case RaceType.GhostMode:
				if(Functionality_GhostMode.Instance!=null)
					Functionality_GhostMode.Instance.StartRace();
				break;
			case RaceType.YourTracks:
				if(Functionality_YourTracks.Instance!=null)
					Functionality_YourTracks.Instance.StartRace();
				break;
			case RaceType.Community:
				if(Functionality_Community.Instance!=null)
					Functionality_Community.Instance.StartRace();
				break;
			case RaceType.Contest:
				if(Functionality_Contest.Instance!=null)
					Functionality_Contest.Instance.StartRace();
				break;
		}
	}

	//gets the total amount of downloaded tracks built with HTR and saved in PlayerPrefs
	public static List<CustomTrackInfo> GetDownloadedTracksList(){
		List<CustomTrackInfo> downloadedTracks = new List<CustomTrackInfo>(); downloadedTracks.Clear();
		string[] pistasFromPrefs = PlayerPrefsX.GetStringArray( "pistaNomes_downloaded" );//load from defaultPlayerPrefs.
		if(pistasFromPrefs.Length>0)
		for(int i=0;i<pistasFromPrefs.Length;++i){//loops through each player pref and gets the track name.
			CustomTrackInfo currentTrack = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_"+pistasFromPrefs[i]));
			downloadedTracks.Add(currentTrack);
		}
		return downloadedTracks;
	}
	
	public static void DownloadTrack(CustomTrackInfo currenTrack){
		// The check rebuilds the whole downloaded list from storage, so a repeat download of the
		// same id does nothing at all: no write, no statistic and no counter change.
		bool alreadyDownloaded = AlreadyDownloaded(currenTrack.TrackID);
		if(!alreadyDownloaded){
			PlayerPrefsX.SetStringArray("trackInfo_"+currenTrack.TrackID.ToString(),currenTrack.ToStringArray());
			// The array is rebuilt one element longer because stored arrays are replaced whole.
			// For example, stored ["4","9"] plus id 12 becomes ["4","9","12"].
			string[] downloadedTracks = PlayerPrefsX.GetStringArray("pistaNomes_downloaded");
			string[] newArrayDownloaded = new string[downloadedTracks.Length+1];
			System.Array.Copy(downloadedTracks,newArrayDownloaded,downloadedTracks.Length);
			newArrayDownloaded[downloadedTracks.Length] = currenTrack.TrackID.ToString();
			PlayerPrefsX.SetStringArray("pistaNomes_downloaded",newArrayDownloaded);
			SendStatistics.send("CustomTrack_Download");
			// The counter is raised and saved before the thresholds are checked, so the download
			// that reaches 20 reports on this call.
			MainScript.numberTracksDownloaded++;
			PlayerPrefsX.SetInt(MainScript.KEY_NUMER_TRACKS_DOWNLOADED, MainScript.numberTracksDownloaded);
			PlayerPrefsX.Save();
			// The three checks are independent. At a count of 50, both the 20 and 50 conditions
			// hold, so both achievements are reported unless their keys are already present.
			if(MainScript.numberTracksDownloaded>=20&&!PlayerPrefsX.HasKey(MainScript.KEY_DOWNLOAD_20_TRACKS))GameCenter.Instance.ReportAchievement(GameCenter.download_20_tracks);
			if(MainScript.numberTracksDownloaded>=50&&!PlayerPrefsX.HasKey(MainScript.KEY_DOWNLOAD_50_TRACKS))GameCenter.Instance.ReportAchievement(GameCenter.download_50_tracks);
			if(MainScript.numberTracksDownloaded>=100&&!PlayerPrefsX.HasKey(MainScript.KEY_DOWNLOAD_100_TRACKS))GameCenter.Instance.ReportAchievement(GameCenter.download_100_tracks);
		}
	}
	
	public static void DeleteTrack(CustomTrackInfo currentTrack){
		//delete trackInfo_track_id
		string trackIdStr = string.Empty;
		PlayerPrefsX.DeleteKey("trackInfo_"+currentTrack.TrackID.ToString());
		trackIdStr = currentTrack.TrackID.ToString();
		
		// Filtering drops every entry equal to the id, duplicates included, and keeps the order of
		// the rest.
		string[] downloadedTracks = PlayerPrefsX.GetStringArray("pistaNomes_downloaded");
		List<string> downloadedTracksList = new List<string>();
		for(int i=0;i<downloadedTracks.Length;++i){
			if(downloadedTracks[i]!=trackIdStr){
				downloadedTracksList.Add(downloadedTracks[i]);
			}
		}
		// An empty list deletes the key instead of storing a zero-length array.
		if(downloadedTracksList.Count==0){
			PlayerPrefsX.DeleteKey("pistaNomes_downloaded");
		}
		else{
			PlayerPrefsX.SetStringArray("pistaNomes_downloaded",downloadedTracksList.ToArray());
		}
		PlayerPrefsX.Save();
	}

	/// <summary>
	/// The match is on the TrackID parsed from each stored info array, not on the id strings in the
	/// list key.
	/// </summary>
	public static bool AlreadyDownloaded(int track_ID){
		List<CustomTrackInfo> downloadedTracks = GetDownloadedTracksList();
		if(downloadedTracks.Count<=0)return false;
		else{
			foreach(CustomTrackInfo trackInfo in downloadedTracks){
				if(trackInfo.TrackID == track_ID)return true;
			}
		}
		return false;
	}



	/// <summary>
	/// Copies stored settings into MainScript's static fields; the read calls pass no fallback
	/// values.
	/// </summary>
	public static void LoadOptions() {
		MainScript.dificuldade=PlayerPrefsX.GetInt("dificuldade");//load from defaultPlayerPrefs.
		MainScript.cameraSec=PlayerPrefsX.GetInt("camera");//load from defaultPlayerPrefs.
		MainScript.volumefx = PlayerPrefsX.GetFloat("volumefx");//load from defaultPlayerPrefs.
		MainScript.volumemusic = PlayerPrefsX.GetFloat("volumemusic");//load from defaultPlayerPrefs.
		MainScript.PlayerName = PlayerPrefsX.GetString("playerName");//load from defaultPlayerPrefs.
		MainScript.PlayerEmail = PlayerPrefsX.GetString("playerEmail");//load from defaultPlayerPrefs.
	}


	/// <summary>
	/// This and SaveDificuldadeSettings write the value without calling PlayerPrefsX.Save, unlike
	/// SaveOptions.
	/// </summary>
	public static void SaveCameraSettings(){
		PlayerPrefsX.SetInt("camera",MainScript.cameraSec);
	}

	public static void SaveDificuldadeSettings(){
		PlayerPrefsX.SetInt("dificuldade",MainScript.dificuldade);
	}

	/// <summary>
	/// Static fields are updated first and then persisted from those fields, followed by one Save
	/// for all six keys.
	/// </summary>
	public static void SaveOptions(int _camera,int _difficulty,float _music,float _sound, string _playerName, string _playerEmail){
		MainScript.cameraSec = _camera;
		MainScript.dificuldade = _difficulty;
		MainScript.volumemusic = _music;
		MainScript.volumefx = _sound;
		MainScript.PlayerName = _playerName;
		MainScript.PlayerEmail = _playerEmail;
		PlayerPrefsX.SetInt("camera",MainScript.cameraSec);
		PlayerPrefsX.SetInt("dificuldade",MainScript.dificuldade);
		PlayerPrefsX.SetFloat("volumemusic",MainScript.volumemusic);
		PlayerPrefsX.SetFloat("volumefx",MainScript.volumefx);
		PlayerPrefsX.SetString("playerName",MainScript.PlayerName);
		PlayerPrefsX.SetString("playerEmail",MainScript.PlayerEmail);
		PlayerPrefsX.Save();
	}



	/// <summary>
	/// The statistic is sent before the rating request, and the contest string is passed through
	/// unchanged.
	/// </summary>
	public static void RateTrack(CustomTrackInfo currentTrack,int rateValue,string contest){
		SendStatistics.send("CustomTrack_Rate");
		ShareTrackManager.Instance.RequestRateTrack(currentTrack.TrackID.ToString(),rateValue.ToString(),MainScript.PLATFORM,MainScript.VERSION,contest);
	}

	/// <summary>
	/// Returns null unless position is 1 and a new tier completion is recorded, in which case it
	/// returns "FinalDeJogo". Each completion is written both to the MainScript array and to a key
	/// suffixed with the current difficulty.
	/// </summary>
	public static string CheckLastLevelUnlocked(int position){
		string nextLevel = null;
		if(position == 1){ //*SE O PLAYER GANHAR
			// The scene checks run in order and each one also requires its tier's flag to still be
			// 0. Winning at cenasGameplay[5] again after that tier is done therefore falls through
			// to the later branches.
			if(Application.loadedLevelName.ToString() == MainScript.cenasGameplay[5] && MainScript.nivelNoviceCompletado[MainScript.dificuldade] == 0){ //*SE O PLAYER PASSAR DE FASE
				Congratulations.level = Congratulations.LEVEL_TYPE.NOVICE;
				Congratulations.message = Congratulations.MESSAGE_TYPE.NOVICE;
				// The unlock flag and notification are only raised when difficulty is above 0. The
				// tier is still marked complete at difficulty 0.
				if(MainScript.dificuldade>0){
					SimpleInterfaceManager.Instance.DIFFICULTY_ADVANCED_UNLOCKED = true;
					Navigation_RaceChampionship.SHOW_ADVANCED_LEVEL_UNLOCKED_NOTIFICATION = true;
				}
				MainScript.nivelNoviceCompletado[MainScript.dificuldade]=1;
				PlayerPrefsX.SetInt("nivelNoviceCompletado"+MainScript.dificuldade,1);
				nextLevel = "FinalDeJogo";
			}
			else if(Application.loadedLevelName.ToString() == MainScript.cenasGameplay[10] && MainScript.nivelAdvancedCompletado[MainScript.dificuldade] == 0){ //*SE O PLAYER PASSAR DE FASE
				Congratulations.level = Congratulations.LEVEL_TYPE.ADVANCED;
				Congratulations.message = Congratulations.MESSAGE_TYPE.ADVANCED;
				if(MainScript.dificuldade>0){
					SimpleInterfaceManager.Instance.DIFFICULTY_PRO_UNLOCKED = true;
					Navigation_RaceChampionship.SHOW_PRO_LEVEL_UNLOCKED_NOTIFICATION = true;
				}
				MainScript.nivelAdvancedCompletado[MainScript.dificuldade]=1;
				PlayerPrefsX.SetInt("nivelAdvancedCompletado"+MainScript.dificuldade,1);
				nextLevel = "FinalDeJogo";
			}
			else if(Application.loadedLevelName.ToString() == MainScript.cenasGameplay[13] && MainScript.nivelProCompletado[MainScript.dificuldade] == 0){ //*SE O PLAYER PASSAR DE FASE
				Congratulations.level = Congratulations.LEVEL_TYPE.PRO;
				Congratulations.message = Congratulations.MESSAGE_TYPE.PRO;
				MainScript.nivelProCompletado[MainScript.dificuldade]=1;
				PlayerPrefsX.SetInt("nivelProCompletado"+MainScript.dificuldade,1);
				nextLevel = "FinalDeJogo";
			}
			else if(MainScript.nivelExtraTracksCompletado[MainScript.dificuldade] == 0 && MainScript.nivelNoviceCompletado[MainScript.dificuldade] == 1 && MainScript.nivelAdvancedCompletado[MainScript.dificuldade] == 1 && MainScript.nivelProCompletado[MainScript.dificuldade] == 1) {
				int firstPlaces = 0;
				// Counts consecutive first places from index 0 up to Length-2 and stops at the
				// first one that is not 1. For example, with 15 scenes every entry 0–13 must be 1;
				// a 2 at index 3 leaves firstPlaces at 3.
				for(int i=0;i<MainScript.cenasGameplay.Length-1;i++){
					if(MainScript.Colocacoes[MainScript.dificuldade][i]==1){
						firstPlaces++;
					}
					else{
						break;
					}
				}
				if(firstPlaces == MainScript.cenasGameplay.Length-1){
					Congratulations.level = Congratulations.LEVEL_TYPE.EXTRA_TRACKS;
					Congratulations.message = Congratulations.MESSAGE_TYPE.EXTRA_TRACKS;
					MainScript.nivelExtraTracksCompletado[MainScript.dificuldade]=1;
					PlayerPrefsX.SetInt("nivelExtraTracksCompletado"+MainScript.dificuldade,1);
					nextLevel = "FinalDeJogo";
				}
			}
		}
		
		return nextLevel;
	}

	public static void SaveCarSettings(){
		PlayerPrefsX.SetIntArray("Equipamentos",MainScript.Equipamentos);
		PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
		PlayerPrefsX.SetBoolArray("Chassi",MainScript.Chassi);
		PlayerPrefsX.SetBoolArray("Roda",MainScript.Roda);
		PlayerPrefsX.SetBoolArray("Motor",MainScript.Motor);
		// Money is stored through a cast to int, matching the uint conversion in LoadMoney.
		PlayerPrefsX.SetInt("grana",(int)MainScript.getGrana());
		PlayerPrefsX.Save();
	}

	/// <summary>
	/// Each part array is loaded the same way. If the stored array is shorter than the current one,
	/// only its entries are copied in, the rest keep their current values, and the longer array is
	/// written back. Otherwise the stored array replaces the field outright, even when it is
	/// longer. For example, stored length 3 against current 5 keeps indices 3–4 and saves 5
	/// entries.
	/// </summary>
	public static void LoadCarSettings(){
		if(PlayerPrefsX.HasKey("Carenagem")){
			bool[] newArray = PlayerPrefsX.GetBoolArray("Carenagem");
			if(newArray.Length<MainScript.Carenagem.Length){
				for(int i=0;i<newArray.Length;++i){
					MainScript.Carenagem[i]=newArray[i];
				}
				PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
			}else{
				MainScript.Carenagem = newArray;
			}
		}else{
			// With no key stored, every entry is reset in place to false (or 0 for Equipamentos)
			// and nothing is written to storage.
			for(int k=0;k<MainScript.Carenagem.Length;k++){
				MainScript.Carenagem[k]=false;
			}
		}

		if(PlayerPrefsX.HasKey("Chassi")){
			bool[] newArray = PlayerPrefsX.GetBoolArray("Chassi");
			if(newArray.Length<MainScript.Chassi.Length){
				for(int i=0;i<newArray.Length;++i){
					MainScript.Chassi[i]=newArray[i];
				}
				PlayerPrefsX.SetBoolArray("Chassi",MainScript.Chassi);
			}else{
				MainScript.Chassi = newArray;
			}

		}else{
			for(int k=0;k<MainScript.Chassi.Length;k++){
				MainScript.Chassi[k]=false;
			}
		}

		if(PlayerPrefsX.HasKey("Motor")){
			bool[] newArray = PlayerPrefsX.GetBoolArray("Motor");
			if(newArray.Length<MainScript.Motor.Length){
				for(int i=0;i<newArray.Length;++i){
					MainScript.Motor[i]=newArray[i];
				}
				PlayerPrefsX.SetBoolArray("Motor",MainScript.Motor);
			}else{
				MainScript.Motor = newArray;
			}
		}else{
			for(int k=0;k<MainScript.Motor.Length;k++){
				MainScript.Motor[k]=false;
			}
		}

		if(PlayerPrefsX.HasKey("Roda")){
			bool[] newArray = PlayerPrefsX.GetBoolArray("Roda");
			if(newArray.Length<MainScript.Roda.Length){
				for(int i=0;i<newArray.Length;++i){
					MainScript.Roda[i]=newArray[i];
				}
				PlayerPrefsX.SetBoolArray("Roda",MainScript.Roda);
			}else{
				MainScript.Roda = newArray;
			}
		}else{
			for(int k=0;k<MainScript.Roda.Length;k++){
				MainScript.Roda[k]=false;
			}
		}

		if(PlayerPrefsX.HasKey("Equipamentos")){
			int[] newArray = PlayerPrefsX.GetIntArray("Equipamentos");
			if(newArray.Length<MainScript.Equipamentos.Length){
				for(int i=0;i<newArray.Length;++i){
					MainScript.Equipamentos[i]=newArray[i];
				}
				PlayerPrefsX.SetIntArray("Equipamentos",MainScript.Equipamentos);
			}else{
				MainScript.Equipamentos = newArray;
			}
		}else{
			for(int k=0;k<MainScript.Equipamentos.Length;k++){
				MainScript.Equipamentos[k]=0;
			}
		}
	}


	/// <summary>
	/// The guard keeps an already loaded set of variables from being read again.
	/// </summary>
	public static void LoadAllPlayerPrefsSettings(){
		if(!MainScript.IsPlayerPrefsLoaded()){
			MainScript.LoadAllPlayerPrefsVariables();
		}
	}

	public static void SaveFirstTimeGhostMode() {
		PlayerPrefsX.SetInt("IsFirstTimeOnGhostMode", MainScript.IsFirstTimeOnGhostMode);
		PlayerPrefsX.Save();
	}

	public static void EditTrack(CustomTrackInfo currentTrack){
		// Only the static field on the editor class is set here; nothing is saved.
		Functionality_TrackEditor.externalTrackInfo = currentTrack;
	}


	public static void LoadSlotsData(){
		// The stored array replaces the field whole, so its length follows what was saved.
		if(PlayerPrefsX.HasKey("LastSlots")) MainScript.LastSlots = PlayerPrefsX.GetIntArray("LastSlots");
		else{
			for(int i=0; i<MainScript.LastSlots.Length;i++) MainScript.LastSlots[i] = -1; //-1 = empty slot
			// Writes the defaults so the key exists for SaveSlotsData, but without calling Save.
			PlayerPrefsX.SetIntArray("LastSlots",MainScript.LastSlots);
		}
	}
	
	public static void SaveSlotsData(){
		// Writes only when the key exists, so LoadSlotsData (or another write) must have created
		// it first.
		if(PlayerPrefsX.HasKey("LastSlots")) {
			PlayerPrefsX.SetIntArray("LastSlots",MainScript.LastSlots);
			PlayerPrefsX.Save();
		}
	}
	
	
	public static void SavePlayerPositions(){
		// The same rule applies here: nothing is written until some earlier code has created the
		// "Colocacoes" key.
		if(PlayerPrefsX.HasKey("Colocacoes")){
			PlayerPrefsX.SetIntArray("Colocacoes",MainScript.Colocacoes);
			PlayerPrefsX.Save();
		}
	}
	public static void LoadMoney(){
		// When the key is missing, money is set to 0 and that 0 is stored. In both branches the
		// store is saved.
		if(PlayerPrefsX.HasKey("grana")){
			MainScript.setGrana((uint)PlayerPrefsX.GetInt("grana"));//load from defaultPlayerPrefs.
		}
		else{
			MainScript.setGrana(0);
			PlayerPrefsX.SetInt("grana",(int)MainScript.getGrana());
		}
		PlayerPrefsX.Save();
	}
	
	public static void SaveMoney(){
		PlayerPrefsX.SetInt("grana",(int)MainScript.getGrana());
		PlayerPrefsX.Save();
	}
	
	//---------------------Best Laps--------------------------//
	public static void LoadBestLaps(){
		// A stored array replaces the field and may differ in length. Without one, the existing
		// array is zeroed in place and then saved.
		if(PlayerPrefsX.HasKey("MelhoresTempos")){
			MainScript.MelhoresTempos = PlayerPrefsX.GetFloatArray("MelhoresTempos");
		}else{
			for(int i=0;i<MainScript.MelhoresTempos.Length;i++){
				MainScript.MelhoresTempos[i]=0.00f;
			}
			PlayerPrefsX.SetFloatArray("MelhoresTempos",MainScript.MelhoresTempos);
			PlayerPrefsX.Save();
		}
	}
	
	public static void SaveBestLaps(){
		PlayerPrefsX.SetFloatArray("MelhoresTempos",MainScript.MelhoresTempos);
		PlayerPrefsX.Save();
	}
	
	//--------------------------Total Times--------------------------//
	public static void LoadTotalTimes(){
		// Loads the same way as LoadBestLaps, for the "TotalTimes" key.
		if(PlayerPrefsX.HasKey("TotalTimes")){
			MainScript.TotalTimes = PlayerPrefsX.GetFloatArray("TotalTimes");
		}else{
			for(int i=0;i<MainScript.TotalTimes.Length;i++){
				MainScript.TotalTimes[i]=0.00f;
			}
			PlayerPrefsX.SetFloatArray("TotalTimes",MainScript.TotalTimes);
			PlayerPrefsX.Save();
		}
	}
	
	public static void SaveTotalTimes(){
		PlayerPrefsX.SetFloatArray("TotalTimes",MainScript.TotalTimes);
		PlayerPrefsX.Save();
	}

	public static void LoadContestSettings(){
		// Both values fall back to 0 when their key is absent.
		MainScript.contestWarningTimes = PlayerPrefsX.GetInt("ContestWarningTimes",0);
		MainScript.isParticipatingContest = PlayerPrefsX.GetInt("IsParticipatingContest",0);
	}

	public static void SaveContestSettings(){
		PlayerPrefsX.SetInt("ContestWarningTimes",MainScript.contestWarningTimes);
		PlayerPrefsX.SetInt("IsParticipatingContest",MainScript.isParticipatingContest);
		PlayerPrefsX.Save();
	}

	public static void EnterContest(){
	}
}

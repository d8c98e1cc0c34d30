/*
 * Results screen shown after a championship stage. The static message, level and optional button
 * fields are read here, so they must be set before this scene starts. Start loads player prefs if
 * needed, builds the player car model, sets audio volumes, runs one display routine picked by
 * message, then saves the Carenagem array. Each routine turns on trophy and feature objects, fills
 * the text meshes, may grant coins and report an achievement, and sets which interface panel to
 * show next.
 */
using UnityEngine;

public class Congratulations : MonoBehaviour {

	public GameObject CarroPlayer;
    /// <summary>
    /// Optional label that replaces the button text; ClearStaticVars sets it back to null when
    /// leaving.
    /// </summary>
    public static string lblButtonOptional;
    /// <summary>
    /// Scene to load from GoToLevel, used only when lblButtonOptional is also non-empty.
    /// </summary>
    public static string nextLevelOptional;

	// This will control how many types of different messages will be created
	public enum MESSAGE_TYPE
	{
		/// <summary>
		/// MESSAGE_TYPE values sit one above the matching LEVEL_TYPE values and name the tier just
		/// finished: NOVICE shows the feature for advanced.
		/// </summary>
		DEFAULT = 0,
		NOVICE = 1,
		ADVANCED = 2,
		PRO = 3,
		EXTRA_TRACKS = 4
	}
	// Here is where we define what type we want the next time we come and use it
	public static MESSAGE_TYPE message = MESSAGE_TYPE.DEFAULT;

	public enum LEVEL_TYPE
	{
		NOVICE = 0,
		ADVANCED = 1,
		PRO = 2,
		EXTRA_TRACKS = 3
	}
	
	public static LEVEL_TYPE level = LEVEL_TYPE.NOVICE;
	
	public AudioSource fans;
	public AudioSource winner;
	
	// OBJETOS GLOBAIS
	public GameObject[] trofeus;
	public GameObject[] features;
	public GameObject[] nextFeatures;
	
	public tk2dTextMesh levelFinishedTxt;
	public tk2dTextMesh nextLevelTxt;
	public tk2dTextMesh prizeTxt;
	public tk2dTextMesh newPrizeTxt;
	public tk2dTextMesh infoBoxTxt;
	public tk2dTextMesh buttonTxt;
	public tk2dTextMesh carTuned;
	
	public GameObject infoBox;
	public GameObject prizesContainer;
	
	public int prizeNovice;
	public int prizeAdvanced;
	public int prizePro;
	public int prizeHard;

	// Use this for initialization
	void Start ()
	{
		if (!MainScript.IsPlayerPrefsLoaded())
		    MainScript.LoadAllPlayerPrefsVariables();

		CarModelHelper.Instance.CreateCarModel(CarroPlayer.transform);
		
    		fans.volume = MainScript.volumefx;
    		winner.volume = MainScript.volumemusic;
		
        // Any value not listed, including DEFAULT, falls back to the plain per-level message.
        switch(message)
        {
            case MESSAGE_TYPE.NOVICE:
                ShowFeatureForAdvanced ();
                break;
            case MESSAGE_TYPE.ADVANCED:
                ShowFeatureForPro ();
                break;
            case MESSAGE_TYPE.PRO:
                ShowFeatureForFinal ();
                break;
            case MESSAGE_TYPE.EXTRA_TRACKS:
                ShowFeatureForExtraTracks ();
                break;
            default:
                ShowDefaultMessage ();
                break;
        }

        // Runs after the display routine, so the Save comes after any coin total stored by
        // RewardGrana.
        PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
        PlayerPrefsX.Save();
	}

    private void ShowFeatureForAdvanced()
    {
        // Uses slot 0 of trofeus and features and slot 1 of nextFeatures; later routines shift
        // each by one, so trofeus needs 3 entries and features and nextFeatures 4 each.
        trofeus[0].SetActiveRecursively(true);
        features[0].SetActive(true);
        
        nextFeatures[1].SetActive(true);
        
        // Coins and the achievement are granted only on difficulty 1, Normal in DifficultyString;
        // otherwise the info box and prize container are hidden.
        if (MainScript.dificuldade == 1)
        {
            RewardGrana(prizeNovice);
            infoBoxTxt.text = "Win the ADVANCED\nlevels to get another \nreward";
            infoBoxTxt.Commit();
            
            prizeTxt.text = "You were rewarded with\n " + prizeNovice.ToString() + " coins!!!";
            prizeTxt.Commit();
            
			GameCenter.Instance.ReportAchievement(GameCenter.novice_racer);
        }
        else
        {
            infoBox.SetActive(false);
            prizesContainer.SetActive(false);
        }
        
        levelFinishedTxt.text = "You finished the Novice levels on ";
        levelFinishedTxt.text += DifficultyString();
        levelFinishedTxt.Commit();

        nextLevelTxt.text = "Now test your skills in advanced levels";
        nextLevelTxt.Commit();
        
        // Raises SimpleInterfaceManager's championship panel flag; the extra-tracks routine raises
        // showExtraTracksPanel instead.
        SimpleInterfaceManager.showChampionshipPanel = true;
    }
    
    private void ShowFeatureForPro()
    {
        trofeus[1].SetActiveRecursively(true);
        features[1].SetActive(true);
        
        nextFeatures[2].SetActive(true);
        
        if (MainScript.dificuldade == 1)
        {
            RewardGrana(prizeAdvanced);
            
            infoBoxTxt.text = "Win the PRO\nlevels to get another \nreward";
            infoBoxTxt.Commit();
            
            prizeTxt.text = "You were rewarded with\n " + prizeAdvanced.ToString() + " coins!!!";
            prizeTxt.Commit();

			GameCenter.Instance.ReportAchievement(GameCenter.advanced_racer);
			
        }
        else
        {
            infoBox.SetActive(false);
            prizesContainer.SetActive(false);
        }

        levelFinishedTxt.text = "You finished the Advanced levels on ";
        levelFinishedTxt.text += DifficultyString();
        levelFinishedTxt.Commit();

        nextLevelTxt.text = "Now test your skills in pro levels";
        nextLevelTxt.Commit();
        
        SimpleInterfaceManager.showChampionshipPanel = true;
    }
    
    private void ShowFeatureForFinal()
    {
        trofeus[2].SetActiveRecursively(true);
        features[2].SetActive(true);
        
        nextFeatures[3].SetActive(true);

        if (MainScript.dificuldade == 1)
        {
            RewardGrana(prizePro);
            
            infoBoxTxt.text = "You must beat all\ntracks on hard mode\nto win another reward";
            infoBoxTxt.Commit();
            
            prizeTxt.text = "You were rewarded with\n " + prizePro.ToString() + " coins!!!";
            prizeTxt.Commit();

			GameCenter.Instance.ReportAchievement(GameCenter.pro_racer);
        }
        else
        {
            infoBox.SetActive(false);
            prizesContainer.SetActive(false);
        }

        levelFinishedTxt.text = "You finished the Pro levels on ";
        levelFinishedTxt.text += DifficultyString();
        levelFinishedTxt.Commit();

        nextLevelTxt.text = "Now test your skills on extra tracks";
        nextLevelTxt.Commit();
        
        SimpleInterfaceManager.showChampionshipPanel = true;
    }

    private void ShowFeatureForExtraTracks()
    {
        // Reuses the Pro trophy slot, trofeus[2], and has no next feature to show.
        trofeus[2].SetActiveRecursively(true);
        features[3].SetActive(true);
        
        // The info box is hidden on every difficulty here; only the prize container depends on the
        // check below.
        infoBox.SetActive(false);

        // The hard reward needs difficulty 2 and entry 2 of each tier's completion array set to 1.
        if (MainScript.dificuldade == 2 && 
                MainScript.nivelNoviceCompletado[2] == 1 && 
                MainScript.nivelAdvancedCompletado[2] == 1 &&
                MainScript.nivelProCompletado[2] == 1)
        {
            RewardGrana(prizeHard);

            prizeTxt.text = "You were rewarded with\n " + prizeHard.ToString() + " coins!!!";
            prizeTxt.Commit();
            
			GameCenter.Instance.ReportAchievement(GameCenter.skilled_racer);
        }
        else
        {
            prizesContainer.SetActive(false);
        }

        levelFinishedTxt.text = "You finished all tracks on ";
        levelFinishedTxt.text += DifficultyString();
        levelFinishedTxt.Commit();

        nextLevelTxt.text = "Test you skills in the COMMUNITY TRACKS!";
        nextLevelTxt.Commit();

        SimpleInterfaceManager.showExtraTracksPanel = true;

        buttonTxt.text = !string.IsNullOrEmpty(lblButtonOptional) ? lblButtonOptional : "MENU";
        buttonTxt.Commit();
    }
	
	/// <summary>
	/// Used for DEFAULT and any unknown message; picks the trophy and button label from level,
	/// grants nothing and hides every prize and info element.
	/// </summary>
	private void ShowDefaultMessage()
	{
		SimpleInterfaceManager.showChampionshipPanel = true;
		
		// This is just the defaul message:
		levelFinishedTxt.text = "You have finished the ";
		
		// If level matches no case, the text stays "You have finished the " and buttonTxt keeps
		// its earlier text.
		switch(level)
		{
		case LEVEL_TYPE.NOVICE:
			levelFinishedTxt.text += "novice level";
			trofeus[0].SetActiveRecursively(true);
			buttonTxt.text = "ADVANCED";
			break;
		case LEVEL_TYPE.ADVANCED:
		    levelFinishedTxt.text += "advanced level";
			trofeus[1].SetActiveRecursively(true);
			buttonTxt.text = "PRO";
			break;
		case LEVEL_TYPE.PRO:
		    levelFinishedTxt.text += "pro level";
			trofeus[2].SetActiveRecursively(true);
            buttonTxt.text = "EXTRA TRACKS";
			break;
		case LEVEL_TYPE.EXTRA_TRACKS:
            levelFinishedTxt.text += "extra tracks";
			trofeus[2].SetActiveRecursively(true);
			SimpleInterfaceManager.showExtraTracksPanel = true;
			buttonTxt.text = "MENU";
			break;
		}
		
        levelFinishedTxt.Commit();

        if (!string.IsNullOrEmpty(lblButtonOptional))
        {
            buttonTxt.text = lblButtonOptional;
        }

        buttonTxt.Commit();
		
		nextLevelTxt.text = "Now test your skills on normal or hard mode";
        nextLevelTxt.Commit();

        // The prize, tuned-car and new-prize texts and the info box are hidden because this path
        // gives no reward.
        prizeTxt.gameObject.SetActiveRecursively(false);
        carTuned.gameObject.SetActiveRecursively(false);
        newPrizeTxt.gameObject.SetActiveRecursively(false);
	
		infoBox.SetActiveRecursively(false);
	}

    #region Button Actions
    /// <summary>
    /// Both button actions clear the optional statics before loading, so a label or target set for
    /// this visit does not carry into the next results screen.
    /// </summary>
    private void GoToGarage()
    {
		Navigation_Loading.nextLevel = "CarSetup_Plus_Mobile_New";
        ClearStaticVars();
        // Opens the loading scene; the real destination is passed through
        // Navigation_Loading.nextLevel.
        Application.LoadLevel(MainScript.loading);
    }

    private void GoToLevel()
    {
        // The optional target is used only when both statics are non-empty; otherwise the menu
        // scene loads.
        if (!string.IsNullOrEmpty(lblButtonOptional) && !string.IsNullOrEmpty(nextLevelOptional))
        {
            Navigation_Loading.nextLevel = nextLevelOptional;
        }
        else
        {
            Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
        }

        ClearStaticVars();
        Application.LoadLevel(MainScript.loading);
    }

    private void ClearStaticVars() {
        nextLevelOptional = null;
        lblButtonOptional = null;
    }
    #endregion
	
	/// <summary>
	/// Adds the prize to MainScript's coin total and stores the new total under the grana key;
	/// because of the cast to uint, only a prize of zero or more adds the amount given.
	/// </summary>
	void RewardGrana(int grana)
	{
        MainScript.addToGrana((uint)grana);
		
		PlayerPrefsX.SetInt("grana", (int)MainScript.getGrana());
	}
	
	/// <summary>
	/// Returns a sentence-ending label for MainScript.dificuldade: 0 gives Easy., 1 Normal., 2
	/// Hard.; any other value prints an error and returns Invalid.
	/// </summary>
	string DifficultyString()
	{
	    string difStr = string.Empty;
	    switch (MainScript.dificuldade)
	    {
	    case 0: difStr = "Easy.";
	        break;
	    case 1: difStr = "Normal.";
	        break;
	    case 2: difStr = "Hard.";
	        break;
	    default: difStr = "Invalid.";
	        print("ERROR: Invalid difficulty.");
	        break;
	    }
		
	    return difStr;
	}
	
}

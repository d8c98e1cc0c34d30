/*
 * Drives the player's car during a race. Each physics step passes currentCarAccel, scaled by 1000,
 * to the car and records its position and rotation while a ghost recording is running. It also
 * triggers car recovery, sends records, saves the best placement and picks the next level, and
 * gives a coin reward by difficulty.
 */
using UnityEngine;

public class Functionality_InGame : MonoBehaviour {
	#region Singleton
	private static Functionality_InGame _instance = null;
	
	public static Functionality_InGame Instance {
		get{
			return _instance;
		}
	}
	
	private void Awake()
	{
		if(_instance != null && _instance != this)
		{
			Destroy(this);
		}
		else
		{
			_instance = this;
		}
	}
	#endregion
	
	public OficialTimer playerCarData;
	public acelera playerCarMechanic;
	public float currentCarAccel;
	
	void FixedUpdate()
	{
		if(playerCarMechanic == null)
			return;
		
		// Example: 0.5 gives playeracell 500.
		playerCarMechanic.playeracell = currentCarAccel*1000;
		
		if(Instanciador.Instance != null)
		{
			if(Instanciador.Instance.recordGameplay != null)
			{
				// Records once per physics step, only after the race has started and while ghost
				// mode is on.
				if(Instanciador.Instance.Started && MainScript.GhostModeEnabled)
				{
					Instanciador.Instance.recordGameplay.AddAction(RecordActions.playerMovement, playerCarMechanic.transform.position, playerCarMechanic.transform.localEulerAngles);
				}
			}
		}
	}

	public void ReslotCar()
	{
		// Recovery is requested only while the car's active flag is set.
		if(playerCarMechanic.active)
		{
			playerCarMechanic.thiswayfolow.recovery = true;
		}
	}
	
	public void SendRecord()
	{
		StartCoroutine(NetworkRecords.Instance.SendRecord());
		// The success panel appears right after the send starts, without waiting for its result.
		Navigation_InGame.Instance.inGamePanelManager.BringPanel( Navigation_InGame.Instance.PANEL_IN_GAME_SEND_RECORD_SUCCESS );
	}

	public void NextTrack()
	{
        if (Instanciador.Instance.Finished && !MainScript.isCustomTrack)
        {
            // Lower placement numbers are better, so a stored 3 is replaced by a finish of 1 but
            // not by 4.
            if (MainScript.Colocacoes[MainScript.dificuldade][MainScript.getIndex(Application.loadedLevelName.ToString())] > Functionality_InGame.Instance.playerCarData.position)
            {
				MainScript.Colocacoes[MainScript.dificuldade][MainScript.getIndex(Application.loadedLevelName.ToString())] = Functionality_InGame.Instance.playerCarData.position;
            }
			
			// A newly unlocked level takes priority over simply going to the next scene.
			string lastTrackName = Navigation_Intermediate.CheckLastLevelUnlocked(Functionality_InGame.Instance.playerCarData.position);
				
			if(!string.IsNullOrEmpty(lastTrackName))
			{
				Navigation_Loading.nextLevel = lastTrackName;
			}
			else
			{
				// Finishing the scene at index 19 returns to the menu.
				if( Application.loadedLevelName.ToString() == MainScript.cenasGameplay[19] )
				{//NO MORE TRACK
					Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
				}
				else
				{
					Navigation_Loading.nextLevel = MainScript.getNext(Application.loadedLevelName);
				}
			}
        }

		// Saves and loads in every case. Off a finished built-in track, nextLevel keeps whatever
		// value it already had.
		PlayerPrefsX.Save();
		
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	public int EarnedCoinsByGameLevel()
	{
		int coinsValue = 0;
		
	    // 100, 200 or 300 for dificuldade 0, 1 or 2; any other value gives 0.
	    if(MainScript.dificuldade == 0)//easy
		{
			coinsValue = 100;
        }
        else if(MainScript.dificuldade == 1)//normal
		{
			coinsValue = 200;
		}
		else if(MainScript.dificuldade == 2)//hard
		{
			coinsValue = 300;
		}
		
		return coinsValue;
	}
}

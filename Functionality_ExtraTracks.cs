/*
 * Cycles through six extra tracks, numbered 0 to 5, shows each in the MontaPista preview and
 * starts a race on the chosen one. Track numbers are offset by 14 when indexing the shared
 * default-track and gameplay-scene tables.
 */
using UnityEngine;

public class Functionality_ExtraTracks : MonoBehaviour {
	#region Singleton
	
	private static Functionality_ExtraTracks _instance = null;
	
	public static Functionality_ExtraTracks Instance {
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
	
	public MontaPista trackPreviewLoader;
	/// <summary>
	/// Extra-track number from 0 to 5, not a position in the shared tables.
	/// </summary>
	public int currentTrackInfo;
	
	public void BuildTrack()
	{
		if(trackPreviewLoader)
		{
			TrackPreviewManager.numerodapista = currentTrackInfo + 14; // Para bater no indice correto...
			trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
			trackPreviewLoader.pistaTracado = SimpleInterfaceManager.Instance.defaultTracks[currentTrackInfo + 14];
			trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
		}
	}
	
	public void SetCurrentTrack(bool pageUp)
	{
		if(pageUp)
		{
			// Wraps at both ends: 5 going up becomes 0, and 0 going down becomes 5.
			if(currentTrackInfo < 5)
			{
				currentTrackInfo ++;
			}
			else
			{
				currentTrackInfo = 0;
			}
		}
		else if(currentTrackInfo > 0)
		{
			currentTrackInfo --;
		}
		else
		{
			currentTrackInfo = 5;
		}
		
		// Track Configs
		Navigation_RaceExtraTracks.Instance.extraTracksTracksPaging.SetIndicatorsColor(Navigation_RaceExtraTracks.Instance.extraTracksTracksPaging.currentPageIndex);
		Navigation_RaceExtraTracks.Instance.UpdateInterface();
		
		BuildTrack();
	}
	
	public void StartRace()
	{
		MainScript.cenaRetornoPlayerTrack = Application.loadedLevelName;
		
		MainScript.currentGameMode = MainScript.GameModes.ExtraTracks;
		
		MainScript.isCustomTrack = false;
		
		// Example: extra track 2 loads scene entry 16 of cenasGameplay.
		Navigation_Loading.nextLevel = MainScript.cenasGameplay[currentTrackInfo + 14];
		TrackLoad.numerodapista = 0;
		
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
}

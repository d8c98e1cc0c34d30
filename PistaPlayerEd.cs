using UnityEngine;

/// <summary>
/// Starts a player session on the shared track data in pistaPlayerVec and customTrackInfo, which
/// must be set before this scene loads.
/// </summary>
public class PistaPlayerEd : MonoBehaviour {

	public static int[] pistaPlayerVec;
	public static CustomTrackInfo customTrackInfo;
	
	public TrackEd semente;
	public Instanciador instanciador;

    public GameObject botaoSendRecords;
    public GameObject botaoViewRecords;

	void Start ()
	{
        Navigation_InGame.Instance.PANEL_IN_GAME_MAIN_POPUPS.SetActive(true);
        Navigation_InGame.Instance.PANEL_IN_GAME_MAIN_DEFAULT.SetActive(true);
        Navigation_InGame.Instance.PANEL_IN_GAME_MAIN_PRACTICE.SetActive(true);
        Navigation_InGame.Instance.PANEL_TAKES.SetActive(false);

        if (instanciador != null)
        {
            instanciador.SetCanStart();
        }

        Navigation_InGame.Instance.InitializeInGame();

		semente.pistavec = pistaPlayerVec;
		// Hands the track layout to TrackEd and signals it to build the track.
		semente.GeraPista = true;

        // A null customTrackInfo means a track with no online records, so the send-records button
        // is hidden; only custom tracks have an ID and version for NetworkRecords.
        if (customTrackInfo != null)
        {
            // Start: Setup for fetching and sending records            
            NetworkRecords.idCustomTrack = customTrackInfo.TrackID.ToString();
            NetworkRecords.versionCustomTrack = customTrackInfo.TrackVersion.ToString();
            // End: Setup for fetching and sending records  
        }
        else
        {
            // We don't invoke this for leaderboard
            // and just turn off the buttons
            botaoSendRecords.SetActiveRecursively(false);
        }
	}
	
	void Update ()
	{	}
}

/*
 * Shows the leaderboard for the track named in the static trackName. Start sends a single request,
 * and Update polls its state until it finishes, then fills the on-screen table from the returned
 * Record list. The ViewPlace handlers open one record's details through RecordViewer. Escape or
 * Back leave for a selection scene chosen from the track's category.
 */
using System.Collections;
using UnityEngine;

public class NetworkRecordsView : MonoBehaviour 
{
	public GameObject tabela;
	private bool requested;
	public static string bestLap;
	public static string trackName;
	private string trackNameBD;
	private LeaderboardManager leaderboard;
	private ArrayList recordList;
	private RecordViewer recordViewer;

	public GameObject AvisoPane;
	public SpriteText AvisoMsg;

	public UIPanelManager panelManager;
	
	private void Start ()
	{
		requested = false;
		trackNameBD = HTRUtils.GetTrackName(trackName);
		
		leaderboard = LeaderboardManager.GetInstance();
		
		// A missing best lap is sent as "0", which Back later reads as the track not having been
		// played.
		if (bestLap == null)
			bestLap = "0";
		leaderboard.Leaderboard(trackNameBD, bestLap, 0.ToString());
		requested = true;

		recordViewer = GetComponent<RecordViewer>();

		AvisoMsg.Text = "CONNECTING TO THE\nLEADERBOARD\nPLEASE WAIT...";
	}

	private void Update ()
	{
		if (requested)
		{
			LeaderboardManager.SMStates state = leaderboard.GetTransactionState();

			if (state == LeaderboardManager.SMStates.TRANSACTION_FINISHED_OK) 
			{
				requested = false;
				recordList = leaderboard.GetLeaderboard();
				FillLeaderBoardInfo();
				// The notice pane is hidden by moving it far off-screen.
				AvisoPane.transform.position = new Vector3(10000, 10000, 10000);
			}
			else if (state > LeaderboardManager.SMStates.TRANSACTION_FINISHED_OK)
			{
				requested = false;
				AvisoMsg.Text = "THERE WAS AN ERROR\nCONNECTING TO THE\nLEADERBOARD. PLEASE\nTRY AGAIN LATER.";
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!recordViewer.back())
			{
				Back();
			}
			else
			{
				panelManager.BringIn("RECORDS");
			}
		}
	}

	/// <summary>
	/// Rows are children of tabela named "1", "2" and so on, each with name, best lap, pos. and
	/// icone children. Only as many rows as there are records get filled, so 8 rows and 5 records
	/// leave rows 6 to 8 untouched. The player's own record is drawn in yellow.
	/// </summary>
	private void FillLeaderBoardInfo()
	{
		int numTransforms = tabela.transform.GetChildCount();
		
		Transform[] carBold = new Transform[numTransforms];
		
		for (int i = 0; i < numTransforms; i++)
		{
			if (i >= recordList.Count)
				break;
			
			carBold[i] = tabela.transform.FindChild((i + 1).ToString());
			
			SpriteText name = carBold[i].FindChild("name").GetComponent<SpriteText>();
			
			Record record = recordList[i] as Record;

			name.Text = record.GetName();
			
			name.SetColor(record.IsPlayer() ? Color.yellow : Color.white);
			
			SpriteText bestLap_tabel = carBold[i].FindChild("best lap").GetComponent<SpriteText>();
			
			bestLap_tabel.Text = record.GetScore();
			
			bestLap_tabel.SetColor(record.IsPlayer() ? Color.yellow : Color.white);
			
			SpriteText ranking = carBold[i].FindChild("pos.").GetComponent<SpriteText>();
			
			ranking.Text = record.GetPosition();
			
			ranking.SetColor(record.IsPlayer() ? Color.yellow : Color.white);
			
			GameObject icone = carBold[i].FindChild("icone").gameObject;
			if (icone != null)
			{
				// A copy of the record's car icon is spawned at the icone marker and parented to
				// it.
				GameObject rank = Instantiate(record.GetCarIconeGameObject(), icone.transform.position, icone.transform.rotation) as GameObject;
				rank.transform.parent = icone.transform;
			}
			
		}
	}
	
	private void ViewPlace01()
	{
		ViewRecord(0);
	}
	
	private void ViewPlace02()
	{
		ViewRecord(1);
	}
	
	private void ViewPlace03()
	{
		ViewRecord(2);
	}
	
	private void ViewPlace04()
	{
		ViewRecord(3);
	}
	
	private void ViewPlace05()
	{
		ViewRecord(4);
	}
	
	private void ViewPlace06()
	{
		ViewRecord(5);
	}
	
	private void ViewPlace07()
	{
		ViewRecord(6);
	}
	
	private void ViewPlace08()
	{
		ViewRecord(7);
	}
	
	/// <summary>
	/// ViewPlace01 to ViewPlace08 pass indexes 0 to 7; an index past the end of the list is
	/// ignored.
	/// </summary>
	private void ViewRecord(int idx)
	{
		if (idx >= recordList.Count)
			return;
		
		recordViewer.UpdateRecordInfo(recordList[idx] as Record);
		
		panelManager.BringIn("CARRO SELECIONADO");
	}
	
	private void Back()
	{
		bool notPlayed = bestLap.Equals("0");

		// The third character of trackNameBD picks the category, so the name must have at least
		// three characters. With '2' there and bestLap "0", the next scene is
		// TrackRecordsSelectionAdvanced.
		switch (trackNameBD.ToCharArray()[2])
		{
		case '1':
			if (notPlayed)
				Navigation_Loading.nextLevel = "TrackRecordsSelectionNovice";
			else
				Navigation_Loading.nextLevel = "TrackSelectionNovice";
			break;
		case '2':
			if (notPlayed)
				Navigation_Loading.nextLevel = "TrackRecordsSelectionAdvanced";
			else
				Navigation_Loading.nextLevel = "TrackSelectionAdvanced";
			break;
		case '3':
			if (notPlayed)
				Navigation_Loading.nextLevel = "TrackRecordsSelectionPro";
			else
				Navigation_Loading.nextLevel = "TrackSelectionPro";
			break;
		default:
			Navigation_Loading.nextLevel = "Menu";
			break;
		}

		TrackLoad.numerodapista = MainScript.getIndex(trackName) - MainScript.categoriaAjuste; 
		
		Application.LoadLevel(MainScript.loading);
	}
	
	private void BackToBoard()
	{
		recordViewer.back();
	}
}

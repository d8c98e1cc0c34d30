/*
 * Runs a side menu that opens scenes, sets which main-menu panel to show, opens info pages through
 * PanelManagerInfo, and slides a submenu in or out. Scene requests go through verificaCena, which
 * loads the loading scene only when the target differs from the current scene. The race and info
 * groups toggle so that opening one closes the other, and Update slides subMenu a little each
 * frame toward its open or closed point.
 */
using UnityEngine;

public class MenuLateral : MonoBehaviour {

	public const string menu = "Menu_Plus";
	public const string edi = "Editor";
	public const string gar = "Garage_Plus";
	public const string nov = "TrackselectionNovice";
	public const string adv = "TrackselectionAdvanced";
	public const string pro = "TrackselectionPro";
	public const string play = "TrackselectionPlayer";
	public const string track = "PistaPlayer";
	public const string extras = "TrackselectionExtra";
	
	public const string leader = "LeaderBoard_plus";

   //controle
   private bool showRaceItens = false;
   private bool showInfoItens = false;
	
	public GameObject subMenu;
	public GameObject subItemFim;
	public GameObject subItemInicio;
	public GameObject subMenuSeta;
	public GameObject infoSeta;
	public GameObject raceItens;
	public GameObject infoItens;
	
	public UIPanelManager PanelManagerInfo;
	
	
	void verificaCena(string nome)
	{
		// Asking for the scene that is already open does nothing.
		if(Application.loadedLevelName.ToString() != nome)
		{
			Navigation_Loading.nextLevel = nome;
			Application.LoadLevel(MainScript.loading);
		}
	}
	
	
	
	void editor() {
	
		verificaCena("Editor_plus");
	
	}
	
	void community()
	{
		verificaCena("SelectionPistasPlayers_plus");
	}
	
	void YourTracks()
	{
		verificaCena("TrackselectionPlayer_plus");
	}

	void contest()
	{
		verificaCena("contest_plus");
	}

	public void Garage() {
	
		verificaCena(gar);
	
	}
	
	void leaderBoard() {
		
		LeaderBoard_Plus.viewRecords = true;
		verificaCena(leader);
	}
	
	void championship() {
	
			// Stores the panel number (1 championship, 2 profile, 3 options) before the menu scene
			// loads.
			MenuInicial.painel = 1;
			
			verificaCena(menu);
	
	}
	
	
	void profile() {
	
			MenuInicial.painel = 2;
			
			verificaCena(menu);
	
	}
	void options() {
	
			MenuInicial.painel = 3;
			
			verificaCena(menu);
	
	}
	
	void voltarJogo() {
	
	PanelManagerInfo.BringIn("EMPTY");
	}
	
	void sairJogo() {
	
		Application.Quit();
	
	}
	
	void chamaPopUpExit() {
		PanelManagerInfo.BringIn("SAIR");
	}
	
	
	void GoToCredits() {
	
		PanelManagerInfo.BringIn("CREDITOS");
	}
	
	void HowToPlay() {
	
		PanelManagerInfo.BringIn("HOW TO PLAY");	

	}

	void HowToPlay2() {
	
		PanelManagerInfo.BringIn("HOW TO PLAY 02");	

	}

  	void callEmpty() {

    PanelManagerInfo.BringIn("EMPTY");

    }


	/// <summary>
	/// Same track choice as the mobile menu's QuickRace: the count of leading 1 entries in the
	/// difficulty row sets the range, and the last scene index is pushed down by one. The player
	/// name is not saved first.
	/// </summary>
	public void QuickRace()
	{

		MainScript.isQuickPlay = true;

		int loopLimit = -1;

		for(int i = 0; i < MainScript.Colocacoes[MainScript.dificuldade].Length; i++)
		{
			loopLimit++;

			if(MainScript.Colocacoes[MainScript.dificuldade][i] != 1)
				break;
		}

		int rand = UnityEngine.Random.Range(0, loopLimit+1);

		if(rand>= MainScript.cenasGameplay.Length-1)
			rand--;


		Navigation_Loading.nextLevel = MainScript.cenasGameplay[rand];
		SendStatistics.send("QuickPlay_"+MainScript.cenasGameplay[rand]);
		Application.LoadLevel(MainScript.loading);
	}

	void MoreGames() {
		
		Application.OpenURL("http://www.moregames.example/games/more_games/index2.php?identifier="+SystemInfo.deviceUniqueIdentifier+"&platform=Android&exclude="+WWW.EscapeURL("HTR Evolution")+"&store=GooglePlay");
		SendStatistics.send("MoreGames");
	}
	//UI 

   

   //controle
   public void ShowRaceItens() {
      // Opening race items closes the info group and its arrow. Closing only hides the arrow; the
      // items stay active until the slide-back hides them.
      showRaceItens = !showRaceItens;
      if (showRaceItens) {
         showInfoItens = false;
         subMenuSeta.SetActiveRecursively(true);
         infoSeta.SetActiveRecursively(false);
         raceItens.SetActiveRecursively(true);
         infoItens.SetActiveRecursively(false);
      } else {
         subMenuSeta.SetActiveRecursively(false);
      }

   }

   public void ShowInfoItens() {
      showInfoItens = !showInfoItens;
      if (showInfoItens) {
         showRaceItens = false;
         subMenuSeta.SetActiveRecursively(false);
         infoSeta.SetActiveRecursively(true);
         raceItens.SetActiveRecursively(false);
         infoItens.SetActiveRecursively(true);

      } else {
         infoItens.SetActiveRecursively(false);
         infoSeta.SetActiveRecursively(false);
      }
   }

   void mostrarEsconderRaceItens() {
      if (showRaceItens) {
         // Moves a fraction deltaTime * 2.8 of the remaining distance each frame; at 60 fps that
         // is about 0.047.
         Vector3 dest = Vector3.Lerp (subMenu.transform.position, subItemFim.transform.position, Time.deltaTime * 2.8f);
         subMenu.transform.position = dest;
      } else {
         Vector3 dest = Vector3.Lerp (subMenu.transform.position, subItemInicio.transform.position, Time.deltaTime * 2.8f);
         if (raceItens.active) {
            // Race items turn off once one frame's step toward the start point has a squared
            // length under 0.5.
            if ((dest - subMenu.transform.position).sqrMagnitude < 0.5f) {
               raceItens.SetActiveRecursively(false);
            }
         }
         subMenu.transform.position = dest;
      }
   }

   void initMenuInfo() {
      subMenuSeta.SetActiveRecursively(false);
      infoItens.SetActiveRecursively(false);
      infoSeta.SetActiveRecursively(false);
   }

	// Use this for initialization
	void Start () {
	   initMenuInfo();
	}
	
	// Update is called once per frame
	void Update () {
   mostrarEsconderRaceItens ();
	}
}

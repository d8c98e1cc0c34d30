using UnityEngine;

	//Script que implementa a chamada do modo Extra Tracks

	public class Navigation_RaceExtraTracks : MonoBehaviour
	{	
		//INICIALIZAÇÃO DOS PAINÉIS E SEUS OBJETOS

		//Painel principal de menu
		public GameObject PANEL_RACE_EXTRA_TRACKS;
		
		//Seção de troca de tracks
		public PagingMarker extraTracksTracksPaging;
		
		//Seção que mostra qual é o track atual
		public tk2dTextMesh extraTracksTrackName;        		/*Texto que mostra o número da track atual do painel de troca*/
		
		//Mostrar o melhor tempo e a colocação do jogador na pista
		public tk2dTextMesh extraTracksBestLap;
		public GameObject extraTracks_Rank_PlayerPosition_first;
		public GameObject extraTracks_Rank_PlayerPosition_second;
		public GameObject extraTracks_Rank_PlayerPosition_third;
				
		//Option - Modo de dificuldade
		public GameObject option_dificulty_easy;
		public GameObject option_dificulty_normal;
		public GameObject option_dificulty_hard;
		//FIM DAS INICIALIZAÇÕES
	
	#region Leitura e escrita da Instância da classe
		private static Navigation_RaceExtraTracks _instance = null;
		
		/// <summary>
		/// Singleton handle; null until the scene copy has run Awake, so callers must not use it
		/// earlier.
		/// </summary>
		public static Navigation_RaceExtraTracks Instance 
		{
			get { return _instance; }
		}
			
		private void Awake() 
		{
			// A second copy removes only this component, not its GameObject, and the first
			// instance stays registered.
			if (_instance != null && _instance != this) 
			{
				Destroy(this);
				return;
			}
	
			_instance = this;
		}
	#endregion
	#region Funções de Start dos elementos de troca de conteúdo extraTracksmóvel
		
		/*Inicializa a seção das Extra Tracks*/
		
		public void InitializeExtraTracks()
		{
			// Paging is reset before the interface reads the page index, so the label and records
			// always start at track 01.
			ConfigurePaging();
			UpdateInterface();
			Functionality_ExtraTracks.Instance.BuildTrack();
			
		}
		
		
		
		//Configura todos os ponteiros do track selector
		
		public void ConfigurePaging()
		{
			
			//extraTracks total de páginas do track que ira mandar para o script
			extraTracksTracksPaging.maxPages = 6;

			extraTracksTracksPaging.currentPageIndex = 0;
			// Page index and track index restart at 0 together; the record arrays below are read
			// from this track index.
			Functionality_ExtraTracks.Instance.currentTrackInfo = 0;
			
			
			// A PagingMarker that is already enabled will not get Start again from Unity, so it is
			// called directly to rebuild for the new page count.
			if( extraTracksTracksPaging.enabled )
			{
				extraTracksTracksPaging.Start();
			}
			else
			{
				extraTracksTracksPaging.enabled = true;
			}
		
		}
		
		#endregion
		
		//Atualização do Interface

		public void UpdateInterface()
		{
			// The label pads with a literal "0", which fits only while there are fewer than ten
			// pages (maxPages is 6).
			extraTracksTrackName.text = "EXTRA TRACK 0" + (extraTracksTracksPaging.currentPageIndex + 1);
			extraTracksTrackName.Commit();
			
			// Extra tracks sit after the 14 regular tracks in the shared record arrays, so extra
			// track 0 reads slot 14 and extra track 5 reads slot 19.
			extraTracksBestLap.text = HTRUtils.FmtTime(MainScript.MelhoresTempos[Functionality_ExtraTracks.Instance.currentTrackInfo + 14]);
			extraTracksBestLap.Commit();	
			
			//Mostrar a colocação do jogador na pista
			switch ( MainScript.Colocacoes[MainScript.dificuldade][Functionality_ExtraTracks.Instance.currentTrackInfo + 14] )
			{
			// Only placings 1 to 3 show a podium marker; 0 or any other value hides all three.
			case 1:
				extraTracks_Rank_PlayerPosition_first.SetActive(true);
				extraTracks_Rank_PlayerPosition_second.SetActive(false);
				extraTracks_Rank_PlayerPosition_third.SetActive(false);
				break;					
			case 2:
				extraTracks_Rank_PlayerPosition_first.SetActive(false);
				extraTracks_Rank_PlayerPosition_second.SetActive(true);
				extraTracks_Rank_PlayerPosition_third.SetActive(false);
				break;
			case 3:
				extraTracks_Rank_PlayerPosition_first.SetActive(false);
				extraTracks_Rank_PlayerPosition_second.SetActive(false);
				extraTracks_Rank_PlayerPosition_third.SetActive(true);
				break;
			default:
				extraTracks_Rank_PlayerPosition_first.SetActive(false);
				extraTracks_Rank_PlayerPosition_second.SetActive(false);
				extraTracks_Rank_PlayerPosition_third.SetActive(false);
				break;
			}
			
			//Option - Modo de dificuldade
			if (MainScript.dificuldade == 0)
			{
				option_dificulty_easy.SetActive(true);
				option_dificulty_normal.SetActive(false);
				option_dificulty_hard.SetActive(false);
			}
			
			// A dificuldade outside 0 to 2 leaves the difficulty markers as they were.
			if (MainScript.dificuldade == 1)
			{
				option_dificulty_normal.SetActive(true);
				option_dificulty_easy.SetActive(false);
				option_dificulty_hard.SetActive(false);
			}
			
			if (MainScript.dificuldade == 2)
			{
				option_dificulty_hard.SetActive(true);
				option_dificulty_easy.SetActive(false);
				option_dificulty_normal.SetActive(false);
			}
		}		
	#region Callbacks de Track Selector e categorias
		
		//Chama a página para cima e configura a corrida para o próximo track
		public void ExtraTracksTracksPageUp()
		{
			extraTracksTracksPaging.Page(true);
			// The page and the track index are stepped separately and must stay in step, so both
			// calls are always made together.
			Functionality_ExtraTracks.Instance.SetCurrentTrack(true);
		}
			
		//Chama a página para baixo e configura a corrida para o track anterior
		public void ExtraTracksTracksPageDown()
		{
			extraTracksTracksPaging.Page(false);
			Functionality_ExtraTracks.Instance.SetCurrentTrack(false);
		}
		
		#endregion
		
		
	#region Callbacks de Navegação
		
		/*Começa a corrida nas Extra Tracks*/
		
		public void StartExtraTracksRace()
		{	
			Navigation_Intermediate.StartRace(Navigation_Intermediate.RaceType.ExtraTracks);
		}
			
		/*Envia o usuário de volta para o painel anterior - Race */		
		public void GoBack()
		{		
			// GoBack and CallMainMenu both bring up the same race panel.
			Navigation_MainMenu.Instance.mainMenuPanelManager.BringPanel(
				Navigation_MainMenu.Instance.PANEL_MENU_RACE
			);
		}
		
		/*Envia o usuário de volta para o painel Race do Menu Principal*/
		
		public void CallMainMenu()
		{
			Navigation_MainMenu.Instance.mainMenuPanelManager.BringPanel(
				Navigation_MainMenu.Instance.PANEL_MENU_RACE
			);
		}
		
		#endregion	
	}

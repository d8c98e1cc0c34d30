using UnityEngine;
using System.Collections;
using System.Globalization;

	//Script que implementa a chamada do modo Ghost

	public class Navigation_RaceGhostMode : MonoBehaviour
	{	
		//INICIALIZAÇÃO DOS PAINÉIS E SEUS OBJETOS

		//Painel principal de menu
		public SimplePanelTransitionManager raceGhostModePanelManager;

		//Painel principal de menu dos modos ghost
		public GameObject PANEL_RACE_GHOST_MODE_MAIN;
		
		//Painel do First time Ghost Mode
		public GameObject PANEL_RACE_GHOST_MODE_FIRST_TIME;
		
		//Painel do Erro de Conexão
		public GameObject PANEL_RACE_CONNECTION_ERROR;
		
		//Categoria Novice
		public GameObject topBtn_GhostMode_Novice;
		public GameObject topBtn_GhostMode_Novice_Padlock;
		public GameObject topBtn_GhostMode_Novice_ButtonArrow;
		
		//Categoria Advanced
		public GameObject topBtn_GhostMode_Advanced;
		public GameObject topBtn_GhostMode_Advanced_Padlock;
		public GameObject topBtn_GhostMode_Advanced_ButtonArrow;
		
		//Categoria Pro
		public GameObject topBtn_GhostMode_Pro;
		public GameObject topBtn_GhostMode_Pro_Padlock;
		public GameObject topBtn_GhostMode_Pro_ButtonArrow;
		
		//Botão Race
		public GameObject lowerBtn_Race;
		
		//Seção de troca de tracks
		public PagingMarker ghostModeTracksPaging;
		
		//Seção que mostra qual é o track atual
		public tk2dTextMesh ghostModeTrackName;        		/*Texto que mostra o número da track atual do painel de troca*/
		
		//Mostrar as informações do recordista do Ghost Mode
		public tk2dTextMesh ghostModePlayerBestLap;
		public tk2dTextMesh ghostModeGhostBestLap;
		public GameObject ghostMode_Rank_PlayerPosition_trackLocked;
		public GameObject ghostMode_Rank_PlayerPosition_first;
		public GameObject ghostMode_Rank_PlayerPosition_second;
		public GameObject ghostMode_Rank_PlayerPosition_third;
		
		//Indica se o jogador ja bateu o recorde
		public GameObject ghostBeatedLabel;
		public tk2dSlicedSprite ghostMode_YouLabel;
		
		//Ponteiros de controle
		private bool ghostBestLapRequested = false;
		/// <summary>
		/// Last fastest-player record returned for the selected track; stays null until a reply
		/// arrives.
		/// </summary>
		private GhostTrackInfo currentGhostData = null;
		
		//Option - Modo de dificuldade
		public GameObject option_dificulty_easy;
		public GameObject option_dificulty_normal;
		public GameObject option_dificulty_hard;
		//FIM DAS INICIALIZAÇÕES
	
	#region Leitura e escrita da Instância da classe
		private static Navigation_RaceGhostMode _instance = null;

		public static Navigation_RaceGhostMode Instance 
		{
			get { return _instance; }
		}

		private void Awake() 
		{
			if (_instance != null && _instance != this) 
			{
				Destroy(this);
				return;
			}

			_instance = this;
		}
	#endregion
	#region Funções de Start dos elementos de troca de conteúdo ghostMode
	/*Inicializa a seleção de tracks do modo Ghost*/


		public void InitializeGhostMode()
		{	
			// Runs as a coroutine so the 0.5 s wait below does not block the frame.
			StartCoroutine( CoInitializeGhostMode() );
		}
		
		System.Collections.IEnumerator CoInitializeGhostMode()
		{
			// The index is reset to 0 before the request, so the request is for the track shown.
			Functionality_GhostMode.Instance.currentTrackInfo = 0;	
			GhostModeRequestManager.Instance.LoadFastestPlayer( MainScript.cenasGameplay[Functionality_GhostMode.Instance.currentTrackInfo] );
			Navigation_Intermediate.LoadSlotsData();
			
			//Delay para sincronizar a lista de slots para o código alinhar corretamente o próximo valor do array na hora de solicitar os dados para o banco:
			yield return new WaitForSeconds(0.5f);
			
			// Setting this flag makes Update poll for the reply on every frame until data arrives.
			ghostBestLapRequested = true;
			Functionality_GhostMode.Instance.currentTrackInfo = 0;	
			
			//Configuração da bunda pra ficar por padrao as seleção de botões do interface na inicialização. ;]
			SelectGhostModeCategoryNovice();
			
				//Verificar progressão avançada se os botões ADVANCED E PRO devem ser desbloqueados.
			if (MainScript.Colocacoes[MainScript.dificuldade][5] != 1){
				topBtn_GhostMode_Advanced_Padlock.SetActive(true);
				// A locked tab gets red as its selected colour so that pressing it shows it cannot
				// be picked.
				topBtn_GhostMode_Advanced.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Red;
			}
			else
			{
				topBtn_GhostMode_Advanced_Padlock.SetActive(false);
				topBtn_GhostMode_Advanced.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Blue;
			}
			
			if (MainScript.Colocacoes[MainScript.dificuldade][10] != 1){
				topBtn_GhostMode_Pro_Padlock.SetActive(true);
				topBtn_GhostMode_Pro.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Red;
			}
			else
			{
				topBtn_GhostMode_Pro_Padlock.SetActive(false);
				topBtn_GhostMode_Pro.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Blue;
			}
		}
		
		//update para tentativa de "conexão"
		void Update()
		{
			// Polling runs every frame while the component is enabled; CallGhostRequest returns at
			// once when no request is pending.
			CallGhostRequest();
		}
		
		//Consulta o GhostModeRequestManager até os dados do recordista da pista chegarem.
		void CallGhostRequest()
		{
			/*callback para chamar o script que pega os dados do recordista do ghost mode*/
			if (ghostBestLapRequested == false){ return; }

			/*Ghost request da pista selecionada*/
			currentGhostData = GhostModeRequestManager.Instance.GetFastestPlayerData(
				MainScript.LastSlots[Functionality_GhostMode.Instance.currentTrackInfo]
			);

			// The flag is cleared only once data arrives; while the reply is null polling goes on
			// and the ghost time shows as empty.
			if( currentGhostData != null ) {
				ghostBestLapRequested = false;
			}
			
			/*Manda atualizar a interface sempre para detectar se a pista mudou ou não, a condição foi feita para não dar problema quando não tem Recordista na pista ainda*/
			UpdateInterface();
		}
		
		
	#endregion
	#region Atualização do Interface
	//Atualização do Interface
	
	//Atualizações das tabs
	
	public void OnTabNovice()
	{
		Functionality_GhostMode.Instance.currentTrackInfo = 0;	
		SelectGhostModeCategoryNovice();
		ghostBestLapRequested = true;
		// Each tab sets the track index before the request, so the record asked for belongs to the
		// tab's first track.
		GhostModeRequestManager.Instance.LoadFastestPlayer( MainScript.cenasGameplay[Functionality_GhostMode.Instance.currentTrackInfo] );
	}
	
	public void OnTabAdvanced()
	{
		if (MainScript.Colocacoes[MainScript.dificuldade][5] == 1) 
		{
			// Advanced starts at track 6 and Pro at track 11; Novice holds tracks 0-5, Advanced
			// 6-10 and Pro 11-13, which matches the 6, 5 and 3 page counts.
			Functionality_GhostMode.Instance.currentTrackInfo = 6;	
			SelectGhostModeCategoryAdvanced();
			ghostBestLapRequested = true;
			GhostModeRequestManager.Instance.LoadFastestPlayer( MainScript.cenasGameplay[Functionality_GhostMode.Instance.currentTrackInfo] );
		}
	}
	
	public void OnTabPro()
	{
		if (MainScript.Colocacoes[MainScript.dificuldade][10] == 1) 
		{
			Functionality_GhostMode.Instance.currentTrackInfo = 11;	
			SelectGhostModeCategoryPro();
			ghostBestLapRequested = true;
			GhostModeRequestManager.Instance.LoadFastestPlayer( MainScript.cenasGameplay[Functionality_GhostMode.Instance.currentTrackInfo] );
		}
	}


	public void SelectGhostModeCategoryNovice() 
	{
		Functionality_GhostMode.Instance.currentTab = Functionality_GhostMode.CategoryTab.Novice;
		Functionality_GhostMode.Instance.BuildTrack();
		
		ConfigurePaging();
		UpdateInterface();
		// Indicator colours are set after ConfigurePaging has reset the page index to 0.
		ghostModeTracksPaging.SetIndicatorsColor(ghostModeTracksPaging.currentPageIndex);
		
		topBtn_GhostMode_Novice_ButtonArrow.SetActive(true);
		topBtn_GhostMode_Advanced_ButtonArrow.SetActive(false);
		topBtn_GhostMode_Pro_ButtonArrow.SetActive(false);
		
		topBtn_GhostMode_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_GhostMode_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_GhostMode_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
	}

	public void SelectGhostModeCategoryAdvanced() 
	{ 
		// Guard is repeated here so the category cannot be picked while locked, even when called
		// directly.
		if (MainScript.Colocacoes[MainScript.dificuldade][5] != 1) { return; }
		
		Functionality_GhostMode.Instance.currentTab = Functionality_GhostMode.CategoryTab.Advanced;
		Functionality_GhostMode.Instance.BuildTrack();
		
		ConfigurePaging();
		UpdateInterface();
		ghostModeTracksPaging.SetIndicatorsColor(ghostModeTracksPaging.currentPageIndex);
		
		topBtn_GhostMode_Novice_ButtonArrow.SetActive(false);
		topBtn_GhostMode_Advanced_ButtonArrow.SetActive(true);
		topBtn_GhostMode_Pro_ButtonArrow.SetActive(false);
		
		topBtn_GhostMode_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_GhostMode_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_GhostMode_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();	
	}	

	public void SelectGhostModeCategoryPro() 
	{	
		if (MainScript.Colocacoes[MainScript.dificuldade][10] != 1) { return; }
		
		Functionality_GhostMode.Instance.currentTab = Functionality_GhostMode.CategoryTab.Pro;
		Functionality_GhostMode.Instance.BuildTrack();
		
		ConfigurePaging();
		UpdateInterface();
		ghostModeTracksPaging.SetIndicatorsColor(ghostModeTracksPaging.currentPageIndex);
		
		topBtn_GhostMode_Novice_ButtonArrow.SetActive(false);
		topBtn_GhostMode_Advanced_ButtonArrow.SetActive(false);
		topBtn_GhostMode_Pro_ButtonArrow.SetActive(true);
		
		topBtn_GhostMode_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_GhostMode_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_GhostMode_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
	}	
	
		
		//Configura todos os ponteiros do track selector
		public void ConfigurePaging()
		{
			//ghostModeTracksPaging total de páginas do track que ira mandar para o script
					switch ( Functionality_GhostMode.Instance.currentTab )
					{
						
					case Functionality_GhostMode.CategoryTab.Novice:
						ghostModeTracksPaging.maxPages = 6;
						break;
					case Functionality_GhostMode.CategoryTab.Advanced:
						ghostModeTracksPaging.maxPages = 5;
						break;
					case Functionality_GhostMode.CategoryTab.Pro:
						ghostModeTracksPaging.maxPages = 3;
						break;
					}
			// Every category change returns to the first page.
			ghostModeTracksPaging.currentPageIndex = 0;
			
			if( ghostModeTracksPaging.enabled )
			{
				ghostModeTracksPaging.Start();
			}
			else
			{
				ghostModeTracksPaging.enabled = true;
			}
		}
		
		//Atualização do Interface
		public void UpdateInterface()
		{
			// Can run from Update before the functionality singleton exists, so it returns early.
			if (Functionality_GhostMode.Instance == null) { return; }
		
			//Configura o nome do track
			ghostModeTrackName.text = Functionality_GhostMode.Instance.currentTab.ToString().ToUpper() + " TRACK 0" + (ghostModeTracksPaging.currentPageIndex + 1);
			ghostModeTrackName.Commit();
			
			//Mostrar as informações do jogador na pista
			ghostModePlayerBestLap.text = HTRUtils.FmtTime( MainScript.TotalTimes[Functionality_GhostMode.Instance.currentTrackInfo] ); /*texto de tempo do player*/
		
			ghostModePlayerBestLap.Commit();
			
			//Mostrar se a pista está bloqueada
			if ( Functionality_GhostMode.Instance.currentTrackInfo == 0 ) /* Maneira (&%¨%$ de evitar erro na primeira pista na hora que entra no ghostmodinho. */
			{
				ghostMode_Rank_PlayerPosition_trackLocked.SetActive(false);
				lowerBtn_Race.SetActive(true);
				
			}
			else if ( Functionality_GhostMode.Instance.currentTrackInfo >= 0 ) /* O resto funciona certinho o if else abaixo, e acima &%%#$$%$$#%% */
			{
				// A track is locked until the one before it is won in first place at the current
				// difficulty; a locked track also hides the Race button.
				if ( MainScript.Colocacoes[MainScript.dificuldade][Functionality_GhostMode.Instance.currentTrackInfo-1] != 1 )
				{
					ghostMode_Rank_PlayerPosition_first.SetActive(false);
					ghostMode_Rank_PlayerPosition_second.SetActive(false);
					ghostMode_Rank_PlayerPosition_third.SetActive(false);
					ghostMode_Rank_PlayerPosition_trackLocked.SetActive(true);
					lowerBtn_Race.SetActive(false);
				}
				else
				{
					ghostMode_Rank_PlayerPosition_trackLocked.SetActive(false);
					lowerBtn_Race.SetActive(true);
				}
			}
			
			// This runs after the lock check and sets the podium markers from the placing again;
			// the padlock marker is left as set above.
			switch ( MainScript.Colocacoes[MainScript.dificuldade][Functionality_GhostMode.Instance.currentTrackInfo] )
			{
			case 1:
				ghostMode_Rank_PlayerPosition_first.SetActive(true);
				ghostMode_Rank_PlayerPosition_second.SetActive(false);
				ghostMode_Rank_PlayerPosition_third.SetActive(false);
				break;					
			case 2:
				ghostMode_Rank_PlayerPosition_first.SetActive(false);
				ghostMode_Rank_PlayerPosition_second.SetActive(true);
				ghostMode_Rank_PlayerPosition_third.SetActive(false);
				break;
			case 3:
				ghostMode_Rank_PlayerPosition_first.SetActive(false);
				ghostMode_Rank_PlayerPosition_second.SetActive(false);
				ghostMode_Rank_PlayerPosition_third.SetActive(true);
				break;
			default:
				ghostMode_Rank_PlayerPosition_first.SetActive(false);
				ghostMode_Rank_PlayerPosition_second.SetActive(false);
				ghostMode_Rank_PlayerPosition_third.SetActive(false);
				break;
			}
			// Indica se o player bateu a marca do recordista na corrida.
			ghostBeatedLabel.SetActive(false);
			ghostMode_YouLabel.color = SimpleInterfaceManager.Instance.color_Blue;
			
			if ( currentGhostData != null )
			{
				ghostModeGhostBestLap.text = HTRUtils.FmtTime(currentGhostData.TotalTime);
				ghostModeGhostBestLap.Commit();
				
				// The server's times use a dot whatever the device's culture; float.Parse throws on
				// text it cannot read, such as an empty time.
				float ghost = float.Parse(currentGhostData.TotalTime, CultureInfo.InvariantCulture);
				float jogador =  MainScript.TotalTimes[Functionality_GhostMode.Instance.currentTrackInfo];
				
				// The ghost counts as beaten only when the player has a podium placing here and a
				// nonzero time lower than the ghost's; a time of 0 means no run.
				if ( MainScript.Colocacoes[MainScript.dificuldade][Functionality_GhostMode.Instance.currentTrackInfo] >= 1 &&  MainScript.Colocacoes[MainScript.dificuldade][Functionality_GhostMode.Instance.currentTrackInfo] <= 3 && jogador != 0f)
				{
					if (jogador < ghost)
					{
						ghostBeatedLabel.SetActive(true);
						ghostMode_YouLabel.color = SimpleInterfaceManager.Instance.color_Green;
					}
				}
			}
			else
			{	// Se não há ninguém marcando tempo, fica vazio. ;]
				// Placeholder shown while there is no record holder or the reply is still pending.
				ghostModeGhostBestLap.text = "--:--.--";
				ghostModeGhostBestLap.Commit();
				
				ghostBeatedLabel.SetActive(false);
			}
		
			//Option - Modo de dificuldade
			if (Functionality_Options.Instance.currentDifficultyMode == Functionality_Options.DifficultyMode.Easy)
			{
				option_dificulty_easy.SetActive(true);
				option_dificulty_normal.SetActive(false);
				option_dificulty_hard.SetActive(false);
			}
			
			if (Functionality_Options.Instance.currentDifficultyMode == Functionality_Options.DifficultyMode.Normal)
			{
				option_dificulty_normal.SetActive(true);
				option_dificulty_easy.SetActive(false);
				option_dificulty_hard.SetActive(false);
			}
			
			if (Functionality_Options.Instance.currentDifficultyMode == Functionality_Options.DifficultyMode.Hard)
			{
				option_dificulty_hard.SetActive(true);
				option_dificulty_easy.SetActive(false);
				option_dificulty_normal.SetActive(false);
			}
		}
		
		#endregion
		#region Callbacks de Track Selector e categorias
		
		//Chama a página para cima e configura a corrida para o próximo track
		public void GhostModeTracksPageUp()
		{
			ghostModeTracksPaging.Page(true);
			Functionality_GhostMode.Instance.SetCurrentTrack(true);
			// Paging changes the track, so the record for the new track is polled again; no new
			// load request is sent here.
			ghostBestLapRequested = true;
		}
			
		//Chama a página para baixo e configura a corrida para o track anterior
		public void GhostModeTracksPageDown()
		{
			ghostModeTracksPaging.Page(false);
			Functionality_GhostMode.Instance.SetCurrentTrack(false);
			ghostBestLapRequested = true;
		}
		
		

		#endregion
		
		
		#region Callbacks de Navegação
		
		/*Começa a corrida no Ghost Mode*/
		
		public void StartGhostModeRace()
		{	
			Navigation_Intermediate.StartRace(Navigation_Intermediate.RaceType.GhostMode);
		}
			
		/*Envia o usuário de volta para o painel anterior - Race */		
		public void GoBack()
		{	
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
		
		public void ConnectionErrorMessage()
		{
			// The error panel is shown only while the main ghost panel is on screen; at any other
			// time the call does nothing.
			if ( raceGhostModePanelManager.currentPanel == PANEL_RACE_GHOST_MODE_MAIN )
			{
				/* Modo no qual apaga os track previews da scene anterior */
				Navigation_MainMenu.Instance.trackPreviewManager.setTrackType(TrackPreviewManager.TrackType.NONE);
			
				// The menu car is rebuilt at the exit-game position with its headlights turned off
				// behind the error panel.
				CarModelHelper.Instance.CreateCarModel( Navigation_MainMenu.Instance.carModelPositionExitGame );
			
				/* Faróis apagados do modelo que aparece no menu principal */
				CarModelHelper.Instance.carItems[CarModelHelper.Instance.currentCarIndex].carAdjusts.EnableFlares( false );

				raceGhostModePanelManager.BringPanel(PANEL_RACE_CONNECTION_ERROR);
			}
		}	
		
		#endregion	
	}

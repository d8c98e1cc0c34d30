using UnityEngine;
using System.Collections;

	//Script que implementa a chamada do modo Practice
	
	public class Navigation_RacePractice : MonoBehaviour
	{	
		//INICIALIZAÇÃO DOS PAINÉIS E SEUS OBJETOS

		//Painel principal de chamada para Practice
		public GameObject PANEL_RACE_PRACTICE;
		
		//Categoria Novice
		public GameObject topBtn_Practice_Novice;
		public GameObject topBtn_Practice_Novice_Padlock;
		public GameObject topBtn_Practice_Novice_ButtonArrow;
		
		//Categoria Advanced
		public GameObject topBtn_Practice_Advanced;
		public GameObject topBtn_Practice_Advanced_Padlock;
		public GameObject topBtn_Practice_Advanced_ButtonArrow;
		
		//Categoria Pro
		public GameObject topBtn_Practice_Pro;
		public GameObject topBtn_Practice_Pro_Padlock;
		public GameObject topBtn_Practice_Pro_ButtonArrow;
		
		//Botão Race
		public GameObject lowerBtn_Practice;
		
		//Seção de troca de tracks
		public PagingMarker practiceTracksPaging;
		
		//Seção que mostra qual é o track atual
		public tk2dTextMesh practiceTrackName;        /*Texto que mostra o número da track atual do painel de troca*/

		private static Navigation_RacePractice _instance = null;

		public static Navigation_RacePractice Instance {
			get { return _instance; }
		}

		private void Awake() {
			if (_instance != null && _instance != this) {
				// A duplicate removes only this component and leaves the first instance
				// registered.
				Destroy(this);
				return;
			}

			_instance = this;
		}

		#region Funções de Start dos elementos de troca de conteúdo PracticeMóvel
		
		/*Inicializa a seção da Practice*/
		public void InitializePractice()
		{	
			StartCoroutine(CoInitializePractice());
		}

		System.Collections.IEnumerator CoInitializePractice()
		{
			//Delay
			yield return new WaitForSeconds(0.5f);
			
			Functionality_Practice.Instance.currentTrackInfo = 0;
			
			//Configuração da bunda pra ficar por padrao as seleção de botões do interface na inicialização. ;]
			SelectPracticeCategoryNovice();
			//Verificar progressão avançada se os botões ADVANCED E PRO devem ser desbloqueados.
			if (MainScript.Colocacoes[MainScript.dificuldade][5] != 1){
				topBtn_Practice_Advanced_Padlock.SetActive(true);
				topBtn_Practice_Advanced.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Red;
			}
			else
			{
				topBtn_Practice_Advanced_Padlock.SetActive(false);
				topBtn_Practice_Advanced.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Blue;
			}
			
			if (MainScript.Colocacoes[MainScript.dificuldade][10] != 1){
				topBtn_Practice_Pro_Padlock.SetActive(true);
				topBtn_Practice_Pro.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Red;
			}
			else
			{
				topBtn_Practice_Pro_Padlock.SetActive(false);
				topBtn_Practice_Pro.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Blue;
			}
		}
		
	
		/*	C A T E G O R I A S
		
			Definir os ponteiros de categorias e interface conforme escolha dos tabs.
		*/
		
		//Configura todos os ponteiros do track selector
		public void ConfigurePaging()
		{
			
			//PracticeTracksPaging total de páginas do track que ira mandar para o script
			switch ( Functionality_Practice.Instance.currentTab )
			{
				
			case Functionality_Practice.CategoryTab.Novice:
				practiceTracksPaging.maxPages = 6;
				break;
			case Functionality_Practice.CategoryTab.Advanced:
				practiceTracksPaging.maxPages = 5;
				break;
			case Functionality_Practice.CategoryTab.Pro:
				practiceTracksPaging.maxPages = 3;
				break;
			}
			practiceTracksPaging.currentPageIndex = 0;
			
			// Start is called directly because Unity will not run it again on a component that is
			// already enabled.
			if( practiceTracksPaging.enabled )
			{
				practiceTracksPaging.Start();
			}
			else
			{
				practiceTracksPaging.enabled = true;
			}
		}
		
		public void OnTabNovice()
		{
			Functionality_Practice.Instance.currentTrackInfo = 0;	
			SelectPracticeCategoryNovice();
		}
		
		public void SelectPracticeCategoryNovice() 
		{
			Functionality_Practice.Instance.currentTab = Functionality_Practice.CategoryTab.Novice;
			Functionality_Practice.Instance.BuildTrack();
			
			ConfigurePaging();
			UpdateInterface();
			practiceTracksPaging.SetIndicatorsColor(practiceTracksPaging.currentPageIndex);
			
			topBtn_Practice_Novice_ButtonArrow.SetActive(true);
			topBtn_Practice_Advanced_ButtonArrow.SetActive(false);
			topBtn_Practice_Pro_ButtonArrow.SetActive(false);
			
			topBtn_Practice_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
			topBtn_Practice_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
			topBtn_Practice_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		}

		public void OnTabAdvanced()
		{
			if (MainScript.Colocacoes[MainScript.dificuldade][5] == 1) 
			{
				// Tracks 6 and 11 are the first of Advanced and Pro; the tab handler sets the
				// index before building the track.
				Functionality_Practice.Instance.currentTrackInfo = 6;	
				SelectPracticeCategoryAdvanced();
			}
		}
		
		public void SelectPracticeCategoryAdvanced() 
		{ 
			// Guard stops a locked category from being picked even when called from outside the
			// tab handler.
			if (MainScript.Colocacoes[MainScript.dificuldade][5] != 1) { return; }
			
			Functionality_Practice.Instance.currentTab = Functionality_Practice.CategoryTab.Advanced;
			Functionality_Practice.Instance.BuildTrack();
			
			ConfigurePaging();
			UpdateInterface();
			practiceTracksPaging.SetIndicatorsColor(practiceTracksPaging.currentPageIndex);
			
			topBtn_Practice_Novice_ButtonArrow.SetActive(false);
			topBtn_Practice_Advanced_ButtonArrow.SetActive(true);
			topBtn_Practice_Pro_ButtonArrow.SetActive(false);
			
			topBtn_Practice_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
			topBtn_Practice_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
			topBtn_Practice_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();		
		}	
		
		public void OnTabPro()
		{
			if (MainScript.Colocacoes[MainScript.dificuldade][10] == 1) 
			{
				Functionality_Practice.Instance.currentTrackInfo = 11;	
				SelectPracticeCategoryPro();
			}
		}
		
		public void SelectPracticeCategoryPro() 
		{	
			if (MainScript.Colocacoes[MainScript.dificuldade][10] != 1) { return; }
			
			Functionality_Practice.Instance.currentTab = Functionality_Practice.CategoryTab.Pro;
			Functionality_Practice.Instance.BuildTrack();
			
			ConfigurePaging();
			UpdateInterface();
			practiceTracksPaging.SetIndicatorsColor(practiceTracksPaging.currentPageIndex);
			
			topBtn_Practice_Novice_ButtonArrow.SetActive(false);
			topBtn_Practice_Advanced_ButtonArrow.SetActive(false);
			topBtn_Practice_Pro_ButtonArrow.SetActive(true);
			
			topBtn_Practice_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
			topBtn_Practice_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
			topBtn_Practice_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		}	
		
		/*C A T E G O R I A S*/
		
		#endregion
		
		//Atualização do Interface
		public void UpdateInterface()
		{
			if (Functionality_Practice.Instance == null) { return; }
			
			// Track 0 is always playable; the other tracks need first place on the one before,
			// which also keeps index -1 from being read.
			if (Functionality_Practice.Instance.currentTrackInfo == 0)
			{
				lowerBtn_Practice.SetActive(true);
			}
			else if(Functionality_Practice.Instance.currentTrackInfo >= 0)
			{
				if ( MainScript.Colocacoes[MainScript.dificuldade][Functionality_Practice.Instance.currentTrackInfo-1] != 1 )
				{
					lowerBtn_Practice.SetActive(false);
				}
				else
				{
					lowerBtn_Practice.SetActive(true);
				}
			}
		
			// The name shows the position on the page inside the tab, not the global track index.
			practiceTrackName.text = Functionality_Practice.Instance.currentTab.ToString().ToUpper() + " TRACK 0" + (practiceTracksPaging.currentPageIndex + 1);
				practiceTrackName.Commit();
		}
		
		#region Callbacks de Track Selector e categorias
		
		//Chama a página para cima e configura a corrida para o próximo track
		public void PracticeTracksPageUp()
		{
			practiceTracksPaging.Page(true);
			// The page and the track index must move together, or the name and the built track
			// fall out of step.
			Functionality_Practice.Instance.SetCurrentTrack(true);
		}
			
		//Chama a página para baixo e configura a corrida para o track anterior
		public void PracticeTracksPageDown()
		{
			practiceTracksPaging.Page(false);
			Functionality_Practice.Instance.SetCurrentTrack(false);
		}
		
		#endregion
		#region Callbacks de Navegação
		
		/*Começa a corrida na Practice*/
		
		public void StartPractice()
		{	
			Navigation_Intermediate.StartRace(Navigation_Intermediate.RaceType.Practice);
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
		#endregion	
	}

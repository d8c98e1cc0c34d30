/*
 * Runs the track editor's interface: it switches between the build, view, save and load tabs by
 * toggling panels and buttons, and tells the shared Functionality_TrackEditor singleton which tab,
 * camera placement and selected piece apply. A coroutine started in Start raycasts each left click
 * against the 3D interface layer, so that setaMais adds a piece and setaMenos deletes one. While a
 * track is being tested, Update drives the test HUD from the slider or the sticks. TRACK_IS_CLOSED
 * mirrors the functionality object's closed flag and decides which arrows and edit or test buttons
 * show and which panel follows a save. The load list is rebuilt from GetCustomTrackList as tk2d or
 * ezGUI buttons. Most popups register an Android escape method that leads back to
 * InitializeTrackEditor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Navigation_TrackEditor : MonoBehaviour {
	
	public SimplePanelTransitionManager trackEditorPanelManager;
	/// <summary>
	/// Static, so it survives scene loads; CallMainMenu uses it once as the next level and then
	/// clears it, falling back to a fixed menu scene name when it is null or empty.
	/// </summary>
	public static string cameFromScene;
	
	/// <summary>
	/// Copied from Functionality_TrackEditor.trackAlreadyClosed in InitializeTrackEditor and set by
	/// CloseThisTrack and EditThisTrack; the build tab, testing and saving all branch on it.
	/// </summary>
	public bool TRACK_IS_CLOSED;
	
	//INTERFACE OBJECTS	
	//MAIN PANEL
	public GameObject PANEL_EDITOR_MAIN;
	//LOAD PANEL
	public GameObject PANEL_EDITOR_LOAD;
	//NEW PIECE && INSUFFICIENT CASH
	public GameObject PANEL_EDITOR_PIECE_LOCKED;
	public GameObject PANEL_EDITOR_PIECE_UNLOCKED;
	//SAVE PANEL	
	public GameObject PANEL_EDITOR_SAVE;
	public GameObject PANEL_EDITOR_SAVE_OVERWRITE;
	public GameObject PANEL_EDITOR_SAVE_SUCCESS;
	//COMMON OBJECTS (BACKGROUND, BOTTOM MENU, TOP MENU, ETC)
	public GameObject PANEL_EDITOR_COMMON_OBJECTS;
	//OPEN CLOSE TRACK
	public GameObject PANEL_EDITOR_LIMITS_WARNING;
	
	public GameObject PANEL_EDITOR_LOAD_CONFIRM;
	
	public GameObject PANEL_EDITOR_LOAD_EMPTY_LIST_INFO;
	
	public GameObject PANEL_EDITOR_EXIT_CONFIRM;	
	
	public GameObject PANEL_EDITOR_TEST_HUD;
	
	public GameObject PANEL_EDITOR_UNCLOSED_TRACK;
	
	//BUTTONS
	//TOP MENU BUTTONS
	public GameObject topBtn_editor_build;
	public GameObject topBtn_editor_view;
	public GameObject topBtn_editor_save;
	public GameObject topBtn_editor_load;
	//CONFIRM EXIT BUTTONS
	public GameObject botBtn_editor_back;	
	public GameObject topInfo;
	//PIECES SCROLLBAR
	public List<TrackEditor_TrackPieceInfo> extraPieces = new List<TrackEditor_TrackPieceInfo>();

	public TrackEditorPiecesPaging piecesPaging;
	public tk2dUIScrollableArea piecesScroll;
	
	/// <summary>
	/// SelectEditorCategoryBuild indexes this array at 10, so it must hold at least 11 entries.
	/// </summary>
	public TrackEditor_TrackPieceInfo[] piecesScrollContent;//set in editor
	private float pieceScrollPercent;//to synch scrollbar and content
	
	public float trackScrollPercent;//for when the camera is looking at the track, it is synched with the scrollbar
	
	public TrackEditor_TrackPieceInfo currentTrackPieceSelected;
	
	public GameObject btn_CloseTrack;
	public GameObject btn_EditTrack;
	public GameObject btn_TestTrack;
	
	public GameObject viewInstructions;
	
	//SAVE
	public tk2dUITextInput input_SaveTrackName;
	private string save_TrackName;	
	
	
	//LOAD
	public tk2dUIScrollableArea loadTrackListScroll;
	public UIScrollList loadTrackListScroll_ezgui;
	public GameObject ScrollListContent;
	public GameObject ContentPrefab;
	public GameObject btn_TrackListItem;
	public GameObject btn_TrackListItem_ezgui;
	public GameObject setaMais;
	public GameObject setaMenos;
	
	/// <summary>
	/// Set to 55 in Start; it is the row height of each load-list button and the step behind
	/// ContentLength, and the load-list page methods use the same 55 as a literal.
	/// </summary>
	private float trackListItem_size;
	//PLAY
	public tk2dUIScrollbar mainSlider;
	public UISlider playerVelocimeter;
	public GameObject carReslotStatusOn;
	public GameObject carReslotStatusOff;
	public GameObject tapToReslot;
	
	//MOVE & ROTATE
	public GameObject info_view_Move;
	public GameObject info_view_Rotate;
	public GameObject info_view_TopInfo;
	
	public GameObject moveBtn;
	public GameObject rotateBtn;
	public GameObject rotGrid;
	
	/// <summary>
	/// Extra margin kept between the slider thumb and each end of the bar in AccelerateCar, added
	/// to half the thumb height.
	/// </summary>
	public float yOffSet = 23f;
	
	/// <summary>
	/// While true, do3dHUDAction ignores clicks; the save, load, exit and test paths set it, and
	/// the build and view tabs clear it.
	/// </summary>
	public bool disableMovement;
	
	/// <summary>
	/// Set whenever a click lands on either 3D arrow.
	/// </summary>
	public bool touched3DArrows;
	
	//------Load_Custom_Track_List
	List<CustomTrackInfo> PistasCustom = new List<CustomTrackInfo>();
	
	/// <summary>
	/// Top and bottom, in list units, of the rows currently visible in the load list; LoadTrackList
	/// resets them to 0 and 385, which is seven rows of 55.
	/// </summary>
	public float loadListWindowTop;	
	public float loadListWindowBottom = 385f;
	
	//LOAD BUTTONS
	public List<SimpleButtonHelper> trackLoadButtons = new List<SimpleButtonHelper>();
	
	private static Navigation_TrackEditor _instance = null;
    public static Navigation_TrackEditor Instance { get { return _instance; } }
	
	/// <summary>
	/// Keeps one instance in _instance; a second one removes its own component.
	/// </summary>
	void Awake () {
    	if(_instance != null && _instance != this){
			Destroy(this);
		}else{
			_instance = this;
		}
		
		// Loads the stored player settings once, before the piece list is set up.
		if(!MainScript.IsPlayerPrefsLoaded()){
			MainScript.LoadAllPlayerPrefsVariables();
		}
		ConfigureTrackPiecesList();
	}
	
	// Use this for initialization
	void Start () {
		trackListItem_size = 55f;
		
		// Each editor session starts with an open track, so InitializeTrackEditor shows the arrows
		// and hides the test button.
		Functionality_TrackEditor.Instance.trackAlreadyClosed = false;
		
		InitializeTrackEditor();
		
		// Started by name; the coroutine loops once per frame for as long as it runs.
		StartCoroutine("GetClick");
	}
	
	/// <summary>
	/// Polls for a left-button press each frame and passes the screen position on to the 3D HUD
	/// check.
	/// </summary>
	IEnumerator GetClick(){
		while(true){
			if(Input.GetMouseButtonDown(0)){
				do3dHUDAction(Input.mousePosition);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Casts a ray from the track camera, up to 10000 units, against only the "Elementos 3D
	/// Interface" layer, and compares the object it hits with the two arrow objects; any other hit
	/// does nothing.
	/// </summary>
	void do3dHUDAction(Vector3 actionPosition){
		if (disableMovement) return;
		Ray ray = Functionality_TrackEditor.Instance.trackCam.ScreenPointToRay(actionPosition);
		int layerMask = 1<<LayerMask.NameToLayer("Elementos 3D Interface");
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 10000.0f, layerMask)) {
			if(hit.transform.gameObject==setaMais){
				// The selected piece is shown before AddPiece runs, so the piece that gets added
				// is the current selection.
				Functionality_TrackEditor.Instance.ShowSelectedPiece();
				Functionality_TrackEditor.Instance.AddPiece();
				touched3DArrows = true;
			}else if(hit.transform.gameObject==setaMenos){
				Functionality_TrackEditor.Instance.DeletePiece();
				touched3DArrows = true;
			}
		}
	}
	
	#region WARNING ABOUT TRACK LIMITS AND SIZE
	
	/// <summary>
	/// Hides every build control and shows the limits warning with the common objects behind it;
	/// escape calls InitializeTrackEditor, which restores the controls from the closed state.
	/// </summary>
	public void WarnAboutTrackLimits(){
		viewInstructions.SetActive(false);
		botBtn_editor_back.SetActive(false);
		topInfo.gameObject.SetActive(false);
		btn_EditTrack.SetActive(false);
		btn_TestTrack.SetActive(false);
		btn_CloseTrack.SetActive(false);
		setaMais.SetActive(false);
		setaMenos.SetActive(false);
		
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_LIMITS_WARNING);
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_COMMON_OBJECTS, false);
		trackEditorPanelManager.currentPanel = PANEL_EDITOR_LIMITS_WARNING;
		SimpleAndroidHelper.SetEscapeMethod(this, "InitializeTrackEditor");
	}
	#endregion
	
	#region INITIALIZE TRACK EDITOR
	/// <summary>
	/// Syncs TRACK_IS_CLOSED from the functionality object and sets the arrows and test button.
	/// SelectEditorCategoryBuild then sets the same buttons again from that flag and also places
	/// the camera.
	/// </summary>
	public void InitializeTrackEditor(){
		btn_CloseTrack.SetActive(false);
		TRACK_IS_CLOSED = Functionality_TrackEditor.Instance.trackAlreadyClosed;
		if(Functionality_TrackEditor.Instance.trackAlreadyClosed){
			setaMais.SetActive(false);
			setaMenos.SetActive(false);
			btn_TestTrack.SetActive(true);
		}else{
			setaMais.SetActive(true);
			setaMenos.SetActive(true);
			btn_TestTrack.SetActive(false);
		}
		SelectEditorCategoryBuild();	
	}
	/// <summary>
	/// Waits 0.2 seconds before bringing the common objects panel.
	/// </summary>
	IEnumerator BringCommonObjectsPanels(){
		yield return new WaitForSeconds(0.2f);
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_COMMON_OBJECTS, false);
	}
	
	//isso tem que ser aplicado antes ainda de tudo
	public void ConfigureTrackPiecesList(){
		piecesPaging.init(4);
		piecesPaging.selectPage(0);
		foreach (TrackEditor_TrackPieceInfo piece in extraPieces){
			piece.currentTrackPieceStatus = TrackEditor_TrackPieceInfo.TrackPieceStatus.Unlocked;
		}
	}
	
	/// <summary>
	/// Locked pieces are red in both states and show their lock icon; the rest are white, turning
	/// blue when selected. Each button is then reset to its default colour, so no piece stays
	/// highlighted until SelectThisPiece marks the chosen one.
	/// </summary>
	public void ConfigureTrackPiecesButtonsColor(){
		for(int i = 0; i < piecesScrollContent.Length; i++){
			if(piecesScrollContent[i].currentTrackPieceStatus == TrackEditor_TrackPieceInfo.TrackPieceStatus.Locked){
				piecesScrollContent[i].m_button.defaultColor = SimpleButtonHelper.ObjectColors.Red;
				piecesScrollContent[i].m_button.selectedColor = SimpleButtonHelper.ObjectColors.Red;
				piecesScrollContent[i].trackPieceLockedIcon.SetActive(true);
			}else{
				piecesScrollContent[i].m_button.defaultColor = SimpleButtonHelper.ObjectColors.White;
				piecesScrollContent[i].m_button.selectedColor = SimpleButtonHelper.ObjectColors.Blue;
				piecesScrollContent[i].trackPieceLockedIcon.SetActive(false);
			}
			piecesScrollContent[i].m_button.SetButtonColorDefault();
		}
	}
	
	/// <summary>
	/// Returns early for a missing piece; otherwise it stores the piece ID as the selected type,
	/// redraws the selection, recolours all buttons and highlights this one.
	/// </summary>
	public void SelectThisPiece(TrackEditor_TrackPieceInfo selectedPiece){
		if(!selectedPiece)return;
		Functionality_TrackEditor.Instance.selectedPieceType = selectedPiece.trackPieceID;
		Functionality_TrackEditor.Instance.ShowSelectedPiece();
		ConfigureTrackPiecesButtonsColor();
		selectedPiece.m_button.SetButtonColorSelected();
		// The list position is turned into a page: 160 units per piece, 10 pieces per page, 1600
		// units per page as the strip's own paging. For example, x = 1760 gives idx 11, page 1,
		// and the content is shifted to x = -1600.
		int idx = (int)(selectedPiece.transform.localPosition.x/160);
		int page = idx / 10;
		
		// Only x changes, so the strip keeps its y and z.
		Vector3 buu = piecesScroll.contentContainer.transform.localPosition;
		buu.x = -(page*1600);
		piecesScroll.contentContainer.transform.localPosition = buu;
	}
	#endregion INITIALIZE TRACK EDITOR
	
	#region EDITOR TABS
	/// <summary>
	/// Enters the build tab. A closed track hides the arrows, shows edit and test, and centres the
	/// camera on the track. An open track shows the arrows, offers Close Track only when
	/// canCloseTrack allows it, and moves the camera to the last piece. ResetCamera runs before
	/// either placement.
	/// </summary>
	public void SelectEditorCategoryBuild(){
		Functionality_TrackEditor.Instance.currentTab = Functionality_TrackEditor.TrackEditorTabs.Build;
		info_view_TopInfo.SetActive(false);
		info_view_Move.SetActive(false);
		info_view_Rotate.SetActive(false);
		topBtn_editor_build.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_editor_view.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_editor_save.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_editor_load.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		
		viewInstructions.SetActive(false);
		botBtn_editor_back.SetActive(true);
		topInfo.SetActive(true);
		btn_CloseTrack.SetActive(false);		
		if(TRACK_IS_CLOSED){
			btn_EditTrack.SetActive(true);
			btn_TestTrack.SetActive(true);
			setaMais.SetActive(false);
			setaMenos.SetActive(false);
			
			Functionality_TrackEditor.Instance.ResetCamera();
			Functionality_TrackEditor.Instance.SetCameraToCenterTrack();
		}else{
			setaMais.SetActive(true);
			setaMenos.SetActive(true);
			btn_EditTrack.SetActive(false);
			btn_TestTrack.SetActive(false);
			if(Functionality_TrackEditor.Instance.canCloseTrack()){
				ActivateCloseTrack();
			}
			Functionality_TrackEditor.Instance.ResetCamera();
			Functionality_TrackEditor.Instance.setCameraToLastPiece();
		}
		
		Functionality_TrackEditor.Instance.ChangeSelectedPieceState(true);
		
		// All panels are dismissed first, so the common objects and the main panel end up as the
		// only ones brought.
		trackEditorPanelManager.DismissAll (null);
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_COMMON_OBJECTS, false);
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_MAIN);
		
		disableMovement = false;
		
		piecesScrollContent[10].SelectThisPiece();//select curve to start on build mode(testing purpose)
	}
	
	/// <summary>
	/// The orbit distance is set to the current distance from the track centre, and the camera is
	/// recentred only when arriving from another tab, so selecting View again keeps the current
	/// view. The tab always opens in move mode.
	/// </summary>
	public void SelectEditorCategoryView(){
		Functionality_TrackEditor.Instance.camOrbit.SetDesiredDistance(Vector3.Distance(Functionality_TrackEditor.Instance.centerTrackPos, Functionality_TrackEditor.Instance.camOrbit.transform.position));
		if(Functionality_TrackEditor.Instance.currentTab != Functionality_TrackEditor.TrackEditorTabs.View){
			Functionality_TrackEditor.Instance.SetCameraToCenterTrack();	
		}
		
		Functionality_TrackEditor.Instance.currentTab = Functionality_TrackEditor.TrackEditorTabs.View;
		info_view_TopInfo.SetActive(true);
		
		SetToMoveView();
		
		topBtn_editor_build.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_editor_view.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_editor_save.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_editor_load.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		
		viewInstructions.SetActive(true);
		botBtn_editor_back.SetActive(true);
		topInfo.gameObject.SetActive(false);
		btn_EditTrack.SetActive(false);
		btn_TestTrack.SetActive(false);
		btn_CloseTrack.SetActive(false);
		setaMais.SetActive(false);
		setaMenos.SetActive(false);
		
		Functionality_TrackEditor.Instance.ChangeSelectedPieceState(false);
		
		trackEditorPanelManager.DismissAll (null);
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_COMMON_OBJECTS, false);
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_MAIN);
		
		disableMovement = false;
	}
	/// <summary>
	/// Enters the save tab with every editor control hidden and arrow clicks blocked. DismissAll
	/// runs before CallSaveThisTrack so the save panel it brings is not dismissed, and currentPanel
	/// is then pointed at that panel.
	/// </summary>
	public void SelectEditorCategorySave(){
		Functionality_TrackEditor.Instance.currentTab = Functionality_TrackEditor.TrackEditorTabs.Save;
		
		Functionality_TrackEditor.Instance.ResetCamera();
		info_view_TopInfo.SetActive(false);
		info_view_Move.SetActive(false);
		info_view_Rotate.SetActive(false);
		topBtn_editor_build.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_editor_view.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_editor_save.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_editor_load.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		
		viewInstructions.SetActive(false);
		botBtn_editor_back.SetActive(false);
		topInfo.gameObject.SetActive(false);
		btn_EditTrack.SetActive(false);
		btn_TestTrack.SetActive(false);
		btn_CloseTrack.SetActive(false);
		setaMais.SetActive(false);
		setaMenos.SetActive(false);
		
		trackEditorPanelManager.DismissAll (null);
		Functionality_TrackEditor.Instance.ChangeSelectedPieceState(false);
		CallSaveThisTrack();
		
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_COMMON_OBJECTS, false);
		trackEditorPanelManager.currentPanel = PANEL_EDITOR_SAVE;
		
		
		disableMovement = true;
		SimpleAndroidHelper.SetEscapeMethod(this, "InitializeTrackEditor");
	}
	
	/// <summary>
	/// Enters the load tab with the controls hidden; CallLoad dismisses the panels and then brings
	/// either the list or the empty-list notice.
	/// </summary>
	public void SelectEditorCategoryLoad(){
		Functionality_TrackEditor.Instance.currentTab = Functionality_TrackEditor.TrackEditorTabs.Load;
		
		Functionality_TrackEditor.Instance.ResetCamera();
		info_view_TopInfo.SetActive(false);
		info_view_Move.SetActive(false);
		info_view_Rotate.SetActive(false);
		topBtn_editor_build.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_editor_view.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_editor_save.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_editor_load.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();

		viewInstructions.SetActive(false);
		botBtn_editor_back.SetActive(false);
		topInfo.gameObject.SetActive(false);
		btn_EditTrack.SetActive(false);
		btn_TestTrack.SetActive(false);
		btn_CloseTrack.SetActive(false);
		setaMais.SetActive(false);
		setaMenos.SetActive(false);
		
		Functionality_TrackEditor.Instance.ChangeSelectedPieceState(false);
		
		
		CallLoad();
		
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_COMMON_OBJECTS, false);
		
		disableMovement = true;
		SimpleAndroidHelper.SetEscapeMethod(this, "InitializeTrackEditor");
	}
	#endregion EDITOR TABS
	#region BUILD TAB METHODS
	/// <summary>
	/// Moves the pieces strip one page of 1600 to the left across four positions from 0 to -4800,
	/// wrapping to 0; for example, -3200 becomes -4800 and -4800 becomes 0. The paging indicator is
	/// advanced in step.
	/// </summary>
	public void EditorTrackPiecesPageUp(){
		Vector3 scrollPosi = piecesScroll.contentContainer.transform.localPosition;
		if(scrollPosi.x > -4800){
			scrollPosi.x -= 1600;
			piecesScroll.contentContainer.transform.localPosition = scrollPosi;
		}else{
			scrollPosi.x = 0;
			piecesScroll.contentContainer.transform.localPosition = scrollPosi;
		}
		piecesPaging.nextPage(true);
	}
	public void EditorTrackPiecesScrollToPiece(int pieceIdx){
	}
	#endregion BUILD TAB METHODS
	#region VIEW TAB METHODS
	/// <summary>
	/// Move mode: sets the flag on the functionality object and swaps the highlighted button and
	/// instruction panel.
	/// </summary>
	public void SetToMoveView(){
		Functionality_TrackEditor.Instance.viewMode_IsMove = true;
		moveBtn.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		rotateBtn.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		info_view_Move.SetActive(true);
		info_view_Rotate.SetActive(false);
	}
	/// <summary>
	/// Stops the camera's MoveCamToSelected coroutine by name before switching to rotate mode, so a
	/// move that is still running does not carry on in this mode.
	/// </summary>
	public void SetToRotateView(){
		Functionality_TrackEditor.Instance.StopCoroutine("MoveCamToSelected");
		Functionality_TrackEditor.Instance.viewMode_IsMove = false;
		moveBtn.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		rotateBtn.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		info_view_Move.SetActive(false);
		info_view_Rotate.SetActive(true);
	}
	
	/// <summary>
	/// Mirror of the page-up method: the strip moves right by 1600, and from 0 it wraps to -4800.
	/// </summary>
	public void EditorTrackPiecesPageDown(){
		Vector3 scrollPosi = piecesScroll.contentContainer.transform.localPosition;
		if(scrollPosi.x < 0){
			scrollPosi.x += 1600;
			piecesScroll.contentContainer.transform.localPosition = scrollPosi;
		}else{
			scrollPosi.x = -4800;
			piecesScroll.contentContainer.transform.localPosition = scrollPosi;
		}
		piecesPaging.prevPage(true);
	}
	public void OnSnapItem(){
	}
	
	#endregion VIEW TAB METHODS
	#region SAVE TAB METHODS
	/// <summary>
	/// Closes the track through the functionality object, then reruns the build tab, which now
	/// centres the camera and shows the edit and test buttons. The button states are then set
	/// explicitly once more.
	/// </summary>
	public void CloseThisTrack(){
		Functionality_TrackEditor.Instance.closeTrack();
		TRACK_IS_CLOSED = true;

		SelectEditorCategoryBuild();
		setaMais.SetActive(false);
		setaMenos.SetActive(false);
		btn_EditTrack.SetActive(true);
		btn_TestTrack.SetActive(true);
		btn_CloseTrack.SetActive(false);
	}
	/// <summary>
	/// Reopens the track and brings the arrows back; the Close Track button is not offered again
	/// until the build tab is selected and canCloseTrack allows it.
	/// </summary>
	public void EditThisTrack(){
		setaMais.SetActive(true);
		setaMenos.SetActive(true);
		topInfo.SetActive(true);
		Functionality_TrackEditor.Instance.reopenTrack();
		TRACK_IS_CLOSED = false;
		btn_EditTrack.SetActive(false);
		btn_TestTrack.SetActive(false);

	}
	/// <summary>
	/// Testing needs a closed track; it dismisses the panels with the test HUD as the argument,
	/// starts the test and blocks arrow clicks. An open track only logs a message.
	/// </summary>
	public void TestThisTrack(){
		if(TRACK_IS_CLOSED){
			trackEditorPanelManager.DismissAll (PANEL_EDITOR_TEST_HUD);
			Functionality_TrackEditor.Instance.TestThisTrack();
			disableMovement = true;
		}else{
			Debug.Log("ERRO: PISTA ABERTA!");
		}
	}
	/// <summary>
	/// While testing, each frame applies the throttle, lets Space, either shoulder button reslot
	/// the car, and Start end the test. The speed meter follows the slider while the car is
	/// energized, otherwise drops by 1 per second, and is forced to 0 once the car has finished,
	/// since that check comes last. Outside testing the meter is held at 0.
	/// </summary>
	void Update(){
		if(Functionality_TrackEditor.Instance.isTestingTrack){
			AccelerateCar();
			if(Input.GetKeyDown(KeyCode.Space)){
				Functionality_TrackEditor.Instance.ReslotCar();
			}
			if(Input.GetButtonDown("Left Shoulder") || Input.GetButtonDown("Right Shoulder")){
				Functionality_TrackEditor.Instance.ReslotCar();
			}
			if(Input.GetButtonDown("Start")){
				TestTrack_Mobile.Instance.EndTest();
			}
			if(Functionality_TrackEditor.Instance.playerCarMechanic.energized){
				playerVelocimeter.Value = mainSlider.Value;
				carReslotStatusOn.SetActive(true);
				carReslotStatusOff.SetActive(false);
				tapToReslot.SetActive(false);
			}else{
				carReslotStatusOn.SetActive(false);
				carReslotStatusOff.SetActive(true);
				tapToReslot.SetActive(true);
				playerVelocimeter.Value -= Time.deltaTime;
			}
			if(Functionality_TrackEditor.Instance.playerCarMechanic.finished){
				playerVelocimeter.Value = 0;
			}
		}else{
			playerVelocimeter.Value = 0;
		}
	}
	
	/// <summary>
	/// Throttle comes from a held mouse button or from either stick pushed below 0. The thumb's
	/// collider is disabled while input is held and enabled again on release.
	/// </summary>
	public void AccelerateCar(){
		if(Functionality_TrackEditor.Instance == null || mainSlider.gameObject == null) return;
		if(Input.GetMouseButton(0) ||  (Input.GetAxis("Left Stick Vertical") < 0f) || (Input.GetAxis("Right Stick Vertical") < 0f)){
			mainSlider.thumbBtn.collider.enabled = false;
			// The usable range is the bar collider's world top and bottom, each pulled inward by
			// half the thumb height plus yOffSet; for example, bar centre 0, height 400, thumb 40
			// and yOffSet 23 give a top of 157 and a bottom of -157.
			float topLimit = mainSlider.barUIItem.GetComponent<Collider>().bounds.center.y + (mainSlider.barUIItem.GetComponent<Collider>().bounds.size.y /2f);
			float bottomLimit = mainSlider.barUIItem.GetComponent<Collider>().bounds.center.y - (mainSlider.barUIItem.GetComponent<Collider>().bounds.size.y /2f);
			
			topLimit-= ((mainSlider.thumbBtn.GetComponent<Collider>().bounds.size.y/2f) + yOffSet);
			bottomLimit+= ((mainSlider.thumbBtn.GetComponent<Collider>().bounds.size.y/2f) + yOffSet);
			
			if(Input.GetMouseButton(0)){
				Ray r = SimpleInterfaceManager.Instance.mainPanelManager.panelsCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				Ray ray = SimpleInterfaceManager.Instance.mainPanelManager.panelsCamera.ScreenPointToRay(Input.mousePosition);
				// A hit on an object tagged "Slider" moves the thumb to the hit's height;
				// otherwise the value is the pointer's fraction of screen height, for example 540
				// of 1080 giving 0.5.
				if (Physics.Raycast(ray, out hit) && hit.collider.gameObject.tag == "Slider"){
					Vector3 pos = mainSlider.thumbBtn.transform.position;
					pos.y = hit.point.y;
					mainSlider.thumbBtn.transform.position = pos;
				}else{
					float curPercent = Input.mousePosition.y / Screen.height;
					mainSlider.Value = curPercent;
				}
				// The thumb's height is then replaced by the ray origin's y, clamped to the
				// limits, which overrides the placement above.
				mainSlider.thumbBtn.transform.position = new Vector3(mainSlider.thumbBtn.transform.position.x, 
					Mathf.Clamp(r.origin.y, bottomLimit, topLimit),
					mainSlider.thumbBtn.transform.position.z);
				Functionality_TrackEditor.Instance.currentCarAccel = mainSlider.Value;
				
				//Da uma tapinha pra zerar o drag state e continuar drageando.
				if(Input.touchCount > 0){
			        foreach (Touch touch in Input.touches){
						mainSlider.thumbBtn.UpdateTouch(new tk2dUITouch(touch));
			        }
				}
				// The percent is the thumb's offset within the limits; with the example limits, an
				// origin at 0 gives 0.5 and one at 157 gives 1.
				mainSlider.SetScrollPercentWithoutEvent( Mathf.Clamp((r.origin.y - bottomLimit)/(topLimit - bottomLimit), 0f, 1f));
			}else if((Input.GetAxis("Left Stick Vertical") < 0f) || (Input.GetAxis("Right Stick Vertical") < 0f)){
				
				// Down on a stick gives positive throttle, and the left stick wins when both are
				// pushed; values of 0.9899 or more snap to 1, so a stick just short of its end
				// still gives full throttle.
				float vertValue = 0;
				if(Input.GetAxis("Left Stick Vertical") < 0f){
					vertValue = Input.GetAxis("Left Stick Vertical") * -1;
				}else{
					vertValue = Input.GetAxis("Right Stick Vertical") * -1;
				}
				
				if (vertValue >= 0.9899){
					vertValue = 1f;
				}
				Functionality_TrackEditor.Instance.currentCarAccel = vertValue;
				
				// Lerp places the thumb at the same fraction along the limits, so the percent
				// recomputed below equals vertValue.
				float interpolatedPosition = Mathf.Lerp (bottomLimit, topLimit, vertValue);
				mainSlider.Value = vertValue;
				mainSlider.thumbBtn.transform.position = new Vector3(mainSlider.thumbBtn.transform.position.x, interpolatedPosition, mainSlider.thumbBtn.transform.position.z); 
				mainSlider.SetScrollPercentWithoutEvent( Mathf.Clamp((interpolatedPosition - bottomLimit)/(topLimit-bottomLimit), 0f, 1f));
			}
		}else{
			mainSlider.thumbBtn.collider.enabled = true;
			// On release the acceleration falls by 1 per second and is zeroed once it reaches or
			// passes 0; for example, 0.01 minus a 0.016 step gives -0.006 for one frame, which is
			// reset to 0 on the next frame, and the slider shows the value clamped to 0.
			if(Functionality_TrackEditor.Instance.currentCarAccel > 0){
				Functionality_TrackEditor.Instance.currentCarAccel -= Time.deltaTime;
			}else{
				Functionality_TrackEditor.Instance.currentCarAccel = 0;
			}
			mainSlider.Value = Mathf.Clamp(Functionality_TrackEditor.Instance.currentCarAccel, 0, 1);
		}
	}
	
	public void FitToView(){
		Functionality_TrackEditor.Instance.centralizeCamera();
	}
	
	
	/// <summary>
	/// The list is built only while the cache is empty, so after a build or a save the cached list
	/// is reused; the panel shown depends on whether it has any tracks.
	/// </summary>
	public void CallLoad(){
		trackEditorPanelManager.DismissAll (null);
		if(PistasCustom.Count == 0){
			LoadTrackList();
		}
		if(PistasCustom.Count > 0){
			trackEditorPanelManager.BringPanel (PANEL_EDITOR_LOAD);
		}else{
			trackEditorPanelManager.BringPanel (PANEL_EDITOR_LOAD_EMPTY_LIST_INFO);
		}
	}
	/// <summary>
	/// Escape from the confirmation goes back to the load tab.
	/// </summary>
	public void CallLoadConfirm(){
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_LOAD_CONFIRM);
		SimpleAndroidHelper.SetEscapeMethod(this, "SelectEditorCategoryLoad");
	}
	

	/// <summary>
	/// Hides the editor controls behind the exit confirmation and blocks arrow clicks; escape
	/// returns to the build state.
	/// </summary>
	public void CallExitConfirm(){
		trackEditorPanelManager.DismissAll (null);
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_EXIT_CONFIRM);
		
		topInfo.gameObject.SetActive(false);
		btn_EditTrack.SetActive(false);
		btn_TestTrack.SetActive(false);
		btn_CloseTrack.SetActive(false);
		setaMais.SetActive(false);
		setaMenos.SetActive(false);
		
		disableMovement = true;
		SimpleAndroidHelper.SetEscapeMethod(this, "InitializeTrackEditor");
	}
	
	public void CallNoTracksToLoad(){
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_LOAD_EMPTY_LIST_INFO);
		SimpleAndroidHelper.SetEscapeMethod(this, "InitializeTrackEditor");
	}
	/// <summary>
	/// Closing the empty-list notice goes straight back to the build tab.
	/// </summary>
	public void DismissNoTracksToLoad(){
		trackEditorPanelManager.DismissPanel (PANEL_EDITOR_LOAD_EMPTY_LIST_INFO);
		InitializeTrackEditor();
	}
	
	/// <summary>
	/// Resets the visible window and the current index, then builds one button per saved track. The
	/// first track becomes currentTrackInfo and is highlighted. The assigned ezGUI list decides
	/// which branch runs.
	/// </summary>
	private void LoadTrackList(){
		loadListWindowTop = 0;
		loadListWindowBottom = 385;
		
		Functionality_TrackEditor.Instance.currentTrackIndex = 0;
		
		trackLoadButtons.Clear();
		
		if(!loadTrackListScroll_ezgui){//If tk2d version is used
			// The old content object is replaced by a fresh prefab instance placed at the world
			// origin; setting the parent keeps that world position, so the button positions set
			// below act as offsets from the container.
			Destroy(ScrollListContent);
			ScrollListContent = (GameObject) Instantiate(ContentPrefab);
			ScrollListContent.transform.position = Vector3.zero;
			ScrollListContent.transform.parent = loadTrackListScroll.transform;
			loadTrackListScroll.contentContainer = ScrollListContent;
			PistasCustom = new List<CustomTrackInfo>();
			PistasCustom = Functionality_TrackEditor.Instance.GetCustomTrackList();
			float ypos = 0;
			Vector3 buttonPos = Vector3.zero;
			int piecePos = 0;
			foreach(CustomTrackInfo track in PistasCustom){
				GameObject pnbtn = (GameObject) Instantiate(btn_TrackListItem);
				IdentifyListItem ili = pnbtn.GetComponent<IdentifyListItem>();
				ili.funcTrackEditor = Functionality_TrackEditor.Instance;
				ili.trackPieceIndex = piecePos;
				trackLoadButtons.Add(pnbtn.GetComponent<SimpleButtonHelper>());
				if(piecePos == 0){
					Functionality_TrackEditor.Instance.currentTrackInfo = track;
					trackLoadButtons[piecePos].SetButtonColorSelected();
				}
				pnbtn.transform.parent = ScrollListContent.transform;
				// Each row sits 55 below the previous one, so the first is at -55 and the second
				// at -110.
				ypos-=trackListItem_size;
				buttonPos.y = ypos;
				pnbtn.transform.position = buttonPos;
				tk2dTextMesh pnText = pnbtn.GetComponentInChildren<tk2dTextMesh>();
				pnText.text = track.TrackName;
				pnText.Commit();
				piecePos++;		
			}
			// The content length is the count times the row height, for example 8 tracks give 440;
			// the page-down method divides it back into a track count.
			loadTrackListScroll.ContentLength = PistasCustom.Count * trackListItem_size;
			Functionality_TrackEditor.Instance.totalContentItems = PistasCustom.Count;
			// Resetting the container's local position moves it together with its children.
			ScrollListContent.transform.localPosition = Vector3.zero;
		}else{//If ezGUI version is used
			PistasCustom = new List<CustomTrackInfo>();
			PistasCustom = Functionality_TrackEditor.Instance.GetCustomTrackList();
			loadTrackListScroll_ezgui.ClearList(true);
			float ypos = 0;
			Vector3 buttonPos = Vector3.zero;
			int piecePos = 0;
			foreach(CustomTrackInfo track in PistasCustom){
				GameObject pnbtn = (GameObject) Instantiate(btn_TrackListItem_ezgui);
				IdentifyListItem ili = pnbtn.GetComponent<IdentifyListItem>();
				ili.funcTrackEditor = Functionality_TrackEditor.Instance;
				ili.trackPieceIndex = piecePos;
				trackLoadButtons.Add(pnbtn.GetComponent<SimpleButtonHelper>());
				if(piecePos == 0){
					Functionality_TrackEditor.Instance.currentTrackInfo = track;
					trackLoadButtons[piecePos].SetButtonColorSelected();
				}
				loadTrackListScroll_ezgui.AddItem(pnbtn.GetComponentInChildren<UIListItem>());
				// Inactive children are included, and only the first label found gets the name.
				SpriteText[] pnText = pnbtn.GetComponentsInChildren<SpriteText>(true);
				if(pnText.Length > 0){
					pnText[0].Text = track.TrackName;
				}
				piecePos++;		
			}
		}
	}
	
	/// <summary>
	/// The selected track's name is copied into the save field before loading, so a later save
	/// offers that name.
	/// </summary>
	public void LoadThisTrack(){
		input_SaveTrackName.Text = Functionality_TrackEditor.Instance.currentTrackInfo.TrackName;
		Functionality_TrackEditor.Instance.LoadCurrentTrack();
	}
	
	/// <summary>
	/// Moves the selection up one row and scrolls when the new row's top, idx*55, is above the
	/// window. For example, with a window of 55..440, going to idx 1 (55) does not scroll, while
	/// idx 0 (0) shifts the window to 0..385 and lowers the content by 55.
	/// </summary>
	public void EditorTrackLoadListPageUp(){
		int idx = Functionality_TrackEditor.Instance.currentTrackIndex;
		if(idx > 0){
			idx--;
			Functionality_TrackEditor.Instance.LoadSelectTrackOnList(idx);
			if(idx * 55 < loadListWindowTop){
				loadListWindowTop-=55f;
				loadListWindowBottom-=55f;
				Vector3 buu = loadTrackListScroll.contentContainer.transform.localPosition;
				buu.y -= 55f;
				loadTrackListScroll.contentContainer.transform.localPosition = buu;
			}
		}
	}
	/// <summary>
	/// The track count comes from ContentLength, so 440 gives 8 and the last index is 7. The list
	/// scrolls when the row's top reaches the window bottom; for example, idx 7 gives 385 &gt;=
	/// 385, so the window becomes 55..440 and the content rises by 55.
	/// </summary>
	public void EditorTrackLoadListPageDown(){
		int idx = Functionality_TrackEditor.Instance.currentTrackIndex;
		int totalTracks = (int)(loadTrackListScroll.ContentLength/55f);
		if(idx < totalTracks - 1){
			idx++;
			Functionality_TrackEditor.Instance.LoadSelectTrackOnList(idx);
			
			if(idx * 55f >= loadListWindowBottom){
				loadListWindowTop+=55f;
				loadListWindowBottom+=55f;
				Vector3 buu = loadTrackListScroll.contentContainer.transform.localPosition;
				buu.y += 55f;
				loadTrackListScroll.contentContainer.transform.localPosition = buu;
			}
		}
	}
	#endregion SAVE TAB METHODS
	#region LOAD TAB METHODS
	#endregion LOAD TAB METHODS
	//NEW PIECE && INSUFFICIENT CASH
	public void BuyThisPiece(){
		trackEditorPanelManager.DismissAll (PANEL_EDITOR_MAIN);
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_PIECE_UNLOCKED, false);
		PlayerPrefsX.SetInt("editorExtraSet1", 1);
		ConfigureTrackPiecesList();
	}
	#region SAVE CONFIRM
	public void CallSaveThisTrack(){
		trackEditorPanelManager.BringPanel (PANEL_EDITOR_SAVE);
		SimpleAndroidHelper.SetEscapeMethod(this, "InitializeTrackEditor");
	}
	/// <summary>
	/// An empty field falls back to the input's emptyDisplayText, and that name is written back so
	/// the field shows it. A name that already exists brings the overwrite panel, where escape
	/// returns to the save tab; otherwise the track is saved at once.
	/// </summary>
	public void SaveThisTrack(){
		Functionality_TrackEditor.Instance.currentTrackInfo.TrackName = string.IsNullOrEmpty(input_SaveTrackName.Text)?input_SaveTrackName.emptyDisplayText:input_SaveTrackName.Text;
		input_SaveTrackName.Text = Functionality_TrackEditor.Instance.currentTrackInfo.TrackName;
		
		if(Functionality_TrackEditor.Instance.trackAlreadyExist()){
			trackEditorPanelManager.BringPanel (PANEL_EDITOR_SAVE_OVERWRITE);
			SimpleAndroidHelper.SetEscapeMethod(this, "SelectEditorCategorySave");
		}else{
			SavingConfirmed();
		}
	}
	/// <summary>
	/// The track is saved in both branches, and only the follow-up panel differs. Rebuilding the
	/// list afterwards refreshes the cache that CallLoad reuses.
	/// </summary>
	public void SavingConfirmed(){
		if(TRACK_IS_CLOSED){
			Functionality_TrackEditor.Instance.SaveTrack();
			trackEditorPanelManager.BringPanel (PANEL_EDITOR_SAVE_SUCCESS);
		}else{
			Functionality_TrackEditor.Instance.SaveTrack();
			trackEditorPanelManager.BringPanel (PANEL_EDITOR_UNCLOSED_TRACK);
		}
		LoadTrackList();
	}
	#endregion SAVE CONFIRM
	#region LOAD TAB
	#endregion LOAD TAB
	#region EXTRA POPUPS
	public void ActivateCloseTrack(){
		btn_CloseTrack.SetActive(true);
	}
	public void DeactivateCloseTrack(){
		btn_CloseTrack.SetActive(false);
	}
	#endregion EXTRA POPUPS
	#region EDIT TRACK COMMANDS
	#endregion EDIT TRACK COMMANDS	    
	/// <summary>
	/// The target scene is handed to Navigation_Loading before the loading scene is opened by name.
	/// </summary>
	public void CallMainMenu(){
		if(string.IsNullOrEmpty(cameFromScene)){
			Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
		}else{
			Navigation_Loading.nextLevel = cameFromScene;
			cameFromScene = null;
		}
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
}

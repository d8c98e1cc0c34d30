/*
 * Runs an in-game track editor. The player places pieces one after another, builds a closed loop,
 * test-drives it, and saves or loads it through PlayerPrefsX. Each placed piece is recorded twice:
 * its type goes in trackIntDesing and its instance goes in placedPieces, both at the same index,
 * with currentPieceIndex marking the next free slot. A blinking "ghost" copy of the selected type
 * (selectedPiece) is snapped to the previous piece's "locator1" child. AddPiece and DeletePiece
 * then grow or shrink the track, and after each change they refresh the camera target, the 3D
 * arrow, the bounds centre and the close-track button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Functionality_TrackEditor : MonoBehaviour
{
	/// <summary>
	/// Singleton slot. Awake keeps the first instance and destroys this component on any later
	/// duplicate.
	/// </summary>
	private static Functionality_TrackEditor _instance = null;
	public static Functionality_TrackEditor Instance
	{
		get{return _instance;}
	}

	public List<CustomTrackInfo> playerTrackList = new List<CustomTrackInfo> (); 

	// This level info
	public static CustomTrackInfo externalTrackInfo;
	/// <summary>
	/// Track being edited or saved. LoadCurrentTrack replaces it with externalTrackInfo when that
	/// is set.
	/// </summary>
	public CustomTrackInfo currentTrackInfo = new CustomTrackInfo ();

	public int currentTrackIndex;
	private int lastPieceIndex = 0;
	public int totalTracks;
	public tk2dUIScrollableArea tracksToLoad = null;
	public int totalContentItems;
	public GameObject trackItem;

	// Game piece on hand for each index
	public GameObject selectedPiece = null;
	public GameObject wayPointLargada_p1;
	public GameObject wayPointLargada_u1;
	public GameObject wayPointLargada_p2;
	public GameObject wayPointLargada_u2;
	public GameObject wayPointLargada_p3;
	public GameObject wayPointLargada_u3;
	public GameObject wayPointLargada_p4;
	public GameObject wayPointLargada_u4;

	// The objects see the order in the editor
	public GameObject[] piecesTypes; 
	// Track placed game pieces
	public GameObject[] placedPieces;
	// Track desing, saving the matrix for future load
	public int[] trackIntDesing;
	// Selected game piece on hand index
	public int selectedPieceType;
	/// <summary>
	/// Index of the next slot to fill, which also equals the number of placed pieces. Slot
	/// currentPieceIndex - 1 is the last placed piece, whose locator1 positions the ghost, the
	/// arrow and the close check.
	/// </summary>
	private int currentPieceIndex = 0;
	private TrackData trackData;
	/// <summary>
	/// Running x/z extremes of the track, used only to derive centerTrackPos. They start at zero,
	/// so the origin always lies inside them.
	/// </summary>
	private Vector3 minTrackPos;
	private Vector3 maxTrackPos;
	public Vector3 centerTrackPos;

	public Camera trackCam;
	public GameObject plane, roof;
	// Helper to indicate robot potition
	public GameObject arrow3D;
	// Object that track moves relative to
	public Transform startingPiece;
	/// <summary>
	/// Offset from the starting piece to the arrow, captured in Start. Only its y is used, to keep
	/// the arrow at a fixed height above the ghost.
	/// </summary>
	private Vector3 arrow3DDiff;
	// Flag to Close the track
	public bool trackAlreadyClosed;
	private Quaternion rotatiOne = new Quaternion (0, 0, 0, 0);
	private Vector3 positiOne = new Vector3 (0, 0, 0);
	public Vector3 planeStartPosition = Vector3.zero;
	private Vector3 angulo = new Vector3 (0, 0, 0);
	public GameObject Paidetodos;
	public Transform largada;
	public Transform largadapivo;

	// test car
	private Transform child;

	// my new variables
	public bool isTestingTrack = false;
	public OficialTimer playerCarData;
	public acelera playerCarMechanic = null;
	public float currentCarAccel;

	// camera related
	public TrackEditor_CameraMoves camOrbit;
	private Vector3 camPos;
	private Vector3 camRot;
	private float iniDistance;
	public bool viewMode_IsMove = true;

	public enum TrackEditorTabs : int{Build, View, Save, Load};
	public TrackEditorTabs currentTab = TrackEditorTabs.Build;

	public bool isCentralizingCamera;

	/// <summary>
	/// Set for three scaled seconds by BlockDoubleTap, and reset to false once that coroutine
	/// finishes.
	/// </summary>
	private bool doubleTapBlocked = false;

	void Awake ()
	{
		if (_instance != null && _instance != this) {
			Destroy (this);
		} else
			_instance = this;

		// Captures the initial camera pose for ResetCamera, so trackCam, camOrbit's transforms and
		// largada must already be assigned before Awake runs.
		camPos = trackCam.transform.position;
		camRot = trackCam.transform.rotation.eulerAngles;
		iniDistance = Vector3.Distance (camPos, largada.transform.position);
	}

	void Start ()
	{
		planeStartPosition = plane.transform.position;
		arrow3DDiff = arrow3D.transform.position - startingPiece.transform.position;
		isTestingTrack = false;
		selectedPieceType = 0;
		currentPieceIndex = 0;

		rotatiOne = new Quaternion (0, 0, 0, 0);
		positiOne = new Vector3 (0, 0, 0);

		// Marks every slot as empty with -1. SaveTrack and canCloseTrack rely on this sentinel.
		for (int i = 0; i < trackIntDesing.Length; i++) {
			trackIntDesing [i] = -1;
		}

		// A track handed over from another scene is rebuilt here; otherwise the ghost appears at
		// the start pivot.
		if (externalTrackInfo != null) {
			LoadCurrentTrack ();
		} else {
			ShowSelectedPiece ();
		}
	}

	public void ResetCamera ()
	{
		trackCam.transform.position = camPos;
		// Keeps the orbit target's current height and moves only its x/z under the restored
		// camera.
		camOrbit.target = new Vector3(camPos.x, camOrbit.target.y, camPos.z);
		trackCam.transform.rotation = Quaternion.Euler(camRot);
		camOrbit.SyncVars ();
	}

	/// <summary>
	/// Replaces the ghost with a fresh instance of the selected type, restarts its blinking, widens
	/// the bounds, snaps the ghost to the end of the track and pans the camera to it. Nothing
	/// happens when the selected type slot is null.
	/// </summary>
	public void ShowSelectedPiece ()
	{
		if (piecesTypes [selectedPieceType]) {
			if (selectedPiece) {
				Destroy (selectedPiece);
			}

			selectedPiece = (GameObject)Instantiate (piecesTypes [selectedPieceType], positiOne, rotatiOne);

			StopCoroutine ("BlinkObject");
			StartCoroutine ("BlinkObject");

			saveMaxMinXAndZ ();
			SetPosAndRotation (currentPieceIndex);
			setCameraToLastPiece ();
		}
	}

	public void ChangeSelectedPieceState (bool state)
	{
		if (selectedPiece) {
			// String-based StopCoroutine/StartCoroutine only affect coroutines started by name,
			// which is why every BlinkObject call here uses the string form.
			if (!state)
				StopCoroutine ("BlinkObject");
			else
				StartCoroutine ("BlinkObject");
			selectedPiece.SetActive (state);
		}
	}

	public IEnumerator BlockDoubleTap ()
	{
		// to prevent multiple double tap
		if (doubleTapBlocked)
			yield break;
		doubleTapBlocked = true;

		// The wait is multiplied by timeScale, so at timeScale 0.5 the block lasts 1.5 scaled
		// seconds.
		yield return new WaitForSeconds (3 * Time.timeScale);

		doubleTapBlocked = false;
	}

	public void AddPiece ()
	{
		Vector3 currPos = new Vector3 (0, 0, 0);
		bool trackInBounds = true;
		StartCoroutine ("BlockDoubleTap");
		// The type is recorded before the piece is checked. If the piece lands out of bounds,
		// DeletePiece resets this slot back to -1.
		trackIntDesing [currentPieceIndex] = selectedPieceType;

		if (selectedPiece != null) {
			StopCoroutine ("BlinkObject");
			selectedPiece.SetActive (true);

			// The placed piece is a new instance of the prefab taken at the ghost's pose; the
			// ghost itself is reused as the next cursor.
			placedPieces [currentPieceIndex] = (GameObject)Instantiate (piecesTypes [selectedPieceType], selectedPiece.transform.position, selectedPiece.transform.rotation);
			placedPieces [currentPieceIndex].name = placedPieces [currentPieceIndex].name + currentPieceIndex;
		} else {
			Debug.Log ("Stop by now, tky very much");
		}

		currPos = placedPieces [currentPieceIndex].transform.FindChild ("locator1").transform.position;

		// just to make sure it will be actually a type of track piece
		if (piecesTypes [trackIntDesing [currentPieceIndex]]) {
			// Type 10 is the piece closeTrack places. Its joint2 child is pulled onto the start
			// marker so the loop joins exactly.
			if (trackIntDesing [currentPieceIndex] == 10) {
				child = placedPieces [currentPieceIndex].transform.FindChild ("joint2").transform;
				child.position = largada.position;
				child.transform.rotation = Quaternion.Euler (largada.transform.rotation.eulerAngles);

				positiOne = currPos;
			}
			// For slots above 0, an out-of-bounds CheckBounds result has already destroyed this
			// piece and nulled the slot, so the block below is skipped and the index does not
			// advance.
			trackInBounds = CheckBounds (currPos);
			if (placedPieces [currentPieceIndex]) {
				// The first piece is accepted without a height check; later pieces advance the
				// index only when in bounds, and then refresh the close-track button.
				if (currentPieceIndex > 0 && trackInBounds) {
					placedPieces [currentPieceIndex].transform.parent = Paidetodos.transform;
					lastPieceIndex = currentPieceIndex;
					currentPieceIndex++;

					if (this.canCloseTrack ()) {
						Navigation_TrackEditor.Instance.ActivateCloseTrack ();
					} else {
						Navigation_TrackEditor.Instance.DeactivateCloseTrack ();
					}
				} else if (currentPieceIndex == 0) {
					placedPieces [currentPieceIndex].transform.parent = Paidetodos.transform;
					lastPieceIndex = currentPieceIndex;
					currentPieceIndex++;
				}

				setCameraToLastPiece ();

				MoveRotate3dArrow ();
			}
		}
		// The ghost is rebuilt at the new end of the track whether or not the piece was accepted.
		ShowSelectedPiece ();
		MoveRotate3dArrow ();
	}

	public void DeletePiece ()
	{
		StartCoroutine ("BlockDoubleTap");
		// Removes the last placed piece, which sits one below currentPieceIndex. At index 0 it
		// clears slot 0 in place. For example, index 3 becomes 2 and slot 2 is destroyed.
		if (currentPieceIndex >= 0) {
			if (currentPieceIndex > 0)
				currentPieceIndex -= 1;

			Destroy (placedPieces [currentPieceIndex]);
			placedPieces [currentPieceIndex] = null;

			// select the piece in scroll
			SelectPieceInScroll (trackIntDesing [currentPieceIndex]);

			trackIntDesing [currentPieceIndex] = -1;

			setCameraToLastPiece ();
			MoveRotate3dArrow ();
			ShowSelectedPiece ();

			// Rebounding is done from scratch because removing an extreme piece can shrink the
			// bounds.
			RecalculateMaxMinXAndZ ();
		}

		if (this.canCloseTrack ()) {
			Navigation_TrackEditor.Instance.ActivateCloseTrack ();
		} else {
			Navigation_TrackEditor.Instance.DeactivateCloseTrack ();
		}
	}

	private void SelectPieceInScroll (int pieceId)
	{
		// Selects the first scroll item with a matching ID and scrolls to it; nothing changes if
		// no item matches.
		for (int i = 0; i < Navigation_TrackEditor.Instance.piecesScrollContent.Length; i++) {
			TrackEditor_TrackPieceInfo currItem = Navigation_TrackEditor.Instance.piecesScrollContent [i];
			if (currItem.trackPieceID == pieceId) {
				currItem.SelectThisPiece ();
				Navigation_TrackEditor.Instance.EditorTrackPiecesScrollToPiece (i);
				break;
			}
		}
	}

	/// <summary>
	/// Compares the height of the new piece's locator1 against the plane and the roof. Raising the
	/// index by one first makes DeletePiece's decrement land on the piece just placed, so the
	/// rejected piece is removed.
	/// </summary>
	private bool CheckBounds (Vector3 currPos)
	{
		bool inBounds = true;
		if (currentPieceIndex > 0) {
			if (currPos.y < plane.transform.position.y) {
				Navigation_TrackEditor.Instance.WarnAboutTrackLimits ();
				currentPieceIndex += 1;
				DeletePiece ();
				inBounds = false;
			} else if (currPos.y > roof.transform.position.y) {
				Navigation_TrackEditor.Instance.WarnAboutTrackLimits ();
				currentPieceIndex += 1;
				DeletePiece ();
				inBounds = false;
			} else {
				inBounds = true;
			}
		}

		return inBounds;
	}

	
	private void DestroyFullTrack ()
	{
		// Deletes from the end down to index 1, then once more to clear slot 0. For example, from
		// index 3 it deletes slots 2, 1 and 0 and ends at index 0.
		while (currentPieceIndex > 1) {
			DeletePiece ();
		}
		DeletePiece ();
	}

	private void SetPosAndRotation (int currPieceIdx)
	{
		// The ghost continues from the previous piece's locator1. For the first slot, the root
		// object is moved to the start pivot and the ghost takes the root's pose.
		if (currPieceIdx > 0) {
			positiOne = placedPieces[currPieceIdx - 1].transform.Find ("locator1").transform.position;
			angulo = placedPieces[currPieceIdx - 1].transform.Find ("locator1").transform.rotation.eulerAngles;
			rotatiOne = Quaternion.Euler (angulo);
		} else {
			Paidetodos.transform.position = largadapivo.transform.position;
			positiOne = Paidetodos.transform.position;
			rotatiOne = Paidetodos.transform.rotation;
		}
		selectedPiece.transform.position = positiOne;
		selectedPiece.transform.rotation = rotatiOne;
	}

	private void MoveRotate3dArrow ()
	{
		Vector3 newsPos = Vector3.zero;
		Vector3 newAng = Vector3.zero;
	   
		if (currentPieceIndex > 0) {
			newsPos = placedPieces[currentPieceIndex - 1].transform.Find ("locator1").transform.position;
			newAng = placedPieces[currentPieceIndex - 1].transform.Find ("locator1").transform.rotation.eulerAngles;
		} else if (currentPieceIndex == 0) {
			newsPos = largada.transform.Find ("locator1").transform.position;
			newAng = largada.transform.Find ("locator1").transform.rotation.eulerAngles;
		}

		// Only the yaw of the end locator is applied, so the arrow stays level on slopes.
		arrow3D.transform.rotation = Quaternion.Euler (0, newAng.y, 0);
		// x/z follow the end of the track, and y follows the ghost plus the captured offset.
		if (selectedPiece != null) 
			arrow3D.transform.position = new Vector3 (newsPos.x, selectedPiece.transform.position.y + arrow3DDiff.y, newsPos.z);
	}

	private void saveMaxMinXAndZ ()
	{
		// Widens the bounds with the ghost's position each time it is shown, and recomputes the
		// centre as the midpoint. For example, x from -20 to 60 gives a centre x of 20.
		if (selectedPiece.transform.position.x > maxTrackPos.x)
			maxTrackPos.x = selectedPiece.transform.position.x; 

		if (selectedPiece.transform.position.z > maxTrackPos.z)
			maxTrackPos.z = selectedPiece.transform.position.z; 

		if (selectedPiece.transform.position.x < minTrackPos.x)
			minTrackPos.x = selectedPiece.transform.position.x; 

		if (selectedPiece.transform.position.z < minTrackPos.z)
			minTrackPos.z = selectedPiece.transform.position.z; 

		centerTrackPos = Paidetodos.transform.position;
		centerTrackPos.x = (maxTrackPos.x + minTrackPos.x) / 2;
		centerTrackPos.z = (maxTrackPos.z + minTrackPos.z) / 2;
	}

	private void RecalculateMaxMinXAndZ ()
	{
		maxTrackPos = Vector3.zero;
		minTrackPos = Vector3.zero;

		// Only direct children of the root are visited, since placed pieces are parented there in
		// AddPiece.
		foreach (Transform piece in Paidetodos.transform) {
			if (piece.transform.position.x > maxTrackPos.x)
				maxTrackPos.x = piece.transform.position.x; 

			if (piece.transform.position.z > maxTrackPos.z)
				maxTrackPos.z = piece.transform.position.z; 

			if (piece.transform.position.x < minTrackPos.x)
				minTrackPos.x = piece.transform.position.x; 

			if (piece.transform.position.z < minTrackPos.z)
				minTrackPos.z = piece.transform.position.z; 

			// The centre keeps the root's y and uses the x/z midpoint. It is refreshed for each
			// child, so the value after the last child is the one that counts.
			centerTrackPos = Paidetodos.transform.position;
			centerTrackPos.x = (maxTrackPos.x + minTrackPos.x) / 2;
			centerTrackPos.z = (maxTrackPos.z + minTrackPos.z) / 2;
		}
	}

	public void setCameraToLastPiece ()
	{
		Vector3 target = new Vector3 (0, 0, 0);

		// Prefers the ghost and falls back to the placed piece at the current index; with neither,
		// the target stays at the origin.
		if (selectedPiece) {
			target = selectedPiece.transform.position;
		} else if (placedPieces [currentPieceIndex] != null) {
			target = placedPieces [currentPieceIndex].transform.position;
		}
		target.y = trackCam.transform.position.y;

		// Any running pan is cancelled and the flag is cleared first. Otherwise the new coroutine
		// would exit at once on the stale flag.
		StopCoroutine ("MoveCamToSelected");
		isCentralizingCamera = false;
		StartCoroutine ("MoveCamToSelected", target);
	}

	public IEnumerator MoveCamToSelected (Vector3 targetPos)
	{
		// While this runs, isCentralizingCamera also suspends user camera input in LateUpdate.
		if (isCentralizingCamera)
			yield break;
		isCentralizingCamera = true;

		Vector2 screenDim = new Vector2 (Screen.width, Screen.height);
		// The target is shifted in z by the gap between the camera and the world point under the
		// centre of the screen area below a 300-pixel top band, so the piece appears in that area
		// rather than at the true screen centre.
		float relativeTop = 300;
		Vector2 relativeCenterScreen = new Vector2 (screenDim.x / 2, 
                                                    (screenDim.y - relativeTop) / 2);
		Vector3 camRelativeCenterPos = 
			camOrbit.rayCam.ScreenToWorldPoint (new Vector3 (relativeCenterScreen.x, 
                                                             relativeCenterScreen.y, 100));
		float distFromCenter =  camOrbit.rayCam.gameObject.transform.position.z
                                - camRelativeCenterPos.z;
		targetPos.z += distFromCenter;

		// Eases toward the target by 2 * deltaTime of the remaining gap each frame, and stops
		// within 0.5 units. At 60 fps, about 3% of the gap closes per frame.
		while (Vector3.Distance (trackCam.transform.position, targetPos) > 0.5f) {
			trackCam.transform.position = 
				Vector3.Lerp (trackCam.transform.position, targetPos, 2 * Time.deltaTime);

			camOrbit.target = 
				new Vector3 (trackCam.transform.position.x, camOrbit.target.y, 
				             trackCam.transform.position.z);
			yield return null;
		}
		isCentralizingCamera = false;
	}
	
	/// <summary>
	/// Jumps the camera directly over the bounds centre, keeping its current height.
	/// </summary>
	public void centralizeCamera ()
	{
		Vector3 newPos;
		float newPosX, newPosY, newPosZ;
		float baseDis = 1100;
		
		newPosX = centerTrackPos.x;
		newPosZ = centerTrackPos.z;
		
		newPosY = trackCam.transform.position.y;
		
		newPos.x = newPosX;
		newPos.y = newPosY;
		newPos.z = newPosZ;
		
		trackCam.transform.position = newPos;
	}

    public bool canCloseTrack ()
    {
        // Closing is allowed once already closed. Otherwise it needs more than three placed
        // pieces, and the last piece's locator1 must be within 80 units of the start and within 10
        // degrees of its heading. It also needs either the cross product's y above 0.95 or a
        // distance under 1. For example, a distance of 40 at 5 degrees closes only if that y
        // exceeds 0.95.
        if (trackAlreadyClosed)
            return true;
        else if (currentPieceIndex <= 3)
            return false;
        else {
            // Getting distance and angle from larada
            if (trackIntDesing [currentPieceIndex - 1] != -1) {
                Transform checkpoiPivo = placedPieces [currentPieceIndex - 1].transform.FindChild ("locator1");
                
                float distancia = Vector3.Distance (largada.position, checkpoiPivo.position);
                float angulo = Vector3.Angle (checkpoiPivo.TransformDirection (Vector3.forward),
                                           largada.TransformDirection (Vector3.forward));
                Vector3 diferenca = largada.position - checkpoiPivo.position;
                Vector3 crossProduct = Vector3.Cross (diferenca.normalized, 
                                                   -checkpoiPivo.TransformDirection (Vector3.right));

                if (distancia < 80 && angulo <= 10) {
                    if (crossProduct.y > 0.95f || distancia < 1) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

	public void closeTrack ()
	{
		// Records the closing type in the current slot before AddPiece, which also writes it.
		trackIntDesing [currentPieceIndex] = selectedPieceType = 10;
	    // Reset scroll to default
        foreach (TrackEditor_TrackPieceInfo piece in Navigation_TrackEditor.Instance.piecesScrollContent) {
            piece.GetComponent<SimpleButtonHelper> ().SetButtonColorDefault ();
        }

		// Clears leftover entries after the closing slot up to the first empty one, so SaveTrack's
		// search for -1 stops right after the closing piece.
		for (int i = currentPieceIndex + 1; i < trackIntDesing.Length; i++) {
			if (trackIntDesing [i] != -1)
				trackIntDesing [i] = -1;
			else
				break;
		}

		selectedPieceType = 10;
		AddPiece ();
		// The flag is set only after AddPiece, so the close check inside AddPiece still runs on
		// geometry.
		trackAlreadyClosed = true;
		centralizeCamera ();

		StopCoroutine ("BlinkObject");
		// A closed track has no ghost; reopenTrack brings it back.
		Destroy (selectedPiece);
	}

	public void reopenTrack ()
	{
		// Removes the last piece, which is the closing piece when called on a closed track, then
		// restores an ordinary ghost of type 0.
		DeletePiece ();
		selectedPieceType = 0;

		ShowSelectedPiece ();
		setCameraToLastPiece ();
		trackAlreadyClosed = false;
	}

    public void FitToView ()
    {
		if (currentTab == TrackEditorTabs.View) {
			this.ResetCamera ();
			this.SetCameraToCenterTrack ();
		}
    }

	
	// Update is called once per frame
	void LateUpdate ()
	{
		// User camera input is ignored during an automatic pan or when navigation blocks movement.
		// View allows zoom, pinch and either orbit or pan; Build allows only panning.
		if (!isCentralizingCamera && !Navigation_TrackEditor.Instance.disableMovement) {
			if (currentTab == TrackEditorTabs.View) {
				camOrbit.PinchCamera ();
				camOrbit.MoveCamera_Zoom ();
				if (!viewMode_IsMove)
					camOrbit.MoveCamera_Orbit ();
				else
					camOrbit.MoveCamera_2D ();
			}
			if (currentTab == TrackEditorTabs.Build)
				camOrbit.MoveCamera_2D ();
		}
		// Runs every frame, even when input was skipped.
		camOrbit.EndMovement ();
	}

	public void ReslotCar ()
	{
		// Sets the follower's recovery flag, but only while the test car is active.
		if (playerCarMechanic.active)
			playerCarMechanic.thiswayfolow.recovery = true;
	}
	
	
	// Calls to test the track
	void FixedUpdate ()
	{
		if (playerCarMechanic == null)
			return;
		// Applies the throttle value each physics step, scaled by 1000.
		playerCarMechanic.playeracell = currentCarAccel * 1000;
	}

	public void TestThisTrack ()
	{
		isTestingTrack = true;
		TestTrack_Mobile.Instance.StartTest ();
	}

	public void EndTestTrack ()
	{
		isTestingTrack = false;

		// reset track editor checkpoint and positioning
		Navigation_TrackEditor.Instance.InitializeTrackEditor ();
	}

	public void SaveTrack ()
	{
		// The saved length is the number of entries before the first -1, or the whole array when
		// none is empty. An empty track saves a single -1, which LoadCurrentTrack treats as empty.
		// For example, [3, 5, 10, -1, ...] saves three entries.
		int z = Array.IndexOf<int>(trackIntDesing, -1);
		if (z < 0)
			z = trackIntDesing.Length;
		
		// Looks like there is at least one piece
		if (z == 0) z = 1;

        currentTrackInfo.IsClosed = canCloseTrack ();
        currentTrackInfo.IsPlayer = true;
        currentTrackInfo.IsShared = false;
        currentTrackInfo.BestLap = 0;
		// new track, need to set the id as -1 again
        if (!trackAlreadyExist () && currentTrackInfo.TrackID > -1) {
            currentTrackInfo.TrackID = -1;
		}

        int[] trackDesign = new int[z];
		Array.Copy (trackIntDesing, trackDesign, z);
        currentTrackInfo.TrackDesign = HTRUtils.IntArrayToString (trackDesign);
        // Each track is stored under its name plus "_trackInfo", so saving with an existing name
        // overwrites that entry.
        PlayerPrefsX.SetStringArray (currentTrackInfo.TrackName + "_trackInfo",
                                     currentTrackInfo.ToStringArray ());

		string[] listaDePistas = PlayerPrefsX.GetStringArray ("pistaNomes", string.Empty, 0);
		z = Array.IndexOf<string> (listaDePistas, currentTrackInfo.TrackName);
		// Appends the name to the "pistaNomes" list only if it is not already there.
		if (z < 0) {
			// Didn't found the track name in the list
			string[] novaLista = new string[listaDePistas.Length + 1];
			Array.Copy (listaDePistas, novaLista, listaDePistas.Length);
			novaLista [listaDePistas.Length] = currentTrackInfo.TrackName;
			PlayerPrefsX.SetStringArray ("pistaNomes", novaLista);
		} else {
			for (int i = z; i < listaDePistas.Length-1; i++) {
				listaDePistas [i] = listaDePistas [i + 1];
			}
			listaDePistas [z] = currentTrackInfo.TrackName;
		}

		PlayerPrefsX.Save ();
		SendStatistics.send ("Editor_SaveTrack");
	}

    public bool trackAlreadyExist ()
    {
        // Besides answering, this overwrites currentTrackInfo.TrackID with the stored one, so it
        // changes state as well as reporting it.
        if (PlayerPrefsX.HasKey (currentTrackInfo.TrackName + "_trackInfo")) {
            CustomTrackInfo trackInfo =
                new CustomTrackInfo (PlayerPrefsX.GetStringArray (currentTrackInfo.TrackName + "_trackInfo"));
            currentTrackInfo.TrackID = trackInfo.TrackID;
            return true;
        }
        return false;
    }

	public void LoadSelectTrackOnList (int i)
	{
		SetTrackLoadButtonsStates (i);
		currentTrackIndex = i;
		// Selects a track for loading without building it; LoadCurrentTrack does the rebuild.
		currentTrackInfo = playerTrackList [currentTrackIndex];
	}

	public void LoadCurrentTrack ()
	{
		// Clears the current track first, leaving the index at 0 so the saved pieces are rebuilt
		// from slot 0.
		DestroyFullTrack ();

        if (externalTrackInfo != null) {
            currentTrackInfo = externalTrackInfo;
            externalTrackInfo = null;
        }

        int[] savedVec = PlayerPrefsX.ConvertStringtoIntArray (currentTrackInfo.TrackDesign);
        Debug.Log ("savedVec " + savedVec.Length);
        selectedPieceType = 0;

        if (savedVec [0] == -1) {
            currentPieceIndex = 0;
            ShowSelectedPiece ();
        } else {
            // Replays each saved type in order: the ghost is snapped to the end of the track and
            // then placed. Placement therefore goes through the same bounds and close checks as
            // manual building.
            for (int i = 0; i < savedVec.Length; i++) {
                currentPieceIndex = i;
                selectedPieceType = savedVec [i];
                ShowSelectedPiece ();
                AddPiece ();
            }
            selectedPieceType = 0;
            ShowSelectedPiece ();
        }

        // The saved closed flag overrides the flag AddPiece left, and a closed track keeps no
        // ghost.
        trackAlreadyClosed = currentTrackInfo.IsClosed;
        if (trackAlreadyClosed)
            Destroy (selectedPiece);

		// reset track editor checkpoint and positioning
		Navigation_TrackEditor.Instance.InitializeTrackEditor ();
        Debug.Log (currentTrackInfo.ToString ());
	}

	// when load screen is opened this function is called to move the selected track and center camera to it
	public void SetCurrentTrack (bool pageUp)
	{
		// Steps through the list and wraps at both ends. For example, with three tracks, moving
		// forward from index 2 goes to 0, and moving back from 0 goes to 2.
		if (!pageUp) {
			if (currentTrackIndex < playerTrackList.Count - 1)
				currentTrackIndex++;
			else
				currentTrackIndex = 0;
		} else {
			if (currentTrackIndex > 0)
				currentTrackIndex--;
			else
				currentTrackIndex = playerTrackList.Count - 1;
		}

		currentTrackInfo = playerTrackList [currentTrackIndex];

		// Update the track buttons colors 
		SetTrackLoadButtonsStates(currentTrackIndex);
	}

	/// <summary>
	/// Only the button at the given index shows as selected; all others are reset to default.
	/// </summary>
	private void SetTrackLoadButtonsStates (int currentSelected)
	{
		for (int i = 0; i < Navigation_TrackEditor.Instance.trackLoadButtons.Count; i++) {
			if (i == currentSelected)
				Navigation_TrackEditor.Instance.trackLoadButtons [i].SetButtonColorSelected ();
			else
				Navigation_TrackEditor.Instance.trackLoadButtons [i].SetButtonColorDefault ();
		}
	}
    
	public List<CustomTrackInfo> GetCustomTrackList ()
	{
		playerTrackList.Clear ();
		string[] listaDePistas = PlayerPrefsX.GetStringArray ("pistaNomes", string.Empty, 0);
		// Walks the name list from the end, so the most recently appended names come first in the
		// returned list.
		for (int i = listaDePistas.Length - 1; i >= 0; i--) {
			// Older saves keep an int array under "_track" and a lap time under "_record". They
			// are converted to a "_trackInfo" entry, the old keys are deleted, and the converted
			// track is listed.
			if (PlayerPrefsX.HasKey (listaDePistas [i] + "_track")) {
				// This track still uses the old playerprefs format, need to convert
				Debug.Log ("(pistaInfo[currentPieceIndex]+_track)");
				int[] pistaInfo = PlayerPrefsX.GetIntArray (listaDePistas [i] + "_track");
				CustomTrackInfo convertedTrack = new CustomTrackInfo ();
				convertedTrack.TrackName = listaDePistas [i];
				convertedTrack.TrackDesign = HTRUtils.IntArrayToString(pistaInfo);
				convertedTrack.BestLap = PlayerPrefsX.GetFloat (listaDePistas [i] + "_record");
				PlayerPrefsX.DeleteKey (listaDePistas [i] + "_track");
				PlayerPrefsX.DeleteKey (listaDePistas [i] + "_record");

				// Should be closed only if the last array is 10
				if (pistaInfo [pistaInfo.Length - 1] == 10)
					convertedTrack.IsClosed = true;

                PlayerPrefsX.SetStringArray (listaDePistas [i] + "_trackInfo", convertedTrack.ToStringArray ());
                playerTrackList.Add (convertedTrack);
			} else if (PlayerPrefsX.HasKey (listaDePistas [i] + "_trackInfo")) {
                CustomTrackInfo trackInfo = 
                    new CustomTrackInfo (PlayerPrefsX.GetStringArray (listaDePistas [i] + "_trackInfo"));
                playerTrackList.Add (trackInfo);
            }
		}
		return playerTrackList;
	}

	/// <summary>
	/// Flips the ghost's visibility once per second, starting with hidden. It loops until stopped
	/// by name, and tolerates the ghost being destroyed.
	/// </summary>
	private IEnumerator BlinkObject ()
	{
		bool mrState = true;
		while (true) {
			if (mrState)
				mrState = false;
			else
				mrState = true;
			if (selectedPiece) 
				selectedPiece.SetActive (mrState);
			yield return new WaitForSeconds (1);
		}
	}

	public void SetCameraToCenterTrack ()
	{
		// Moves only the orbit target's x/z to the bounds centre, keeping its height. The camera
		// itself is not moved here.
		camOrbit.target = 
			new Vector3 (centerTrackPos.x, camOrbit.target.y, centerTrackPos.z);
	}
} 

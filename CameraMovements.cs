/*
 * Turns touch and keyboard input into view changes for a track scene. One finger pans the camera
 * or spins the track, two fingers change the field of view, and a quick press, release and press
 * resets the view. All input is handled in FixedUpdate, and only while viewMode is set. During a
 * single touch the track is parented under trackParent at the track editor's centre point, so
 * rotating trackParent turns the track about that centre. Start records the track's pose, which
 * InitializeCamera puts back.
 */
using UnityEngine;
using System.Collections;

public class CameraMovements : MonoBehaviour {
	
	private static CameraMovements _instance = null;
	public static CameraMovements Instance {
		get {
			return _instance;
		}
	}
	
	public GameObject pista;
	public GameObject cam;
	public GameObject trackParent;
	public Camera m_Camera;
	public CameraLockConstrains camConstrains;
	
	public float pinchSpeed = 3f;
	public float maxPinch = 140f;
	public float minPinch = 40f;
	
	public float speedRot = 5f;
	public float speedMov = 5f;
	
	private Vector3 v1fingerStartPosition = Vector3.zero;
	private Vector3 v2fingerStartPosition = Vector3.zero;
	
	private float camMoveMinY = -1510f;
	private float camMoveMaxY = -1300f;
	
	private float camMoveMinX = -1000f;
	private float camMoveMaxX = 1000f;
	
	private float camRotMin = 6f;
	private float camRotMax = 90f;
	
	public Vector3 trackStartPos = Vector3.zero;
	public Vector3 trackStartRot = Vector3.zero;
	
	private Vector3 camStartPosition;
	private Vector3 camStartRotation;
	
	private bool lockMove = false;
	
	/// <summary>
	/// Counts tap steps. Each step starts a coroutine that sets the count back to 0 after 0.1 s
	/// times the time scale, so all three steps must land before the first of these resets.
	/// </summary>
	private int tapCounter = 0;
	
	public bool viewMode;
	public bool rotateEnabled;
	public bool moveEnabled = true;
	
	void Awake(){
		if(_instance != null && _instance != this)
			Destroy(this);
		else
			_instance = this;
	}

	/// <summary>
	/// The track pose is captured before InitializeCamera runs, because InitializeCamera writes
	/// trackStartPos and trackStartRot back onto the track.
	/// </summary>
	void Start () {
		trackStartPos = pista.transform.position;
		trackStartRot = pista.transform.rotation.eulerAngles;
		InitializeCamera();
	}
	
	public void InitializeCamera(){
		m_Camera.fieldOfView = 60f;
		Vector3 faceCam = cam.transform.rotation.eulerAngles;
		// Pitch is clamped 1.5 degrees inside the band, 7.5 to 88.5 with the defaults, so a reset
		// camera starts inside the strict range the pitch drag treats as free.
		faceCam.x = Mathf.Clamp(faceCam.x,camRotMin+1.5f,camRotMax-1.5f);
		faceCam.z = 0;
		cam.transform.rotation = Quaternion.Euler(faceCam);
		camStartPosition = cam.transform.position;
		camStartRotation = faceCam;
		
		pista.transform.position = trackStartPos;
		pista.transform.rotation = Quaternion.Euler(trackStartRot);
	}
	
	/// <summary>
	/// Unprojects a point at depth 100 from the camera, centred horizontally and at half of the
	/// screen height minus 300 pixels. It returns the camera's x and y with z set to camera z minus
	/// that point's z. On a 1080-pixel-tall screen the point is sampled at y 390.
	/// </summary>
	public Vector3 adjustRelativeCameraCenter(){
		Vector2 screenSize = new Vector2(0,0);
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		
		float ScreenOffSet = 300;
        //Find the midpoint of the screen.
        Vector2 screenMid = new Vector2 ((screenSize.x / 2), (screenSize.y - ScreenOffSet)/2);
        //Unproject ScreenMid from 2D space into 3D space, at a distance of 100 from the camera.
        var worldProject = m_Camera.ScreenToWorldPoint (new Vector3 (screenMid.x, screenMid.y, 100));
		float camCenter = cam.transform.position.z - worldProject.z;
		
		//Output the new center of the camera.
		return new Vector3(cam.transform.position.x,cam.transform.position.y,camCenter);
	}
    
	void FixedUpdate () {
	
		if(!viewMode)
			return;
		
		if(Input.touchCount == 0){
			pista.transform.parent = null;
			lockMove = false;
		}
		
        // Look for single touches, to move and rotate the view
        if (Input.touchCount == 1){   
			// Moving trackParent before parenting puts the pivot at the current track centre, and
			// Unity's parent setter keeps the track's world pose.
			trackParent.transform.position = Functionality_TrackEditor.Instance.centerTrackPos;
			pista.transform.parent = trackParent.transform;
			
			Touch finger = Input.touches[0];
						
			if (finger.phase == TouchPhase.Moved || finger.phase == TouchPhase.Canceled)
				tapCounter = 0;
			
			CheckTap(finger);
			
			if(moveEnabled && !lockMove){
				// Pans opposite to the finger along the camera's own axes, then clamps world x to
				// -1000..1000 and y to -1510..-1300.
				cam.transform.Translate(finger.deltaPosition.y * Vector3.up * -speedMov * Time.deltaTime, Space.Self);
				cam.transform.Translate(finger.deltaPosition.x * Vector3.right * -speedMov * Time.deltaTime, Space.Self);
				Vector3 camPos = cam.transform.position;
				camPos.x = Mathf.Clamp(camPos.x,camMoveMinX,camMoveMaxX);
				camPos.y = Mathf.Clamp(camPos.y,camMoveMinY,camMoveMaxY);
				cam.transform.position = camPos;
			}
			
			if(rotateEnabled) { 
				// A horizontal delta beyond 5 pixels spins the track about trackParent's up axis.
				// Smaller horizontal motion is treated as a vertical drag that pitches the camera.
				if(finger.deltaPosition.x < -5f || finger.deltaPosition.x > 5f){
					trackParent.transform.Rotate(trackParent.transform.up * 2 * finger.deltaPosition.x * -speedRot * Time.deltaTime, Space.Self);
				}
				else {
					Vector3 camRot = cam.transform.rotation.eulerAngles;
					camRot.z = 0;
					Vector3 camPos = cam.transform.position;
					float velYtouch = finger.deltaPosition.y;
					// Unity reports eulerAngles.x from 0 to 360. At the upper limit a negative y
					// delta is dropped, lockMove is set and the camera takes one fixed
					// RotateAround step about the track, while a positive delta is applied five
					// times faster. The lower limit does the same with the delta signs swapped.
					if(camRot.x < camRotMax && camRot.x > camRotMin){
						lockMove = false;
					}
					else if(camRot.x >= camRotMax){
						if(finger.deltaPosition.y < 0){
							velYtouch = 0;
							lockMove = true;
							cam.transform.RotateAround (pista.transform.position, Vector3.right, speedRot * Time.deltaTime);
						}
						else{
							velYtouch = velYtouch * 5;
							lockMove = false;
						}
					}
					else if(camRot.x <= camRotMin){
						if(finger.deltaPosition.y > 0){
							velYtouch = 0;
							lockMove = true;
							cam.transform.RotateAround (pista.transform.position, Vector3.right, speedRot * Time.deltaTime);
						}
						else{
							velYtouch = velYtouch * 5;
							lockMove = false;
						}
					}
					else{
						velYtouch = 0;
						lockMove = true;
					}
					
					if(!lockMove)
						cam.transform.RotateAround (Functionality_TrackEditor.Instance.centerTrackPos, Vector3.left, velYtouch * speedRot * Time.deltaTime);

					camRot.z = 0;
				}
			}
        }
		else if(Input.touchCount == 2){
			tapCounter = 0;
			Touch v1 = Input.touches[0];
			Touch v2 = Input.touches[1];
			if(v1fingerStartPosition == Vector3.zero)
				v1fingerStartPosition = v1.position;
			if(v2fingerStartPosition == Vector3.zero)
				v2fingerStartPosition = v2.position;
			if(v1.phase == TouchPhase.Moved && v2.phase == TouchPhase.Moved){	
				// When the fingers are closer than at their start, the field of view widens;
				// otherwise it narrows. The step is pinchSpeed times the product of both delta
				// lengths times frame time.
				if(Vector3.Distance(v1.position,v2.position) < Vector3.Distance(v1fingerStartPosition,v2fingerStartPosition)){  
					if(m_Camera.fieldOfView < maxPinch)
						m_Camera.fieldOfView += ((pinchSpeed * (v1.deltaPosition.magnitude * v2.deltaPosition.magnitude)) * Time.deltaTime);
				}
				else if(m_Camera.fieldOfView > minPinch)
					m_Camera.fieldOfView -= ((pinchSpeed * (v1.deltaPosition.magnitude * v2.deltaPosition.magnitude)) * Time.deltaTime);
			}
			if(v1.phase == TouchPhase.Ended || v1.phase == TouchPhase.Stationary || v1.phase == TouchPhase.Canceled){
				v1fingerStartPosition = Vector3.zero;
			}
			if(v2.phase == TouchPhase.Ended || v2.phase == TouchPhase.Stationary || v2.phase == TouchPhase.Canceled){
				v2fingerStartPosition = Vector3.zero;
			}
		}
		
		m_Camera.fieldOfView = Mathf.Clamp(m_Camera.fieldOfView,minPinch,maxPinch);
		
		if(Input.GetKey(KeyCode.UpArrow)){
			pista.transform.Rotate(Vector3.right, speedRot * Time.deltaTime, Space.Self);
		}
		if(Input.GetKey(KeyCode.DownArrow)){
			pista.transform.Rotate(Vector3.right, -speedRot * Time.deltaTime, Space.Self);
		}
		if(Input.GetKey(KeyCode.RightArrow)){
			pista.transform.Rotate(Vector3.up, speedRot * Time.deltaTime, Space.Self);
		}
		if(Input.GetKey(KeyCode.LeftArrow)){
			pista.transform.Rotate(Vector3.up, -speedRot * Time.deltaTime, Space.Self);
		}
		if(Input.GetKey(KeyCode.W)){
			cam.transform.Translate(Vector3.forward * speedMov * Time.deltaTime, Space.Self);
		}
		if(Input.GetKey(KeyCode.S)){
			cam.transform.Translate(Vector3.forward * -speedMov * Time.deltaTime, Space.Self);
		}
		if(Input.GetKey(KeyCode.D)){
			cam.transform.Translate(Vector3.right * speedMov * Time.deltaTime, Space.Self);
		}
		if(Input.GetKey(KeyCode.A)){
			cam.transform.Translate(Vector3.right * -speedMov * Time.deltaTime, Space.Self);
		}
	}
	
	/// <summary>
	/// In the constraint component's view mode, the saved camera pose and a 60-degree field of view
	/// are restored; otherwise the track editor places the camera at its last piece.
	/// InitializeCamera then resets the track and re-records the camera's pose as the new start.
	/// </summary>
	private void FitToView(){
		
		if(camConstrains.viewMode){
			m_Camera.fieldOfView = 60f;
			cam.transform.position = camStartPosition;
			cam.transform.rotation = Quaternion.Euler(camStartRotation);
		}
		else{
			Functionality_TrackEditor.Instance.setCameraToLastPiece();
		}
		
		InitializeCamera();
	}
	
	/// <summary>
	/// Steps are accepted only in order: a press at count 0, a release at 1, another press at 2.
	/// </summary>
	private void CheckTap(Touch finger){
		if(tapCounter == 0 && finger.phase == TouchPhase.Began)
			SetTap();
		if(tapCounter == 1 && finger.phase == TouchPhase.Ended)
			SetTap();
		if(tapCounter == 2 && finger.phase == TouchPhase.Began)
			SetTap();
	}
	
	private void SetTap(){
		// StartCoroutine runs CoSetTap up to its first yield immediately, so the count has already
		// risen when it is checked here.
		StartCoroutine(CoSetTap());

		if(tapCounter >= 3){
			FitToView();
			tapCounter = 0;
		}
	}
	
	public void SetMoveView(bool moveView){
		moveEnabled = moveView;
		rotateEnabled = !moveView;
	}
	
	IEnumerator CoSetTap(){
		tapCounter += 1;
		yield return new WaitForSeconds(0.1f * Time.timeScale);
		tapCounter = 0;
	}
}

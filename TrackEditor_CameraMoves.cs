/*
 * Drives an orbit, pan and zoom camera from touch on Android, iPhone and PSP2 players and from the
 * mouse elsewhere. Update only sorts each frame's input into shared flags (isTouching, beginTouch,
 * endTouch, pinching, isZooming, hitting2d) and screen positions. The public MoveCamera_2D,
 * MoveCamera_Orbit, MoveCamera_Zoom and PinchCamera methods read those flags and change target,
 * the yaw and pitch, or desiredDistance. EndMovement then settles the flags, moves lastTouchPos up
 * to curTouchPos and writes the transform, so it must run after the move methods each frame or
 * drag deltas keep growing.
 */
using UnityEngine;
using System.Collections;

public class TrackEditor_CameraMoves : MonoBehaviour {
	
	/// <summary>
	/// World point the camera orbits; MoveCamera_2D shifts it and EndMovement places the camera
	/// from it.
	/// </summary>
	public Vector3 target;
	public Vector3 targetOffset;
	public float distance = 5.0f;
	public float maxDistance = 20;
	public float minDistance = 0.6f;
	public float xSpeed = 200.0f;
	public float ySpeed = 200.0f;
	public int yMinLimit = -80;
	public int yMaxLimit = 80;
	public int zoomRate = 40;
	public float panSpeed = 0.3f;
	public float zoomDampening = 5.0f;
	//movimentação em WORLD
	public float moveSpeed = 2.0f;
	/// <summary>
	/// Accumulated yaw and pitch in degrees; the orbit adds drag input here and builds
	/// desiredRotation from them.
	/// </summary>
	private float xDeg = 0.0f;
	private float yDeg = 0.0f;
	/// <summary>
	/// MoveCamera_Zoom eases currentDistance 10% of the gap per call, so 10 toward 5 gives 9.5.
	/// </summary>
	private float currentDistance;
	private float desiredDistance;
	/// <summary>
	/// The orbit sets currentRotation to the live rotation and desiredRotation to the new angles,
	/// and EndMovement lerps between them.
	/// </summary>
	private Quaternion currentRotation;
	private Quaternion desiredRotation;
	private Quaternion rotation; 
	private Vector3 position;
	
	private int touchID;
	/// <summary>
	/// isTouching spans a one-finger gesture; beginTouch marks its first frame and endTouch its
	/// release frame.
	/// </summary>
	private bool isTouching;
	private bool beginTouch;
	private bool endTouch;	//FIM TOQUE
	private bool isZooming;
	
	//ZOOM E DIRECIONAL (MOVIMENTO)
	private Touch touchStart;
	/// <summary>
	/// Screen positions whose difference drives the orbit and the pan; EndMovement copies cur into
	/// last.
	/// </summary>
	private Vector3 lastTouchPos;
	private Vector3 lastTouchPosWorld;
	private Vector3 curTouchPos;
	private Vector3 curTouchPosWorld;
	private bool touchZoomIn;
	private bool touchZoomOut;
	
	public Camera rayCam;
	
	//PINCH
	private int touch1_ID;
	private int touch2_ID;
	private bool pinching;
	public Camera camera2D;		//CAMERA DO 2D
	/// <summary>
	/// Set when a gesture starts over a layers2d object or on the 3D arrows; while true, pan, orbit
	/// and pinch do nothing.
	/// </summary>
	private bool hitting2d;
	
	public LayerMask layers2d;		//TOQUE NO 2D, NAO REALIZA MOVIMENTO
	public LayerMask rotateLayer;
	public Vector3 moveLastTouchPos = Vector3.zero;
	public Vector3 moveLastTouchPosWorld = Vector3.zero;
	public Vector3 curTouchWorldPos= Vector3.zero;
	public float zoom=1.0f;
	
	private float maxDistanceFromTrack = 1000;
	private Vector3 oldPosTouch1 = Vector3.zero;
	private Vector3 oldPosTouch2 = Vector3.zero;
	private Vector3 curPosTouch1 = Vector3.zero;
	private Vector3 curPosTouch2 = Vector3.zero;
	
	private float pinchLength = 3.0f;
	private float pinchSpeed = 20.0f;
	private float minPinch = -1400.0f;
	private float maxPinch = -1100.0f;
	private float maxPinchClamp = 5.0f;
	
	private bool isFittingToView;
	
	// Use this for initialization
	void Start () {
		
		Init();
	}
	
	void OnEnable () {
		
		Init();
	}
	
	public void Init () {
		
		distance = Vector3.Distance (transform.position, target);
		currentDistance = distance;
		desiredDistance = distance;
		
		
		position = transform.position;
		rotation = transform.rotation;
		
		currentRotation = transform.rotation;
		desiredRotation = transform.rotation;
		
		// These speeds are overwritten with 100 or 200 in MoveCamera_Orbit before they are used.
		xSpeed=0.2f;
		ySpeed=0.2f;
		
		// Seeded from the signed yaw and pitch, so a starting yaw of -30 gives xDeg -30.
		xDeg = Mathf.DeltaAngle(0.0f, transform.eulerAngles.y);
		yDeg = Mathf.DeltaAngle(0.0f, transform.eulerAngles.x);
			
		isTouching = false;
		touchZoomIn = false;
		touchZoomOut = false;
	}
	
	/// <summary>
	/// Re-anchors distance, rotation and angles to the current transform, like Init but without
	/// resetting speeds or touch flags.
	/// </summary>
	public void SyncVars () {
		distance = Vector3.Distance (transform.position, target);
		currentDistance = distance;
		desiredDistance = distance;
		
		
		position = transform.position;
		rotation = transform.rotation;
		
		currentRotation = transform.rotation;
		desiredRotation = transform.rotation;
			
		xDeg = Mathf.DeltaAngle(0.0f, transform.eulerAngles.y);
		yDeg = Mathf.DeltaAngle(0.0f, transform.eulerAngles.x);
	}
	
	//-------------- UPDATE ----------------
	// Update is called once per frame
	void Update () {
		
		bool hitSomething = false;
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.PSP2){		//ANDROID
			
			Touch myTouch = new Touch();
			
			if(Input.touchCount > 0) {
				
				//Começou um toque na cena
				if(!isTouching && !pinching) {	//TOQUE PODE SER PINCH - ZOOM
					
					//set touch position
					for(int i = 0; i < Input.touchCount; i++) {
					
						if(Input.touches[i].phase == TouchPhase.Began) {
							
							//set touch ID
							beginTouch = true;
							isTouching = true;
							endTouch = false;
							hitSomething = true;
							myTouch = Input.touches[i];
							touchID = myTouch.fingerId;
							
							// A double tap fits the track to view and returns early, which skips
							// the 2D raycast for this frame.
							if(myTouch.tapCount >= 2) {
								//VA PARA VISÃO DA PISTA
								Functionality_TrackEditor.Instance.FitToView();
								
								beginTouch = false;
								isTouching = false;
								endTouch = false;
								
								hitting2d = false;
								
								return;
							}
						}
					}
				}
				
				// TESTANDO TOQUE 2 DEDOS
				if(isTouching && !pinching){
					// Two live fingers turn the gesture into a pinch and clear the one-finger
					// state, so orbit and pan stop.
					if(Input.touchCount == 2){	//MAIS DE UM TOQUE
						//pegar os toques para o pinch
						bool updateTouches = true;
						if( Input.touches[0].phase!=TouchPhase.Ended && Input.touches[0].phase!=TouchPhase.Canceled ){
							touch1_ID = Input.touches[0].fingerId;
						}else{
							updateTouches=false;
						}
						if( Input.touches[1].phase!=TouchPhase.Ended && Input.touches[1].phase!=TouchPhase.Canceled ){
							touch2_ID = Input.touches[1].fingerId;
						}else{
							updateTouches=false;
						}
						if(updateTouches){
							beginTouch = false;
							isTouching = false;
							endTouch = false;
							
							pinching = true;
							isZooming = true;
						}
					}
					
					else if (Input.touchCount == 1) {
						for(int i=0; i < Input.touchCount; i++){
							if(Input.touches[i].fingerId == touchID ){
								myTouch = Input.touches[i];
							}
						}
						//procura um toque que termine, que seja o anterior
						if(myTouch.fingerId == touchID && (myTouch.phase ==TouchPhase.Ended || myTouch.phase == TouchPhase.Canceled)){
							beginTouch = false;
							isTouching = true;
							endTouch = true;
						}
						else if(!hitSomething){
							beginTouch = false;
							isTouching = true;
							endTouch = false;
						}
						
						curTouchPos = myTouch.position;
						
						// On the first frame last equals current, so the delta is zero and the
						// camera does not jump.
						if(beginTouch) {
							lastTouchPos = curTouchPos;
							beginTouch = false;
						}
					}
				}
				
				// The pinch ends as soon as the count is not two or either finger ends or is
				// canceled.
				if(pinching){
					if(Input.touchCount!=2){
						pinching = false;
					}else{
						if(Input.touches[0].phase==TouchPhase.Ended || Input.touches[0].phase==TouchPhase.Canceled ){
							pinching = false;
						}
						if(Input.touches[1].phase==TouchPhase.Ended || Input.touches[1].phase==TouchPhase.Canceled ){
							pinching = false;
						}
					}
				}
				
			}
			//nenhum dedo na tela
			else {
				beginTouch = false;
				isTouching = false;
				endTouch = false;
				hitting2d = false;
			}
			
		// PC EDITOR - MOUSE	
		}else {
			
			//----MOUSE Verificar se bateu na tela pela primeira vez----
			if(!isTouching && Input.GetMouseButtonDown(0)) {
				
				beginTouch = true;
				isTouching = true;
				endTouch = false;
				hitSomething = true;
				
			}		//----FIM verificar se bateu na tela----
			//SE ESTÁ SENDO TOCADO A TELA
			if(isTouching) {
				
				// As with touch, release only sets endTouch; EndMovement finishes the gesture.
				if(Input.GetMouseButtonUp(0)) {
					
					beginTouch = false;
					isTouching = true;
					endTouch = true;
					hitting2d = false;
					
				}else{
					if(!hitSomething){
						beginTouch = false;
						isTouching = true;
						endTouch = false;
					}
				}
				
				curTouchPos = Input.mousePosition;
				
				if(beginTouch) {
					
					lastTouchPos = curTouchPos;
					beginTouch = false;
				}
			}
			
			//---- MOUSE SE SCROLLOU ----
			if(Input.GetAxis("Mouse ScrollWheel") != 0){
				// Stays set until EndMovement runs while isTouching is true.
				isZooming = true;	//DESIRED DISTANCE
			}
		}
		
		// hitSomething is true only on the frame a gesture begins, so the 2D check runs once per
		// gesture.
		if(hitSomething){	//PEGAR UM TOQUE EM ALGO, PODE SER 2D
			if(pinching){
				Ray gestureInput = camera2D.ScreenPointToRay(Input.touches[0].position);
				RaycastHit hit;
				// Casts the ray and get the first game object hit
				if(Physics.Raycast(gestureInput, out hit, Mathf.Infinity, layers2d)){
					hitting2d= true;
				}
				gestureInput = camera2D.ScreenPointToRay(Input.touches[1].position);
				if(Physics.Raycast(gestureInput, out hit, Mathf.Infinity, layers2d)){
					hitting2d= true;
				}
			}
			else{
				Ray gestureInput = camera2D.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				// Casts the ray and get the first game object hit
				if(Physics.Raycast(gestureInput, out hit, Mathf.Infinity, layers2d)){
					hitting2d= true;
				}
			}
		}
		
		
	}
	//------------ END UPDATE ---------------
	
	//---END TOQUE OU MOUSE---
	public void EndMovement (){
		if(endTouch) {

			hitting2d = false;
			
            beginTouch = false;
			isTouching = false;
			endTouch = false;
		}
        
		// Makes the next frame's drag delta start from this frame's position.
		lastTouchPos = curTouchPos;
		
		if(isTouching){
			isZooming = false;
		}
		if(!isTouching){
			hitting2d=false;
		}
		
		//----ROTAÇÃO CAMERA------
		Navigation_TrackEditor.Instance.touched3DArrows = false;
		// With zoomDampening 5 at 60 fps, each frame covers about 0.083 of the remaining rotation.
		rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
		
		transform.rotation = rotation;
		// With identity rotation, currentDistance 5, target at the origin and zero offset, the
		// camera lands at (0, 0, -5), looking at the target.
		position = target - ((rotation * Vector3.forward * currentDistance + targetOffset));
		
		transform.position = position;
		
	}
	
	public void FitToView (float _distance){
	}
	
	/// <summary>
	/// A second start while one is running exits at once; the flag is held for one second.
	/// </summary>
	IEnumerator FittingToView () {
		if(isFittingToView){
			yield break;
		}
		isFittingToView = true;
		
		yield return new WaitForSeconds(1.0f);
		
		isFittingToView = false;
	}
	
	/// <summary>
	/// Brings values past a full turn back by one turn, then clamps; 370 becomes 10, which lies
	/// inside -80 to 80.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360){
			angle += 360;
		}
		if (angle > 360){
			angle -= 360;
		}
		
		return Mathf.Clamp (angle, min, max);
	}
	
	public void SetDesiredDistance (float _distance){
		desiredDistance = _distance;
	}
	
	/// <summary>
	/// Rays from rayCam through the last and current screen positions hit the ground; if a ray
	/// misses, the previous world point is kept.
	/// </summary>
	public void MoveCamera_2D (){
		
		if(isTouching || isZooming){
			if(!hitting2d){
				
				// A gesture that starts on the 3D arrows marks hitting2d, so the camera stays
				// still for the rest of it.
				if(Navigation_TrackEditor.Instance.touched3DArrows){
					hitting2d = true;
					Navigation_TrackEditor.Instance.touched3DArrows = false;
					return;
				}
				//pega lastTouch e curTouch
				Ray rayCamLastTouch= rayCam.ScreenPointToRay(lastTouchPos);
				Ray rayCamCurTouch= rayCam.ScreenPointToRay(curTouchPos);
				RaycastHit hit = new RaycastHit();
				// Layer 2 plus the layer named Fundo.
				int layerMask = (1<<2);
				layerMask |= (1 << LayerMask.NameToLayer("Fundo"));
				if(Physics.Raycast(rayCamLastTouch, out hit, 10000.0f, layerMask)){
					// The zoom lift is added to both points, so it cancels in the delta.
					lastTouchPosWorld = hit.point + Vector3.up*zoom;
				}
				
				if(Physics.Raycast(rayCamCurTouch, out hit, 10000.0f, layerMask)){
					curTouchPosWorld = hit.point + Vector3.up*zoom;
				}
				
				
				Vector3 deltaMove = curTouchPosWorld - lastTouchPosWorld;
				
				// The target moves opposite the drag so the ground follows the finger; a drag from
				// (0,0,0) to (2,0,1) moves it by (-2,0,-1).
				deltaMove = new Vector3(-deltaMove.x, 0.0f, -deltaMove.z);
				target = target+ deltaMove;
				
			}
		}
	}

	public void MoveCamera_Orbit (){
		//TOQUE - ROTAÇÃO ORBITA
		if(isTouching || isZooming) {
			if(!hitting2d){
				if(Navigation_TrackEditor.Instance.touched3DArrows){
					hitting2d = true;
					Navigation_TrackEditor.Instance.touched3DArrows = false;
					return;
				}
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.PSP2) {		//ANDROID
					
					xSpeed = 100.0f;
					ySpeed = 100.0f;
					if(isTouching) {
						//SE TEVE TOQUE EM ANDROID
						Vector3 diffTouches = (curTouchPos - lastTouchPos).normalized;
					
						xDeg += diffTouches.x * xSpeed * 0.02f;
						yDeg -= diffTouches.y * ySpeed * 0.02f;
					
						yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
					
						desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
						currentRotation = transform.rotation;
                    }
                    
                }else { // MOUSE EDITOR UNITY	(PC BROWSER OPERACAO LENTA)
					xSpeed = 200.0f;
					ySpeed = 200.0f;
					if(isTouching) {
					
						// Mouse input is not normalized: one axis unit turns 200 * 0.02 = 4
						// degrees.
						xDeg += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
						yDeg -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
					
						yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
					
						desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
						currentRotation = transform.rotation;
					
                	}
				}
			}
		}
    }
    
    
    public void MoveCamera_Zoom(){
    	//DESIRED MOVIMENTA A PARTIR DO ZOOM
		if(isZooming) {
		
			// The step scales with distance: scroll 0.1, deltaTime 0.016, zoomRate 40 and distance
			// 10 give 0.64, then the range 0.6 to 20 applies.
			desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate*Mathf.Abs(desiredDistance);
		}
		desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
		
		//----zoom------
		//MUDANÇA LERP
		currentDistance = Mathf.Lerp(currentDistance, desiredDistance, 0.1f);
    }
	
	/// <summary>
	/// Fingers moving apart give a positive pinch, which shortens the distance and zooms in.
	/// </summary>
	public void PinchCamera (){
		
		if(hitting2d || !pinching){
			return;
		}
			// Indexes 0 and 1 rely on Update keeping pinching true only with exactly two touches.
			Touch touchA = Input.touches[0];
			Touch touchB = Input.touches[1];
			
			if(touchA.fingerId!=touch1_ID && touchA.fingerId!=touch2_ID){
				pinching = false; return;
			}
			if(touchB.fingerId!=touch1_ID && touchB.fingerId!=touch2_ID){
				pinching = false; return;
			} 
			
			curPosTouch1 = touchA.position;
			curPosTouch2 = touchB.position;
			
			if(touchA.phase == TouchPhase.Began) {
				oldPosTouch1 = curPosTouch1;
			}
			if(touchB.phase == TouchPhase.Began) {
				oldPosTouch2 = curPosTouch2;
			}
			
			if(touchA.phase==TouchPhase.Moved && touchB.phase==TouchPhase.Moved){
				
				float pinch;
				// The sign comes from the current finger spacing against the previous frame's; the
				// size is both finger deltas summed, capped at 5.
				if( Vector3.Distance(touchA.position, touchB.position) < Vector3.Distance(oldPosTouch1, oldPosTouch2) ){
					//diminiu
					pinch = -Mathf.Clamp((touchA.deltaPosition.magnitude + touchB.deltaPosition.magnitude), 0, maxPinchClamp);
				}else{
					//aumentou
					pinch = Mathf.Clamp((touchA.deltaPosition.magnitude + touchB.deltaPosition.magnitude), 0, maxPinchClamp);
				}
				
				//ZOOM SE MOVE COM OS TOQUES NO PINCH - ACELERADO O ZOOM
				desiredDistance = desiredDistance - (pinch)*Time.deltaTime*pinchSpeed*Mathf.Abs(desiredDistance)*0.008f;
			}
			
			// Saved for next frame's spacing comparison.
			oldPosTouch1 = curPosTouch1;
			oldPosTouch2 = curPosTouch2;
	}
	
	
	
	/// <summary>
	/// Takes the point centered horizontally at half of the screen height minus 300 pixels,
	/// unprojects it 100 units in front of rayCam, and returns the camera's x and y with the z gap
	/// to that point.
	/// </summary>
	public Vector3 AdjustRelativeCameraCenter (){
		Vector2 screenSize = new Vector2(0.0f, 0.0f);
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		float panelHeight = 300;
		
		Vector2 border = new Vector2(screenSize.x/2.0f, (screenSize.y-panelHeight)/2.0f);
		
		Vector3 targetWorldPos = rayCam.ScreenToWorldPoint(new Vector3(border.x, border.y, 100));
		float distance = rayCam.gameObject.transform.position.z - targetWorldPos.z;
		return new Vector3(rayCam.gameObject.transform.position.x, rayCam.gameObject.transform.position.y, distance);
	}
	
}

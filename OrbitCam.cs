/*
 * Orbits a camera around the point target using either mouse input (orbit_mouse) or touch input
 * (orbit_touch), whichever the caller runs each frame. Both paths turn drag input into yaw and
 * pitch degrees, clamp the pitch and ease the rotation toward the result. The mouse path zooms
 * through stepped distance bands, while the touch path jumps between minDistance and maxDistance
 * on a double tap. Init reads the starting distance and angles from the current transform. Input
 * that hits a HUD collider through the tk2d UI camera is ignored.
 */
using UnityEngine;

public class OrbitCam : MonoBehaviour {
	public const float minZoomCam = 0f;
	public float distance = 5.0f;
	public float minDistance = 20.0f;
	public float xSpeed = 200.0f;
	public float ySpeed = 200.0f;
	public int yMinLimit = -80;
	public int yMaxLimit = 80;
	public int zoomRate = 40;
	public float panSpeed = 0.3f;
	public float zoomDampening = 5.0f;
	
	public float maxZoomCam = 3000;
	public float atualZoomCam = 800;
	private float zoom = 8.0f;
	private bool inicioCurrentDistance = true;
	
	public Vector3 target = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 targetOffset = Vector3.zero;
	private float xDeg = 0.0f;
	private float yDeg = 0.0f;
	private float currentDistance;
	private float desiredDistance;
	public float maxDistance = 0.0f;
	private Quaternion currentRotation;
	private Quaternion desiredRotation;
	private Quaternion rotation;
	private Vector3 position;
	
	private bool isTouching = false;
	private Touch touchStart;
	private Vector3 lastTouchPos = new Vector3(0.0f,0.0f,0.0f);
	private bool touchZoomIn = false;
	private bool touchZoomOut = false;

	public TrackEditor editor;
	public bool mudaZoom = false;

	public LayerMask mask;
	private tk2dCamera cam2d;

	void Start ()
	{
		// cam2d is set only when the tk2d UI manager has a UI camera carrying a tk2dCamera.
		// Without it, mouse input is not filtered against the HUD and touch orbiting never starts.
		Init();
		if(tk2dUIManager.Instance != null && tk2dUIManager.Instance.UICamera && tk2dUIManager.Instance.UICamera.GetComponent<tk2dCamera>())
			cam2d = tk2dUIManager.Instance.UICamera.GetComponent<tk2dCamera>();
	}
	
	void OnEnable ()
	{
		Init();
	}
	
	public void Init ()
	{
		distance = Vector3.Distance (transform.position, target);
		
		currentDistance = distance;
		desiredDistance = distance;
		
		//Our Position 
		position = transform.position;
		
		//Rotation calculations
		rotation = transform.rotation;
		currentRotation = transform.rotation;
		desiredRotation = transform.rotation;
		
		// DeltaAngle maps the euler angles into -180..180, so a pitch of 350 starts as -10 and
		// falls inside the clamp range.
		xDeg = Mathf.DeltaAngle(0.0f, transform.eulerAngles.y);
		yDeg = Mathf.DeltaAngle(0.0f, transform.eulerAngles.x);
		
		isTouching = false;
		touchZoomIn = false;
		touchZoomOut = false;
	}
	
	//Main Update methods - Choose whether you are using the mouse or touches
	public void orbit_mouse () {
		xSpeed = 200;
		ySpeed = 200;
		
		if (Input.GetMouseButton (1)) {
			if(cam2d)
			{
				RaycastHit hit;
				Ray ray = cam2d.camera.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit, 10000)) 
				{
					if(hit.collider.gameObject.layer == LayerMask.NameToLayer("HUD"))
						return;
				}
			}
	       	//Two axis of movement - We are creating a rotation
			xDeg += Input.GetAxis ("Mouse X") * xSpeed * 0.02f;
			// The 0.02 factor scales raw axis input into degrees before yDeg is clamped to
			// yMinLimit..yMaxLimit.
			yDeg -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f;
			
			//Clamp the y eulers
			yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
			//Set the target rotation
			desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
			
			//Update our position vars
			currentRotation = transform.rotation;
			
			//Lerp between our current rotation and our desired rotation
			rotation = Quaternion.Lerp (currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
			// Lerping by deltaTime * zoomDampening covers only part of the gap each frame, so the
			// turn eases in.
			transform.rotation = rotation;
		}

		//Do the zooming part here
		if ( (Input.GetAxis ("Mouse ScrollWheel") > 0.0f) || inicioCurrentDistance || mudaZoom){
			// The first call always takes this branch and starts currentDistance at 850.
			if(inicioCurrentDistance)
			{
				currentDistance = 850;
				inicioCurrentDistance = false;
			}
			
			//ZOOM DIFERENTE
			atualZoomCam -= zoom; 
			// atualZoomCam shrinks by zoom, is clamped to 0..maxZoomCam, and the new value is then
			// subtracted from local z: 800 becomes 792, and z drops by 792.
			atualZoomCam = Mathf.Clamp(atualZoomCam, 0, maxZoomCam);
			
			Vector3 v = transform.localPosition;
			v.z -= atualZoomCam;
			
			#region Zoom Alterado para 2D
			// The bands are tested one after another, so a single step can pass through two of
			// them: 1040 goes to 960 and then to 928.
			if(currentDistance <= 3000 && currentDistance > 1000)
			{
				currentDistance -= 80;
			}
			
			if(currentDistance <= 1000 && currentDistance > 160)
			{
				currentDistance -= 32;
			}
			
			if(currentDistance <= 160 && currentDistance >= 45)
			{
				if((currentDistance -= 10.5f) < 45)

				{
					currentDistance = 45;
				}
				else
				{
					currentDistance -= 10.5f;
				}
			}
			#endregion
			
			transform.localPosition = v;	

			mudaZoom = false;

		}
		else if(Input.GetAxis("Mouse ScrollWheel") < 0.0f){
			
			//ZOOM DIFERENTE
			atualZoomCam += zoom; 
			atualZoomCam = Mathf.Clamp(atualZoomCam, 0, maxZoomCam);
			
			Vector3 v = transform.localPosition;
			v.z += atualZoomCam;
			
			#region Zoom Alterado para 2D
			if(currentDistance <= 3000 && currentDistance > 1000)
			{
				// Zooming out caps the upper band at 3000.
				if(currentDistance + 80 > 3000)
				{
					currentDistance = 3000;
				}
				else
				{
					currentDistance += 80;
				}
			}
			
			if(currentDistance <= 1000 && currentDistance > 160)
			{
				currentDistance += 32;
			}
			
			if(currentDistance <= 160 && currentDistance > 0)
			{
				currentDistance += 10.5f;
			}
			#endregion
		}
		// The orbit point lies currentDistance behind target along the view direction: with
		// identity rotation, target at the origin and no offset, 850 gives (0, 0, -850).
		position = target - (rotation * Vector3.forward * currentDistance + targetOffset);
	}
	
	public void orbit_touch () 
	{                      
		//Get our initial touch to get the id for use later
		if(!isTouching && Input.touchCount > 0)
		{
			// A touch over the HUD, or a missing cam2d, returns before any orbit begins.
			foreach(Touch t in Input.touches)
			{
				if(cam2d)
				{
					RaycastHit hit;
					Ray ray = cam2d.camera.ScreenPointToRay (t.position);
					if (Physics.Raycast (ray, out hit, 10000)) 
					{
						if(hit.collider.gameObject.layer == LayerMask.NameToLayer("HUD"))
							return;
					}
				}
				else
				{
					return;
				}
				//Get the initial touch of the FIRST finger that touches the screen
				if(t.phase == TouchPhase.Began)
				{
					touchStart = t;
					isTouching = true;
					lastTouchPos = t.position;
					break;
				}
				
			}
			
			// A double tap within 5 units of maxDistance zooms in, and one within 5 units of
			// minDistance zooms out.
			if(!touchZoomIn && !touchZoomOut)
			{
				if(touchStart.tapCount > 1 && currentDistance >= maxDistance - 5){
					touchZoomIn = true;
				}else if(touchStart.tapCount > 1 && currentDistance <= minDistance + 5){
					touchZoomOut = true;
				}
			}
		}
		
		if(isTouching && Input.touchCount > 0) //Not using else if because of immediate effect
		{
			Touch t = TrackEditorMobile.TouchOfFinger(touchStart);
			
			//Pan
			if (t.phase == TouchPhase.Moved && TrackEditorMobile.isOrbit) 
			{
                // Dragging keeps TrackEditorMobile.canClickOnPiece false until the touch ends.
                TrackEditorMobile.canClickOnPiece = false;
				Vector3 tmp = t.deltaPosition;
                xDeg += tmp.x * xSpeed * 0.02f;
				yDeg -= tmp.y * ySpeed * 0.02f;
				
				//Clamp the y eulers
				yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
				
				//Set the target rotation
				desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
				
				//Update our position vars
				currentRotation = transform.rotation;
				
				//Lerp between our current rotation and our desired rotation
				rotation = Quaternion.Lerp (currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
				transform.rotation = rotation;  
				
			}
			else if(t.phase == TouchPhase.Ended)
			{
				isTouching = false;
				TrackEditorMobile.canClickOnPiece = true;
			}
		}
		
		//Double Touch -> Max && Min Zoom
		if(touchZoomIn)
		{
			desiredDistance = minDistance;
			
			// The jump ends once within 5 units, snapping exactly to the end value.
			if(Mathf.Abs(desiredDistance - currentDistance) < 5)
			{
				currentDistance = desiredDistance;
				touchZoomIn = false;
			}
		}
		else if(touchZoomOut)
		{
			desiredDistance = maxDistance;
			
			if(Mathf.Abs(desiredDistance - currentDistance) < 5)
			{
				currentDistance = desiredDistance;
				touchZoomOut = false;
			}
		}
		

		
        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
        // currentDistance closes 10% of the remaining gap each frame: from 100 toward 20 it goes
        // to 92.
        currentDistance = Mathf.Lerp(currentDistance, desiredDistance, 0.1f);
        position = target - (rotation * Vector3.forward * currentDistance + targetOffset);

		// The transform moves only while centring or a double-tap zoom is running; at other times
		// position is computed but not applied.
		if(TrackEditorMobile.centralizarCam || touchZoomIn || touchZoomOut)
		{
			transform.position = position;
		}
		
		return;
	}
	
	/// <summary>
	/// Wraps the angle by 360 at most once, then clamps it: -370 becomes -10, and 400 becomes 40
	/// before the clamp.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max) 
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}

}

/*
 * Turns mouse or touch input into a camera that orbits, zooms and pans around a world-space target
 * point. Update only reads input and records it in shared state: the gesture flags plus the
 * current and previous pointer screen positions. Movement methods called afterwards in the same
 * frame turn that state into a desired rotation, distance and target. EndMovement has to run last,
 * because it clears a finished gesture, copies the current pointer position into the previous one
 * for the next frame's delta, and places the transform. A press that starts over something
 * camera2D hits on layers2d sets hitting2d, which blocks panning and pinch zoom for that gesture.
 */
using UnityEngine;
using System.Collections;

public class OrbitMaxCamera : MonoBehaviour
{

    /// <summary>
    /// Point the camera orbits; panning moves it, and EndMovement positions the camera relative to
    /// it every frame.
    /// </summary>
    public Vector3 target;
    /// <summary>
    /// EndMovement subtracts this from the camera position, so the camera actually looks at target
    /// minus this offset.
    /// </summary>
    public Vector3 targetOffset;

    /// <summary>
    /// Measured camera-to-target distance at Init or SyncVars, used to seed both currentDistance
    /// and desiredDistance.
    /// </summary>
    public float distance = 5.0f;
    public float maxDistance = 20;
    public float minDistance = .6f;
    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    public int yMinLimit = -80;
    public int yMaxLimit = 80;
    public int zoomRate = 40;
    public float panSpeed = 0.3f;
    /// <summary>
    /// Multiplied by Time.deltaTime to give the rotation lerp fraction in EndMovement, e.g. 5 at 60
    /// fps gives about 0.083 per frame.
    /// </summary>
    public float zoomDampening = 5.0f;

    public float moveSpeed = 2.0f;

    public Vector3 moveLastTouchPos = Vector3.zero;
    public Vector3 moveLastTouchPosWorld = Vector3.zero; // World position of touch

    public Vector3 curTouchWorldPos = Vector3.zero;

    /// <summary>
    /// Added along world up to both pan hit points, so it cancels out of the pan delta whenever
    /// both rays hit.
    /// </summary>
    public float zoom = 1.0f;

    /// <summary>
    /// Yaw (xDeg) and pitch (yDeg) accumulators in degrees that build desiredRotation; yDeg is
    /// clamped to the y limits.
    /// </summary>
    private float xDeg = 0.0f;
    private float yDeg = 0.0f;
    /// <summary>
    /// currentDistance eases toward desiredDistance, which scroll, pinch and SetDesiredDistance
    /// change and MoveCamera_Zoom clamps to [minDistance, maxDistance].
    /// </summary>
    private float currentDistance;
    private float desiredDistance;
    private Quaternion currentRotation;
    private Quaternion desiredRotation;
    private Quaternion rotation;
    private Vector3 position;

    /// <summary>
    /// Finger followed for a one-finger drag.
    /// </summary>
    private int touchID = int.MaxValue;
    private bool isTouching = false;
    /// <summary>
    /// beginTouch marks a gesture's first frame so the delta starts at zero; endTouch marks release
    /// and is consumed by EndMovement.
    /// </summary>
    private bool beginTouch = false;
    private bool endTouch = false;
    private bool isZooming = false;

    private float maxDistanceFromTrack = 1000.0f;

    private Touch touchStart;

    /// <summary>
    /// Screen positions whose difference is the drag for one frame; EndMovement copies cur into
    /// last.
    /// </summary>
    private Vector3 lastTouchPos = Vector3.zero;
    private Vector3 lastTouchPosWorld = Vector3.zero; // World position of touch
    private Vector3 curTouchPos = Vector3.zero;
    private Vector3 curTouchPosWorld = Vector3.zero;

    private bool touchZoomIn = false;
    private bool touchZoomOut = false;

    public Camera rayCam;

    /// <summary>
    /// Finger ids that started the pinch; PinchCamera ends the pinch if either current touch is not
    /// one of them.
    /// </summary>
    private int touch1_ID = -1;
    private int touch2_ID = -1;
    private Vector3 oldPosTouch1 = Vector3.zero;
    private Vector3 oldPosTouch2 = Vector3.zero;
    private Vector3 curPosTouch1 = Vector3.zero;
    private Vector3 curPosTouch2 = Vector3.zero;
    private float pinchLength = 3;
    private float pinchSpeed = 20;
    private float minPinch = -1400;
    private float maxPinch = -1100;
    private float maxPinchClamp = 5.0f;
    private bool pinching = false;

    public Camera camera2D;
    /// <summary>
    /// Set when a press lands on camera2D's layers2d, and cleared when the gesture ends or no
    /// touches remain.
    /// </summary>
    private bool hitting2d = false;
    public LayerMask layers2d;
    public LayerMask rotateLayer;

    void Start ()
	{
		Init();
	}

	void OnEnable ()
	{
		Init();
	}

	/// <summary>
	/// Reads the pose from the transform and resets gesture flags. Vector3.Angle is unsigned (0 to
	/// 180), so yaw sign is lost: a camera yawed by -30 or +30 both start with xDeg 30.
	/// </summary>
	public void Init ()
	{
		distance = Vector3.Distance( transform.position, target );
		currentDistance = distance;
		desiredDistance = distance;

        position = transform.position;
        rotation = transform.rotation;
        currentRotation = transform.rotation;
        desiredRotation = transform.rotation;

        // MoveCamera_Orbit overwrites these with 100 or 200 before they are ever used.
        xSpeed = 0.2f;
        ySpeed = 0.2f;

		xDeg = Vector3.Angle( Vector3.right, transform.right );
		yDeg = Vector3.Angle( Vector3.up, transform.up );

        isTouching = false;
        touchZoomIn = false;
        touchZoomOut = false;
	}

	/// <summary>
	/// Same pose capture as Init, but it leaves speeds and gesture flags alone, so an ongoing
	/// gesture is not cancelled.
	/// </summary>
	public void SyncVars ()
	{
		distance = Vector3.Distance( transform.position, target );
		currentDistance = distance;
		desiredDistance = distance;

		position = transform.position;
		rotation = transform.rotation;
		currentRotation = transform.rotation;
		desiredRotation = transform.rotation;

		xDeg = Vector3.Angle( Vector3.right, transform.right );
		yDeg = Vector3.Angle( Vector3.up, transform.up );
	}

	void Update ()
    {
        // True only on the frame a press starts; it skips the "still moving" branch and triggers
        // the camera2D hit test below.
        bool responseToInput = false;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.PSP2)
        {
            Touch touch = new Touch();

            if (Input.touchCount > 0)
            {
                if (!isTouching && !pinching)
                {
                    // If several fingers begin in one frame, the last one scanned becomes the
                    // tracked finger.
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        if (Input.touches[i].phase == TouchPhase.Began)
                        {
                            beginTouch = true;
                            isTouching = true;
                            endTouch = false;

                            responseToInput = true;

                            touch = Input.touches[i];
                            touchID = touch.fingerId;

                            // A double tap runs fit-to-view and drops the gesture, returning
                            // before the hit test.
                            if (touch.tapCount >= 2)
                            {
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

                if (isTouching && !pinching)
                {
                    // Two live touches switch from dragging to pinching; clearing isTouching stops
                    // orbit and pan while pinching.
                    if (Input.touchCount == 2)
                    {
                        bool checkList = true;

                        if (Input.touches[0].phase != TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled)
                        {
                            touch1_ID = Input.touches[0].fingerId; 
                        }
                        else
                        {
                            checkList = false;
                        }

                        if (Input.touches[1].phase != TouchPhase.Ended && Input.touches[1].phase != TouchPhase.Canceled)
                        {
                            touch2_ID = Input.touches[1].fingerId;                        
                        }
                        else
                        {
                            checkList = false;
                        }

                        if (checkList)
                        {
                            beginTouch = false;
                            isTouching = false;
                            endTouch = false;

                            pinching = true;
                            isZooming = true;
                        }       
                    }
                    else if (Input.touchCount == 1)
                    {
                        for (int i = 0; i < Input.touchCount; i++)
                        {
                            if (Input.touches[i].fingerId == touchID)
                            {
                                touch = Input.touches[i];
                            }
                        }

                        // Check if we finished moving or zooming
                        if (touch.fingerId == touchID && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
                        {
                            beginTouch = false;
                            isTouching = true;
                            endTouch = true;
                        }
                        else if (!responseToInput)
                        {
                            // Otherwise we are just moving/zooming
                            beginTouch = false;
                            isTouching = true;
                            endTouch = false;
                        }

                        curTouchPos = touch.position;

                        // On the first frame last equals current, so the first delta is zero.
                        if (beginTouch)
                        {
                            lastTouchPos = curTouchPos;

                            beginTouch = false;
                        }
                    }
                }

                // The pinch ends as soon as the touch count changes or either finger lifts.
                if (pinching)
                {
                    if (Input.touchCount != 2)
                    {
                        pinching = false;
                    }
                    else
                    {
                        if ((Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled))
                        {
                            pinching = false;
                        }

                        if ((Input.touches[1].phase == TouchPhase.Ended || Input.touches[1].phase == TouchPhase.Canceled))
                        {
                            pinching = false;
                        }
                    }
                }
            }
            else
            {
                // With no touches at all, every gesture flag resets.
                beginTouch = false;
                isTouching = false;
                endTouch = false;

                hitting2d = false;
            }
        }
        else
        {
            // Check if we started moving/zooming
            if (!isTouching && (Input.GetMouseButtonDown(0)))
            {
                beginTouch = true;
                isTouching = true;
                endTouch = false;

                responseToInput = true;
            }

            if (isTouching)
            {
                // Check if we finished moving or zooming
                if (Input.GetMouseButtonUp(0))
                {
                    beginTouch = false;
                    isTouching = true;
                    endTouch = true;

                    hitting2d = false;
                }
                else if (!responseToInput)
                {
                    // Otherwise we were just moving/zooming
                    beginTouch = false;
                    isTouching = true;
                    endTouch = false;
                }

                curTouchPos = Input.mousePosition;

                if ( beginTouch )
                {
                    lastTouchPos = curTouchPos;

                    beginTouch = false;
                }
            }

            // On desktop only scrolling sets isZooming; on frames without scrolling the axis reads
            // 0, so MoveCamera_Zoom adds nothing.
            if (Input.GetAxis( "Mouse ScrollWheel" ) != 0)
            {
                isZooming = true;
            }
        }

        // The hit test runs only on a press's first frame, so hitting2d holds for the whole
        // gesture.
        if (responseToInput)
        {
            if (pinching)
            {
                if ( Physics.Raycast(camera2D.ScreenPointToRay(Input.touches[0].position), Mathf.Infinity, layers2d) )
                {
                    hitting2d = true;
                }

                if (Physics.Raycast(camera2D.ScreenPointToRay(Input.touches[1].position), Mathf.Infinity, layers2d))
                {
                    hitting2d = true;
                }
            }
            else
            {
                if (Physics.Raycast(camera2D.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, layers2d))
                {
                    hitting2d = true;
                }
            }
        }
    }

    public void EndMovement()
    {
		// A released gesture is cleared here, after the movement methods have had one last frame
		// with isTouching still true.
		if (endTouch)
		{
            hitting2d = false;

			beginTouch = false;
			isTouching = false;
			endTouch = false;
		}

        // Makes the next frame's delta span exactly one frame of movement.
        lastTouchPos = curTouchPos;
        
        if (isTouching)
        {
            isZooming = false;
        }

        if (!isTouching)
        {
            hitting2d = false;
        }

        // Lerps from currentRotation, which MoveCamera_Orbit refreshes from the transform while
        // dragging, so each frame moves a fixed fraction toward desiredRotation.
        rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
        transform.rotation = rotation;

        // Steps back from the target along the view direction. Example: identity rotation,
        // distance 5, target origin and zero offset gives position (0, 0, -5).
        position = target - (rotation * Vector3.forward * currentDistance + targetOffset);
        transform.position = position;
    }

    public void FitToView(float _distance)
    {
    }

    private bool isFittingToView = false;

    /// <summary>
    /// Holds isFittingToView true for one second; a second start during that time exits at once.
    /// </summary>
    IEnumerator FittingToView()
    {
        if (isFittingToView)
            yield break;

        isFittingToView = true;

        yield return new WaitForSeconds(1.0f);

        isFittingToView = false;
    }

    /// <summary>
    /// Wraps once by 360, then clamps. Example: 370 becomes 10, which stays 10 in [-80, 80]; -400
    /// becomes -40.
    /// </summary>
    private static float ClampAngle( float angle, float min, float max )
	{
		if( angle < -360 )
			angle += 360;
		if( angle > 360 )
			angle -= 360;
		return Mathf.Clamp( angle, min, max );
	}

	/// <summary>
	/// Not clamped here; MoveCamera_Zoom clamps it on its next call.
	/// </summary>
	public void SetDesiredDistance( float _distance )
	{
		desiredDistance = _distance;
	}

	/// <summary>
	/// Pans by projecting the previous and current pointer positions onto the ground layers and
	/// moving the target against the drag, so the ground point under the pointer follows it.
	/// </summary>
	public void MoveCamera_2D( )
	{
        if (isTouching || isZooming)
        {
            if (!hitting2d)
            {
                Ray touchRay = rayCam.ScreenPointToRay(lastTouchPos);
                Ray touchRay_cur = rayCam.ScreenPointToRay(curTouchPos);

                RaycastHit hitData = new RaycastHit();

                // Bit 2 plus the bit of the layer named "Fundo".
                int layerMask = (1 << 2);
                layerMask |= (1 << (LayerMask.NameToLayer("Fundo")));

                // If a ray misses, that world position keeps its value from an earlier frame.
                if (Physics.Raycast(touchRay, out hitData, 10000, layerMask))
                {
                    lastTouchPosWorld = hitData.point + Vector3.up * zoom;
                }

                if (Physics.Raycast(touchRay_cur, out hitData, 10000, layerMask))
                {
                    curTouchPosWorld = hitData.point + Vector3.up * zoom;
                }

                Vector3 delta = (curTouchPosWorld) - (lastTouchPosWorld);
                // Negated and flattened. Example: hits moving from (0,0,0) to (2,0,1) shift the
                // target by (-2, 0, -1).
                delta = new Vector3(-delta.x, 0, -delta.z);

                target = target + delta;
            }
        }
	}

    public void MoveCamera_Orbit()
    {
        if (isTouching || isZooming)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.PSP2)
            {
                xSpeed = 100.0f;
                ySpeed = 100.0f;

                if (isTouching)
                {
                    // Normalised, so only the drag direction counts: any moving frame turns by up
                    // to 100 * 0.02 = 2 degrees per axis, and a still finger gives a zero vector.
                    Vector3 direction = (curTouchPos - lastTouchPos).normalized;

                    xDeg += direction.x * xSpeed * 0.02f;
                    yDeg -= direction.y * ySpeed * 0.02f;

                    yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);

                    desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
                    currentRotation = transform.rotation;
                }
            }
            else
            {
                xSpeed = 200.0f;
                ySpeed = 200.0f;

                if (isTouching)
                {
                    // Mouse axes are scaled, not normalised: an axis value of 1 turns 200 * 0.02 =
                    // 4 degrees.
                    xDeg += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
                    yDeg -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

                    yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);

                    desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
                    currentRotation = transform.rotation;
                }
            }
        }
    }

    public void MoveCamera_Zoom()
    {
        if (isZooming)
        {
            // The step scales with distance. Example: scroll 0.1, dt 0.02, zoomRate 40 and
            // distance 10 give 0.8, so the distance becomes 9.2.
            desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
        }

        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
        // Moves 10% of the remaining gap on each call, independent of frame time.
        currentDistance = Mathf.Lerp( currentDistance, desiredDistance, 1.0f / 10.0f );
    }

    public void PinchCamera()
    {
        if (hitting2d)
        {
            return;
        }

        if (!pinching)
            return;

        // Two touches exist here because Update clears pinching whenever touchCount is not 2, and
        // LateUpdate runs after Update.
        Touch touch1 = Input.touches[0];
        Touch touch2 = Input.touches[1];

        if (touch1.fingerId != touch1_ID && touch1.fingerId != touch2_ID)
        {
            pinching = false;
            return;
        }

        if (touch2.fingerId != touch1_ID && touch2.fingerId != touch2_ID)
        {
            pinching = false;
            return;
        }

        curPosTouch1 = touch1.position;
        curPosTouch2 = touch2.position;

        // A finger that just began takes its own position as its old one, so it adds no jump.
        if (touch1.phase == TouchPhase.Began)
        {
            oldPosTouch1 = curPosTouch1;
        }

        if (touch2.phase == TouchPhase.Began)
        {
            oldPosTouch2 = curPosTouch2;
        }

        if (touch1.phase == TouchPhase.Moved && touch2.phase == TouchPhase.Moved)
        {
            float deltaDistance = 0;

            // Fingers closing give a negative delta, which raises desiredDistance and zooms out;
            // spreading them zooms in.
            if ( Vector3.Distance( touch1.position, touch2.position ) < Vector3.Distance( oldPosTouch1, oldPosTouch2 ) )
            {
                float delta = -Mathf.Clamp( touch1.deltaPosition.magnitude + touch2.deltaPosition.magnitude, 0, maxPinchClamp );
                deltaDistance = delta;
            }
            else
            {
                float delta = Mathf.Clamp( touch1.deltaPosition.magnitude + touch2.deltaPosition.magnitude, 0, maxPinchClamp );
                deltaDistance = delta;
            }

            // Example: summed finger motion of 12 px clamps to 5; with dt 0.02 and distance 10, 5
            // * 0.02 * 20 * 10 * 0.008 = 0.16.
            desiredDistance -= deltaDistance * (Time.deltaTime) * pinchSpeed * Mathf.Abs(desiredDistance) * 0.008f;
        }

        oldPosTouch1 = curPosTouch1;
        oldPosTouch2 = curPosTouch2;
    }

    /// <summary>
    /// Projects a screen point at depth 100 through rayCam and returns the camera's x and y with
    /// the z gap to that point. Example: on 1920x1080 the point is (960, 390).
    /// </summary>
    public Vector3 AdjustRelativeCameraCenter()
    {
        Vector2 size = new Vector2(0, 0);
        size.x = Screen.width;
        size.y = Screen.height;

        float gap = 300;
        Vector2 pos = new Vector2(size.x / 2, (size.y - gap) / 2);

        Vector3 pt = rayCam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 100));
        float dist = (rayCam.gameObject.transform.position.z - pt.z);

        return new Vector3(rayCam.gameObject.transform.position.x, rayCam.gameObject.transform.position.y, dist);
    }
}

/*
 * Moves the race camera around a target car in one of several modes chosen by cameran, which
 * LateUpdate refreshes from MainScript.cameraSec outside the track editor. While the race runs or
 * a track is being tested, mode 0 is a distant overhead view that also eases MainScript.luz, modes
 * 3 and 4 ease toward fixed poses, and other modes chase the car with a speed-based look-ahead and
 * a narrowing field of view. After the player finishes, the camera blends to a podium marker
 * placed under the Podium object.
 */
using UnityEngine;

public class FolowCar : MonoBehaviour {
	
	public GameObject target;
	
	public Transform targetfront;
	
	private WayFolow carWayPoint;
	
	public acelera targetacel;
	
	
	
	/// <summary>
	/// Smoothed car speed, capped at ffactor, used as the look-ahead distance in front of
	/// targetfront.
	/// </summary>
	private float velocity = 0;
	
	private float distance = 0;
	
    public float delay = 0.1f;
    public float delaylook = 0.1f;
	
	public float aceleracaodacamera = 0.1f;
	
	public float Fov = 60;
	
	public int cameran = 0;
	
	/// <summary>
	/// Offsets per camera mode, indexed by cameran, except that mode 4 uses entry 3.
	/// </summary>
	public Vector3[] distancia;
	
	private Vector3 heading = Vector3.zero;
	
	public float ffactor = 0;
	
	public bool Relativo = false;
	
	private float farolMaximo = 0.25f;
	private float farolMinimo = 0.1f;
	
	
	/// <summary>
	/// Mode 0 eases its current distance toward a target: 100 when the car is slow or flipped, 250
	/// otherwise.
	/// </summary>
	private float cam10_TargetDistance = 50f;
	private float cam10_CurDistance = 50f;
	
	public bool fastand = false;
	
	public Vector3 startposition;
	public Quaternion startrotation;
	public float startfov;
	
	public GameObject podium;
	
	public Transform camposition;
    /// <summary>
    /// Set when the camera is at or below the car and no wheel is grounded; cleared once the car is
    /// energized or recovering.
    /// </summary>
    bool capotou = false;
	
	public Transform posicaoCameraPistaPlayerPerspectiva;
	
	private Vector3 cameraPistaPlayerPerspectiva;
	
	public GameObject localPodio;
	
	void Start()
	{
		podium = GameObject.Find("Podium");
		if(Application.loadedLevelName == "PistaPlayer_plus")
		{
				startposition = new Vector3(177.8315f,-468.0985f,-145.1405f);	
		}	
		else
		{
			startposition = this.transform.position;
		}
			
		if (posicaoCameraPistaPlayerPerspectiva != null) 
		{
			cameraPistaPlayerPerspectiva = posicaoCameraPistaPlayerPerspectiva.localPosition;
		}
		
		startrotation = this.transform.rotation;
		startfov = this.camera.fov;
				

		if(Application.loadedLevelName == "TrackEditor_Plus_Mobile_New")
		{
			cameran = 0;	
		}else
		{
		cameran = MainScript.cameraSec;
		}
	
		
		
		if (Navigation_TrackEditor.Instance == null || Application.loadedLevelName != "TrackEditor_Plus_Mobile_New") {
			SetLocalPodium();
		}
		
		
	
		carWayPoint = (targetacel != null) ? targetacel.thiswayfolow : null;
	}
	
	/// <summary>
	/// Parents the podium camera marker under Podium with a fixed local pose; if the marker is
	/// missing it is created and the method calls itself once more to place it. A Podium object
	/// must exist in the scene.
	/// </summary>
	private void SetLocalPodium()
	{
		if (!podium)
		{
			podium = GameObject.Find("Podium");
		}
		
		if (localPodio) 
		{
			localPodio.transform.parent = podium.transform;
			localPodio.transform.localPosition = new Vector3(-53.86f,13.7f,2.48f);
			localPodio.transform.localRotation = Quaternion.Euler(14.5f,91.9f,-1.5f);
			localPodio.transform.localScale = Vector3.one / 2f;
		}
		else
		{
			localPodio = new GameObject(".PODIUM_CAM_POSITION");
			SetLocalPodium();
		}
	}
	
	void Update()
	{
		if (targetfront == null || target == null || targetacel == null)
		{
			return;
		}
		
		if (!Functionality_InGame.Instance && !Functionality_TrackEditor.Instance)
		{
			return;
		}
			
		// Following runs while the player has not finished, during finish messaging, or while a
		// track is tested; otherwise the podium branch below runs.
		if (
			(Functionality_InGame.Instance && (!Functionality_InGame.Instance.playerCarData.finish || Navigation_InGame.finishMessaging))
			||(Functionality_TrackEditor.Instance && Functionality_TrackEditor.Instance.isTestingTrack)
			)
		{
			distance = Vector3.Distance(this.transform.position,targetfront.position);
			// Lerps toward the rigidbody speed at rate aceleracaodacamera, so sudden speed changes
			// reach the camera gradually.
			velocity = Mathf.Lerp(velocity,target.rigidbody.velocity.magnitude,Time.deltaTime * aceleracaodacamera);
	
			Vector3 fwd = targetfront.TransformDirection (Vector3.forward);
			
			if (velocity >ffactor) velocity = ffactor;
			
			Vector3 lookAtAhead = targetfront.position + fwd * velocity;
			
			if (cameran == 0) 
			{
				if (capotou || target.rigidbody.velocity.magnitude < 7) 
				{
					cam10_TargetDistance = 100;
					MainScript.luz = Mathf.Lerp(MainScript.luz,farolMaximo,Time.deltaTime * 0.35f);
				}
				else
				{
					cam10_TargetDistance = 250;
					MainScript.luz = Mathf.Lerp(MainScript.luz,farolMinimo,Time.deltaTime * 0.35f);
				}
				
				camera.fov = 20;
				cam10_CurDistance = Mathf.Lerp(cam10_CurDistance,cam10_TargetDistance,Time.deltaTime * 0.35f);
				// Equal X and Y with negative Z gives a diagonal view, e.g. distance 100 puts the
				// camera 100 up, 100 along X and 100 back from the car.
				transform.position = target.transform.position + new Vector3(cam10_CurDistance,cam10_CurDistance,-cam10_CurDistance);
				transform.LookAt(target.transform);
				return;
			}
			if (cameran == 3)
			{
				Vector3 posdesejada = startposition;
				
				Quaternion rotdesejada = startrotation;
				
				// Snaps into place within 1 unit; before that each frame closes a deltaTime/2
				// fraction of the remaining gap.
				if (Vector3.Distance(transform.position,posdesejada) < 1)
				{
					transform.position = posdesejada;
					transform.rotation = rotdesejada;
					camera.fov = startfov;
					
				}
				else
				{
					
					this.transform.position = Vector3.Lerp(transform.position,posdesejada,Time.deltaTime / 2);
					this.transform.rotation = Quaternion.Lerp(transform.rotation,rotdesejada,Time.deltaTime / 2);
				}
					camera.fov = startfov;
			}
			else if (cameran == 4)
			{
				
				Vector3 posdesejada = podium.transform.position + distancia[cameran - 1];
				
				Quaternion rotdesejada = startrotation;
				
				
				if (Vector3.Distance(transform.position,posdesejada) <0)
				{
					transform.position = posdesejada;
					
					transform.rotation = rotdesejada;
					
					camera.fov = startfov;
					
				}	
				else
				{
					transform.position = Vector3.Lerp(transform.position,posdesejada,Time.deltaTime / 2);
					this.transform.rotation = Quaternion.Lerp(transform.rotation,rotdesejada,Time.deltaTime / 2);
				}
			}
		
		else 
		{
			if(targetacel.energized||targetacel.thiswayfolow.recovery)
			{
				capotou = false;
			}
			
			
			if(!capotou)
			{
			if(transform.position.y <= target.transform.position.y && 
				System.Array.TrueForAll(targetacel.ColiderRodas,testacapotou)) 
			{
				capotou = true;
			}
			}
			
			
			// Mode 1 applies its offset in the car's local frame so it stays behind the car; when
			// flipped, or in other modes, the offset is in world axes.
			if (cameran == 1 && capotou == false) 
			{
				transform.position = Vector3.Lerp(transform.position,target.transform.position + target.transform.TransformDirection(distancia[cameran]), Time.deltaTime * delay);
			}
			else
			{
				transform.position = Vector3.Lerp(transform.position,target.transform.position + (distancia[cameran]), Time.deltaTime * delay);
			}
			
			// Mode 2 sits at camposition, or else at the position saved in Start, overriding the
			// lerp above; this is skipped while the game is paused.
			if(cameran == 2 && Time.timeScale > 0)
			{
				if(camposition == null)
				{				
				transform.position = cameraPistaPlayerPerspectiva;

				}
				else
				{
					transform.position = camposition.position;
				}
			}
			
			
			heading = lookAtAhead - transform.position;
			
			// The field of view narrows by half the distance to the front point, clamped to
			// 20..50; e.g. with Fov 60 and distance 70, narrow is 35 and the fov is 25.
			float narrow = distance / 2;
			
			if(narrow > 50)
			{
				narrow = 50;	
			}
			if(narrow < 20)
			{
				narrow = 20;	
			}
			
			camera.fov = Fov - narrow;
			
			transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.LookRotation(heading), Time.deltaTime * delaylook);
			
		}
		
		}
		else if (localPodio && podium)
		{
			if (camera.fieldOfView != 20)
			{
				camera.fieldOfView = 20;	
			}

			if (camera.nearClipPlane != 5)
			{
				camera.nearClipPlane = 5;	
			}

			if (camera.farClipPlane != 1000)
			{
				camera.farClipPlane = 1000;
			}

			// A fixed 0.4 blend each frame, not scaled by time, so the camera settles on the
			// marker within a few frames.
			transform.position = Vector3.Lerp(transform.position,localPodio.transform.position, 0.4f);
			transform.rotation = Quaternion.Lerp(transform.rotation, localPodio.transform.rotation, 0.4f);			
		}
	}
        
        /// <summary>
        /// Used with TrueForAll: true only when every wheel collider is off the ground.
        /// </summary>
        private bool testacapotou(WheelCollider w)
        {
            return !w.isGrounded;
        }
	
	
	/// <summary>
	/// Modes below 3 follow the global camera setting; once in mode 3 or 4, the mode is kept.
	/// </summary>
	void LateUpdate()
	{
		if(Application.loadedLevelName != "TrackEditor_Plus_Mobile_New")
		{
			if(cameran < 3)
			{
				cameran = MainScript.cameraSec;	
			}
		}
	}
}

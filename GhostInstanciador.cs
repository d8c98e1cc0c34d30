/*
 * Builds and starts the ghost car that replays a downloaded lap alongside the player.
 * InitializeGhostIntanciador finds the GameObject named by MainScript.KEY_CURRENT_GHOST_MODE_DATA,
 * keeps its GhostModeFromServer and sets Instanciador's playercar from the SlotNumber.
 * LoadGhostCar needs that component and returns false without it. The built car, its Replay and
 * the ghost's time are stored on Instanciador, and Update starts the ghost engine and the gameplay
 * recording once Instanciador's countdown is over.
 */
using System;
using System.Globalization;
using UnityEngine;

public class GhostInstanciador : MonoBehaviour
{	
	private GhostModeFromServer ghostModeFromServer;
	
	private static GhostInstanciador _instance = null;
	
	public static GhostInstanciador Instance {
		get {
			return _instance;
		}
	}
	
	private void Awake() {
		
        if(_instance != null && _instance != this) {
            Destroy(this);
        } else {
            _instance = this;
        }
	}
	
	public GhostModeFromServer GetGhostModeFromServer() {
		
		return ghostModeFromServer;
	}
	
	public void InitializeGhostIntanciador() {
	
		ghostModeFromServer = null;
		
		if (MainScript.GhostModeEnabled && MainScript.GhostDataLoadedSucessful) {
			
			GameObject ghostReplayObj = GameObject.Find(MainScript.KEY_CURRENT_GHOST_MODE_DATA);
			
			if (ghostReplayObj != null) {
				ghostModeFromServer = ghostReplayObj.GetComponent<GhostModeFromServer>();
				
				if (ghostModeFromServer != null) {
					// Int32.TryParse writes 0 when SlotNumber is not a number. So the -1 check
					// below fires only when the object or component was missing and playercar was
					// already -1.
					Int32.TryParse(ghostModeFromServer.GhostData.SlotNumber, out Instanciador.Instance.playercar);
					
				}
			}
			
			if (Instanciador.Instance.playercar == -1) {
				// Random.Range with int bounds excludes the upper bound, so this picks a value
				// from 0 to 3.
				Instanciador.Instance.playercar = UnityEngine.Random.Range(0, 4);
			}
		}
	}
	
	private void Update() {
		// Runs on every frame in which all three conditions hold, not just once.
		if (Instanciador.Instance.CanStart && !Instanciador.Instance.Started && Instanciador.Instance.countdown <= 0) {
			if (Instanciador.Instance.ghostCar != null) {

				Instanciador.Instance.ghostCar.SendMessage("StartEngine");
			}

			if (Instanciador.Instance.recordGameplay != null && MainScript.GhostModeEnabled) {
				Instanciador.Instance.recordGameplay.StartRecording(0);
			}

		}
	}
	
	public bool LoadGhostCar(Transform initial) {
		
		if (ghostModeFromServer == null) {
			return false;
		}
		
		GhostTrackInfo ghostTrackInfo = ghostModeFromServer.GhostData;
		
		int wheelGhostID = 0;
		int carGhostID = 0;
		
		// IDs that fail to parse stay 0, which selects the first car prefab and wheel. The time
		// uses the invariant culture, so a string such as "58.40" reads the same in every locale.
		Int32.TryParse(ghostTrackInfo.IdCar, out carGhostID);
		Int32.TryParse(ghostTrackInfo.IdTire, out wheelGhostID);

		
		
		float ghostTime = 0;
		float.TryParse(ghostTrackInfo.TotalTime, NumberStyles.Float, CultureInfo.InvariantCulture, out ghostTime);
		
		Instanciador.Instance.ghostMelhorTempo = ghostTime;
		
		GameObject car = (GameObject)GameObject.Instantiate( Instanciador.Instance.carros[carGhostID] );
				
		car.transform.position = initial.position;
		car.transform.rotation = initial.rotation;
		
		car.name = car.name + "Ghost";
		
		// With collider, sound and acelera gone, the copy only displays the car. acelera is used
		// just to build the wheels for wheelGhostID and is then destroyed.
		car.collider.enabled = false;
		car.audio.enabled = false;
		acelera ghostCarAcelera = (acelera)car.GetComponent(typeof(acelera));
		ghostCarAcelera.onlinemode = true;
		ghostCarAcelera.CriarRodas(wheelGhostID);
		
		UnityEngine.Object.Destroy(car.GetComponent<acelera>());
		
		MeshRenderer[] carMeshRenderers = car.GetComponentsInChildren<MeshRenderer>();
		
		Shader shaderTransparency = Shader.Find("Transparent/Diffuse");
		
		if (carMeshRenderers != null && carMeshRenderers.Length > 0) {
			
			for (int i = 0; i < carMeshRenderers.Length; i++) {
				
				// Each renderer gets its own copied material, switched to a transparent shader
				// with a white tint at 40% alpha.
				Material newMaterial = new Material(carMeshRenderers[i].material);
				newMaterial.shader = shaderTransparency;
				newMaterial.color = new Color(1.0f,1.0f,1.0f,0.4f);
				carMeshRenderers[i].material = newMaterial;
				
			}	
		}
				
		(car.GetComponent<AudioListener>()).enabled = false;	
		car.gameObject.AddComponent<GhostMode>();
		GhostMode ghostMode = (GhostMode)car.GetComponent(typeof(GhostMode));
		
		GameObject nameLblObj = new GameObject("NameLabel");
		nameLblObj.AddComponent<tk2dTextMesh>();
		tk2dTextMesh nameLblTextMesh = nameLblObj.GetComponent<tk2dTextMesh>();
		nameLblTextMesh.text = ghostTrackInfo.PlayerName;
		nameLblTextMesh.maxChars = 15;
		
		Transform nameLblTransform = nameLblObj.transform;
		// The new label starts at the origin, so it ends up at the car's position plus (1, 3, 0).
		// A car at (10, 0, 5) puts the label at (11, 3, 5) before it is parented to the car.
		nameLblTransform.position += new Vector3 (car.transform.position.x + 1, car.transform.position.y + 3, car.transform.position.z);
		nameLblObj.transform.parent = car.transform;
		ghostMode.nameLbl = nameLblObj;
		
		car.gameObject.AddComponent<RecordGameplay>();
		RecordGameplay recorder = car.gameObject.GetComponent<RecordGameplay>();
		// The recorder receives the downloaded events, and Replay and GhostMode reference each
		// other, so GhostMode.StartEngine can start the playback.
		recorder.SetEventList(ghostModeFromServer.ReplayData);
		
		car.gameObject.AddComponent<Replay>();
		Replay ghostReplay = car.gameObject.GetComponent<Replay>();
		ghostReplay.recorder = recorder;
		
		ghostReplay.ghostMode = ghostMode;
		ghostMode.replay = ghostReplay;
		
		Instanciador.Instance.ghostReplay = ghostReplay;
		
		Instanciador.Instance.ghostCar = car;
		
		return true;
	}
	
}

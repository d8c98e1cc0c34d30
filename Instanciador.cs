/*
 * Sets up a four-slot race when the scene starts, then runs its start countdown and its finish.
 * Start picks the player's slot at random and spawns the player's car from
 * MainScript.Equipamentos[0]. Unless the mode is SingleRace, it also spawns three rivals whose
 * models differ from each other and from the player's. It then wires each car's OficialTimer,
 * acelera and waypoint, and points the follow camera at the player. Update counts down while
 * CanStart is true and then starts every engine. Once PositionControl sets Finished, Update parks
 * the cars on the spot transforms in finishing order.
 */
using System;
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class Instanciador : MonoBehaviour {

	public GameObject[] carros; 
	public GameObject[] posicoes; 
	public GameObject[] ingamecars;
	public GameObject[] Waypoints; 
	public GameObject PlayerWay; 
	public AudioSource Beep;
	public OficialTimer[] OficialT;
	public int playercar;
	public bool auto;
	public FolowCar Cam;
	public float countdown = 5; 
	public Transform[] SpotPosition = new Transform[4]; 
	public bool Started;
	public bool Finished;
	public bool CanStart = true; 
	public int passby = 0;
	public OficialTimer player; 
	
	private int[] prev = new int[4]{-1,-1,-1,-1};
	
	private static Instanciador _instance = null;

	public RecordGameplay recordGameplay; 
	public GameObject objRecordGameplay; 
	public Replay ghostReplay; 
	public GameObject ghostCar; 
	public float ghostMelhorTempo;
	
	public static Instanciador Instance {
		get {
			return _instance;
		}
	}
	
	void Awake() {
		if (_instance != null && _instance != this){
			Destroy(_instance);
		}
		else
		{
			_instance = this;
		}

	}
	
	
	void Start() {

        if(!MainScript.IsPlayerPrefsLoaded())
        {
            Navigation_Intermediate.LoadAllPlayerPrefsSettings();
        }

        // In ghost mode the player's run is recorded on a child object, and playercar keeps its
        // inspector value.
        if(MainScript.GhostModeEnabled && MainScript.GhostDataLoadedSucessful)
		{
			objRecordGameplay = new GameObject("PlayerRecordGameplay"); 
			objRecordGameplay.AddComponent<RecordGameplay>();
			recordGameplay = objRecordGameplay.GetComponent<RecordGameplay>(); 

			objRecordGameplay.transform.parent = transform; 
			GhostInstanciador.Instance.InitializeGhostIntanciador(); 
		}
		else if(MainScript.dificuldade == 1 && MainScript.Colocacoes[MainScript.dificuldade][5] == 0 && 
		   MainScript.currentGameMode == MainScript.GameModes.Championship && 
		   (Application.loadedLevelName == "Pista00" || Application.loadedLevelName == "Pista01"))
		{
			// Integer Random.Range excludes its max, so this gives slot 1 or 2, while the last
			// branch gives any slot from 0 to 3.
			playercar = UnityEngine.Random.Range(1, 3); 
		}
		else if(Application.loadedLevelName == "Pista09")
		{
			playercar = UnityEngine.Random.Range(1, 3); 
		}
		else
		{
			playercar = UnityEngine.Random.Range(0, 4); 
		}
		
		int mucNum = UnityEngine.Random.Range(1, 5); 
		GameObject mucprefab = (GameObject)Resources.Load("Music"+mucNum);
		GameObject muc = (GameObject)Instantiate(mucprefab); 
		MusicControl mucm = (MusicControl)muc.GetComponent("MusicControl"); 
		mucm.inst = this; 
		// The player's model is marked as taken first, so the picker below never gives a rival the
		// same car.
		prev[playercar] = MainScript.Equipamentos[0];  
		for (int i = 0; i < 4; i++) {

            if (i == playercar)
            {

				ingamecars[i] = (GameObject)Instantiate(carros[MainScript.Equipamentos[0]],
				                                        posicoes[i].transform.position, 
				                                        posicoes[i].transform.rotation); 
				player = ingamecars[i].GetComponent<OficialTimer>(); 
			}
			else
			{
		
				// In SingleRace only the player's slot is filled, and the other OficialT entries
				// are not touched.
				if (MainScript.currentGameMode == MainScript.GameModes.SingleRace)
						continue;
				int index = MainScript.Equipamentos[0];  
				// Draws models from 0 to 15 until one matches no prev entry; q reaching
				// prev.Length means no match. carros needs at least 16 entries.
				while (true) {
					index = UnityEngine.Random.Range(0,16); 
					int q = 0;
					for(q = 0; q < prev.Length; q++)
					{
						if(prev[q] == index)
						{
							break; 
						}
					}
					if(q == prev.Length)
					{
						break; 
					}
				}
				prev[i] = index; 

				ingamecars[i] = (GameObject)Instantiate(carros[index],
				                                        posicoes[i].transform.position, 
				                                        posicoes[i].transform.rotation); 

			}
			OficialT[i] = (OficialTimer)ingamecars[i].GetComponent("OficialTimer"); 
			acelera curTracing = (acelera)ingamecars[i].GetComponent("acelera"); 
			if (i == playercar)
            {
				
				ingamecars[i].name += "player"; 
				curTracing.player = true; 
				curTracing.carenagem = MainScript.Equipamentos[0]; 
				Cam.target = ingamecars[i]; 
				Cam.targetfront = ingamecars[i].transform.FindChild("train"); 
				Cam.targetacel = ingamecars[i].GetComponent<acelera>(); 
				// When present, Functionality_InGame gets the player's mechanics and timer, and
				// Update reads them later for the ghost upload.
				if(Functionality_InGame.Instance)
				{
					Functionality_InGame.Instance.playerCarMechanic = curTracing; 
					Functionality_InGame.Instance.playerCarData = OficialT[i]; 
				}
			}
			curTracing.slotNumber = i; 
			curTracing.Waypoint = Waypoints[i]; 

			if (i == playercar && MainScript.GhostModeEnabled && MainScript.GhostDataLoadedSucessful)
            {
				GhostInstanciador.Instance.LoadGhostCar(ingamecars[i].transform);   
			}
		}
		// The spots are found by object name, which replaces any spots set in the inspector; index
		// 0 is first place.
		SpotPosition = new Transform[4]; 
		SpotPosition[0] = GameObject.Find("First").transform; 
		SpotPosition[1] = GameObject.Find("Second").transform; 
		SpotPosition[2] = GameObject.Find("Tird").transform; 
		SpotPosition[3] = GameObject.Find("Forth").transform; 
	}

	private void Update() {
		// Finished stays true, so this block runs every frame after the race. Destroying ghostCar
		// makes the upload condition false on later frames.
		if(Finished)
		{
			if(recordGameplay != null && MainScript.GhostModeEnabled && ghostCar != null)
			{
				StartCoroutine(recordGameplay.UploadData(Functionality_InGame.Instance.playerCarData.TotalTime,  Functionality_InGame.Instance.playerCarMechanic.slotNumber));

				Destroy(ghostCar); 
			}
			if(Navigation_InGame.Instance != null)
			{
				Navigation_InGame.Instance.CallEndGame();
			}
			if(Functionality_InGame.Instance && !Navigation_InGame.finishMessaging)
			{
				Cam.cameran = 3; 
				// PositionControl sorts this same OficialT array by race order, so the j that
				// matches a car is its finishing place. Each car is frozen at SpotPosition[j],
				// facing the way SpotPosition[0] faces.
				for (int i = 0; i < ingamecars.Length; i++) {
					if (ingamecars[i] == null)
						continue;
					ingamecars[i].rigidbody.isKinematic = true; 
					for (int j = 0; j < OficialT.Length; j++) {
						if (OficialT[j] != null && ingamecars[i].GetInstanceID() == OficialT[j].Whois().GetInstanceID()) {
							ingamecars[i].transform.position = SpotPosition[j].position; 
							ingamecars[i].transform.rotation = SpotPosition[0].rotation; 
							acelera ac = (acelera)ingamecars[i].GetComponent("acelera"); 
							ac.onlinemode = true; 
						}
					}
				}
			}
		}
		if(CanStart)
		{
			if(!Started)
			{
				// countdown falls by deltaTime/8, so the default 5 takes about 40 seconds. With
				// passby at 0, the beep plays once countdown rounds to 0 (below 0.5), at pitch 2,
				// and passby then becomes -1.
				if(countdown > 0){
					countdown-= Time.deltaTime/8.0f; 
					if(Mathf.RoundToInt(countdown) == passby)
					{
						passby = Mathf.RoundToInt(countdown) - 1; 
						if(Mathf.RoundToInt(countdown) == 0)
						{
							Beep.pitch = 2.0f; 
						}
						if(Beep.isPlaying == false) 
						{
							Beep.Play();
						}
					}
				}
				else{
					// Started ends the countdown branch, so StartEngine is sent only once.
					for (int i = 0; i < ingamecars.Length; i++) {
						if (ingamecars[i] != null) {
							ingamecars[i].SendMessage("StartEngine"); 
						}
					}
					Started = true; 
				}
			}
		}
	}
	
	
	public void SetCanStart()
	{
		CanStart = true;
		Navigation_InGame.Instance.semaforo.SetActive(true); 
	}
}

/*
 * Drives a slot car's Rigidbody: it picks chassis, tyre and engine levels for the player or an AI,
 * turns them into mass, a force divisor and tyre stiffness, and pushes the car forward through
 * wheel colliders 2 and 3 while energized. WayFolow writes reduzir, energized and lap fields here
 * and reads them back, while this class can set recovery on it, so both share one state. Update
 * handles headlights, the ground shadow, lap timers and engine and skid audio, and CompareTo
 * orders cars for race positions.
 */
using UnityEngine;

public class acelera : MonoBehaviour, System.IComparable {
	public WheelCollider[] ColiderRodas;
	public GameObject[] Rodas = new GameObject[4];
	public bool energized = true,player;
	public int slotNumber;
	public int aceleracaoJSON;
	public float motore;
	public float motordiv = 2;
	private int count =10;
	public Vector3 centrodemassa;
	public float downforce=1;
	public float playeracell;
	public AudioSource motor;
	public AudioSource peel;
	public GameObject Waypoint;
	public LensFlare[] farol = new LensFlare[4];
	private Quaternion oldrotation;
	public bool onlinemode;
	/// <summary>
	/// Written by WayFolow at each waypoint: a bend angle in degrees when zero or above, otherwise
	/// a negative code that FixedUpdate turns into a fixed drive force.
	/// </summary>
	public float reduzir;
	public float tempoparado;
	public int waypassed ;
	public int voltas ;
	public float tempototal;
	public float tempoatual;
	public float tempobest;
	public float adapt ;
	public bool troca ;
	public int posicao;
	public bool active;
	public bool finished;
	/// <summary>
	/// Divides speed in the AI throttle cut; it starts at 9 and shrinks toward 1 while an active
	/// car is unpowered, making later cuts larger.
	/// </summary>
	public float iaerrorfix = 9;
	public float Handcap;
	public WayFolow thiswayfolow;
	public float distancia;
	public int Wayspassed;
	public int Wayspassedlap;
	public bool Lapcomplete;
	public float velocity;
	private float stiffnessr = 1;
	public int Chassi;
	public int pneuR;
	public int suspF;
	public int suspR;
	public int motored;
	public int nitro;
	public int carenagem;
	public float MagnetForce;
	public GameObject sombra;
	private GameObject sombrafilho;
	public Vector3 AjustedaSombra;
	public bool sombradef1;
	public bool sombraindy;
	public bool demo;
	public AudioListener audiol;
	private float tempdrag;
	private Vector3 lastPos;
	public int slot;
	public float TotalTime;
	private float defaultBrightness;

	/// <summary>
	/// Dados atualizados do slot interpolado
	/// </summary>
	public Slot slotData;
	
	bool StartEngine(){
		active = true;
		return active;
}
	// Use this for initialization
	void Start () {
		if (farol != null && farol.Length > 0) {
			defaultBrightness = farol [0].brightness;
		}

		iaerrorfix = 9;
		tempdrag = rigidbody.drag;
		if(player)
		{
			// Special bodies 16 to 19 take their levels from the matching JSON special-car entry
			// and fall back to fixed levels when it is missing; other bodies use the garage
			// equipment at indices 1, 4 and 8.
			if(carenagem == 19)
			{
				Specialcar car = LoadingJSON.GetInstance().GetSpecialCarByName("wingy");
				if(car != null)
				{
					Chassi = int.Parse(car.chassi);
					pneuR = int.Parse(car.wheel);
					motored = int.Parse(car.engine);
				}
				else
				{
					Chassi = 6;
					pneuR = 6;
					motored = 6;
				}
			}
			else if(carenagem == 18)
			{
				Specialcar car = LoadingJSON.GetInstance().GetSpecialCarByName("indy");
				if(car != null)
				{
					Chassi = int.Parse(car.chassi);
					pneuR = int.Parse(car.wheel);
					motored = int.Parse(car.engine);
				}
				else
				{
					Chassi = 7;
					pneuR = 7;
					motored = 7;
				}
			}
			else if(carenagem == 17)
			{
				Specialcar car = LoadingJSON.GetInstance().GetSpecialCarByName("eliot");
				if(car != null)
				{
					Chassi = int.Parse(car.chassi);
					pneuR = int.Parse(car.wheel);
					motored = int.Parse(car.engine);
				}
				else
				{
					Chassi = 8;
					pneuR = 8;
					motored = 8;
				}
			}
			else if(carenagem == 16)
			{
				Specialcar car = LoadingJSON.GetInstance().GetSpecialCarByName("capone");
				if(car != null)
				{
					Chassi = int.Parse(car.chassi);
					pneuR = int.Parse(car.wheel);
					motored = int.Parse(car.engine);
				}
				else
				{
					Chassi = 4;
					pneuR = 4;
					motored = 4;
				}
			}
			else
			{
				Chassi = MainScript.Equipamentos[1];
				pneuR = MainScript.Equipamentos[4];
				motored = MainScript.Equipamentos[8];
			}
		}else{
			// Higher difficulty lowers AI drag by dificuldade/20 and adds 2 downforce per level,
			// so level 2 gives drag 0.1 lower and downforce 4 higher.
			tempdrag -= MainScript.dificuldade/20f;
			downforce = downforce + MainScript.dificuldade * 2;

			// Recupera slot do JSON caso esteja no modo dificil, caso contrario sorteia
			slotData = null;
			// Hard-mode slot data is used only outside the intro scene, at difficulty 2 or more
			// and with JSON loaded; otherwise levels are random with exclusive upper bounds, so
			// Equipamentos[1] of 3 at difficulty 1 gives a chassis of 0 to 3, and all AI levels
			// are then capped at 6.
			if (Application.loadedLevelName != "Intro_pc"
			    && MainScript.dificuldade >= 2
			    && LoadingJSON.GetInstance().root != null) {

				slotData = LoadingJSON.GetInstance().GetSlotConfiguration(
					MainScript.getIndex(Application.loadedLevelName),
					slotNumber,
					LoadingJSON.DIFFICULTY_MODE.HARD);
			}

			if (slotData != null) {
				Chassi = int.Parse(slotData.chassi);
				pneuR = int.Parse(slotData.wheel);
				motored = int.Parse(slotData.engine);
				aceleracaoJSON = int.Parse(slotData.acceleration);
			} else {
				Chassi = Random.Range(0,MainScript.Equipamentos[1] + MainScript.dificuldade);
				pneuR = Random.Range(0,MainScript.Equipamentos[4] + MainScript.dificuldade+1);
				motored = Random.Range(0,MainScript.Equipamentos[8]);
			}
		if(Chassi > 6)
			Chassi = 6;
		if(pneuR > 6)
			pneuR = 6;
		if(motored > 6)
			motored = 6;
		}
		if(demo)
			pneuR = 3;
		// Levels without a case keep the prefab mass, motordiv 2 and stiffness 1.
		switch(Chassi)
		{
		case 0:
			rigidbody.mass = 21;
			break;
		case 1:
			rigidbody.mass = 20;
			break;
		case 2:
			rigidbody.mass = 19.5f;
			break;
		case 3:
			rigidbody.mass = 19f;
			break;
		case 4:
			rigidbody.mass = 18.5f;
			break;
		case 5:
			rigidbody.mass = 18.3f;
			break;
		case 6:
			rigidbody.mass = 7.5f;
			break;
		case 7:
			rigidbody.mass = 14.3f;
			break;
		case 8:
			rigidbody.mass = 18f;
			break;
		}
		
		// The drive force is motore divided by motordiv, so a lower value pushes harder: level 0
		// gives motore/5, level 6 gives motore/1.3.
		switch(motored)
		{
		case 0:
			motordiv = 5;
			break;
		case 1:
			motordiv = 4.5f;
			break;
		case 2:
			motordiv = 4;
			break;
		case 3:
			motordiv = 3.5f;
			break;
		case 4:
			motordiv = 3;
			break;
		case 5:
			motordiv = 2.6f;
			break;
		case 6:
			motordiv = 1.3f;
			break;
		case 7:
			motordiv = 1.4f;
			break;
		case 8:
			motordiv = 2.4f;
			break;
		}
		
		// stiffnessr becomes the sideways friction stiffness of every wheel collider in
		// CriarRodas, so it must be set before that call.
		switch(pneuR)
		{
		case 0:
			stiffnessr = 0.07f;
			break;
		case 1:
			stiffnessr = 0.12f;
			break;
		case 2:
			stiffnessr = 0.18f;
			break;
		case 3:
			stiffnessr = 0.25f;
			break;
		case 4:
			stiffnessr = 0.38f;
			break;
		case 5:
			stiffnessr = 0.4f;
			break;
		case 6:
			stiffnessr = 0.44f;
			break;
		case 7:
			stiffnessr = 0.54f;
			break;
		case 8:
			stiffnessr = 0.5f;
			break;
		}
		if(Waypoint )
		thiswayfolow.WayPoint = Waypoint;
		rigidbody.centerOfMass = centrodemassa;
		CriarRodas(pneuR);
		GameObject sombratemp;
		// The garage scene gets no shadow; elsewhere a prefab chosen by the body flags is placed
		// 1.7 below the car, parented to it, and its child scaled by AjustedaSombra.
		if(Application.loadedLevelName.ToString() != "Garage_Plus")
		{
			if(sombraindy)
				sombratemp = (GameObject)Resources.Load("Sombra_Indy");
			else if(sombradef1)
				sombratemp = (GameObject)Resources.Load("Sombra_F1");
			else
				sombratemp = (GameObject)Resources.Load("Sombra");
			sombra = (GameObject)Instantiate(sombratemp,transform.position + new Vector3(0,-1.7f,0),transform.rotation);
			sombra.transform.parent = transform;
			sombrafilho = sombra.transform.GetChild(0).gameObject;
			sombrafilho.transform.localScale = AjustedaSombra;
		}
		if(player)
		audiol.enabled = true;

		motor.volume = 0;
		peel.volume = 0;

	}

	// Update is called once per frame
	void Update()
	{

		// Headlights use MainScript.luz only while cameraSec is 0, otherwise the brightness the
		// first flare had at start.
		float brightness = 
			MainScript.cameraSec == 0 ? 
				MainScript.luz : defaultBrightness;

		for (int i = 0; i < farol.Length; i++) {
			farol [i].brightness = brightness;
		}

		// Wheels are rebuilt whenever the garage tyre level at index 4 differs from pneuR, and
		// this also replaces an AI car's own tyre level.
		if(MainScript.Equipamentos[4] != pneuR)
		{
			pneuR = MainScript.Equipamentos[4];
			CriarRodas(MainScript.Equipamentos[4]);
		}
		if(sombra && sombrafilho)
		{
			RaycastHit hit;
			// With ground below, the shadow sits 1 unit under the car on the hit normal with its
			// child turned to the car's yaw; with none, it is parked far out on the x axis.
			if(Physics.Raycast(new Vector3(transform.position.x,transform.position.y,transform.position.z),-Vector3.up,out hit)){
				if(onlinemode)
					sombra.transform.position = new Vector3(transform.position.x,transform.position.y-1f,transform.position.z);
				else
					sombra.transform.position = new Vector3(transform.position.x,transform.position.y-1f,transform.position.z);
				sombra.transform.up = hit.normal;
				sombrafilho.transform.localRotation = Quaternion.Euler(sombrafilho.transform.localRotation.eulerAngles.x,transform.rotation.eulerAngles.y,sombrafilho.transform.localRotation.eulerAngles.z);
			}else{
				sombra.transform.position = new Vector3(100000000,0,0);
			}
		}
		// Volumes are zeroed every frame and raised again only for active, energized cars, so
		// stopped or unpowered cars fall silent.
		motor.volume = 0;
		peel.volume = 0;

		if(active)
		{
			if(!finished){
				// Lap timers advance at one sixth of real time and stop once the car has finished.
				tempototal += Time.deltaTime/6f;
				tempoatual += Time.deltaTime/6f;
			}
			if(energized)
			{
				velocity = rigidbody.velocity.magnitude;
				float anglechange = Quaternion.Angle(oldrotation, transform.localRotation);
				
				// Skid pitch follows speed only above 16, so speed 30 gives pitch 2; skid volume
				// follows the rotation change since last frame, 30 degrees giving full volumefx.
				if(velocity/20 > 0.8f)
				{
					peel.pitch = (velocity/15);
				}
				peel.volume = anglechange/30 * MainScript.volumefx;
				
				oldrotation = transform.localRotation;
				if(Application.loadedLevelName != "Intro_pc" && Time.timeScale > 0 && MainScript.Equipamentos[0] < 16){
					Rodas[0].transform.Rotate(Vector3.right,-velocity);		
					Rodas[1].transform.Rotate(Vector3.right, velocity);
					Rodas[2].transform.Rotate(Vector3.right, -velocity);		
					Rodas[3].transform.Rotate(Vector3.right, velocity);
				}
				// Engine sound scales with motore: 400 gives pitch 1.0 and volume 0.12 times
				// volumefx, with AI cars at 80 percent.
				motor.pitch = (motore/2000)+0.8f;
				motor.volume = ((motore/2000) - 0.08f) * MainScript.volumefx * (player ? 1 : 0.8f);
			}else{
				// Unpowered time is weighted by race position.
				tempoparado += Time.deltaTime*posicao;
				motor.volume = 0;
				peel.volume = 0;
				if(iaerrorfix > 1)	
				iaerrorfix -= (Time.deltaTime/20);
			}
		}else{
			motor.volume = 0;
			peel.volume = 0;
		}

		if (Time.timeScale <= 0) {
			if (motor.isPlaying) {
				motor.Pause ();
			}

			if (peel.isPlaying) {
				peel.Pause ();
			}
		} else {
			if (!motor.isPlaying) {
				motor.Play ();
			}

			if (!peel.isPlaying) {
				peel.Play ();
			}
		}
	}
	void FixedUpdate () {
		// A finished car stops taking player input and its collider becomes a trigger, so it no
		// longer blocks others.
		if(finished)
		{
			player = false;
			collider.isTrigger = true;
		}

		if ( (active) && energized)
		{

			if(player)
			{
				motore = playeracell;

			}else{
				
				// AI throttle is the base acceleration minus reduzir times speed over iaerrorfix,
				// with codes below -1 counted as -1, which adds instead; base 500, bend 30, speed
				// 18 and iaerrorfix 9 give 500 - 60 = 440, never below 100.
				float reduzirtemp = 0;
				if(reduzir < -1)
					reduzirtemp = -1;
				else
					reduzirtemp = reduzir;
				motore = (aceleracaoJSON > 0 ? aceleracaoJSON : MainScript.CalculaAceleracaoIA()) - (reduzirtemp*(rigidbody.velocity.magnitude/iaerrorfix));
				if(motore < 100)	motore = 100;
			}
			
			// Downforce uses the speed stored by Update: speed 20 with downforce 5 pushes down
			// with a force of 1.
			if(downforce > 0)
				rigidbody.AddRelativeForce(Vector3.up * (velocity/100) * downforce * -1);
			// Drag drops to 0.01 in the air; each grounded collider restores the normal drag and
			// adds its own push, so two grounded wheels double the force.
			bool temPneu = false;
			rigidbody.drag = 0.01f;
			if(ColiderRodas[2].isGrounded)
			{
				rigidbody.drag = tempdrag;
				temPneu = true;
				Vector3 relativeforce = Vector3.forward * motore/motordiv;
				// For the player, -1 gives 330 up to difficulty 2 and -2 gives 180 only at
				// difficulty 0; AI cars always get 300 and 180, and -3 uses the slot's
				// deceleration.
				if(player)
				{
					if(reduzir == -1 && MainScript.dificuldade  <= 2)
						relativeforce = Vector3.forward * 330;
					if(reduzir == -2 && MainScript.dificuldade < 1)
						relativeforce = Vector3.forward * 180;
				}else{
					if(reduzir == -1)
					relativeforce = Vector3.forward * 300;
					if(reduzir == -2)
					relativeforce = Vector3.forward * 180;

					if (reduzir == -3 && slotData != null && slotData.deceleration != null) {
						relativeforce = Vector3.forward * int.Parse(slotData.deceleration);
					}
				}
				rigidbody.AddRelativeForce(relativeforce);
			}
			if(ColiderRodas[3].isGrounded)
			{
				rigidbody.drag = tempdrag;
				temPneu = true;
				Vector3 relativeforce = Vector3.forward * motore/motordiv;
				if(player)
				{
					if(reduzir == -1 && MainScript.dificuldade  <= 2)
						relativeforce = Vector3.forward * 330;
					if(reduzir == -2 && MainScript.dificuldade < 1)
						relativeforce = Vector3.forward * 180;
				}else{
					if(reduzir == -1)
					relativeforce = Vector3.forward * 300;
					if(reduzir == -2)
					relativeforce = Vector3.forward * 180;
					if (reduzir == -3 && slotData != null && slotData.deceleration != null) {
						relativeforce = Vector3.forward * int.Parse(slotData.deceleration);
					}
				}
				rigidbody.AddRelativeForce(relativeforce);
			}
			// Ten consecutive steps with neither wheel grounded cut power, which then lets
			// WayFolow's recovery counter run.
			if(!temPneu){
				count --;

				if(count < 0){
					count = 10;
					energized = false;
				}
			}else{
				count = 10;
			}
		}

		// lastPos holds the last powered position; rising more than 50 above it while unpowered
		// forces recovery at once.
		if(energized)
		{
			lastPos = transform.position;
		}
		else
		{
			if(transform.position.y - lastPos.y > 50)
				thiswayfolow.recovery = true;
		}


	}

	/// <summary>
	/// Waypoint is read only in Start here and in WayFolow, so a call after those have run does not
	/// redirect the guide.
	/// </summary>
	void SetWay(GameObject Waypointe)
	{
		Waypoint = Waypointe;
	}
	
	void SetPlayer()
	{
		player = true;
	}

	void SetChange()
	{
		troca = true;
	}


	/// <summary>
	/// The owning client drives its copy as the player; other copies set onlinemode so their
	/// WayFolow removes itself.
	/// </summary>
	void  OnNetworkInstantiate(NetworkMessageInfo msg) {
		rigidbody.isKinematic = false;
		if(networkView)
		{
			if(networkView.isMine)
			{
				player = true;
				gameObject.name = gameObject.name + "player";
			}
			else
			{
				onlinemode = true;
			}
		}
	}

	
	/// <summary>
	/// Orders cars ascending with leaders first: a finished car compares by total time, others by
	/// more laps, then more waypoints passed; a null argument returns 1 and any other type fails
	/// the cast.
	/// </summary>
	public int CompareTo(System.Object obj)

	{
		acelera con1 = (acelera) obj;
		
		if (con1 == null)
			 return 1;
		

		if(finished)
		{
			return tempototal.CompareTo(con1.tempototal);
		}else{
			if(con1.voltas > voltas) return 1;
			if(con1.voltas < voltas) return -1;
			if(con1.waypassed > waypassed) return 1;
			if(con1.voltas == voltas && con1.waypassed == waypassed) return 0;
		}
		return -1;
	}

	/// <summary>
	/// For each wheel collider the old model is destroyed and a new one spawned 0.2 below, parented
	/// to the car, except for a player with equipment 16 or more; the current sideways curve is
	/// copied with only its stiffness replaced.
	/// </summary>
	public void instanciarRodas(GameObject rodatemp,WheelFrictionCurve curvebs)
	{
		for(int i =0;i < ColiderRodas.Length;i++)
		{
			if(Application.loadedLevelName == "Intro_pc") Rodas = new GameObject[4];
			Destroy(Rodas[i]);
			if(!player || MainScript.Equipamentos[0] < 16)
			{
				Rodas[i] = (GameObject)Instantiate(rodatemp,ColiderRodas[i].transform.position + ColiderRodas[i].transform.up * -0.2f,ColiderRodas[i].transform.rotation);
				Rodas[i].transform.parent = transform;
			}
			curvebs.extremumSlip = ColiderRodas[i].sidewaysFriction.extremumSlip;
			curvebs.extremumValue = ColiderRodas[i].sidewaysFriction.extremumValue;
			curvebs.asymptoteSlip = ColiderRodas[i].sidewaysFriction.asymptoteSlip;
			curvebs.asymptoteValue = ColiderRodas[i].sidewaysFriction.asymptoteValue;
			curvebs.stiffness = stiffnessr;
			ColiderRodas[i].sidewaysFriction = curvebs;
			ColiderRodas[i].sidewaysFriction = curvebs;
		}
	}

	/// <summary>
	/// Player tyre levels 0 to 5 select models roda1 to roda6 and any other roda7, while AI cars
	/// always use roda1; garage scenes build only while GarageButton.mouseOver, and players with
	/// equipment 20 or more get none.
	/// </summary>
	public void CriarRodas(int tipoDaRoda)
	{
		
		WheelFrictionCurve curvebs;
		curvebs = new WheelFrictionCurve();
		GameObject rodatemp = null;
		if(player)
		{
			switch(tipoDaRoda)
			{
			case 0:
				rodatemp = (GameObject)Resources.Load("roda1");
				break;
			case 1:
				rodatemp = (GameObject)Resources.Load("roda2");
				break;
			case 2:
				rodatemp = (GameObject)Resources.Load("roda3");
				break;
			case 3:
				rodatemp = (GameObject)Resources.Load("roda4");
				break;
			case 4:
				rodatemp = (GameObject)Resources.Load("roda5");
				break;
			case 5:
				rodatemp = (GameObject)Resources.Load("roda6");
				break;
			default:
				rodatemp = (GameObject)Resources.Load("roda7");
				break;
			}
		}else{
			rodatemp = (GameObject)Resources.Load("roda1");
		}
	if(Application.loadedLevelName.ToString() != "LeaderBoard_plus"){
		if(MainScript.Equipamentos[0] < 20)
		{
			if(Rodas == null || Rodas.Length != 4)
				Rodas = new GameObject[4];
			if(Application.loadedLevelName.ToString() == "Garage_Plus" || Application.loadedLevelName.ToString() == "Novidades_Plus" )
			{
				if(GarageButton.mouseOver)
					instanciarRodas(rodatemp,curvebs);
			}else{
				instanciarRodas(rodatemp,curvebs);
			}
		}else if(!player)
		{
			if(Rodas == null || Rodas.Length != 4)
				Rodas = new GameObject[4];
			if(Application.loadedLevelName.ToString() == "Garage_Plus" || Application.loadedLevelName.ToString() == "Novidades_Plus")
			{
				if(GarageButton.mouseOver)
					instanciarRodas(rodatemp,curvebs);
			}else{
				instanciarRodas(rodatemp,curvebs);
			}
		}
	}else{
	// The leaderboard scene starts a new array, so models are created without destroying earlier
	// ones.
	Rodas = new GameObject[4];
		for(int i =0; i < ColiderRodas.Length; i++)
			{
			Rodas[i] = (GameObject)Instantiate(rodatemp,ColiderRodas[i].transform.position + ColiderRodas[i].transform.up * -0.2f,ColiderRodas[i].transform.rotation);
			Rodas[i].transform.parent = transform;
			curvebs.extremumSlip = ColiderRodas[i].sidewaysFriction.extremumSlip;
			curvebs.extremumValue = ColiderRodas[i].sidewaysFriction.extremumValue;
			curvebs.asymptoteSlip = ColiderRodas[i].sidewaysFriction.asymptoteSlip;
			curvebs.asymptoteValue = ColiderRodas[i].sidewaysFriction.asymptoteValue;
			curvebs.stiffness = stiffnessr;
			ColiderRodas[i].sidewaysFriction = curvebs;
			ColiderRodas[i].sidewaysFriction = curvebs;
		}

	}
	}
	


}

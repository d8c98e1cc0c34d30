/*
 * Drives a car along a chain of waypoints, either as an opponent or as the player's car. Waypoints
 * holds one waypoint per lane at the current step, and CurrentIATrack picks the lane. Each frame
 * Update resets the Car inputs, handles stuck and off-track recovery, advances every lane when the
 * car comes close, and records lane and brake choices per sector. Opponents replay their fastest
 * recorded sectors, while the player's car steers toward the PlayerWay marker through clickmove.
 */
using UnityEngine;

public class IACar : MonoBehaviour {

	public GameObject[] Waypoints;
	private GameObject Wayatual;
	public GameObject PlayerWay;
	public float tolerancia;
	public float toleranciar;
	public float totaltolerancia;
 	public int CurrentIATrack;
	public float Dificult;
	public float distancia;
	public float distanciaderespaw = 400;
	public float toleranciademanobra = 3;
	public float Toleranciatotal = 30;
	public float angle;
	public Car car;
	public float LowSpeed = 5;
	public int Wayspassed;
	public float razaodefrenagem = 200;
	public int WayspassedLap;
	public bool lapcomplete;
	public bool finish;
	public int[] IdealLap;
	public int[] IdealLapAcell;
	public float IdealLapTime;
	public float[] IdealSectorTimes;
	public int indexsector;
	public int acumulaway;
	public int[] Currentsector;
	public int[] CurrentsectorAcell;
	public float CurrentsectorTime;
	public float distanciadetroca = 90;

	public bool recover;
	private float curaai = 1;
	private clickmove clm;
	private bool umavez = true;
    public int niveldaia;

	// Use this for initialization
	void Start () {
		// Seeds the ideal lap with the starting lane and brake value so that opponents have a
		// route on their first lap; IdealLap must be at least as long as IdealLapAcell.
		for(int i = 0; i < IdealLapAcell.Length; i++){
			IdealLapAcell[i] = (int)razaodefrenagem;
			IdealLap[i] = CurrentIATrack;
		}
		car = (Car)this.gameObject.GetComponent ("Car");
		if (car.player) {
            distanciadetroca = 120;
			PlayerWay.transform.position = transform.position;
			clm = (clickmove)PlayerWay.GetComponent ("clickmove"); 
		}
		Wayatual = Waypoints [Random.Range (0, Waypoints.Length)];
       
	}
	
	// Update is called once per frame
	void Update () {
		// A timeScale below 1 means HUDController's Pause has set it to 0.
		if (!car.Active || Time.timeScale < 1) {
			return;
		}

		car.inputacell = 0;
		car.inputsterring = 0;
        
        // Only opponents time sectors. The division by 6 offsets the 6x timeScale that
        // HUDController sets on resume.
        if(!car.player)
		    CurrentsectorTime += Time.deltaTime / 6f;




		// After the finish, the player's car is handed over to the opponent logic.
		if (finish && car.player)
			car.player = false;
		
		float timechange = Time.fixedDeltaTime / 6f;
		Vector3 forward = transform.TransformDirection (Vector3.forward);
		Vector3 forwardright = transform.TransformDirection (Vector3.left);
		float speed = rigidbody.velocity.magnitude;
		
		
		Vector3 Wayway = Wayatual.transform.position - transform.position;
		
		Vector3 v1 = transform.TransformDirection(Vector3.right);
		
		// An angle of 90 means the waypoint is straight ahead and below 90 means it lies to the
		// right. Forward steering is -(angle-90)/60, so an angle of 60 gives +0.5.
		angle = Vector3.Angle (Wayway, v1);
		
		distancia = Vector3.Distance(Wayatual.transform.position,transform.position);
		
		
		// Time spent below LowSpeed builds both the maneuver timer and the stuck timer; any faster
		// frame clears both.
		if (speed < LowSpeed){
			tolerancia += timechange;
			totaltolerancia += timechange;
		}else{
			totaltolerancia = 0;
			tolerancia = 0;
		}
		
		if(car.player){
			if(Input.GetKey("r")){
				recover = true;
				rigidbody.isKinematic = true;
			}
		}
		
		// Recovery switches to kinematic and glides the car to 10 units above its waypoint, ending
		// once it is within 10 units of that spot.
		if(totaltolerancia > Toleranciatotal || distancia > distanciaderespaw){

			
			recover = true;
			rigidbody.isKinematic = true;
			totaltolerancia = 0;
			
		}
		
		if (recover) {
			transform.position = Vector3.Lerp(transform.position, Wayatual.transform.position + Vector3.up*10 , Time.fixedDeltaTime);
			transform.rotation = Quaternion.Lerp(transform.rotation,Wayatual.transform.rotation, Time.fixedDeltaTime);
		}
		if (Vector3.Distance (transform.position, Wayatual.transform.position + Vector3.up * 10) < 10 && recover) {
			recover = false;
			rigidbody.isKinematic = false;
			if(PlayerWay)
				PlayerWay.transform.position = transform.position;
		}
		
		
		// With the target roughly ahead, slow driving is not treated as needing a reverse
		// maneuver.
		if (angle > 80 && angle < 105)
			tolerancia = 0;
		
		// Reverses with the steering sign flipped. toleranciar ends the maneuver after it has also
		// been slow for longer than toleranciademanobra.
		if (tolerancia > toleranciademanobra) {

			if (speed < LowSpeed)
				toleranciar += timechange;

			if (toleranciar > toleranciademanobra){
				tolerancia = 0;
				toleranciar = 0;
			}
			
			
			car.inputacell = -1;
			car.inputsterring = (angle-90)/100;
			return;
		}
		
		if (distancia < distanciadetroca && !recover) {
			
			// Every lane steps to its next waypoint together. umavez counts a finish flag only
			// once until WayspassedLap passes 2.
			for (int i = 0; i < Waypoints.Length; i++) {
				nextWay nextwaystop = (nextWay)Waypoints [i].GetComponent ("nextWay");
				Waypoints [i] = nextwaystop.Proximo;
				if (nextwaystop.finish) {
					if(umavez){
						umavez = false;
						lapcomplete = true;
						WayspassedLap = 0;
						if((IdealSectorTimes[indexsector] > CurrentsectorTime ||  IdealSectorTimes[indexsector] == 0)){
							for(int f = 0; f < Currentsector.Length; f++){
								IdealLap[indexsector*Currentsector.Length + f]  = Currentsector[f];
								IdealLapAcell[indexsector*Currentsector.Length + f] = CurrentsectorAcell[f];
							}
                            niveldaia++;
						}
						CurrentsectorTime = 0;
						acumulaway = 0;
						indexsector = 0;
					}
				} 
			}
			
			if(WayspassedLap > 2)
				umavez = true;
				
			// Sector recording: with a Currentsector.Length of 5 and indexsector 2, a faster
			// sector overwrites IdealLap[10..14]. niveldaia rises on each improvement after the
			// first time.
			Currentsector[acumulaway] = CurrentIATrack;
			CurrentsectorAcell[acumulaway] = (int)razaodefrenagem;
			acumulaway++;
			if(acumulaway > Currentsector.Length-1){
				if((IdealSectorTimes[indexsector] > CurrentsectorTime ||  IdealSectorTimes[indexsector] == 0)){
					if(IdealSectorTimes[indexsector] != 0)
                        niveldaia++;
					IdealSectorTimes[indexsector] = CurrentsectorTime;
					for(int f = 0; f < Currentsector.Length; f++){
						IdealLap[indexsector*Currentsector.Length + f]  = Currentsector[f];
						IdealLapAcell[indexsector*Currentsector.Length + f] = CurrentsectorAcell[f];
					}
			   }
				CurrentsectorTime = 0;
				acumulaway = 0;
				indexsector ++;
			}
    
			if (!car.player){
				CurrentIATrack = IdealLap[WayspassedLap];
				razaodefrenagem = IdealLapAcell[WayspassedLap];

	
				// There is a 10% chance, or a certainty while niveldaia is below 2, that the brake
				// value (80 to 149) and the lane are picked at random.
				if(Random.Range(0, 100)<10 || niveldaia < 2)
					razaodefrenagem = Random.Range(80,150);
				
				if(Random.Range(0, 100)<10 || niveldaia < 2)
					CurrentIATrack = Random.Range (0,Waypoints.Length);

			} else {
				CurrentIATrack = 2;
			}
            
			Wayspassed++;
			WayspassedLap++;
			Wayatual = Waypoints[CurrentIATrack];
			// The respawn limit is reset to the new waypoint's distance plus 80, so only drifting
			// farther than that triggers recovery.
			distanciaderespaw = Vector3.Distance(Wayatual.transform.position,transform.position) + 80;
            
			if (razaodefrenagem < 10)
				razaodefrenagem = 10;
		}
		
        GameObject frente = Wayatual;
        
		// Looks ahead one waypoint per 30 velocity units; a velocity of 95 walks 3 waypoints.
		for(int i = 0; i < (int)car.velocity/30; i++){ //mais ou menos segundos para frente
			nextWay FrenteScript = (nextWay)frente.GetComponent ("nextWay");
            frente = FrenteScript.Proximo;
		}
        
		
        
		if (!car.player) {
			
			
			float angler = Quaternion.Angle(transform.rotation, frente.transform.rotation);
			
			// The more the car's heading differs from the look-ahead waypoint, the lower the
			// throttle: 100 degrees gives 0.9 and 180 gives 0.676.
			float acelr = 1 - (angler * angler)/100000f;
			
			if (acelr > 1) {
				acelr = 1;
			}
			
			if (acelr < -1) {
				acelr = -1;
			}
			
			car.inputacell = acelr;
			
			
			car.inputsterring = -(angle-90)/60;
			if(angle < 1)
				car.inputsterring = 0;
			
            
            RaycastHit hit;
			
			if (car.velocity >= 10f) {
				
				if (Physics.Raycast(transform.position, forward, out hit, 70f)) {
					if (hit.collider.tag.Equals("Car")) {
						// Opponents with niveldaia above 4 dodge a car ahead by switching lanes
						// and steering twice as hard. Weaker ones cut the throttle within 40
						// units.
						if (niveldaia > 4) {
							CurrentIATrack = Random.Range(0, Waypoints.Length); //usa uma aleaotria cao supere o guru
							car.inputsterring = -(angle - 90) / 30;
						} else {
							Debug.DrawLine(transform.position, hit.point);
							if (hit.distance < 40) {
								car.inputacell = 0;
							}
						}
					}
				}
			}

		}
        
        
		if (car.player && car.wayfolow) {
			if(clm.click){
				Vector3 Playerway = PlayerWay.transform.position - transform.position;
				
				Vector3 playerright = transform.TransformDirection(Vector3.right);
				 
				float playeranglei = Vector3.Angle(Playerway,
				 playerright);
				
				// The car accelerates only when the marker is more than 20 units away (d above
				// 0.5), and d is clamped to 1.
				float d = Vector3.Distance(PlayerWay.transform.position,transform.position)/40; //divide para encurtar a velocidade
				if(d > .5f)
					car.inputacell = d;
				else
					car.inputacell = 0;
				
				if (car.inputacell > 1)
					car.inputacell = 1;
				if (car.inputacell < -1)
					car.inputacell = -1;
				
				car.inputsterring = -(playeranglei-90)/60;
			} else {
				car.inputacell = 0;	
			}
		}
	}
}

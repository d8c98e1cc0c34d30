/*
 * Moves an invisible guide body from one nextWay waypoint to the next and ties the car to it
 * through the trilho joint, writing progress, lap, timing and turn hints into the shared acelera.
 * Each physics step it advances on reaching its target and frees the car when it drifts away.
 * Otherwise it runs a recovery that glides both bodies back to the last reslot waypoint, and stall
 * counters start that recovery.
 */
using UnityEngine;

public class WayFolow : MonoBehaviour
{
	public GameObject WayPoint,Chassi;
	private GameObject OldWayPoint;
	public GameObject cube;
	public acelera acel;
	public float folga = 1f;
	public float folgareslot = 1f;
	private bool religar;
	private int wayfolga;
	private int atualway;
	public ConfigurableJoint trilho;
	private float distanciainicial = 100;
	public bool recovery;
	public bool changeslot;
	private int count = 10;
	private int count2 = 100;
	private int count3 = 100;
	private bool proxreduce = true;
	private bool passou = true;
	private bool pulando;
	private int volta;
	// Use this for initialization
	void Start ()
	{
		// Copies that are network instances owned by another client have onlinemode set; they need
		// no guide, so the joint and this object are removed.
		if(acel.onlinemode)
		{
		Destroy(trilho);
		Destroy(gameObject);
		}else{
		WayPoint = acel.Waypoint;
		OldWayPoint = WayPoint;
		if(WayPoint)
		transform.LookAt(WayPoint.transform);
		cube.transform.parent = null;
		}
	}
	void FixedUpdate ()
	{
		if(acel.onlinemode)return;
		if(atualway > 4)
		passou = true;

		bool daNoSlot = false;

		// In a jump section only horizontal distance counts, so a car passing high above the
		// waypoint still reaches it.
		if (pulando)
		{
			if(Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(WayPoint.transform.position.x, WayPoint.transform.position.z)) < folga)
			{
				daNoSlot = true;
			}
		}

		if (!recovery)
		{
			if(Vector3.Distance(WayPoint.transform.position, transform.position) < folga || daNoSlot)
			{
				nextWay thisWay = WayPoint.GetComponent<nextWay>();
				nextWay nextway = thisWay.Proximo.GetComponent<nextWay>();

				if(thisWay.index == 100)
				{
					if(volta == acel.voltas)
					acel.voltas++;
					volta = acel.voltas;
				}
				atualway++;
				if(thisWay.finish && !acel.finished){
				// passou is set again only after more than 4 waypoints, so one finish waypoint
				// cannot count twice; a best time of 0 means none is recorded yet.
				if(passou)
				{
				passou = false;
				if(acel.tempobest == 0 || acel.tempobest > acel.tempoatual)
				acel.tempobest = acel.tempoatual;
				acel.Lapcomplete = acel.voltas > 0;
				acel.voltas++;
				acel.Wayspassedlap =0;
				acel.tempoatual=0;
					atualway = 0;
				}
				}
				acel.Wayspassed = thisWay.index;
				WayPoint = thisWay.Proximo;
				pulando = thisWay.reduce == -2;
				// Ordinary waypoints give reduzir the turn angle in degrees to the next waypoint,
				// for example 30 for a 30-degree bend, which acelera uses to cut AI throttle;
				// negative reduce codes pass through unchanged.
				if(thisWay.reduce > -1)
				{
					float angle = Vector3.Angle(WayPoint.transform.forward, transform.forward);
					acel.reduzir = angle;
				}else{
					acel.reduzir = thisWay.reduce;
				}
				if(thisWay.reslot)
				{
					acel.waypassed ++;
					OldWayPoint = WayPoint;
				}
				cube.transform.position = (WayPoint.transform.position);
				transform.LookAt(WayPoint.transform.position);
				distanciainicial = Vector3.Distance(WayPoint.transform.position, transform.position);
				acel.energized = true;
			}
		}
		// Being farther from the target than when it was chosen means the car left the track, so
		// the joint is freed and power is cut.
		if(Vector3.Distance(WayPoint.transform.position, transform.position) > distanciainicial)
		{
			trilho.xMotion = ConfigurableJointMotion.Free;
			acel.energized = false;
		}
		acel.distancia = Vector3.Distance(WayPoint.transform.position, transform.position);
		rigidbody.isKinematic = recovery;
		Chassi.rigidbody.isKinematic = recovery;
		
		if(recovery)
		{
			// Recovery re-aims at the waypoint after the saved one and lerps both bodies toward
			// it, the chassis 2 units up and one unit back; it ends within folgareslot, and power
			// returns ten steps later.
			nextWay thisWay = OldWayPoint.GetComponent<nextWay>();
			WayPoint = thisWay.Proximo;
			cube.transform.position = WayPoint.transform.position;
			distanciainicial = Vector3.Distance(WayPoint.transform.position, transform.position);
			Chassi.transform.LookAt(WayPoint.transform.position);
			transform.LookAt(WayPoint.transform.position);
			Chassi.transform.position = Vector3.Lerp(Chassi.transform.position,OldWayPoint.transform.position + Vector3.up*2 - transform.forward ,Time.deltaTime);
			transform.position = Vector3.Lerp(transform.position,OldWayPoint.transform.position ,Time.deltaTime);
			if(Vector3.Distance(Chassi.transform.position,OldWayPoint.transform.position + Vector3.up*2 - transform.forward) < folgareslot)
			{
				recovery = false;
				religar = true;
				trilho.xMotion = ConfigurableJointMotion.Locked;
			}
		}
		
		if(religar)
			{
			count --;
			if(count < 0)
			{
				acel.energized = true;
				count = 10;
				religar = false;
				trilho.xMotion = ConfigurableJointMotion.Locked;
			}
			}
		if(acel.player)
		{
			if(acel.troca && acel.player)
			{
				changeslot = true;
			}else{
				changeslot = false;
			}
		}else{	
			// Random.Range with ints excludes the upper bound, so AI cars get 0 or 1 and want a
			// slot change half the time.
			if(Random.Range(0,2) > 0)
			{
				changeslot = true;
			}else{
				changeslot = false;
			}
		}
		
		if(!acel.energized)
		{
			count2--;
			if(count2 < 0)
			{
				recovery = true;
				count2 = 100;
			}
		}else{
			count2 = 100;
		}

		// A powered, active car slower than 1 for 100 steps counts as stuck; a player counts only
		// while throttle is above 1, and count3 resets only when it fires.
		if(!recovery && acel.energized && acel.velocity < 1 && acel.active)
		{
		if(!acel.player || acel.playeracell > 1)
			{
			count3 --;
			if(count3 < 0)
			{
				recovery = true;
				count3 = 100;
			}
			}
		}
		
	}
}

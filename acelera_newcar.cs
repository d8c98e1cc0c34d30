/*
 * Drives one race car, player or AI, with wheel colliders and a rigidbody. Start turns chassis,
 * motor and tyre levels into mass, a force divisor and sideways stiffness, then spawns wheel
 * meshes and a ground shadow. FixedUpdate computes an engine value, pushes the body through
 * grounded wheels 2 and 3, and cuts power after a run of airborne steps. Update keeps the shadow,
 * wheel spin, timers and sounds in step. CompareTo orders cars for race positions.
 */
using System;
using UnityEngine;
public class acelera_newcar : MonoBehaviour, System.IComparable
{
	public WheelCollider[] ColiderRodas;
	/// <summary>
	/// Engine value set each physics step, from playeracell for the player or from reduzir for AI.
	/// It is divided by motordiv into forward force, and Update reads it for engine pitch and
	/// volume.
	/// </summary>
	public float motore;
	public bool player;
	public Vector3 centrodemassa;
	public float playeracell;
	public GameObject[] Rodas;
	public AudioSource motor;
	public AudioSource peel;
	public GameObject Waypoint;
	private Quaternion oldrotation;
	public bool onlinemode;
	/// <summary>
	/// Speed reduction used in the AI engine formula. The values -1 and -2 also select fixed forces
	/// in FixedUpdate.
	/// </summary>
	public float reduzir;
	public float tempoparado;
	public int waypassed;
	public int voltas;
	/// <summary>
	/// Total and current-lap times, advanced by a sixth of frame time while active and not
	/// finished. tempototal orders finished cars.
	/// </summary>
	public float tempototal;
	public float tempoatual;
	public float tempobest;
	public float adapt;
	public bool troca;
	public int posicao;
	public bool active;
	public bool finished;
	public float Handcap;
	public WayFolow thiswayfolow;
	public float distancia;
	public int Wayspassed;
	public int Wayspassedlap;
	public bool Lapcomplete;
	public float velocity;
	public int Chassi;
	public int roda;
	public int pneuF;
	public int pneuR;
	public int suspF;
	public int suspR;
	public int motored;
	public int nitro;
	public float MagnetForce;
	public GameObject sombra;
	private GameObject sombrafilho;
	public Vector3 AjustedaSombra;
	public bool sombradef1;
	public bool demo;
	public AudioListener audiol;
	private float tempdrag;
	private Vector3 lastPos;
	/// <summary>
	/// Cleared after eleven FixedUpdate steps in a row with neither wheel 2 nor wheel 3 grounded.
	/// While it is false, no engine force is applied.
	/// </summary>
	public bool energized = true;
	private int count = 10;
	/// <summary>
	/// Divides the engine value into forward force. Start lowers it as the motor level rises, from
	/// 5 at level 0 to 2.6 at level 5.
	/// </summary>
	public float motordiv = 2f;
	public float downforce = 1f;
	/// <summary>
	/// Divides AI speed in the engine formula. It starts at 9 and drops toward 1 while the car is
	/// active but unpowered, which makes the speed reduction stronger.
	/// </summary>
	public float iaerrorfix = 9f;
	private float stiffnessr = 1f;
	private bool StartEngine()
	{
		this.active = true;
		return this.active;
	}
	private void Start()
	{
		this.iaerrorfix = 9f;
		this.tempdrag = this.rigidbody.drag;
		if (this.player)
		{
			this.Chassi = 3;
			this.pneuR = 3;
			this.motored = 3;
		}
		else
		{
			// AI cars lose drag and gain downforce with difficulty. For example, difficulty 2
			// takes 0.1 off the body's drag and adds 4 to downforce.
			this.tempdrag -= MainScript.dificuldade / 20f;
			this.downforce += MainScript.dificuldade * 2f;
			// Integer Random.Range excludes its upper bound, so Equipamentos[1] = 2 at difficulty
			// 1 gives chassis 0 to 2. Levels above 5 are clamped to 5 below.
			this.Chassi = UnityEngine.Random.Range(0, MainScript.Equipamentos[1] + MainScript.dificuldade);
			this.pneuR = UnityEngine.Random.Range(0, MainScript.Equipamentos[4] + MainScript.dificuldade + 1);
			this.motored = UnityEngine.Random.Range(0, MainScript.Equipamentos[8]);
			if (this.Chassi > 5)
			{
				this.Chassi = 5;
			}
			if (this.pneuR > 5)
			{
				this.pneuR = 5;
			}
			if (this.motored > 5)
			{
				this.motored = 5;
			}
		}
		if (this.demo)
		{
			this.pneuR = 3;
		}
		switch (this.Chassi)
		{
		case 0:
			this.rigidbody.mass = 21f;
			break;
		case 1:
			this.rigidbody.mass = 20f;
			break;
		case 2:
			this.rigidbody.mass = 19.5f;
			break;
		case 3:
			this.rigidbody.mass = 19f;
			break;
		case 4:
			this.rigidbody.mass = 18.5f;
			break;
		case 5:
			this.rigidbody.mass = 18.3f;
			break;
		}
		switch (this.motored)
		{
		case 0:
			this.motordiv = 5f;
			break;
		case 1:
			this.motordiv = 4.5f;
			break;
		case 2:
			this.motordiv = 4f;
			break;
		case 3:
			this.motordiv = 3.5f;
			break;
		case 4:
			this.motordiv = 3f;
			break;
		case 5:
			this.motordiv = 2.6f;
			break;
		}
		switch (this.pneuR)
		{
		case 0:
			this.stiffnessr = 0.07f;
			break;
		case 1:
			this.stiffnessr = 0.12f;
			break;
		case 2:
			this.stiffnessr = 0.18f;
			break;
		case 3:
			this.stiffnessr = 0.25f;
			break;
		case 4:
			this.stiffnessr = 0.38f;
			break;
		case 5:
			this.stiffnessr = 0.4f;
			break;
		}
		if (this.Waypoint)
		{
			this.thiswayfolow.WayPoint = this.Waypoint;
		}
		this.rigidbody.centerOfMass = this.centrodemassa;
		// Must run after stiffnessr is chosen above, because CriarRodas copies that value into
		// every wheel collider's friction.
		this.CriarRodas(this.pneuR);
		GameObject sombratemp;
		if (this.sombradef1)
		{
			sombratemp = (GameObject)Resources.Load("Sombra_F1");
		}
		else
		{
			sombratemp = (GameObject)Resources.Load("Sombra");
		}
		this.sombra = (GameObject)UnityEngine.Object.Instantiate(sombratemp, base.transform.position + new Vector3(0f, -1.7f, 0f), base.transform.rotation);
		this.sombrafilho = this.sombra.transform.GetChild(0).gameObject;
		this.sombrafilho.transform.localScale = this.AjustedaSombra;
		if (this.player)
		{
			this.audiol.enabled = true;
		}
		this.motor.volume = 0f;
		this.peel.volume = 0f;
	}
	private void Update()
	{
		if (this.sombra && this.sombrafilho)
		{
			RaycastHit raycastHit;
			// The shadow sits 0.1 above the ground hit straight below the car and takes the
			// ground's normal. On networked copies it is also pushed forward along the heading by
			// speed/100.
			if (Physics.Raycast(new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z), -Vector3.up, out raycastHit))
			{
				if (this.onlinemode)
				{
					this.sombra.transform.position = new Vector3(base.transform.position.x, raycastHit.point.y + 0.1f, base.transform.position.z) + base.transform.forward * (this.rigidbody.velocity.magnitude / 100f);
				}
				else
				{
					this.sombra.transform.position = new Vector3(base.transform.position.x, raycastHit.point.y + 0.1f, base.transform.position.z);
				}
				this.sombra.transform.up = raycastHit.normal;
				this.sombrafilho.transform.localRotation = Quaternion.Euler(this.sombrafilho.transform.localRotation.eulerAngles.x, base.transform.rotation.eulerAngles.y, this.sombrafilho.transform.localRotation.eulerAngles.z);
			}
			else
			{
				this.sombra.transform.position = new Vector3(1e+08f, 0f, 0f);
			}
		}
		this.motor.volume = 0f;
		this.peel.volume = 0f;
		if (this.active)
		{
			if (!this.finished)
			{
				this.tempototal += Time.deltaTime / 6f;
				this.tempoatual += Time.deltaTime / 6f;
			}
			if (this.energized)
			{
				this.velocity = this.rigidbody.velocity.magnitude;
				float anglechange = Quaternion.Angle(this.oldrotation, base.transform.localRotation);
				// Skid pitch follows speed only above 16 (16/20 = 0.8). Skid volume grows with the
				// turn since last frame, so 15 degrees gives half the effects volume.
				if (this.velocity / 20f > 0.8f)
				{
					this.peel.pitch = this.velocity / 15f;
				}
				this.peel.volume = anglechange / 30f * MainScript.volumefx;
				this.oldrotation = base.transform.localRotation;
				if (Time.timeScale > 0f)
				{
					this.Rodas[0].transform.Rotate(Vector3.right, -this.velocity);
					this.Rodas[1].transform.Rotate(Vector3.right, this.velocity);
					this.Rodas[2].transform.Rotate(Vector3.right, -this.velocity);
					this.Rodas[3].transform.Rotate(Vector3.right, this.velocity);
				}
				// An engine value of 1000 gives pitch 1.3 and volume 0.42 of the effects volume,
				// or 0.336 for AI cars after the 0.8 factor.
				this.motor.pitch = this.motore / 2000f + 0.8f;
				this.motor.volume = (this.motore / 2000f - 0.08f) * MainScript.volumefx * ((!this.player) ? 0.8f : 1f);
			}
			else
			{
				this.tempoparado += Time.deltaTime * this.posicao;
				this.motor.volume = 0f;
				this.peel.volume = 0f;
				if (this.iaerrorfix > 1f)
				{
					this.iaerrorfix -= Time.deltaTime / 20f;
				}
			}
		}
		else
		{
			this.motor.volume = 0f;
			this.peel.volume = 0f;
		}
		if (Time.timeScale <= 0f && this.motor.isPlaying)
		{
			this.motor.Pause();
		}
		if (Time.timeScale > 0f && !this.motor.isPlaying)
		{
			this.motor.Play();
		}
		if (Time.timeScale <= 0f && this.peel.isPlaying)
		{
			this.peel.Pause();
		}
		if (Time.timeScale > 0f && !this.peel.isPlaying)
		{
			this.peel.Play();
		}
	}
	private void FixedUpdate()
	{
		// A finished car stops using player input and is driven by the AI branch from then on. Its
		// collider becomes a trigger, so it no longer blocks other cars.
		if (this.finished)
		{
			this.player = false;
			this.collider.isTrigger = true;
		}
		if (this.active && this.energized)
		{
			if (this.player)
			{
				this.motore = this.playeracell;
			}
			else
			{
				float reduzirtemp = 0f;
				// reduzir is floored at -1 here, and the result is floored at 100. For example,
				// reduzir 5 at speed 45 with iaerrorfix 9 gives 1000 - 5 * 5 = 975.
				if (this.reduzir < -1f)
				{
					reduzirtemp = -1f;
				}
				else
				{
					reduzirtemp = this.reduzir;
				}
				this.motore = 1000f - reduzirtemp * (this.rigidbody.velocity.magnitude / this.iaerrorfix);
				if (this.motore < 100f)
				{
					this.motore = 100f;
				}
			}
			if (this.downforce > 0f)
			{
				this.rigidbody.AddRelativeForce(Vector3.up * (this.velocity / 100f) * this.downforce * -1f);
			}
			bool temPneu = false;
			this.rigidbody.drag = 0.01f;
			if (this.ColiderRodas[2].isGrounded)
			{
				this.rigidbody.drag = this.tempdrag;
				temPneu = true;
				// Each grounded wheel, 2 or 3, adds its own push, so with both down the force
				// doubles. For example, 1000 / 3.5 gives about 286 per wheel. reduzir -1 or -2
				// swaps this for a fixed 300 or 180, which applies for the player only below
				// difficulty 2 or 1.
				Vector3 relativeforce = Vector3.forward * this.motore / this.motordiv;
				if (this.player)
				{
					if (this.reduzir == -1f && MainScript.dificuldade < 2)
					{
						relativeforce = Vector3.forward * 300f;
					}
					if (this.reduzir == -2f && MainScript.dificuldade < 1)
					{
						relativeforce = Vector3.forward * 180f;
					}
				}
				else
				{
					if (this.reduzir == -1f)
					{
						relativeforce = Vector3.forward * 300f;
					}
					if (this.reduzir == -2f)
					{
						relativeforce = Vector3.forward * 180f;
					}
				}
				this.rigidbody.AddRelativeForce(relativeforce);
			}
			if (this.ColiderRodas[3].isGrounded)
			{
				this.rigidbody.drag = this.tempdrag;
				temPneu = true;
				Vector3 relativeforce = Vector3.forward * this.motore / this.motordiv;
				if (this.player)
				{
					if (this.reduzir == -1f && MainScript.dificuldade < 2)
					{
						relativeforce = Vector3.forward * 300f;
					}
					if (this.reduzir == -2f && MainScript.dificuldade < 1)
					{
						relativeforce = Vector3.forward * 180f;
					}
				}
				else
				{
					if (this.reduzir == -1f)
					{
						relativeforce = Vector3.forward * 300f;
					}
					if (this.reduzir == -2f)
					{
						relativeforce = Vector3.forward * 180f;
					}
				}
				this.rigidbody.AddRelativeForce(relativeforce);
			}
			if (!temPneu)
			{
				this.count--;
				if (this.count < 0)
				{
					this.count = 10;
					this.energized = false;
				}
			}
			else
			{
				this.count = 10;
			}
		}
		// lastPos holds the last powered position. Once the car is unpowered, rising more than 50
		// above it sets recovery on the waypoint follower.
		if (this.energized)
		{
			this.lastPos = base.transform.position;
		}
		else if (base.transform.position.y - this.lastPos.y > 50f)
		{
			this.thiswayfolow.recovery = true;
		}
	}
	private void SetWay(GameObject Waypointe)
	{
		this.Waypoint = Waypointe;
	}
	private void SetPlayer()
	{
		this.player = true;
	}
	private void SetChange()
	{
		this.troca = true;
	}
	/// <summary>
	/// The networked owner becomes the player car. Other copies are marked online, which offsets
	/// their shadow in Update.
	/// </summary>
	private void OnNetworkInstantiate(NetworkMessageInfo msg)
	{
		this.rigidbody.isKinematic = false;
		if (this.networkView)
		{
			if (this.networkView.isMine)
			{
				this.player = true;
				base.gameObject.name += "player";
			}
			else
			{
				this.onlinemode = true;
			}
		}
	}
	/// <summary>
	/// Sorting with this puts leaders first: more laps come earlier, then more waypoints. When this
	/// car is finished, lower total time comes first.
	/// </summary>
	public int CompareTo(object obj)
	{
		acelera_newcar con1 = (acelera_newcar)obj;
		if (con1 == null)
		{
			return 1;
		}
		if (this.finished)
		{
			return this.tempototal.CompareTo(con1.tempototal);
		}
		else
		{
			if (con1.voltas > this.voltas)
			{
				return 1;
			}
			if (con1.voltas < this.voltas)
			{
				return -1;
			}
			if (con1.waypassed > this.waypassed)
			{
				return 1;
			}
			if (con1.voltas == this.voltas && con1.waypassed == this.waypassed)
			{
				return 0;
			}
		}
		return -1;
	}
	/// <summary>
	/// Player cars get the wheel model for their tyre level, and AI cars always get roda1. Meshes
	/// are made for at most four colliders and parented to them. Every collider keeps its
	/// sideways-friction curve but takes the new stiffness.
	/// </summary>
	public void CriarRodas(int tipoDaRoda)
	{
		WheelFrictionCurve frictionCurve = new WheelFrictionCurve();
		GameObject rodatemp = null;
		if (this.player)
		{
			switch (tipoDaRoda)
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
			}
		}
		else
		{
			rodatemp = (GameObject)Resources.Load("roda1");
		}
		this.Rodas = new GameObject[4];
		for (int i = 0; i < this.ColiderRodas.Length; i++)
		{
			if (i < this.Rodas.Length)
			{
				this.Rodas[i] = (GameObject)UnityEngine.Object.Instantiate(rodatemp, this.ColiderRodas[i].transform.position, this.ColiderRodas[i].transform.rotation);
				this.Rodas[i].transform.parent = this.ColiderRodas[i].transform;
			}
			frictionCurve.extremumSlip = this.ColiderRodas[i].sidewaysFriction.extremumSlip;
			frictionCurve.extremumValue = this.ColiderRodas[i].sidewaysFriction.extremumValue;
			frictionCurve.asymptoteSlip = this.ColiderRodas[i].sidewaysFriction.asymptoteSlip;
			frictionCurve.asymptoteValue = this.ColiderRodas[i].sidewaysFriction.asymptoteValue;
			frictionCurve.stiffness = this.stiffnessr;
			this.ColiderRodas[i].sidewaysFriction = frictionCurve;
			this.ColiderRodas[i].sidewaysFriction = frictionCurve;
		}
	}
}

/*
 * Holds one car's setup: integer part choices plus engine, tyre, brake, gear and suspension tuning
 * values, on an object that survives scene changes.
 */
using UnityEngine;

public class CarTicket : MonoBehaviour { 
	public int Chassi;
	public int Celula;
	public int Bico;
	public int Respiro;
	public int Aileron;
	public int MotorFrame;
	public int AerofolioR;
	public int AerofolioF;
	public int SuspencaoBR;
	public int SuspencaoFR;
	public int SuspencaoBL;
	public int SuspencaoFL;
	public int PneuF;
	public int PneuB;
	public int AirIntake;
	public int Motor;
	public int Kers;
	public int Auxiliar;
		
	//Wheel F
	public float FWForce;
		
	//Wheel B
	public float RWForce = 2;
		
	// Motor
	public float Motorinertia  = 1;
	public float Aerofolio = 10;
	public float PneuFrontSlipSide = 1000;
	public float PneuFrontSlipFoward = 1000;
	public float PneuRearSlipSide = 1000;
	public float PneuRearSlipFoward = 1000;
	public float Driftfactor = 10;

	/// <summary>
	/// Six gear values by default, one per entry.
	/// </summary>
	public float[] GearRatio = new float[]{50, 60, 60, 60, 60, 60};
	public bool progressivewheel = true;
	public float progressivecurve = 40;
	public bool assistweel = false;
	public float assistweellevel = 1;
	public bool ABS = true;
	public float ABSlevel = 10;
	public Vector3 Centerofgravity = new Vector3(0,-3,2.5F);
	public float frontbreak = 80;
	public float rearbreak = 80;
	public float motortone = 50;
	public float Fuel  = 90;
	
	// CarroFrente A1

	public float SuspencionDistanceF = 1;
	/// <summary>
	/// The F and M suffixes split the suspension settings into two groups, each with distance,
	/// spring, damper, target position and mass.
	/// </summary>
	public float SuspencionSpringF = 1000;
	public float SuspencionDamperF = 1;
	public float SuspencionTargetPositionF = 1;
	public float SuspencionMassF = 1;

	// CarroMeio A1

	public float SuspencionDistanceM = 1;
	public float SuspencionSpringM = 1000;
	public float SuspencionDamperM = 1;
	public float SuspencionTargetPositionM = 1;
	public float SuspencionMassM = 1;

	void Start()
	{
		// Keeps this object and its settings alive when a new scene loads, so values set in one
		// scene can still be read in the next.
		DontDestroyOnLoad(gameObject);
	}
}

/*
 * Ranks the race cars every physics step and ends the race when the player finishes. Outside
 * SingleRace, CarrosT is Instanciador's OficialT array itself, so sorting here reorders it too.
 * FixedUpdate is skipped while timeScale is below 1. It marks cars past maxvoltas as finished,
 * sorts with OficialTimer.CompareTo and writes positions starting at 1.
 */
using System;
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class PositionControl : MonoBehaviour {
	private static PositionControl _instance = null ;
	public static PositionControl Instance {
		get
		{
			return (_instance); 
		}
	}

	private Instanciador inst;
	public int maxvoltas = 5;
	public OficialTimer[] CarrosT = new OficialTimer[4];
	private bool entrou = false; 
	
	void Awake(){
		if (_instance != null && _instance != this){
			Destroy(this);
		}
		else
		{
			_instance = this;
		}
	}
	
	void Start () {
		// This overrides the inspector value, so a car finishes once its Lap exceeds 4.
		maxvoltas = 4; 
		if (Instanciador.Instance != null) {
			if(MainScript.currentGameMode == MainScript.GameModes.SingleRace)
			{
				CarrosT = new OficialTimer[1]; 
				CarrosT[0] = Instanciador.Instance.player; 
			}else
			{
				CarrosT = Instanciador.Instance.OficialT; 
				MainScript.ultimoindexplayer = Instanciador.Instance.playercar; 
			}
		}
	}

	void FixedUpdate () { 
		if(Time.timeScale < 1.0f)
		{
			return; 
		}
		if(Instanciador.Instance != null && MainScript.currentGameMode!= MainScript.GameModes.SingleRace)
		{
			for(int i = 0; i < CarrosT.Length; i++)
			{
				if(CarrosT[i] != null && CarrosT[i].Lap > maxvoltas)
				{
					CarrosT[i].finish = true; 
				}
			}
			Array.Sort(CarrosT); 
			for(int i = 0; i < CarrosT.Length; i++)
			{
				if(CarrosT[i]!= null)
					CarrosT[i].position = i+1; 
			}
			// Runs once: every car is made finished. In sorted order, a TotalTime below the one
			// before it becomes that time plus 1, so 90 then 85 becomes 90 then 91.
			if(Instanciador.Instance.player!= null && Instanciador.Instance.player.finish && entrou == false)
			{
				float tempo = -1.0f; 
				for(int i = 0; i < CarrosT.Length; i++)
				{
					if(CarrosT[i]!= null)
					{
						CarrosT[i].finish = true; 
						if(CarrosT[i].TotalTime < tempo && tempo > 0)
						{
							CarrosT[i].TotalTime = tempo+1.0f; 
						}
						tempo = CarrosT[i].TotalTime; 
					}
				}
				entrou = true; 
				Instanciador.Instance.Finished = true; 
			}
		}
	}
}

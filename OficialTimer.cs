/*
 * Copies a car's race progress from its acelera each frame, keeps its times and ranks cars for
 * standings. Update stops collecting once finish is set and passes finish on to acelera instead.
 * CompareTo puts finished cars first, ordered by lower TotalTime. Running cars follow, ordered by
 * more laps, then more waypoints passed, then smaller distancia.
 */
using System;
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class OficialTimer : MonoBehaviour ,IComparable{

	public float TotalTime; 
	public float LapTime; 
	public float BestLapTime; 
	public float distancia; 
	public int WaysPassed; 
	public int WaysPassedLap; 
	public int Lap; 
	private float temporeferencia = 0.0f; 
	public bool finish = false; 
	public int position = 0; 
	public acelera IADATA; 

	void Start () {
		IADATA = (acelera)gameObject.GetComponent("acelera"); 
	}
	public GameObject Whois()
	{
		return (gameObject); 
	}
	
	void Update() {
		// If Start found no acelera, the timer removes itself.
		if (IADATA == null) {
			Destroy(this); 
			return; 
		}
			if (IADATA.active) {
				if (finish != true) {
					distancia = IADATA.distancia; 
					WaysPassed = IADATA.Wayspassed; 
					WaysPassedLap = IADATA.Wayspassedlap; 
					Lap = IADATA.voltas;

					// temporeferencia stays 0 until Lap passes 0, so time only adds up from then.
					// At deltaTime/6 per frame, 6 real seconds add 1 to TotalTime.
					if (Lap > 0) {
						temporeferencia = Time.deltaTime / 6.0f;
					}
					// On lap completion, LapTime becomes BestLapTime if it is lower or if
					// BestLapTime is still 0, and then LapTime resets.
					if (IADATA.Lapcomplete) {
						IADATA.Lapcomplete = false; 
						if (Lap > 0) {
							if ((LapTime < BestLapTime || BestLapTime == 0)) {
								BestLapTime = LapTime; 
							}
						}
						LapTime = 0; 
					}
					TotalTime += temporeferencia; 
					LapTime += temporeferencia; 
				}else{
					IADATA.finished = finish; 
				}
            }
	}

	public int CompareTo(object obj) {
		// A null other sorts after this timer.
		if (obj == null) return -1; 
		OficialTimer otherOne = (OficialTimer)obj; 
		if (finish == true)
		{
			if (otherOne.finish == false)
			{
				return -1; 
			}
			else
			{
				if(otherOne.TotalTime > this.TotalTime)
				{
					return (-1); 
				}
				else if(otherOne.TotalTime < this.TotalTime)
				{
					return 1; 
				}
				return 0; 
			}
		}else {
			//---------------------------RACE ENDED--------------------------------------
			if(otherOne.finish == true)
			{
				return 1; 
			}

			//---------------------------REGULAR COMPARISON-------------------------------
			if (otherOne.Lap > Lap)
			{
				return (1);
			}
			else if(otherOne.Lap < Lap) 
			{
				return (-1); 
			}
			if(otherOne.WaysPassed > WaysPassed)
			{
				return 1; 
			}
			else if(otherOne.WaysPassed < WaysPassed)
			{
				return -1; 
			}
			if (otherOne.Lap == Lap && otherOne.WaysPassed == WaysPassed)
			{
				if (otherOne.distancia < distancia) 
				{
					return 1; 
				}
				else if(otherOne.distancia > distancia)
				{
					return -1; 
				}
				else
				{
					return 0; 
				}
			}
		}
		return -1; 
	}
}

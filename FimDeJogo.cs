/*
 * Chooses the next scene when the race-end screen is left and loads it through the loading scene.
 * After a race finished from the menu it goes to the menu; after Pista05 or Pista10, to the scene
 * MainScript.getNext returns; to the leaderboard when that is next; and to the menu otherwise.
 */
using UnityEngine;

public class FimDeJogo : MonoBehaviour
{

	public FimDeJogo ()
	{
	}
	
	void Sair()
	{
		if(HUDController.finalizouCorridaMenu){
			Navigation_Loading.nextLevel = "Menu_Plus";
			Application.LoadLevel(MainScript.loading);
		}
		else
		if ((HUDController.proximoLevel == "Pista05" || HUDController.proximoLevel == "Pista10"))
		{
			Navigation_Loading.nextLevel = MainScript.getNext(HUDController.proximoLevel);
			
			Application.LoadLevel(MainScript.loading);
		}
		else if (HUDController.proximoLevel == "LeaderBoard_plus")
		{
			Navigation_Loading.nextLevel = "LeaderBoard_plus";
			Application.LoadLevel(MainScript.loading);
		}
		else
		{
			Navigation_Loading.nextLevel = "Menu_Plus";
			Application.LoadLevel(MainScript.loading);
		}
			
	}
}

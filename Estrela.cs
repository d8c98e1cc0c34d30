/*
 * Decides at scene start whether to show the rate-us prompt and handles its two buttons. Once the
 * player accepts, the RateStars key hides the prompt for good. Otherwise each start at least two
 * days after the stored day raises a counter, and the prompt appears once the counter passes 4.
 * Cancel stores the current day and month and resets the counter.
 */
using UnityEngine;

public class Estrela : MonoBehaviour {
	
	int ontem;
	
	int hoje;
	
	int diferenca;
	
	int Month;
	
	int i;
	
	public GameObject rateus;
	
	public string urlItunes;
	
	public string urlAndroidMarket;
	
	void OkBotao()
	{
		rateus.SetActiveRecursively(false);
		PlayerPrefsX.SetInt("RateStars",1);
		PlayerPrefsX.Save();
		
		// Default link for platforms other than Android and iOS.
		string url = "http://www.studio-site.example";
		
		if (Application.platform == RuntimePlatform.Android)
		{
			url = urlAndroidMarket;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = urlItunes;
		}	
		
		Application.OpenURL(url);
	}
	
	void cancel()
	{
		rateus.SetActiveRecursively(false);
		
				ontem = System.DateTime.Now.Day;
				PlayerPrefsX.SetInt("RateStars_Mostrou_dia",ontem);
				
				Month = System.DateTime.Now.Month;
				PlayerPrefsX.SetInt("RateStars_Mostrou_mes",Month);
				
				i=0;
				PlayerPrefsX.SetInt("RateStars_contador",i);
				PlayerPrefsX.Save();
	}
	
	// Use this for initialization
	void Start () {
		
		if (PlayerPrefsX.HasKey("RateStars")) 
		{
			rateus.SetActiveRecursively(false);
			
		}else{
		
			hoje = System.DateTime.Now.Day;
			
			if (PlayerPrefsX.HasKey("RateStars_Mostrou_dia")) 
			{
				ontem = PlayerPrefsX.GetInt("RateStars_Mostrou_dia");	
				Month = PlayerPrefsX.GetInt("RateStars_Mostrou_mes");	
			}else{
				ontem = System.DateTime.Now.Day;
				PlayerPrefsX.SetInt("RateStars_Mostrou_dia",ontem);
			}
		
			// Only the day of the month is compared; a month-end rollover counts as one day, e.g.
			// a stored 30 in month 4 with today 1 gives 1. Other month crossings give a negative
			// difference and are not counted.
			diferenca = hoje-ontem;
			
			
			if (hoje == 1 && ontem == 31 )
			{
				diferenca = 1;
			}
			else if (hoje == 1 && ontem == 30 && (Month == 4 || Month == 6 || Month == 9 || Month == 11))
			{
				diferenca = 1;
			}
			else if (hoje == 1 && ontem == 28 && Month == 2)
			{
				diferenca = 1;
			}
			else if (hoje == 1 && ontem == 29 && Month == 2)
			{
				diferenca = 1;
			}

			
			
			if (diferenca >= 2) 
			{
				if (PlayerPrefsX.HasKey("RateStars_contador")) 
				{
					i = PlayerPrefsX.GetInt("RateStars_contador");	
				}
				
				i++;
				
				PlayerPrefsX.SetInt("RateStars_contador",i);
				
				if (i >4) 
				{
					rateus.SetActiveRecursively(true);
				}else{
					rateus.SetActiveRecursively(false);
				}
				
			}else{
				rateus.SetActiveRecursively(false);
			}
			PlayerPrefsX.Save();
		}
	}
}

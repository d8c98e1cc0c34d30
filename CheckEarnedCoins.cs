/*
 * Polls the Tapjoy manager for the player's point balance and, when it is positive, spends all of
 * it and credits the same amount as in-game coins, with a message panel. Update runs two request
 * flows, a balance query and a spend, and sends the balance query again every five seconds.
 */
using UnityEngine;

public class CheckEarnedCoins : MonoBehaviour
{
	private TapjoyManager manager = null;
	private bool requestedGetPoints = false;
	private bool requestedSpentPoints = false;
	private float elapsedTime = 0;

    private int userBalance;
	
	public SpriteText earnedMsg;
    public UIPanelManager panelManager;

    public void Start ()
	{
		manager = TapjoyManager.GetInstance();
		
		TapjoyManager.GetInstance().EnableLogging(false);
		
		TapjoyManager.GetInstance().RequestGetTapPoints();
		requestedGetPoints = true;
		
		TapjoyManager.GetInstance().RequestGetFeaturedApp();
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// The spend block runs before the balance check, so a balance received this frame is spent
		// on the next frame.
		if(userBalance > 0)	// AVAILABLE GRANA TO SPEND!!!!!
		{
			if(requestedSpentPoints)
			{
				if(manager.DidResponseReceived(8))
				{
					requestedSpentPoints = false;
			        elapsedTime = 0;
					
                    MainScript.addToGrana((uint)userBalance);
				    Debug.Log("Earned Coins: "+userBalance);
                    earnedMsg.Text = "CONGRATULATIONS! YOU\nEARNED " + userBalance + " COINS!";

                    panelManager.BringIn("EARNED COINS");
                    // Zeroing the balance stops a new spend until a fresh positive balance
                    // arrives.
                    userBalance = 0;
                    PlayerPrefsX.SetInt("grana", (int)MainScript.getGrana());
				}
				else if(manager.DidRequestFailed(8))
				{
					Debug.Log ("An error ocurred in the network connection.\nPlease try again later");
					// Clearing the flag makes the next frame send the spend request again.
					requestedSpentPoints = false;
				}
			}
			else // SPEND MOEDAS - REQUEST A SERVER FOR SPENDING THE COINS
			{
				requestedSpentPoints = manager.RequestSpendTapPoints(userBalance);
			}
		}
		
		if(requestedGetPoints)
		{
			if(manager.DidResponseReceived(4))
			{
				userBalance = manager.GetTotalTapPoints();
				requestedGetPoints = false;
			    elapsedTime = 0;
			}
			else if(manager.DidRequestFailed(4))
			{
				// Only the timer restarts here: the flag stays set, so the query is sent again
				// after another five seconds.
				elapsedTime = 0;
			}
		}
		
		elapsedTime += Time.deltaTime;
		if(elapsedTime > 5 * Time.timeScale)
		{
			requestedGetPoints = manager.RequestGetTapPoints();
			elapsedTime = 0;
			
			if(manager.DidRequestFailed(1))
			{
				manager.RequestGetFeaturedApp();
			}
		}
	}
}

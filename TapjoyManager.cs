/*
 * Wraps an Android ad and offer SDK object behind a lazily created singleton. Off Android, every
 * call returns false or an empty string, or does nothing. Request methods also refuse when
 * offline; otherwise they start the work and return true once the call is made. Callers then poll
 * DidResponseReceived or DidRequestFailed with one of the request constants. A received response
 * enables showing featured apps or banner ads, and points responses refresh the cached total.
 */
using UnityEngine; 

public class TapjoyManager
{
#region E: Global Properties / C: Properties
	/// <summary>
	/// The values are powers of two, but the polling switches match only single constants, so a
	/// combined value such as 3 matches no case.
	/// </summary>
	public const int kRequestFeaturedApp	= 1;
	public const int kRequestDisplayAd 		= 2;
	public const int kRequestGetPoints		= 4;
	public const int kRequestSpendPoints	= 8;
	public const int kRequestAwardPoints	= 16;
	
#endregion

#region E: Private Variables / C: Variables
	AndroidJavaObject tapjoyConnectObject;
	bool platformIsAndroid;
	/// <summary>
	/// Set by DidResponseReceived and never cleared in this class, so one received response enables
	/// showing from then on.
	/// </summary>
	bool canShowFeaturedApp;
	bool canDisplayAd;	
	
	int totalTapPoints;
	/// <summary>
	/// Stays 1 here, so the three-argument ShowBannerAd passes the width unchanged: 320 stays 320.
	/// </summary>
	private float screenMetrics = 1f;
	/// <summary>
	/// Private, so instances come only from GetInstance.
	/// </summary>
	private TapjoyManager()
	{
	}

#endregion

#region E: Static Methods / C: Instance	
    private static TapjoyManager _instance = null;
    
    /// <summary>
    /// The first call creates and initializes the instance; later calls return the same one.
    /// </summary>
    public static TapjoyManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TapjoyManager();
            _instance.Init();   
		}
        
        return _instance;
    }
#endregion    
    
#region E: Event Handling / C: Event
	/// <summary>
	/// The native instance is fetched and platformIsAndroid set only on Android; elsewhere the
	/// object stays null and the flag keeps every call away from it.
	/// </summary>
	protected void Init()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			tapjoyConnectObject = new AndroidJavaClass("com.tapjoy.TapjoyConnect").CallStatic<AndroidJavaObject>("getTapjoyConnectInstance");
			platformIsAndroid = true;
		}
	}	
	
#endregion
	
#region E: Methods / C:Methods

	/// <summary>
	/// True means the request was handed to the SDK, not that it succeeded; the new total arrives
	/// through DidResponseReceived(kRequestSpendPoints).
	/// </summary>
	public bool RequestSpendTapPoints(int amount)
	{
		if (!platformIsAndroid) return false;
		if (Application.internetReachability == NetworkReachability.NotReachable) return false;
		tapjoyConnectObject.Call("spendTapPoints", amount);
		return true;
	}
	
	public bool RequestAwardTapPoints(int amount)
	{
		if (!platformIsAndroid) return false;
		if (Application.internetReachability == NetworkReachability.NotReachable) return false;
		tapjoyConnectObject.Call("awardTapPoints", amount);
		return true;
	}
	
	public bool RequestGetTapPoints()
	{
		if (!platformIsAndroid) return false;
		if (Application.internetReachability == NetworkReachability.NotReachable) return false;
		tapjoyConnectObject.Call("getTapPoints");
		return true;
	}
	
	public bool RequestDisplayAd()
	{
		if (!platformIsAndroid) return false;
		if (Application.internetReachability == NetworkReachability.NotReachable) return false;
		tapjoyConnectObject.Call("getDisplayAd");
		return true;
	}
	
	public bool RequestGetFeaturedApp()
	{
		if (!platformIsAndroid) return false;
		if (Application.internetReachability == NetworkReachability.NotReachable) return false;
		tapjoyConnectObject.Call("getFeaturedApp");
		return true;
	}
	
	/// <summary>
	/// Unlike the request methods, this sends the call without checking network reachability.
	/// </summary>
	public void SetFeaturedAppDisplayCount(int count)
	{
		if (!platformIsAndroid) return;
		tapjoyConnectObject.Call("setFeaturedAppDisplayCount", count);	
	}

	/// <summary>
	/// Needs an earlier DidResponseReceived(kRequestFeaturedApp) call that returned true.
	/// </summary>
	public bool ShowFeaturedAppFullScreen()
	{
		if (!platformIsAndroid) return false;
		if (canShowFeaturedApp)
		{
			tapjoyConnectObject.Call("showFeaturedAppFullScreenAd");
			return true;		
		}		
		return false;
	}

	/// <summary>
	/// The banner is shown only after DidResponseReceived(kRequestDisplayAd) has returned true;
	/// position and size are set before showBannerAd.
	/// </summary>
	public bool ShowBannerAd(int posX, int posY, int wid, int hei)
	{
		if (!platformIsAndroid) return false;
		if (canDisplayAd)
		{
			tapjoyConnectObject.Call("setBannerAdPosition", posX, posY);	
			tapjoyConnectObject.Call("setBannerAdDesiredSize", wid, hei);	
			tapjoyConnectObject.Call("showBannerAd");
			return true;		
		}		
		return false;
	}

	public bool ShowBannerAd(int posX, int posY, int wid)
	{
		if (!platformIsAndroid) return false;
		if (canDisplayAd)
		{
			tapjoyConnectObject.Call("setBannerAdPosition", posX, posY);	
			// Passes a single width, scaled by screenMetrics, as the desired size.
			tapjoyConnectObject.Call("setBannerAdDesiredSize", (int)(wid * screenMetrics));
			tapjoyConnectObject.Call("showBannerAd");
			return true;		
		}		
		return false;
	}
	
	public void RemoveBannerAd()
	{
		if (!platformIsAndroid) return;
		tapjoyConnectObject.Call("removeBannerAd");
	}
	
	public void HideBannerAd()
	{
		if (!platformIsAndroid) return;
		tapjoyConnectObject.Call("hideBannerAd");
	}

	public bool ShowOffers()
	{
		if (!platformIsAndroid) return false;
		if (Application.internetReachability == NetworkReachability.NotReachable) return false;
		tapjoyConnectObject.Call("showOffers");
		return true;
	}
	
	/// <summary>
	/// Returns the total cached by the last points response, or 0 until one arrives.
	/// </summary>
	public int GetTotalTapPoints() { return totalTapPoints; }
	
	public string GetTapjoyVersion()
	{
		if (!platformIsAndroid) return string.Empty;
		return tapjoyConnectObject.Call<string>("getTapjoyVersion");
	}
	
	public void ActionComplete(string actionID)
	{
		if (!platformIsAndroid) return;
		tapjoyConnectObject.Call("actionComplete", actionID);
	}
	
	public void EnableLogging(bool enable)
	{
		if (!platformIsAndroid) return;
		AndroidJavaClass log = new AndroidJavaClass("com.tapjoy.TapjoyLogWarning");
		log.CallStatic("enableLogWarningging", enable);
	}
	
	public bool DidRequestFailed(int request)
	{
		// Off Android, every request counts as failed; an unknown request code returns false.
		if (!platformIsAndroid) return true;
		
		bool dataFailed = false;

		switch(request)
		{
			case kRequestFeaturedApp:
				dataFailed = tapjoyConnectObject.Call<bool>("didFailedFeaturedAppData");
				break;
			case kRequestDisplayAd:
				dataFailed = tapjoyConnectObject.Call<bool>("didFailedDisplayAdData");
				break;
			case kRequestGetPoints:
				dataFailed = tapjoyConnectObject.Call<bool>("didFailedGetTapPointsData");
				break;
			case kRequestSpendPoints:
				dataFailed = tapjoyConnectObject.Call<bool>("didFailedSpendTapPointsData");
				break;
			case kRequestAwardPoints:
				dataFailed = tapjoyConnectObject.Call<bool>("didFailedAwardTapPointsData");
				break;
		}
		return dataFailed;
	}
	
	public bool DidResponseReceived(int request)
	{
		// Off Android nothing is ever received; on Android, points responses refresh
		// totalTapPoints from the SDK.
		if (!platformIsAndroid) return false;

		bool dataReceived = false;

		switch(request)
		{
			case kRequestFeaturedApp:
				dataReceived = tapjoyConnectObject.Call<bool>("didReceiveFeaturedAppData");
				if (dataReceived)
				{
					canShowFeaturedApp = true;				
				}
				break;
			case kRequestDisplayAd:
				dataReceived = tapjoyConnectObject.Call<bool>("didReceiveDisplayAdData");
				if (dataReceived)
				{
					canDisplayAd = true;
				}
				break;
			case kRequestGetPoints:
				dataReceived = tapjoyConnectObject.Call<bool>("didReceiveGetTapPointsData");
				if (dataReceived)
				{
					totalTapPoints = tapjoyConnectObject.Call<int>("getTapPointsTotal");
				}
				break;
			case kRequestSpendPoints:
				dataReceived = tapjoyConnectObject.Call<bool>("didReceiveSpendTapPointsData");
				if (dataReceived)
				{
					totalTapPoints = tapjoyConnectObject.Call<int>("getTapPointsTotal");
				}
				break;
			case kRequestAwardPoints:
				dataReceived = tapjoyConnectObject.Call<bool>("didReceiveAwardTapPointsData");
				if (dataReceived)
				{
					totalTapPoints = tapjoyConnectObject.Call<int>("getTapPointsTotal");
				}
				break;
		}	
		return dataReceived;
	}

#endregion
}

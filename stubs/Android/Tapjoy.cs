// Stand-in for the offer-wall SDK's Java class com.tapjoy.TapjoyConnect (reached through AndroidJavaClass/AndroidJavaObject): a service with nothing to give, polled for its answers.
using UnityEngine;

namespace com.tapjoy
{
	[JavaClass("com.tapjoy.TapjoyConnect")]
	internal sealed class TapjoyConnect : IJavaStandIn
	{
		private static bool s_BannerShown;

		// Every request is answered at once: points (a balance of 0) and the banner come, a featured app does not.
		public object Call(string method, object[] args)
		{
			switch (method)
			{
				case "getTapjoyConnectInstance":
					return new AndroidJavaObject("com.tapjoy.TapjoyConnect");
				case "didReceiveGetTapPointsData":
				case "didReceiveSpendTapPointsData":
				case "didReceiveAwardTapPointsData":
				case "didReceiveDisplayAdData":
				case "didFailedFeaturedAppData":
					return true;
				case "getTapPointsTotal":
					return 0;
				case "getTapjoyVersion":
					return "";
				case "showBannerAd":
					Banner(true);
					break;
				case "hideBannerAd":
				case "removeBannerAd":
					Banner(false);
					break;
			}
			return null;
		}

		private static void Banner(bool shown)
		{
			if (s_BannerShown != shown)
				EngineLoop.Trace((shown ? "show" : "hide") + " banner");
			s_BannerShown = shown;
		}
	}
}

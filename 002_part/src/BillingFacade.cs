using System;

public class BillingFacade : IDisposable
{

	public static BillingFacade getInstance()
	{
		if (BillingFacade.instance == null)
		{
			BillingFacade.instance = new BillingFacade();
			BillingFacade.instance.Init();
		}
		return BillingFacade.instance;
	}

	public void Init()
	{
	}

	public bool buy(string id)
	{
		UnityEngine.Debug.Log("BillingFacade - Buy");
		return false;
	}

	public void Dispose()
	{
		BillingFacade.instance = null;
	}

	private static BillingFacade instance;

	private static string key = "YOUR_BILLING_PUBLIC_KEY";
}

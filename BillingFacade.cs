/*
 * Creates one shared wrapper on first access and initialises a static Android Java class with the
 * stored key. Purchase requests are forwarded to that class, and Dispose clears the shared
 * reference so the next getInstance call builds and initialises a new one.
 */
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
		this.billing = new UnityEngine.AndroidJavaClass("com.galbelor.plugins.android_billing.StoreManager");
		this.billing.CallStatic("Init", BillingFacade.key);
	}

	public bool buy(string id)
	{
		UnityEngine.Debug.Log("BillingFacade - Buy");
		// Returns true only when the Java call returns 0. The last argument matches the name that
		// BillingFacadeObject.Start gives its GameObject.
		return this.billing.CallStatic<int>("Request", 1, id, "BillingFacadeObject") == 0;
	}

	public void Dispose()
	{
		BillingFacade.instance = null;
	}

	private static BillingFacade instance;

	private UnityEngine.AndroidJavaClass billing;

	private static string key = "YOUR_BILLING_PUBLIC_KEY";
}

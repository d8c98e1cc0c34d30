/*
 * Front end for in-app billing. Public request methods refuse while a request is pending or the
 * network is unreachable; otherwise they send a numeric request type and a string to a native
 * Android class and mark the request pending. Result handlers clear that flag and raise the
 * matching event. Purchase and refund results that arrive with no listener are queued and
 * delivered later through the SendNext methods. InitAndroidBilling must run before any request
 * succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class StoreManager : MonoBehaviour 
{
	/// So we can send any eventual results received even if there is no one 
	/// to respond
	List<string> m_purchasesList = new List<string>();
	/// <summary>
	/// Holds refund IDs that arrived with no RefundNotification listener, oldest first.
	/// </summary>
	List<string> m_refundsList = new List<string>();
	List<PurchasableItem> m_itemData = new List<PurchasableItem>();

	/// <summary>
	/// Set when a request is sent and cleared by every result handler; while it is true,
	/// CanMakeRequests refuses new requests.
	/// </summary>
	bool m_hasPendingRequest;
	/// <summary>
	/// Once this is true, FetchItemList refuses further fetches and GetProductData starts
	/// answering.
	/// </summary>
	bool m_itemListFetched;
	
	/// Singleton
	static StoreManager s_instance = null;
	/// <summary>
	/// The first access creates a persistent GameObject named StoreManager that carries this
	/// component; s_instance is assigned nowhere else.
	/// </summary>
	public static StoreManager Instance
	{
		get
		{
			if (s_instance == null)
			{	
				GameObject go = new GameObject("StoreManager");
				s_instance = go.AddComponent<StoreManager>();
				DontDestroyOnLoad(go);
			}
			return s_instance;
		}
	}

	/// <summary>
	/// These integer values are what RequestDispatcher passes to the native call as the request
	/// type.
	/// </summary>
	private enum RequestType
	{
		Purchase = 1,
		RestorePurchases = 2,
		FetchItemList = 3,
		SetNonConsumable = 4,
	};
	
	/// Response notifiers
	public delegate void ResponseNotification(string aResponse);
	public event ResponseNotification PurchaseSuccessNotification;
	public event ResponseNotification PurchaseCancelledNotification;
	public event ResponseNotification PurchaseFailedNotification;
	public event ResponseNotification PurchasesDisabledNotification;
	public event ResponseNotification RefundNotification;
	public event ResponseNotification ReceiptNotification;
	public event ResponseNotification RestorePurchasesSuccessNotification;
	public event ResponseNotification RestorePurchasesFailedNotification;
	
	
	private bool CanMakeRequests
	{
		get
		{
			return !m_hasPendingRequest && Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
	
	public bool HasPendingPurchasedNotifications
	{
		get { return m_purchasesList.Count > 0; }
	}
	
	public bool HasPendingRefundsNotifications
	{
		get { return m_refundsList.Count > 0; }
	}

	/// <summary>
	/// Delivers the oldest queued purchase and removes it only after a listener has received it;
	/// with no listener, the item stays queued and a warning is logged.
	/// </summary>
	public void SendNextPurchasedNotification ()
	{
		if (HasPendingPurchasedNotifications)
		{
			if (PurchaseSuccessNotification != null)
			{
				PurchaseSuccessNotification( m_purchasesList[0] );
				m_purchasesList.RemoveAt(0);
			}
			else
			{
				Debug.LogWarning("No listeners registered for event PurchaseSuccessNotification");
			}
		}
	}
	
	public void SendNextRefundNotification ()
	{
		if (HasPendingRefundsNotifications)
		{
			if (RefundNotification != null)
			{
				RefundNotification( m_refundsList[0] );
				m_refundsList.RemoveAt(0);
			}
			else
			{
				Debug.LogWarning("No listeners registered for event RefundNotification");
			}
		}
	}
	
	/// Editor test
	void PurchaseSuccess_Editor ()
	{
		// Runs three seconds after a simulated editor purchase, clearing the pending flag and
		// delivering the item queued by StoreManager_Request_Generic.
		Debug.Log("Purchase Success - Editor Mode");
		m_hasPendingRequest = false;
		SendNextPurchasedNotification();
	}
	
	/// <summary>
	/// A success with no listener is queued for SendNextPurchasedNotification; cancelled, failed
	/// and receipt results are simply dropped when nobody listens.
	/// </summary>
	void OnPurchaseSuccess (string aItemID)
	{
		if (PurchaseSuccessNotification != null)
		{
			PurchaseSuccessNotification(aItemID);
		}
		else
		{
			m_purchasesList.Add(aItemID);
		}
		m_hasPendingRequest = false;
	}

	void OnPurchaseCancelled (string aItemID)
	{
		if (PurchaseCancelledNotification != null)
		{
			PurchaseCancelledNotification(aItemID);
		}
		m_hasPendingRequest = false;
	}
	
	void OnPurchaseFailed (string aItemID)
	{
		if (PurchaseFailedNotification != null)
		{
			PurchaseFailedNotification(aItemID);
		}
		
		m_hasPendingRequest = false;
	}

	void OnPurchasesDisabled (string response)
	{
		if (PurchasesDisabledNotification != null)
		{
			PurchasesDisabledNotification(response);
		}
		m_hasPendingRequest = false;
	}

	void OnRefund (string aItemID)
	{
		if (RefundNotification != null)
		{
			RefundNotification(aItemID);
		}
		else
		{
			m_refundsList.Add(aItemID);
		}
		m_hasPendingRequest = false;		
	}
	
	void OnReceiptReceived (string aReceipt)
	{
		if (ReceiptNotification != null)
		{
			ReceiptNotification(aReceipt);
		}
		m_hasPendingRequest = false;		
	}
	
	/// <summary>
	/// Only records that the list was fetched and releases the pending flag; the response string is
	/// ignored.
	/// </summary>
	void OnItemListFetched (string response)
	{
		m_itemListFetched = true;
		m_hasPendingRequest = false;
	}
	
	void OnRestorePurchasesSuccess (string response)
	{
		if (RestorePurchasesSuccessNotification != null)
		{
			RestorePurchasesSuccessNotification(response);
		}
		m_hasPendingRequest = false;
	}
	
	void OnRestorePurchasesFailed (string response)
	{
		if (RestorePurchasesFailedNotification != null)
		{
			RestorePurchasesFailedNotification(response);
		}
		m_hasPendingRequest = false;
	}
	
	public bool RequestPurchase(string aItemID)
	{
		if (!CanMakeRequests)
		{
			return false;
		}
		
		// A native result of -1 means the request was not sent; any other value counts as sent and
		// blocks further requests until a handler clears the flag.
		bool successfullyRequested = RequestDispatcher((int)RequestType.Purchase, aItemID, name) != -1;
		m_hasPendingRequest = successfullyRequested;
		return successfullyRequested;
	}
	
	/// <summary>
	/// Joins the IDs with '|', so ["a", "b"] becomes "a|b". Unlike the other requests, this one
	/// does not set the pending flag.
	/// </summary>
	public bool RequestNonConsumable(List<string> aitemsIDs)
	{
		if (!CanMakeRequests)
		{
			return false;
		}
		string itemsString = string.Empty;
		for (int i=0; i<aitemsIDs.Count;i++)
		{	
			itemsString += aitemsIDs[i];
			if (i<aitemsIDs.Count-1)
			{
				itemsString += "|";
			}
		}
		bool successfullyRequested = RequestDispatcher((int)RequestType.SetNonConsumable, itemsString, name) != -1;
		return successfullyRequested;
	}
	
	public bool RequestRestorePurchases()
	{
		if (!CanMakeRequests)
		{
			return false;
		}
		
		bool successfullyRequested = RequestDispatcher((int)RequestType.RestorePurchases, string.Empty, name) != -1;
		m_hasPendingRequest = successfullyRequested;
		return successfullyRequested;
	}
	
	public bool FetchItemList(string[] aItemList)
	{
		// The item list is fetched at most once; after the fetch callback has run, this always
		// returns false.
		if (!CanMakeRequests || m_itemListFetched)
		{
			return false;
		}

		StringBuilder itemListString = new StringBuilder();
		for (int i=0; i<aItemList.Length; ++i)
		{
			itemListString.Append(aItemList[i]);
			if (i<aItemList.Length-1)
			{
				itemListString.Append("|");
			}
		}

		bool successfullyRequested = RequestDispatcher((int)RequestType.FetchItemList, itemListString.ToString(), name) != -1;
		m_hasPendingRequest = successfullyRequested;
		return successfullyRequested;
	}
	
	public class PurchasableItem
	{
		public PurchasableItem(string[] data)
		{
			m_data = data;
		}

		public string ItemID
		{
			get { return m_data[0]; }
		}

		public string LocalizedTitle
		{
			get { return m_data[1]; }
		}

		public string LocalizedDescription
		{
			get { return m_data[2]; }
		}

		public string LocalizedPrice
		{
			get { return m_data[3]; }
		}

		public override string ToString()
		{
			return string.Format("[PurchasableItem:\nItemID={0}\nTitle={1}\nDescription={2}\nPrice={3}]", ItemID, LocalizedTitle, LocalizedDescription, LocalizedPrice);			
		}

		private string[] m_data;
	}
	
	/// <summary>
	/// Returns null until the item list has been fetched. After that it searches the cache
	/// linearly, then asks the dispatcher and caches any non-null answer.
	/// </summary>
	public PurchasableItem GetProductData (string aItemID)
	{
		if (!m_itemListFetched)
			return null;

		for (int i=0; i < m_itemData.Count; ++i)
		{
			if (m_itemData[i].ItemID == aItemID)
			{
				return m_itemData[i];
			}
		}
		
		string[] data = GetProductDataDispatcher(aItemID);
		if (data == null)
			return null;

		PurchasableItem item = new PurchasableItem(data);
		m_itemData.Add(item);
		return item;
	}
	
	/// <summary>
	/// In the editor a purchase is simulated: the flag is set, the item is queued, and
	/// PurchaseSuccess_Editor runs three seconds later. Any other request type or platform returns
	/// -1.
	/// </summary>
	private static int StoreManager_Request_Generic(int aRequestType, string aItemID, string aResponseListenerName)
	{
		if (aRequestType == (int)RequestType.Purchase && Application.isEditor)
		{
			// Purchase on editor
			Instance.m_hasPendingRequest = true;
			Instance.Invoke("PurchaseSuccess_Editor", 3.0f);
			Instance.m_purchasesList.Add(aItemID);
			return 0;
		}
		
		Debug.LogWarning("StoreManager - RequestType " + (RequestType)aRequestType + " not support for this platform. Request ignored");
		return -1;
	}

	/// <summary>
	/// A coroutine that waits in two-second steps while less than six real seconds have passed
	/// (checking near 0, 2 and 4 seconds). It then reports the item as failed, which also clears
	/// the pending flag.
	/// </summary>
	public IEnumerator CancelPurchaseRequest(string aItemID)
	{
		float timeout = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - timeout < 6.0f)
		{
			yield return new WaitForSeconds(2.0f);
		}
		OnPurchaseFailed(aItemID);
	}

	AndroidJavaClass cls_storeManager = null;
	/// <summary>
	/// Returns -1 until InitAndroidBilling has created the native class, so every request fails
	/// before initialization.
	/// </summary>
	private int RequestDispatcher(int aRequestType, string aItemID, string aResponseListenerName)
	{
		if (cls_storeManager != null)
		{
			return cls_storeManager.CallStatic<int>("Request", aRequestType, aItemID, aResponseListenerName);
		}
		return -1;				
	}

	private string[] GetProductDataDispatcher(string aItemID)
	{
		return null;
	}

	public void ReviewApp(string aAppID)
	{
		if (Application.isEditor)
		{
			Debug.LogWarning("StoreManager - Cannot review app in Editor");
			return;
		}
		
		if (cls_storeManager != null)
		{
			cls_storeManager.CallStatic("ReviewApp", aAppID);
		}
	}
	
	/// <summary>
	/// Does nothing in the editor. Otherwise it attaches the current thread to the Java VM before
	/// creating the Java class and passing the key to its Init.
	/// </summary>
	public void InitAndroidBilling()
	{
		if (Application.isEditor)
			return;

		string base64PublicKey = "YOUR_BASE64_PUBLIC_KEY";
		
		AndroidJNI.AttachCurrentThread();
		cls_storeManager = new AndroidJavaClass("com.galbelor.plugins.android_billing.StoreManager");
		cls_storeManager.CallStatic("Init", base64PublicKey);
	}
	
	/// <summary>
	/// Stops the native billing service on quit, but only if billing was initialized.
	/// </summary>
	void OnApplicationQuit ()
	{
		if (Application.isEditor)
			return;
		
		if (cls_storeManager != null)
		{
			cls_storeManager.CallStatic("StopBillingService");
		}
	}
}

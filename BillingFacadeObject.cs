/*
 * Keeps purchase results as static state that other code polls. The callback methods set a status
 * and append item IDs to a purchased list or a refunded list. Start resets the status to IDLE,
 * renames its GameObject to the name that the billing request passes, and creates the billing
 * wrapper. OnDestroy drops that wrapper.
 */
using System.Collections.Generic;
using UnityEngine;

public class BillingFacadeObject : MonoBehaviour
{
	public static string s = "-";

	public static string s2 = "--";

	public void purchaseSuccess(string itemID)
	{
		BillingFacadeObject.status = BillingFacadeObject.Estado.SUCESSO;
		// Each success appends its ID, and EditorStore removes entries from the front as it
		// handles them, so the list works as a queue of purchases not yet applied.
		BillingFacadeObject.purchasedList.Add(itemID);
	}

	public void purchaseCanceled(string itemID)
	{
		BillingFacadeObject.status = BillingFacadeObject.Estado.CANCELADO;
	}

	public void itemRefunded(string itemID)
	{
		UnityEngine.Debug.Log("item refunded: " + itemID);
		BillingFacadeObject.refundedList.Add(itemID);
	}

	// The billing plug-in answers by StoreManager's names.
	private void OnPurchaseSuccess(string itemID)
	{
		this.purchaseSuccess(itemID);
	}

	private void OnPurchaseCancelled(string itemID)
	{
		this.purchaseCanceled(itemID);
	}

	private void OnRefund(string itemID)
	{
		this.itemRefunded(itemID);
	}

	public void Start()
	{
		BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
		base.gameObject.name = "BillingFacadeObject";
		BillingFacade.getInstance();
	}

	private void OnDestroy()
	{
		BillingFacade.getInstance().Dispose();
	}

	public static string id;

	public static BillingFacadeObject.Estado status;

	private static bool notConected;

	public enum Estado
	{
		IDLE,
		PROCESSANDO,
		SUCESSO,
		FALHA,
		CANCELADO
	}

	public static List<string> purchasedList = new List<string>();

	public static List<string> refundedList = new List<string>();
}

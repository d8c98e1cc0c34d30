/*
 * Runs the shop for extra editor track sets. BuyTrackSet starts a purchase, going through the
 * billing wrapper on Android only, and Update resolves it on a later frame. ProcessItemBought
 * unlocks the set, saves it, sets the result message and sends statistics. GetPackName and
 * GetItemIDByName map between numeric pack IDs and store product IDs.
 */
using System.Collections.Generic;
using UnityEngine;

public class EditorStore : MonoBehaviour
{
	private void Start()
	{
		this.checkTransaction = false;
		this.errorProblemItunes = false;
		this.timerToShowErrorMessage = 0f;
	}

	private void Update()
	{
		// Off Android, BuyTrackSet sets checkTransaction without any billing call, so in the
		// editor the purchase is granted here on the next frame.
		if (Application.isEditor && this.checkTransaction)
		{
			this.ProcessItemBought();
			this.errorProblemItunes = false;
			this.panelManager.BringIn("EDITOR");
			this.checkTransaction = false;
			this.earnedMessage.Text = "CONGRATULATIONS! YOU\nCAN NOW USE THE NEW SET!";
			this.panelManager.BringIn("BUY RESPONSE");
		}
		// IDLE and PROCESSANDO mean no answer has arrived yet. Any of the three final states ends
		// the wait, and the status is put back to IDLE so each answer is handled once.
		if (BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO || BillingFacadeObject.status == BillingFacadeObject.Estado.CANCELADO || BillingFacadeObject.status == BillingFacadeObject.Estado.FALHA)
		{
			// A queued purchase is applied even when the status is CANCELADO or FALHA. Its store
			// ID is turned back into an ItemToBuy before unlocking.
			if (BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO || BillingFacadeObject.purchasedList.Count > 0)
			{
				this.itemToBuy = EditorStore.GetItemIDByName(BillingFacadeObject.purchasedList[0]);
				this.ProcessItemBought();
				this.errorProblemItunes = false;
				BillingFacadeObject.purchasedList.RemoveAt(0);
				BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
			}
			else
			{
				this.errorProblemItunes = true;
				this.timerToShowErrorMessage = 0f;
				this.earnedMessage.Text = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.";
				BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
			}
			BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
			this.checkTransaction = false;
			this.panelManager.BringIn("BUY RESPONSE");
		}
	}

	private void ProcessItemBought()
	{
		bool flag = false;
		EditorStore.ItemToBuy itemToBuy = this.itemToBuy;
		// Only TrackSet1 unlocks anything, so TestePack or any other value leaves flag false and
		// shows the invalid-item message.
		if (itemToBuy != EditorStore.ItemToBuy.TrackSet1)
		{
		}
		else
		{
			PlayerPrefsX.SetInt("editorExtraSet1", 1);
			this.locks[0].SetActive(false);
			TrackEditor.extraSetUnlocked[0] = true;
			flag = true;
		}
		if (flag)
		{
			this.earnedMessage.Text = "CONGRATULATIONS! YOU\nCAN NOW USE THE NEW SET!";
		}
		else
		{
			this.earnedMessage.Text = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.\nINVALID ITEM.";
		}
		SendStatistics.send(this.GetPackName((int)this.itemToBuy));
	}

	public bool BuyTrackSet(int packID)
	{
		string packName = string.Empty;
		packName = this.GetPackName(packID);
		if (Application.platform == RuntimePlatform.Android)
		{
			SendStatistics.send("TryBuy_" + packName);
			BillingFacadeObject.status = BillingFacadeObject.Estado.PROCESSANDO;
			this.time = 0f;
			this.timeout = 15f;
			if (!BillingFacade.getInstance().buy(packName))
			{
				return false;
			}
		}
		// Set on every platform. On Android, Update later replaces it with the value read from the
		// purchased ID.
		this.itemToBuy = (EditorStore.ItemToBuy)packID;
		this.checkTransaction = true;
		return true;
	}

	private string GetPackName(int packID)
	{
		string text = string.Empty;
		switch (packID)
		{
		case 1:
			text = EditorStore.EXTRA_TRACK_SET_1;
			break;
		case 7:
			text = EditorStore.TESTE_PACK;
			break;
		// Only pack IDs 1 and 7 have store names, and every other ID yields null.
		default:
			return null;
		}
		return text;
	}

	public static EditorStore.ItemToBuy GetItemIDByName(string packName)
	{
		EditorStore.ItemToBuy result;
		switch (packName)
		{
		case EditorStore.EXTRA_TRACK_SET_1:
			result = EditorStore.ItemToBuy.TrackSet1;
			break;
		case EditorStore.TESTE_PACK:
			result = EditorStore.ItemToBuy.TestePack;
			break;
		default:
			// An unknown name maps to 0, which is not a declared ItemToBuy member, so
			// ProcessItemBought shows the invalid-item message for it.
			return (EditorStore.ItemToBuy)0;
		}
		return result;
	}

	private const string EXTRA_TRACK_SET_1 = "com.galbelor.htr.trackset1";

	private const string TESTE_PACK = "com.galbelor.htr.test001";

	private EditorStore.ItemToBuy itemToBuy;

	private bool checkTransaction;

	private float time;

	private float timeout;

	private bool errorProblemItunes;

	private float timerToShowErrorMessage;

	public GameObject[] locks;

	public UIPanelManager panelManager;

	public SpriteText earnedMessage;

	private static Dictionary<string, int> fl;

	public enum ItemToBuy
	{
		TrackSet1 = 1,
		TestePack
	}
}

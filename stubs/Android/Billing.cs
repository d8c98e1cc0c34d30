// Stand-in for the Java billing plug-in class com.galbelor.plugins.android_billing.StoreManager (reached through AndroidJavaClass): answers a frame later by a message to the listener object, unpaid unless a test says paid.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

// Only the tests may make the plug-in answer paid or raise a refund.
[assembly: InternalsVisibleTo("Tests")]

namespace com.galbelor.plugins.android_billing
{
	[JavaClass("com.galbelor.plugins.android_billing.StoreManager")]
	internal sealed class Billing : IJavaStandIn
	{
		// Set by a test's own call: purchases and restores answer paid.
		internal static bool AnswerPaid;
		// The non-consumable items the game named ("a|b"): what a paid restore gives back.
		private static string s_NonConsumables = "";

		// Init and StopBillingService need nothing here.
		public object Call(string method, object[] args)
		{
			if (method == "ReviewApp")
				EngineLoop.Trace("url market://details?id=" + args[0]);
			if (method != "Request")
				return null;
			string items = (string)args[1];
			string listener = (string)args[2];
			switch ((int)args[0])
			{
				case 1: // purchase
					Answer(listener, AnswerPaid ? "OnPurchaseSuccess" : "OnPurchaseCancelled", items);
					return 0;
				case 2: // restore: each item comes back as a purchase, then the list
					if (!AnswerPaid)
					{
						Answer(listener, "OnRestorePurchasesFailed", "");
						return 0;
					}
					foreach (string item in s_NonConsumables.Split('|', StringSplitOptions.RemoveEmptyEntries))
						Answer(listener, "OnPurchaseSuccess", item);
					Answer(listener, "OnRestorePurchasesSuccess", s_NonConsumables);
					return 0;
				case 3: // fetch the item list
					Answer(listener, "OnItemListFetched", items);
					return 0;
				case 4: // set the non-consumable items
					s_NonConsumables = items;
					return 0;
			}
			return -1;
		}

		// The store takes the payment for the item back: the listener hears it a frame later.
		internal static void Refund(string listener, string itemId)
		{
			Answer(listener, "OnRefund", itemId);
		}

		// As UnitySendMessage: the object named listener gets the message on the next frame.
		private static void Answer(string listener, string method, string value)
		{
			EngineLoop.s_NextFrame.Add(() =>
			{
				GameObject go = GameObject.Find(listener);
				if (go == null)
					Debug.LogError("SendMessage: object " + listener + " not found!");
				else
					go.SendMessage(method, value);
			});
		}
	}
}

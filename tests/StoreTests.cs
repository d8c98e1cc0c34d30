// The store rules: what a paid purchase adds, what a refund takes back, and the unpaid default answers.
using System;
using System.IO;
using com.galbelor.plugins.android_billing;
using UnityEngine;
using Xunit;

public class StoreTests : IDisposable
{
	public StoreTests()
	{
		EngineLoop.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "store-tests-" + Guid.NewGuid().ToString("N")));
		Billing.AnswerPaid = false;
		MainScript.setGrana(0);
		Array.Clear(MainScript.Carenagem);
		Array.Clear(MainScript.Roda);
		Array.Clear(MainScript.Motor);
		Array.Clear(MainScript.Chassi);
		BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
		BillingFacadeObject.purchasedList.Clear();
		BillingFacadeObject.refundedList.Clear();
		new GameObject("BillingFacadeObject").AddComponent<BillingFacadeObject>();
	}

	public void Dispose()
	{
		Billing.AnswerPaid = false;
		EngineLoop.Reset();
	}

	[Fact]
	public void PaidCoinPackAddsItsCoinsAndARefundTakesThemBack()
	{
		MainScript.setGrana(5000);
		Store_Mobile store = new GameObject("Store_Mobile").AddComponent<Store_Mobile>();
		EngineLoop.RunFrames(1);
		Billing.AnswerPaid = true;
		Assert.True(store.BuyItem((int)Store_Mobile.ItemToBuy.GreatCoinsPack));
		EngineLoop.RunFrames(2);
		Assert.Equal(75000u, MainScript.getGrana());

		Billing.Refund("BillingFacadeObject", "com.galbelor.mobile.htrplus.great_coins_pack");
		EngineLoop.RunFrames(2);
		Assert.Equal(5000u, MainScript.getGrana());
		Assert.Empty(BillingFacadeObject.refundedList);
	}

	[Fact]
	public void RefundOfCoinsSpentOnCar8TakesTheCarBack()
	{
		// A 350000 pack bought, 300000 of it spent on car 8 and equipped.
		MainScript.setGrana(50000);
		MainScript.Carenagem[0] = true;
		MainScript.Carenagem[8] = true;
		MainScript.Equipamentos[0] = 8;
		MenuStoreMobile menu = new GameObject("MenuStoreMobile").AddComponent<MenuStoreMobile>();
		EngineLoop.RunFrames(1);
		menu.processList = true;

		Billing.Refund("BillingFacadeObject", "com.galbelor.htr.millionaire_coins_pack");
		EngineLoop.RunFrames(2);
		Assert.False(MainScript.Carenagem[8]);
		Assert.Equal(0, MainScript.Equipamentos[0]);
		Assert.Equal(0u, MainScript.getGrana());
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void UnpaidAnswersCancel()
	{
		EngineLoop.RunFrames(1);
		Assert.True(BillingFacade.getInstance().buy("com.galbelor.htr.great_coins_pack"));
		EngineLoop.RunFrames(1);
		Assert.Equal(BillingFacadeObject.Estado.CANCELADO, BillingFacadeObject.status);
		Assert.Empty(BillingFacadeObject.purchasedList);

		BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
		Store_Mobile store = new GameObject("Store_Mobile").AddComponent<Store_Mobile>();
		string cancelled = null, restoreFailed = null;
		store.manager.PurchaseCancelledNotification += id => cancelled = id;
		store.manager.RestorePurchasesFailedNotification += r => restoreFailed = "failed";
		EngineLoop.RunFrames(1);
		Assert.True(store.BuyItem((int)Store_Mobile.ItemToBuy.GreatCoinsPack));
		EngineLoop.RunFrames(1);
		Assert.Equal("com.galbelor.mobile.htrplus.great_coins_pack", cancelled);
		Assert.True(store.RestorePurchases());
		EngineLoop.RunFrames(1);
		Assert.Equal("failed", restoreFailed);
		Assert.Equal(0u, MainScript.getGrana());
	}
}

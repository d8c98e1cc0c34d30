// The older store's refund rule: coins already spent on car 8 take the car back. (Paid and unpaid
// purchases, restore and refund through the store: GarageStoreTests.BuyWithMoneyRestoreAndRefund.)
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
}

// The garage and the store, run from the host through its scene list: buy a part with coins and
// equip it, buy with real money, restore and refund; and the garage's price check.
using System;
using com.galbelor.plugins.android_billing;
using UnityEngine;
using Xunit;

public class GarageStoreTests : IDisposable
{
	public void Dispose()
	{
		Billing.AnswerPaid = false;
		EngineLoop.Reset();
	}

	static bool Shown(GameObject panel)
	{
		return panel.activeSelf;
	}

	// What the green stat bars (the gain over the equipped setup) add up to.
	static float Gain()
	{
		Navigation_CarSetup nav = Navigation_CarSetup.Instance;
		return nav.carSetup_SlicedBar_Speed_Green.dimensions.x + nav.carSetup_SlicedBar_Accel_Green.dimensions.x
			+ nav.carSetup_SlicedBar_Grip_Green.dimensions.x;
	}

	[Fact]
	public void BuyAPartWithCoinsEquipItAndKeepItAfterARestart()
	{
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		MainScript.setGrana(5000);
		Navigation_Intermediate.SaveMoney();
		TestHost.Run("press CallCarSetup");

		// Each category pages, and the bars show a gain only for a part better than the equipped one.
		foreach (string category in new[] { "Car", "Engine", "Chassi", "Wheel" })
		{
			TestHost.Run("press SelectCarSetupCategory" + category);
			Assert.Equal(0.03f, Gain(), 3);
			TestHost.Run("press CarSetupItemPageUp", "press CarSetupItemPageUp");
			Assert.True(Gain() > 0.04f, category);
		}
		TestHost.AssertInOrder("text carSetupItemsName: LUXE", "text carSetupItemsName: ENGINE03",
			"text carSetupItemsName: CHASSI03", "text carSetupItemsName: TIRE03");

		TestHost.Run("press SelectCarSetupCategoryEngine", "press CarSetupItemPageUp", "press CallPurchaseConfirmation");
		Assert.True(Shown(Navigation_CarSetup.Instance.PANEL_CAR_SETUP_MAIN_PURCHASE_CONFIRMATION));
		TestHost.Run("press BuyThisItem");
		TestHost.AssertInOrder("text carSetupItemsPrice: x3,000", "text carSetupItemsName: ENGINE02",
			"show PANEL_CAR_SETUP_MAIN_PURCHASE_CONFIRMATION", "text carSetup_playerCoins: 2,000", "text carSetupItemsPrice: BOUGHT",
			"show PANEL_CAR_SETUP_MAIN_CONFIRM_AND_EQUIP");
		TestHost.Run("press EquipThisItem", "press CancelPopup");
		Assert.Equal("text carSetupItemsPrice: EQUIPPED", EngineLoop.TraceLines.FindLast(l => l.StartsWith("text carSetupItemsPrice:")));
		Assert.Equal(1, MainScript.Equipamentos[8]);

		// The next start reads the part back from the saves, owned and equipped.
		MainScript.setGrana(0);
		MainScript.Motor[1] = false;
		MainScript.Equipamentos[8] = 0;
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		TestHost.Run("press CallCarSetup", "press SelectCarSetupCategoryEngine", "press CarSetupItemPageUp");
		TestHost.AssertInOrder("text carSetup_playerCoins: 2,000", "text carSetupItemsPrice: BOUGHT", "text carSetupItemsName: ENGINE01",
			"text carSetupItemsPrice: EQUIPPED", "text carSetupItemsName: ENGINE02");
		Assert.True(MainScript.Motor[1]);
		Assert.Equal(1, MainScript.Equipamentos[8]);
	}

	[Fact]
	public void PriceCheckNeedsThePriceInCoinsExceptForSpecialCars()
	{
		TestHost.StartHost(TestHost.FreshFolder(), "CarSetup_Plus_Mobile_New");
		Navigation_CarSetup nav = Navigation_CarSetup.Instance;
		MainScript.setGrana(2999);
		TestHost.Run("press SelectCarSetupCategoryEngine", "press CarSetupItemPageUp", "press CallPurchaseConfirmation");
		Assert.True(Shown(nav.PANEL_CAR_SETUP_MAIN_PURCHASE_NOT_ENOUGHT_COINS));
		Assert.False(Shown(nav.PANEL_CAR_SETUP_MAIN_PURCHASE_CONFIRMATION));

		MainScript.setGrana(3000);
		TestHost.Run("press CancelPopup", "press CallPurchaseConfirmation");
		Assert.True(Shown(nav.PANEL_CAR_SETUP_MAIN_PURCHASE_CONFIRMATION));
		Assert.False(Shown(nav.PANEL_CAR_SETUP_MAIN_PURCHASE_NOT_ENOUGHT_COINS));

		// A special car is paid with money: no coins needed to confirm.
		MainScript.setGrana(0);
		TestHost.Run("press CancelPopup", "press SelectCarSetupCategoryCar", "press CarSetupItemPageDown", "press CallPurchaseConfirmation");
		Assert.True(Functionality_CarSetup.Instance.currentItem.isSpecial);
		Assert.True(Shown(nav.PANEL_CAR_SETUP_MAIN_PURCHASE_CONFIRMATION));
		Assert.False(Shown(nav.PANEL_CAR_SETUP_MAIN_PURCHASE_NOT_ENOUGHT_COINS));
	}

	[Fact]
	public void BuyWithMoneyRestoreAndRefund()
	{
		string data = TestHost.FreshFolder();
		TestHost.StartHost(data, MainScript.loadingStartDatabase);

		// Unpaid (the default): the restore fails, a coin pack is cancelled.
		TestHost.Run("press CallOptions", "press Navigation_Options.RestorePurchases");
		Assert.Contains("show PANEL_OPTIONS_RESTORE_FAILED", EngineLoop.TraceLines);
		MainScript.setGrana(5000);
		TestHost.Run("press CallCarSetup", "press CallCoinsPurchase", "press BuyCoinPackGreat");
		TestHost.AssertInOrder("scene CarSetup_Plus_Mobile_New", "show PANEL_CAR_SETUP_STORE_PURCHASE_CANCEL");
		Assert.Equal(5000u, MainScript.getGrana());
		// No typed tap reaches the billing's answers or the store's handlers of them.
		TestHost.Run("press StoreManager.OnPurchaseSuccess com.galbelor.mobile.htrplus.supreme_coins_pack",
			"press BillingFacadeObject.purchaseSuccess com.galbelor.mobile.htrplus.supreme_coins_pack", "press Store_Mobile.ProcessItemBought");
		TestHost.AssertInOrder("no StoreManager.OnPurchaseSuccess here", "no BillingFacadeObject.purchaseSuccess here",
			"no Store_Mobile.ProcessItemBought here");
		Assert.Equal(5000u, MainScript.getGrana());

		// Paid: the pack adds its coins, each special car unlocks, the levels and the track set are granted.
		Billing.AnswerPaid = true;
		TestHost.Run("press CancelPopup", "press CallCoinsPurchase", "press BuyCoinPackGreat");
		Assert.Contains("show PANEL_CAR_SETUP_STORE_PURCHASE_SUCCESS", EngineLoop.TraceLines);
		Assert.Equal(75000u, MainScript.getGrana());
		TestHost.Run("press CancelPopup");
		for (int car = 19; car >= 16; car--)
		{
			TestHost.Run("press CarSetupItemPageDown", "press BuyPresetCar");
			Assert.True(MainScript.Carenagem[car], "car " + car);
			Assert.True(Shown(Navigation_CarSetup.Instance.PANEL_CAR_SETUP_MAIN_CONFIRM_AND_EQUIP_SPECIAL));
			TestHost.Run("press CancelPopup");
		}
		TestHost.Run("press Store_Mobile.BuyItem 7", "press Store_Mobile.BuyItem 8", "press Store_Mobile.BuyItem 9");
		Assert.Equal(1, MainScript.UnlockedAdvancedLevel);
		Assert.Equal(1, MainScript.UnlockedProLevel);
		Assert.True(SimpleInterfaceManager.Instance.DIFFICULTY_PRO_UNLOCKED);
		Assert.Equal(1, PlayerPrefsX.GetInt("editorExtraSet1"));
		Assert.True(TrackEditor.extraSetUnlocked[0]);

		// The pack's coins pay for the best engine, equipped.
		TestHost.Run("press SelectCarSetupCategoryEngine", "press CarSetupItemPageUp", "press CarSetupItemPageUp", "press CarSetupItemPageUp",
			"press CarSetupItemPageUp", "press CarSetupItemPageUp", "press CallPurchaseConfirmation", "press BuyThisItem",
			"press EquipThisItem", "press CancelPopup");
		Assert.Equal(20000u, MainScript.getGrana());
		Assert.Equal(5, MainScript.Equipamentos[8]);

		// The store takes the payments back: so does the game, the engine too, as the pack's coins
		// were spent on it.
		foreach (string item in new[] { "great_coins_pack", "special_car_1", "special_car_2", "special_car_3", "special_car_4",
			"unlock_advanced_level", "unlock_pro_level", "trackset1" })
			Billing.Refund("BillingFacadeObject", "com.galbelor.mobile.htrplus." + item);
		TestHost.Run("wait 1");
		Assert.Equal(5000u, MainScript.getGrana());
		Assert.False(MainScript.Motor[5]);
		Assert.Equal(0, MainScript.Equipamentos[8]);
		for (int car = 16; car <= 19; car++)
			Assert.False(MainScript.Carenagem[car], "car " + car);
		Assert.Equal(0, MainScript.UnlockedAdvancedLevel);
		Assert.Equal(0, MainScript.UnlockedProLevel);
		Assert.False(PlayerPrefsX.HasKey("editorExtraSet1"));
		Assert.False(TrackEditor.extraSetUnlocked[0]);

		// A paid restore gives the special cars back.
		TestHost.Run("key Escape", "wait 2", "press CallOptions", "press Navigation_Options.RestorePurchases");
		Assert.Contains("show PANEL_OPTIONS_RESTORE_SUCCESS", EngineLoop.TraceLines);
		for (int car = 16; car <= 19; car++)
			Assert.True(MainScript.Carenagem[car], "car " + car);

		// What the store left is in the saves at the next start.
		TestHost.StartHost(data, MainScript.loadingStartDatabase);
		Assert.Equal(5000u, MainScript.getGrana());
		Assert.True(MainScript.Carenagem[19]);
		Assert.Equal(0, MainScript.UnlockedProLevel);
	}
}

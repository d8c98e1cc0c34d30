/// <summary>
/// Runs the car setup screen, where the player pages through car bodies, engines, chassis and
/// wheels, compares stat bars, buys items with coins, and buys coin packs or special preset cars
/// through the store. Start selects the equipped car, then InitializeCarSetup starts a coroutine
/// that every 0.05 s maps the pager's page index to Functionality_CarSetup.Instance.currentItem,
/// derives that item's status from MainScript's ownership and equipment arrays, and redraws
/// buttons, texts and bars. The paging handlers only move the page index and leave the redraw to
/// that loop. Store purchases subscribe to StoreManager notifications once BuyItem accepts a
/// request, and every completion handler unsubscribes all four before switching panels.
/// </summary>
public class Navigation_CarSetup : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Panel switcher for the panel fields below; the flows here call DismissAll naming the panel
	/// they move to, and BringPanel for each panel they add.
	/// </summary>
	public SimplePanelTransitionManager carSetupPanelManager;

	public UnityEngine.GameObject PANEL_CAR_SETUP_MAIN;

	public UnityEngine.GameObject PANEL_CAR_SETUP_MAIN_PURCHASE_CONFIRMATION;

	public UnityEngine.GameObject PANEL_CAR_SETUP_MAIN_CONFIRM_AND_EQUIP;

	public UnityEngine.GameObject PANEL_CAR_SETUP_MAIN_CONFIRM_AND_EQUIP_SPECIAL;

	public UnityEngine.GameObject PANEL_CAR_SETUP_MAIN_PURCHASE_NOT_ENOUGHT_COINS;

	/// <summary>
	/// Popup layer for the main side; CallPurchaseConfirmation brings it, with a false second
	/// argument, after the confirmation or not-enough-coins panel.
	/// </summary>
	public UnityEngine.GameObject PANEL_CAR_SETUP_MAIN_POPUPS;

	public UnityEngine.GameObject PANEL_CAR_SETUP_STORE;

	public UnityEngine.GameObject PANEL_CAR_SETUP_STORE_PURCHASE_SUCCESS;

	public UnityEngine.GameObject PANEL_CAR_SETUP_STORE_PURCHASE_FAIL;

	public UnityEngine.GameObject PANEL_CAR_SETUP_STORE_PURCHASE_PROCESSING;

	public UnityEngine.GameObject PANEL_CAR_SETUP_STORE_PURCHASE_CANCEL;

	public UnityEngine.GameObject PANEL_CAR_SETUP_STORE_PURCHASE_DISABLED;

	/// <summary>
	/// Store-side popup layer, brought with a false second argument after the store panel or after
	/// a coin-pack result panel.
	/// </summary>
	public UnityEngine.GameObject PANEL_CAR_SETUP_STORE_POPUPS;

	public UnityEngine.GameObject topBtn_carSetup_Car;

	public UnityEngine.GameObject topBtn_carSetup_Car_Arrow;

	public tk2dSprite topBtn_carSetup_Car_Icon;

	public UnityEngine.GameObject topBtn_carSetup_Engine;

	public UnityEngine.GameObject topBtn_carSetup_Engine_Arrow;

	public tk2dSprite topBtn_carSetup_Engine_Icon;

	public UnityEngine.GameObject topBtn_carSetup_Chassi;

	public UnityEngine.GameObject topBtn_carSetup_Chassi_Arrow;

	public tk2dSprite topBtn_carSetup_Chassi_Icon;

	public UnityEngine.GameObject topBtn_carSetup_Wheel;

	public UnityEngine.GameObject topBtn_carSetup_Wheel_Arrow;

	public tk2dSprite topBtn_carSetup_Wheel_Icon;

	/// <summary>
	/// UpdateInterface uses this pager's currentPageIndex as the index into the current category's
	/// item array, and ConfigureItemsPaging sets maxPages to that array's length, which keeps the
	/// index in range.
	/// </summary>
	public PagingMarker carSetupItemsPaging;

	public tk2dTextMesh carSetupItemsName;

	public tk2dTextMesh carSetupItemsPrice;

	public tk2dTextMesh carSetupItemsNamePopUp;

	public tk2dTextMesh carSetupItemsPricePopUp;

	public tk2dTextMesh carSetup_playerCoins;

	public tk2dTextMesh carSetup_playerCoinsPopUp;

	/// <summary>
	/// Each stat has three bars: blue is first set to the equipped value, green stretches to the
	/// preview when the preview is higher, and red holds the equipped value when it is not; the
	/// unused one shrinks to 0.01.
	/// </summary>
	public tk2dSlicedSprite carSetup_SlicedBar_Accel_Blue;

	public tk2dSlicedSprite carSetup_SlicedBar_Accel_Green;

	public tk2dSlicedSprite carSetup_SlicedBar_Accel_Red;

	public tk2dSlicedSprite carSetup_SlicedBar_Speed_Blue;

	public tk2dSlicedSprite carSetup_SlicedBar_Speed_Green;

	public tk2dSlicedSprite carSetup_SlicedBar_Speed_Red;

	public tk2dSlicedSprite carSetup_SlicedBar_Grip_Blue;

	public tk2dSlicedSprite carSetup_SlicedBar_Grip_Green;

	public tk2dSlicedSprite carSetup_SlicedBar_Grip_Red;

	public UnityEngine.GameObject carSetup_Btn_Buy;

	public UnityEngine.GameObject carSetup_Btn_Equip;

	public UnityEngine.GameObject carSetup_Label_Equipped;

	public UnityEngine.GameObject carSetup_Btn_BuyIAP;

	/// <summary>
	/// One preview object per coin pack, indexed by the popupIndex 0 to 5 that the BuyCoinPack
	/// wrappers pass.
	/// </summary>
	public UnityEngine.GameObject[] coinStore_PopUp_ChosenPack;

	public tk2dTextMesh coinStore_PopUp_PlayerCoins;

	public UnityEngine.GameObject carSetup_SpecialCar_Info;

	public UnityEngine.GameObject carSetup_SpecialCar_Middle_Title;

	public UnityEngine.GameObject carSetup_SpecialCar_Middle_Locked;

	public UnityEngine.GameObject carSetup_SpecialCar_Price_Info;

	public tk2dTextMesh carSetup_SpecialCar_Price_Txt;

	public UnityEngine.GameObject carSetup_LowerCenter_Info;

	public UnityEngine.GameObject carSetup_LowerLeft_Info;

	/// <summary>
	/// Page restored when the Car tab is chosen; in this class it is set only in Start, to the
	/// equipped car index Equipamentos[0].
	/// </summary>
	public int lastCarSelected;

	private UnityEngine.GameObject lastModelActive;

	/// <summary>
	/// These values 0 to 5 match the popupIndex literals that BuyCoinPackBasic through
	/// BuyCoinPackSupreme pass.
	/// </summary>
	public const int coinPack_Basic = 0;

	public const int coinPack_Great = 1;

	public const int coinPack_Rich = 2;

	public const int coinPack_Millionaire = 3;

	public const int coinPack_Presidential = 4;

	public const int coinPack_Supreme = 5;

	private static Navigation_CarSetup _instance;

	/// <summary>
	/// Countdown used by GetFreeCoins; while it is above 0 the featured full-screen offer is not
	/// requested.
	/// </summary>
	private int featuredAppOfferCounter;

	/// <summary>
	/// Set in Awake, so it stays null until the first instance wakes.
	/// </summary>
	public static Navigation_CarSetup Instance
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{
		// A later duplicate destroys only this component, not its GameObject; the code goes on
		// after Destroy, so the PlayerPrefs check below runs in both branches and MainScript data
		// is loaded before Start reads Equipamentos.
		if (_instance != null && _instance != this)
		{
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			_instance = this;
		}
		if (!MainScript.IsPlayerPrefsLoaded())
		{
			MainScript.LoadAllPlayerPrefsVariables();
		}
	}

	private void Start()
	{
		// currentItem must point at the equipped car before InitializeCarSetup, because
		// SelectCarSetupCategoryCar reads currentItem.isSpecial.
		Functionality_CarSetup.Instance.currentCategory = Functionality_CarSetup.CategoryTabs.Car;
		Functionality_CarSetup.Instance.currentItem = Functionality_CarSetup.Instance.carItems[MainScript.Equipamentos[0]];
		this.lastCarSelected = MainScript.Equipamentos[0];
		this.InitializeCarSetup();
		// Escape goes to CallMainMenu; the popup flows replace this with CancelPopup, and
		// CancelPopup restores it.
		SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
	}

	public void CallMainMenu()
	{
		// nextLevel is set first so it already holds the target scene name when the loading scene
		// is loaded.
		Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
		UnityEngine.Application.LoadLevel("Loading_Plus_Mobile_New");
	}

	public void InitializeCarSetup()
	{
		// ConfigureItemsPaging runs here and again inside SelectCarSetupCategoryCar; the poll loop
		// starts last, so its first tick sees the Car category already set up.
		this.ConfigureItemsPaging();
		this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_MAIN);
		this.SelectCarSetupCategoryCar();
		base.StartCoroutine(this.CallCoUpdate());
	}

	public void ConfigureItemsPaging()
	{
		// Car restores the last car page, and every other category opens at page 0; for example,
		// with lastCarSelected 3 and 20 car items the pager gets maxPages 20 and index 3.
		switch (Functionality_CarSetup.Instance.currentCategory)
		{
		case Functionality_CarSetup.CategoryTabs.Car:
			this.carSetupItemsPaging.maxPages = Functionality_CarSetup.Instance.carItems.Length;
			this.carSetupItemsPaging.currentPageIndex = this.lastCarSelected;
			break;
		case Functionality_CarSetup.CategoryTabs.Engine:
			this.carSetupItemsPaging.maxPages = Functionality_CarSetup.Instance.engineItems.Length;
			this.carSetupItemsPaging.currentPageIndex = 0;
			break;
		case Functionality_CarSetup.CategoryTabs.Chassi:
			this.carSetupItemsPaging.maxPages = Functionality_CarSetup.Instance.chassiItems.Length;
			this.carSetupItemsPaging.currentPageIndex = 0;
			break;
		case Functionality_CarSetup.CategoryTabs.Wheel:
			this.carSetupItemsPaging.maxPages = Functionality_CarSetup.Instance.wheelItems.Length;
			this.carSetupItemsPaging.currentPageIndex = 0;
			break;
		}
		// An enabled pager has its Start run again directly so it takes the new maxPages and
		// index; a disabled one is enabled instead, so Unity can run its Start when it first
		// becomes active.
		if (this.carSetupItemsPaging.enabled)
		{
			this.carSetupItemsPaging.Start();
		}
		else
		{
			this.carSetupItemsPaging.enabled = true;
		}
		// Paints the page indicators for the index just set.
		this.carSetupItemsPaging.SetIndicatorsColor(this.carSetupItemsPaging.currentPageIndex);
	}

	public void CancelPopup()
	{
		// Returning to the main panel alone also ends any purchase popup, so escape goes back to
		// leaving the screen.
		this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_MAIN);
		SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
	}

	/// <summary>
	/// Offers are shown on every call. The featured full-screen offer is only requested when the
	/// counter is 0; if it reports success the counter becomes 5, so calls 2 to 6 skip it while
	/// counting 5 down to 0 and call 7 asks again. A false result leaves the counter at 0, so the
	/// next call asks again.
	/// </summary>
	public void GetFreeCoins()
	{
		TapjoyManager.GetInstance().ShowOffers();
		if (this.featuredAppOfferCounter == 0 && TapjoyManager.GetInstance().ShowFeaturedAppFullScreen())
		{
			this.featuredAppOfferCounter = 5;
		}
		else if (this.featuredAppOfferCounter > 0)
		{
			this.featuredAppOfferCounter--;
		}
	}

	public void FinalizePurchase()
	{
		// Branches on the item type that BuyPresetCar or BuyCoinPack recorded: a coin pack returns
		// to the coin store, a preset car returns to the main panel.
		switch (Store_Mobile.Instance.itemType)
		{
		case Store_Mobile.ItemType.CoinPack:
			this.CallCoinsPurchase();
			break;
		case Store_Mobile.ItemType.PresetCar:
			this.CancelPopup();
			break;
		}
	}

	public void CallCoinsPurchase()
	{
		// Passing null hides every pack preview; models are deactivated so none shows behind the
		// store, and UpdateInterface does not reactivate them while a store panel is current.
		this.ShowOrHideCoinPackPreview(null);
		Functionality_CarSetup.Instance.DeactivateModels();
		this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_STORE);
		this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_STORE_POPUPS, false);
		SimpleAndroidHelper.SetEscapeMethod(this, "CancelPopup");
	}

	public void EquipThisItem()
	{
		Functionality_CarSetup.Instance.EquipItem();
	}

	public void CallPurchaseConfirmation()
	{
		// Special items are paid for through the store, so they skip the coin check and go
		// straight to confirmation.
		if (!Functionality_CarSetup.Instance.currentItem.isSpecial)
		{
			// The player's coins only need to equal the price: 1500 coins against a price of 1500
			// opens the confirmation, 1499 opens the not-enough-coins panel.
			if ((float)MainScript.getGrana() >= Functionality_CarSetup.Instance.currentItem.itemPrice)
			{
				this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_MAIN_PURCHASE_CONFIRMATION);
			}
			else
			{
				this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_MAIN_PURCHASE_NOT_ENOUGHT_COINS);
			}
		}
		else
		{
			this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_MAIN_PURCHASE_CONFIRMATION);
		}
		this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_MAIN_POPUPS, false);
		SimpleAndroidHelper.SetEscapeMethod(this, "CancelPopup");
	}

	public void BuyThisItem()
	{
		// No coin check is made here; affordability is checked in CallPurchaseConfirmation before
		// the confirmation panel that leads here is shown. The main panel is restored before
		// BuyItem, and the confirm-and-equip panel is added afterwards.
		this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_MAIN);
		Functionality_CarSetup.Instance.BuyItem();
		this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_MAIN_CONFIRM_AND_EQUIP);
	}

	public void EquipAfterPurchase()
	{
		// Equips first, then CancelPopup returns to the main panel and restores the escape
		// handler.
		this.EquipThisItem();
		this.CancelPopup();
	}

	public void CarSetupItemPageUp()
	{
		// Only the page index moves here; UpdateInterface turns it into currentItem on the next
		// poll tick.
		this.carSetupItemsPaging.Page(true);
		Functionality_CarSetup.Instance.CheckCurrentEquippedItem();
	}

	public void CarSetupItemPageDown()
	{
		this.carSetupItemsPaging.Page(false);
		Functionality_CarSetup.Instance.CheckCurrentEquippedItem();
	}

	/// <summary>
	/// Runs without end: each pass starts CoUpdate and waits for it to finish, so the interface is
	/// refreshed about every 0.05 s for as long as the coroutine lives.
	/// </summary>
	public System.Collections.IEnumerator CallCoUpdate()
	{
		for (;;)
		{
			yield return base.StartCoroutine(this.CoUpdate());
		}
	}

	private System.Collections.IEnumerator CoUpdate()
	{
		// One tick: redraw, check the equipped item, then wait 0.05 s before the outer loop starts
		// the next tick.
		this.UpdateInterface();
		Functionality_CarSetup.Instance.CheckCurrentEquippedItem();
		yield return new UnityEngine.WaitForSeconds(0.05f);
		yield break;
	}

	public void UpdateInterface()
	{
		// Skips the redraw while the Functionality_CarSetup singleton is missing.
		if (Functionality_CarSetup.Instance == null)
		{
			return;
		}
		// All three coin displays show the same MainScript coin count, formatted by HTRUtils.
		this.carSetup_playerCoins.text = HTRUtils.FmtIntToSpecificCulture(MainScript.getGrana());
		this.carSetup_playerCoins.Commit();
		this.coinStore_PopUp_PlayerCoins.text = HTRUtils.FmtIntToSpecificCulture(MainScript.getGrana());
		this.coinStore_PopUp_PlayerCoins.Commit();
		this.carSetup_playerCoinsPopUp.text = HTRUtils.FmtIntToSpecificCulture(MainScript.getGrana());
		this.carSetup_playerCoinsPopUp.Commit();
		// The page index chooses the item within the active category, so every category switch has
		// to go through ConfigureItemsPaging to bring the index back into range.
		switch (Functionality_CarSetup.Instance.currentCategory)
		{
		case Functionality_CarSetup.CategoryTabs.Car:
			Functionality_CarSetup.Instance.currentItem = Functionality_CarSetup.Instance.carItems[this.carSetupItemsPaging.currentPageIndex];
			break;
		case Functionality_CarSetup.CategoryTabs.Engine:
			Functionality_CarSetup.Instance.currentItem = Functionality_CarSetup.Instance.engineItems[this.carSetupItemsPaging.currentPageIndex];
			break;
		case Functionality_CarSetup.CategoryTabs.Chassi:
			Functionality_CarSetup.Instance.currentItem = Functionality_CarSetup.Instance.chassiItems[this.carSetupItemsPaging.currentPageIndex];
			break;
		case Functionality_CarSetup.CategoryTabs.Wheel:
			Functionality_CarSetup.Instance.currentItem = Functionality_CarSetup.Instance.wheelItems[this.carSetupItemsPaging.currentPageIndex];
			break;
		}
		// Status comes from MainScript: the ownership array for the item type, indexed by
		// itemIndex, and the equipment slot for that type (0 for cars, 1 for chassis, 4 for
		// wheels, 8 for engines). Owned and matching the slot gives Equipped, owned otherwise
		// gives Bought, and not owned gives Available.
		switch (Functionality_CarSetup.Instance.currentItem.itemType)
		{
		case CarSetupItem.ItemType.Car:
			// A free, non-special item is marked owned in MainScript the first time it is shown;
			// the check below then sets it to Equipped or Bought.
			if (Functionality_CarSetup.Instance.currentItem.itemPrice == 0f && !Functionality_CarSetup.Instance.currentItem.isSpecial)
			{
				MainScript.Carenagem[Functionality_CarSetup.Instance.currentItem.itemIndex] = true;
				Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Bought;
			}
			if (MainScript.Carenagem[Functionality_CarSetup.Instance.currentItem.itemIndex])
			{
				// For example, a car with itemIndex 2 that is owned while Equipamentos[0] is 2
				// shows as Equipped; with Equipamentos[0] at 5 it shows as Bought.
				if (MainScript.Equipamentos[0] == Functionality_CarSetup.Instance.currentItem.itemIndex)
				{
					Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Equipped;
				}
				else
				{
					Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Bought;
				}
			}
			else
			{
				Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Available;
			}
			break;
		case CarSetupItem.ItemType.Chassi:
			if (Functionality_CarSetup.Instance.currentItem.itemPrice == 0f && !Functionality_CarSetup.Instance.currentItem.isSpecial)
			{
				MainScript.Chassi[Functionality_CarSetup.Instance.currentItem.itemIndex] = true;
				Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Bought;
			}
			if (MainScript.Chassi[Functionality_CarSetup.Instance.currentItem.itemIndex])
			{
				// Chassis use equipment slot 1.
				if (MainScript.Equipamentos[1] == Functionality_CarSetup.Instance.currentItem.itemIndex)
				{
					Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Equipped;
				}
				else
				{
					Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Bought;
				}
			}
			else
			{
				Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Available;
			}
			break;
		case CarSetupItem.ItemType.Wheel:
			if (Functionality_CarSetup.Instance.currentItem.itemPrice == 0f && !Functionality_CarSetup.Instance.currentItem.isSpecial)
			{
				MainScript.Roda[Functionality_CarSetup.Instance.currentItem.itemIndex] = true;
				Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Bought;
			}
			if (MainScript.Roda[Functionality_CarSetup.Instance.currentItem.itemIndex])
			{
				// Wheels use equipment slot 4.
				if (MainScript.Equipamentos[4] == Functionality_CarSetup.Instance.currentItem.itemIndex)
				{
					Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Equipped;
				}
				else
				{
					Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Bought;
				}
			}
			else
			{
				Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Available;
			}
			break;
		case CarSetupItem.ItemType.Engine:
			if (Functionality_CarSetup.Instance.currentItem.itemPrice == 0f && !Functionality_CarSetup.Instance.currentItem.isSpecial)
			{
				MainScript.Motor[Functionality_CarSetup.Instance.currentItem.itemIndex] = true;
				Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Bought;
			}
			if (MainScript.Motor[Functionality_CarSetup.Instance.currentItem.itemIndex])
			{
				// Engines use equipment slot 8.
				if (MainScript.Equipamentos[8] == Functionality_CarSetup.Instance.currentItem.itemIndex)
				{
					Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Equipped;
				}
				else
				{
					Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Bought;
				}
			}
			else
			{
				Functionality_CarSetup.Instance.currentItem.currentItemStatus = CarSetupItem.ItemStatus.Available;
			}
			break;
		}
		switch (Functionality_CarSetup.Instance.currentItem.currentItemStatus)
		{
		case CarSetupItem.ItemStatus.Available:
			// Every action button is hidden first, and only the one that fits the item is shown
			// again.
			this.carSetup_Btn_Buy.SetActive(false);
			this.carSetup_Btn_BuyIAP.SetActive(false);
			this.carSetup_Btn_Equip.SetActive(false);
			this.carSetup_Label_Equipped.SetActive(false);
			// A special item is bought with real money: the IAP button and the special price block
			// appear, and the coin price texts are hidden but still filled with a "$" price.
			if (Functionality_CarSetup.Instance.currentItem.isSpecial)
			{
				this.carSetup_Btn_BuyIAP.SetActive(true);
				this.carSetup_SpecialCar_Price_Info.SetActive(true);
				this.carSetupItemsPrice.gameObject.SetActive(false);
				this.carSetupItemsPricePopUp.gameObject.SetActive(false);
				this.carSetupItemsPrice.text = "$" + HTRUtils.FmtFloatToSpecificCulture(Functionality_CarSetup.Instance.currentItem.itemPrice);
				this.carSetupItemsPrice.Commit();
				this.carSetupItemsPricePopUp.text = "$" + HTRUtils.FmtFloatToSpecificCulture(Functionality_CarSetup.Instance.currentItem.itemPrice);
				this.carSetupItemsPricePopUp.Commit();
			}
			else
			{
				// A normal item is bought with coins, and its price is shown with an "x" prefix on
				// both the screen and the popup.
				this.carSetup_Btn_Buy.SetActive(true);
				this.carSetupItemsPrice.gameObject.SetActive(true);
				this.carSetup_SpecialCar_Price_Txt.gameObject.SetActive(true);
				this.carSetupItemsPricePopUp.gameObject.SetActive(true);
				this.carSetupItemsPrice.text = "x" + HTRUtils.FmtFloatToSpecificCulture(Functionality_CarSetup.Instance.currentItem.itemPrice);
				this.carSetupItemsPrice.Commit();
				this.carSetupItemsPricePopUp.text = "x" + HTRUtils.FmtFloatToSpecificCulture(Functionality_CarSetup.Instance.currentItem.itemPrice);
				this.carSetupItemsPricePopUp.Commit();
			}
			break;
		case CarSetupItem.ItemStatus.Bought:
			this.carSetup_Btn_Buy.SetActive(false);
			this.carSetup_Btn_Equip.SetActive(true);
			this.carSetup_Btn_BuyIAP.SetActive(false);
			this.carSetup_Label_Equipped.SetActive(false);
			this.carSetupItemsPrice.gameObject.SetActive(true);
			this.carSetup_SpecialCar_Price_Info.SetActive(false);
			this.carSetupItemsPrice.text = "BOUGHT";
			this.carSetupItemsPrice.Commit();
			this.carSetupItemsPricePopUp.text = "BOUGHT";
			this.carSetupItemsPricePopUp.Commit();
			break;
		case CarSetupItem.ItemStatus.Equipped:
			this.carSetup_Btn_Buy.SetActive(false);
			this.carSetup_Btn_Equip.SetActive(false);
			this.carSetup_Label_Equipped.SetActive(true);
			this.carSetup_Btn_BuyIAP.SetActive(false);
			this.carSetupItemsPrice.gameObject.SetActive(true);
			this.carSetup_SpecialCar_Price_Info.SetActive(false);
			this.carSetupItemsPrice.text = "EQUIPPED";
			this.carSetupItemsPrice.Commit();
			this.carSetupItemsPricePopUp.text = "EQUIPPED";
			this.carSetupItemsPricePopUp.Commit();
			break;
		}
		// Only special cars change the tabs: the Engine, Chassi and Wheel tabs are dimmed to 0.25
		// opacity and stop calling their methods, so the player stays on the Car tab while a
		// special car is on the page. Special items of other types match no case and leave the
		// tabs as they are.
		if (Functionality_CarSetup.Instance.currentItem.isSpecial)
		{
			switch (Functionality_CarSetup.Instance.currentItem.itemType)
			{
			case CarSetupItem.ItemType.Car:
				this.carSetup_SpecialCar_Info.SetActive(true);
				this.carSetup_SpecialCar_Middle_Title.SetActive(true);
				this.carSetup_LowerCenter_Info.SetActive(false);
				this.carSetup_LowerLeft_Info.SetActive(false);
				SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Chassi_Icon, 0.25f);
				SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Chassi.GetComponentInChildren<tk2dTextMesh>(), 0.25f);
				SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Wheel_Icon, 0.25f);
				SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Wheel.GetComponentInChildren<tk2dTextMesh>(), 0.25f);
				SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Engine_Icon, 0.25f);
				SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Engine.GetComponentInChildren<tk2dTextMesh>(), 0.25f);
				this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().SetTransparency(0.25f);
				this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().SetTransparency(0.25f);
				this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().SetTransparency(0.25f);
				this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().canCallMethod = false;
				this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().canCallMethod = false;
				this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().canCallMethod = false;
				break;
			}
		}
		else
		{
			// A non-special item brings back the normal info blocks and resets all four tabs to
			// full opacity with their methods enabled, which undoes the special-car state.
			this.carSetup_SpecialCar_Info.SetActive(false);
			this.carSetup_SpecialCar_Middle_Title.SetActive(false);
			this.carSetup_SpecialCar_Middle_Locked.SetActive(false);
			this.carSetup_SpecialCar_Price_Info.SetActive(false);
			this.carSetup_LowerCenter_Info.SetActive(true);
			this.carSetup_LowerLeft_Info.SetActive(true);
			this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().SetTransparency(1f);
			this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().SetTransparency(1f);
			this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().SetTransparency(1f);
			this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().SetTransparency(1f);
			SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Car_Icon, 1f);
			SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Chassi_Icon, 1f);
			SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Wheel_Icon, 1f);
			SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Engine_Icon, 1f);
			SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Car.GetComponentInChildren<tk2dTextMesh>(), 1f);
			SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Chassi.GetComponentInChildren<tk2dTextMesh>(), 1f);
			SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Wheel.GetComponentInChildren<tk2dTextMesh>(), 1f);
			SimpleInterfaceManager.Instance.SetObjectTransparency(this.topBtn_carSetup_Engine.GetComponentInChildren<tk2dTextMesh>(), 1f);
			this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().canCallMethod = true;
			this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().canCallMethod = true;
			this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().canCallMethod = true;
			this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().canCallMethod = true;
		}
		this.carSetupItemsName.text = Functionality_CarSetup.Instance.currentItem.itemName;
		this.carSetupItemsNamePopUp.text = Functionality_CarSetup.Instance.currentItem.itemName;
		this.carSetupItemsName.Commit();
		this.carSetupItemsNamePopUp.Commit();
		// A new bar update starts on every tick, and each one applies 0.25 s after its own start,
		// so several overlap and the bars follow the selection with that delay.
		base.StartCoroutine(this.SetBarsProgress());
		// Models are switched only while a main-side panel is current; in store panels, which
		// CallCoinsPurchase opens after deactivating models, this step is skipped.
		if (this.carSetupPanelManager.currentPanel == this.PANEL_CAR_SETUP_MAIN || this.carSetupPanelManager.currentPanel == this.PANEL_CAR_SETUP_MAIN_POPUPS || this.carSetupPanelManager.currentPanel == this.PANEL_CAR_SETUP_MAIN_PURCHASE_CONFIRMATION || this.carSetupPanelManager.currentPanel == this.PANEL_CAR_SETUP_MAIN_PURCHASE_NOT_ENOUGHT_COINS)
		{
			// Passes the current item's object to DeactivateModels when it differs from
			// lastModelActive.
			if (this.lastModelActive != Functionality_CarSetup.Instance.currentItem.gameObject)
			{
				Functionality_CarSetup.Instance.DeactivateModels(Functionality_CarSetup.Instance.currentItem.gameObject);
			}
		}
	}

	private System.Collections.IEnumerator SetBarsProgress()
	{
		// Acceleration, speed and grip are all computed after the same 0.25 s delay.
		yield return new UnityEngine.WaitForSeconds(0.25f);
		this.CalculateAcceleration();
		this.CalculateSpeed();
		this.CalculateGrip();
		yield break;
	}

	private void CalculateSpeed()
	{
		// Equipped speed from MainScript: slot 1 counts half, with integer division, slot 8 counts
		// fully, and the car index adds index/50. With slot 1 = 3, slot 8 = 2 and car 5: 3/2 = 1,
		// (1+1+2) = 4, 4/10/1.4 ≈ 0.286, plus 5/50 = 0.1, giving ≈ 0.386.
		float currentValue = (1f + MainScript.Equipamentos[1] / 2 + MainScript.Equipamentos[8]) / 10f / 1.4f + MainScript.Equipamentos[0] / 50f;
		float previewValue = 0f;
		// Items flagged special get fixed bar values keyed by itemIndex 16 to 19; any other
		// special index leaves previewValue at 0, so the bar shrinks to nothing.
		if (Functionality_CarSetup.Instance.currentItem.isSpecial)
		{
			switch (Functionality_CarSetup.Instance.currentItem.itemIndex)
			{
			case 16:
				previewValue = 0.87f;
				break;
			case 17:
				previewValue = 0.9f;
				break;
			case 18:
				previewValue = 0.92f;
				break;
			case 19:
				previewValue = 1f;
				break;
			}
		}
		else
		{
			// The preview uses the same formula on Functionality_CarSetup.EquippedItems, where
			// index 3 takes the place of Equipamentos[8] and index 1 and index 0 keep their
			// places.
			previewValue = (1f + Functionality_CarSetup.Instance.EquippedItems[1] / 2 + Functionality_CarSetup.Instance.EquippedItems[3]) / 10f / 1.4f + Functionality_CarSetup.Instance.EquippedItems[0] / 50f;
		}
		// Blue always starts at the equipped value, and the else branch below overwrites it.
		this.carSetup_SlicedBar_Speed_Blue.dimensions = new UnityEngine.Vector2(currentValue, this.carSetup_SlicedBar_Speed_Blue.dimensions.y);
		// Equal values take the else branch: blue becomes the preview, which is the same value,
		// green collapses to 0.01, and red matches blue.
		if (previewValue > currentValue)
		{
			this.carSetup_SlicedBar_Speed_Green.dimensions = new UnityEngine.Vector2(previewValue, this.carSetup_SlicedBar_Speed_Green.dimensions.y);
			this.carSetup_SlicedBar_Speed_Red.dimensions = new UnityEngine.Vector2(0.01f, this.carSetup_SlicedBar_Speed_Red.dimensions.y);
		}
		else
		{
			// When the preview is lower, blue shrinks to it and red shows the full equipped
			// length.
			this.carSetup_SlicedBar_Speed_Blue.dimensions = new UnityEngine.Vector2(previewValue, this.carSetup_SlicedBar_Speed_Blue.dimensions.y);
			this.carSetup_SlicedBar_Speed_Green.dimensions = new UnityEngine.Vector2(0.01f, this.carSetup_SlicedBar_Speed_Green.dimensions.y);
			this.carSetup_SlicedBar_Speed_Red.dimensions = new UnityEngine.Vector2(currentValue, this.carSetup_SlicedBar_Speed_Red.dimensions.y);
		}
	}

	private void CalculateAcceleration()
	{
		// Mirror of the speed formula: slot 1 counts fully and slot 8 counts half, with integer
		// division. With slot 1 = 2, slot 8 = 3 and car 5: 3/2 = 1, (1+2+1) = 4, 4/10/1.4 ≈ 0.286,
		// plus 0.1, giving ≈ 0.386.
		float currentValue = (1f + MainScript.Equipamentos[1] + MainScript.Equipamentos[8] / 2) / 10f / 1.4f + MainScript.Equipamentos[0] / 50f;
		float previewValue = 0f;
		// The same fixed values by itemIndex 16 to 19 as in CalculateSpeed, with their own
		// acceleration figures.
		if (Functionality_CarSetup.Instance.currentItem.isSpecial)
		{
			switch (Functionality_CarSetup.Instance.currentItem.itemIndex)
			{
			case 16:
				previewValue = 0.75f;
				break;
			case 17:
				previewValue = 0.85f;
				break;
			case 18:
				previewValue = 0.9f;
				break;
			case 19:
				previewValue = 0.95f;
				break;
			}
		}
		else
		{
			// EquippedItems[3] again takes the place of Equipamentos[8], here counted half.
			previewValue = (1f + Functionality_CarSetup.Instance.EquippedItems[1] + Functionality_CarSetup.Instance.EquippedItems[3] / 2) / 10f / 1.4f + Functionality_CarSetup.Instance.EquippedItems[0] / 50f;
		}
		this.carSetup_SlicedBar_Accel_Blue.dimensions = new UnityEngine.Vector2(currentValue, this.carSetup_SlicedBar_Accel_Blue.dimensions.y);
		if (previewValue > currentValue)
		{
			this.carSetup_SlicedBar_Accel_Green.dimensions = new UnityEngine.Vector2(previewValue, this.carSetup_SlicedBar_Accel_Green.dimensions.y);
			this.carSetup_SlicedBar_Accel_Red.dimensions = new UnityEngine.Vector2(0.01f, this.carSetup_SlicedBar_Accel_Red.dimensions.y);
		}
		else
		{
			this.carSetup_SlicedBar_Accel_Blue.dimensions = new UnityEngine.Vector2(previewValue, this.carSetup_SlicedBar_Accel_Blue.dimensions.y);
			this.carSetup_SlicedBar_Accel_Green.dimensions = new UnityEngine.Vector2(0.01f, this.carSetup_SlicedBar_Accel_Green.dimensions.y);
			this.carSetup_SlicedBar_Accel_Red.dimensions = new UnityEngine.Vector2(currentValue, this.carSetup_SlicedBar_Accel_Red.dimensions.y);
		}
	}

	private void CalculateGrip()
	{
		// Grip counts slot 1 once and slot 4 twice, over 18. With slot 1 = 2 and slot 4 = 3:
		// (1+2+3+3)/18 = 9/18 = 0.5.
		float currentValue = (1f + MainScript.Equipamentos[1] + MainScript.Equipamentos[4] + MainScript.Equipamentos[4]) / 18f;
		float previewValue = 0f;
		if (Functionality_CarSetup.Instance.currentItem.isSpecial)
		{
			switch (Functionality_CarSetup.Instance.currentItem.itemIndex)
			{
			case 16:
				previewValue = 0.65f;
				break;
			case 17:
				previewValue = 0.75f;
				break;
			case 18:
				previewValue = 0.9f;
				break;
			case 19:
				previewValue = 1f;
				break;
			}
		}
		else
		{
			// EquippedItems[2] takes the place of Equipamentos[4] and is counted twice in the same
			// way.
			previewValue = (1f + Functionality_CarSetup.Instance.EquippedItems[1] + Functionality_CarSetup.Instance.EquippedItems[2] + Functionality_CarSetup.Instance.EquippedItems[2]) / 18f;
		}
		this.carSetup_SlicedBar_Grip_Blue.dimensions = new UnityEngine.Vector2(currentValue, this.carSetup_SlicedBar_Grip_Blue.dimensions.y);
		if (previewValue > currentValue)
		{
			this.carSetup_SlicedBar_Grip_Green.dimensions = new UnityEngine.Vector2(previewValue, this.carSetup_SlicedBar_Grip_Green.dimensions.y);
			this.carSetup_SlicedBar_Grip_Red.dimensions = new UnityEngine.Vector2(0.01f, this.carSetup_SlicedBar_Grip_Red.dimensions.y);
		}
		else
		{
			this.carSetup_SlicedBar_Grip_Blue.dimensions = new UnityEngine.Vector2(previewValue, this.carSetup_SlicedBar_Grip_Blue.dimensions.y);
			this.carSetup_SlicedBar_Grip_Green.dimensions = new UnityEngine.Vector2(0.01f, this.carSetup_SlicedBar_Grip_Green.dimensions.y);
			this.carSetup_SlicedBar_Grip_Red.dimensions = new UnityEngine.Vector2(currentValue, this.carSetup_SlicedBar_Grip_Red.dimensions.y);
		}
	}

	public void SelectCarSetupCategoryCar()
	{
		Functionality_CarSetup.Instance.currentCategory = Functionality_CarSetup.CategoryTabs.Car;
		// Reloads EquippedItems so the preview bars start from what is equipped before paging
		// begins.
		Functionality_CarSetup.Instance.LoadEquippedItems();
		// Restores the pager to lastCarSelected; unlike the other tabs, no immediate
		// UpdateInterface call is made, so the next poll tick does the redraw.
		this.ConfigureItemsPaging();
		// currentItem is still the last item shown, which after Start is the equipped car; the
		// equipped wheel, slot 4, is applied to the car at lastCarSelected only when that item is
		// not special.
		if (!Functionality_CarSetup.Instance.currentItem.isSpecial)
		{
			CarModelHelper.Instance.SetWheel(MainScript.Equipamentos[4], Functionality_CarSetup.Instance.carItems[this.lastCarSelected]);
		}
		// The chosen tab gets the helper's selected color and the others the default; icons take
		// the matching color from the same helper, and only the chosen tab's arrow stays active.
		this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Car_Icon.color = this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().selectedColor);
		this.topBtn_carSetup_Engine_Icon.color = this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Chassi_Icon.color = this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Wheel_Icon.color = this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Car_Arrow.SetActive(true);
		this.topBtn_carSetup_Engine_Arrow.SetActive(false);
		this.topBtn_carSetup_Chassi_Arrow.SetActive(false);
		this.topBtn_carSetup_Wheel_Arrow.SetActive(false);
	}

	public void SelectCarSetupCategoryEngine()
	{
		Functionality_CarSetup.Instance.currentCategory = Functionality_CarSetup.CategoryTabs.Engine;
		Functionality_CarSetup.Instance.LoadEquippedItems();
		this.ConfigureItemsPaging();
		// Redraws at once so currentItem becomes page 0 of the engine list before the tab visuals
		// change.
		this.UpdateInterface();
		this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Car_Icon.color = this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Engine_Icon.color = this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().selectedColor);
		this.topBtn_carSetup_Chassi_Icon.color = this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Wheel_Icon.color = this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Car_Arrow.SetActive(false);
		this.topBtn_carSetup_Engine_Arrow.SetActive(true);
		this.topBtn_carSetup_Chassi_Arrow.SetActive(false);
		this.topBtn_carSetup_Wheel_Arrow.SetActive(false);
	}

	public void SelectCarSetupCategoryChassi()
	{
		Functionality_CarSetup.Instance.currentCategory = Functionality_CarSetup.CategoryTabs.Chassi;
		Functionality_CarSetup.Instance.LoadEquippedItems();
		this.ConfigureItemsPaging();
		// Same sequence as the Engine tab, for chassis.
		this.UpdateInterface();
		this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Car_Icon.color = this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Engine_Icon.color = this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Chassi_Icon.color = this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().selectedColor);
		this.topBtn_carSetup_Wheel_Icon.color = this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Car_Arrow.SetActive(false);
		this.topBtn_carSetup_Engine_Arrow.SetActive(false);
		this.topBtn_carSetup_Chassi_Arrow.SetActive(true);
		this.topBtn_carSetup_Wheel_Arrow.SetActive(false);
	}

	public void SelectCarSetupCategoryWheel()
	{
		Functionality_CarSetup.Instance.currentCategory = Functionality_CarSetup.CategoryTabs.Wheel;
		Functionality_CarSetup.Instance.LoadEquippedItems();
		this.ConfigureItemsPaging();
		// Same sequence as the Engine tab, for wheels.
		this.UpdateInterface();
		this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		this.topBtn_carSetup_Car_Icon.color = this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Car.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Engine_Icon.color = this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Engine.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Chassi_Icon.color = this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Chassi.GetComponent<SimpleButtonHelper>().defaultColor);
		this.topBtn_carSetup_Wheel_Icon.color = this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().GetColor(this.topBtn_carSetup_Wheel.GetComponent<SimpleButtonHelper>().selectedColor);
		this.topBtn_carSetup_Car_Arrow.SetActive(false);
		this.topBtn_carSetup_Engine_Arrow.SetActive(false);
		this.topBtn_carSetup_Chassi_Arrow.SetActive(false);
		this.topBtn_carSetup_Wheel_Arrow.SetActive(true);
	}

	public void BuyPresetCar()
	{
		int num;
		// Maps special car itemIndex 16, 17, 18, 19 to store items 10, 11, 12, 13; any other index
		// returns without touching the store or the panels.
		switch (Functionality_CarSetup.Instance.currentItem.itemIndex)
		{
		case 16:
			num = 10;
			break;
		case 17:
			num = 11;
			break;
		case 18:
			num = 12;
			break;
		case 19:
			num = 13;
			break;
		default:
			return;
		}
		// Store flags are set before the request, and the processing panel becomes the only panel
		// while it is pending.
		Store_Mobile.Instance.processList = true;
		Store_Mobile.Instance.earnedCoinsActive = false;
		this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_STORE_PURCHASE_PROCESSING);
		// itemType is recorded before BuyItem, because the completion handlers and
		// FinalizePurchase branch on it.
		Store_Mobile.Instance.itemType = Store_Mobile.ItemType.PresetCar;
		// Callbacks are attached only when BuyItem accepts the request; a refused request goes
		// straight to the failure panel.
		if (Store_Mobile.Instance.BuyItem(num))
		{
			this.RegisterPurchaseCallbacks();
		}
		else
		{
			this.CompletePurchaseFailed();
		}
	}

	public void BuyCoinPack(Store_Mobile.ItemToBuy pack, int popupIndex)
	{
		Store_Mobile.Instance.processList = true;
		Store_Mobile.Instance.earnedCoinsActive = false;
		// Shows only the chosen pack's preview, so popupIndex must be a valid index into
		// coinStore_PopUp_ChosenPack.
		this.ShowOrHideCoinPackPreview(this.coinStore_PopUp_ChosenPack[popupIndex]);
		this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_STORE_PURCHASE_PROCESSING);
		Store_Mobile.Instance.itemType = Store_Mobile.ItemType.CoinPack;
		// The enum value cast to int is the store item number; as in BuyPresetCar, a true result
		// attaches the callbacks and a false one fails at once.
		if (Store_Mobile.Instance.BuyItem((int)pack))
		{
			this.RegisterPurchaseCallbacks();
		}
		else
		{
			this.CompletePurchaseFailed();
		}
	}

	public void BuyCoinPackBasic()
	{
		// Each wrapper pairs a pack with its preview index 0 to 5 so the buttons can call a method
		// without arguments.
		this.BuyCoinPack(Store_Mobile.ItemToBuy.BasicCoinsPack, 0);
	}

	public void BuyCoinPackGreat()
	{
		this.BuyCoinPack(Store_Mobile.ItemToBuy.GreatCoinsPack, 1);
	}

	public void BuyCoinPackRich()
	{
		this.BuyCoinPack(Store_Mobile.ItemToBuy.RichCoinsPack, 2);
	}

	public void BuyCoinPackMillionaire()
	{
		this.BuyCoinPack(Store_Mobile.ItemToBuy.MillionaireCoinsPack, 3);
	}

	public void BuyCoinPackPresidential()
	{
		this.BuyCoinPack(Store_Mobile.ItemToBuy.PresidentialCoinsPack, 4);
	}

	public void BuyCoinPackSupreme()
	{
		this.BuyCoinPack(Store_Mobile.ItemToBuy.SupremeCoinsPack, 5);
	}

	private void ShowOrHideCoinPackPreview(UnityEngine.GameObject except)
	{
		foreach (UnityEngine.GameObject gameObject in this.coinStore_PopUp_ChosenPack)
		{
			// Every preview is turned off, and only the one equal to except is turned on again, so
			// a null except hides them all.
			gameObject.SetActive(false);
			// The UnityEngine.Object bool conversion makes this false for null and for destroyed
			// objects.
			if (except && gameObject == except)
			{
				gameObject.SetActive(true);
			}
		}
	}

	private void RegisterPurchaseCallbacks()
	{
		StoreManager manager = Store_Mobile.Instance.manager;
		// The string overloads are the ones bound here, since the Cancelled and Disabled handlers
		// only exist in that form; the parameterless forms are for direct calls.
		manager.PurchaseSuccessNotification += new StoreManager.ResponseNotification(this.CompletePurchaseSuccess);
		manager.PurchaseCancelledNotification += new StoreManager.ResponseNotification(this.CompletePurchaseCancelled);
		manager.PurchaseFailedNotification += new StoreManager.ResponseNotification(this.CompletePurchaseFailed);
		manager.PurchasesDisabledNotification += new StoreManager.ResponseNotification(this.CompletePurchaseDisabled);
	}

	private void UnregisterPurchaseCallbacks()
	{
		StoreManager manager = Store_Mobile.Instance.manager;
		// new delegates built from the same instance and method compare equal to the ones added,
		// so these removals undo RegisterPurchaseCallbacks.
		manager.PurchaseSuccessNotification -= new StoreManager.ResponseNotification(this.CompletePurchaseSuccess);
		manager.PurchaseCancelledNotification -= new StoreManager.ResponseNotification(this.CompletePurchaseCancelled);
		manager.PurchaseFailedNotification -= new StoreManager.ResponseNotification(this.CompletePurchaseFailed);
		manager.PurchasesDisabledNotification -= new StoreManager.ResponseNotification(this.CompletePurchaseDisabled);
	}

	private void CompletePurchaseSuccess()
	{
		// Unsubscribing first means later store notifications no longer reach this screen.
		this.UnregisterPurchaseCallbacks();
		this.carSetupPanelManager.DismissPanel(this.PANEL_CAR_SETUP_STORE_PURCHASE_PROCESSING);
		// A coin pack shows the success panel with the store popup layer; a preset car adds the
		// special confirm-and-equip panel on top of whatever is showing.
		switch (Store_Mobile.Instance.itemType)
		{
		case Store_Mobile.ItemType.CoinPack:
			this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_STORE_PURCHASE_SUCCESS);
			this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_STORE_POPUPS, false);
			break;
		case Store_Mobile.ItemType.PresetCar:
			this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_MAIN_CONFIRM_AND_EQUIP_SPECIAL);
			break;
		}
	}

	/// <summary>
	/// Matches StoreManager's notification signature; the item id is not used.
	/// </summary>
	private void CompletePurchaseSuccess(string aItemID)
	{
		this.CompletePurchaseSuccess();
	}

	private void CompletePurchaseFailed()
	{
		// Also called directly when BuyItem refuses a request, before any callbacks were added.
		this.UnregisterPurchaseCallbacks();
		this.carSetupPanelManager.DismissPanel(this.PANEL_CAR_SETUP_STORE_PURCHASE_PROCESSING);
		// The failure panel becomes the only panel; coin packs then get the store popup layer
		// back, and preset cars get nothing more.
		this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_STORE_PURCHASE_FAIL);
		switch (Store_Mobile.Instance.itemType)
		{
		case Store_Mobile.ItemType.CoinPack:
			this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_STORE_POPUPS, false);
			break;
		case Store_Mobile.ItemType.PresetCar:
			break;
		}
	}

	/// <summary>
	/// Notification form of the failure handler; the item id is not used.
	/// </summary>
	private void CompletePurchaseFailed(string aItemID)
	{
		this.CompletePurchaseFailed();
	}

	private void CompletePurchaseCancelled(string aItemID)
	{
		// Same shape as the failure handler, ending on the cancel panel.
		this.UnregisterPurchaseCallbacks();
		this.carSetupPanelManager.DismissPanel(this.PANEL_CAR_SETUP_STORE_PURCHASE_PROCESSING);
		this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_STORE_PURCHASE_CANCEL);
		switch (Store_Mobile.Instance.itemType)
		{
		case Store_Mobile.ItemType.CoinPack:
			this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_STORE_POPUPS, false);
			break;
		case Store_Mobile.ItemType.PresetCar:
			break;
		}
	}

	private void CompletePurchaseDisabled(string aItemID)
	{
		// Same shape as the failure handler, ending on the purchases-disabled panel.
		this.UnregisterPurchaseCallbacks();
		this.carSetupPanelManager.DismissPanel(this.PANEL_CAR_SETUP_STORE_PURCHASE_PROCESSING);
		this.carSetupPanelManager.DismissAll(this.PANEL_CAR_SETUP_STORE_PURCHASE_DISABLED);
		switch (Store_Mobile.Instance.itemType)
		{
		case Store_Mobile.ItemType.CoinPack:
			this.carSetupPanelManager.BringPanel(this.PANEL_CAR_SETUP_STORE_POPUPS, false);
			break;
		case Store_Mobile.ItemType.PresetCar:
			break;
		}
	}
}

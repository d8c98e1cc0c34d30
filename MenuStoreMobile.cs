/*
 * Grants and revokes in-app store items for a Unity menu by polling the shared BillingFacadeObject
 * state every frame. BuyItem starts a purchase and arms the polling; Update then takes the head of
 * the purchased or refunded queue, maps its product ID to an ItemToBuy value, and calls
 * ProcessItemBought or ProcessRefund. Those methods change coins, unlock flags and part ownership
 * in MainScript, persist them through PlayerPrefsX, and write a result message. After each handled
 * purchase a result panel is raised, and nothing more is processed until Fechar or confirmarCompra
 * clears earnedCoinsActive. A refund that costs more coins than the player holds is recovered by
 * taking back owned parts in TakeItemsBack.
 */
using UnityEngine;

public class MenuStoreMobile : MonoBehaviour 
{
	private const string BASIC_COINS_PACK = "com.galbelor.htr.basic_coins_pack";
	private const string GREAT_COINS_PACK = "com.galbelor.htr.great_coins_pack";
	private const string RICH_COINS_PACK = "com.galbelor.htr.rich__coins_pack";
	private const string MILLIONAIRE_COINS_PACK = "com.galbelor.htr.millionaire_coins_pack";
	private const string PRESIDENTIAL_COINS_PACK = "com.galbelor.htr.presidential_coins_pack";
	private const string SUPREME_COINS_PACK = "com.galbelor.htr.supreme_coins_pack";

	private const string UNLOCK_ADVANCED_LEVEL = "com.galbelor.htr.unlock_advanced_level";
	private const string UNLOCK_PRO_LEVEL = "com.galbelor.htr.unlock_pro_level";

	private const string EXTRA_TRACK_SET_1 = "com.galbelor.htr.trackset1";
	private const string TESTE_PACK = "com.galbelor.htr.test002";

	private const string SAMPLE_COINS_PACK = "com.galbelor.htr.sample_coinpack";

	private const string SPECIAL_CAR_1 = "com.galbelor.htr.special_car_1";
	private const string SPECIAL_CAR_2 = "com.galbelor.htr.special_car_2";
	private const string SPECIAL_CAR_3 = "com.galbelor.htr.special_car_3";
	private const string SPECIAL_CAR_4 = "com.galbelor.htr.special_car_4";

	/// <summary>
	/// Numeric values matter: GetPackName casts raw ints to these members, and ProcessItemBought
	/// derives message text from the ranges TrackSet1 (9) and SpecialCar1 to SpecialCar4 (10 to
	/// 13).
	/// </summary>
	public enum ItemToBuy {
		BasicCoinsPack=1,
		GreatCoinsPack,
		RichCoinsPack,
		MillionaireCoinsPack,
		PresidentialCoinsPack,
		SupremeCoinsPack,
		AdvancedLevelUnlock,
		ProLevelUnlock,
		TrackSet1,
		SpecialCar1,
		SpecialCar2,
		SpecialCar3,
		SpecialCar4,
		TestePack = 100,
		SampleCoinsPack = 101
	}

	/// <summary>
	/// Starts as 0, which no member names, so it counts as an invalid item until BuyItem or the
	/// purchased queue sets it.
	/// </summary>
	ItemToBuy itemToBuy = new ItemToBuy();
	/// <summary>
	/// Set by BuyItem and read only by the editor path in Update, where it stands in for a store
	/// reply.
	/// </summary>
	bool checkTransaction=false;
	float time,timeout;
	/// <summary>
	/// Set true when the store reports cancel or failure, and cleared after a successful grant.
	/// </summary>
	bool errorProblemItunes=false;
	float timerToShowErrorMessage = 0;

	/// <summary>
	/// Element 0 is toggled by the extra track set: hidden on purchase, shown again on refund.
	/// </summary>
	public GameObject[] locks;

	public SpriteText earnedMessage;
	/// <summary>
	/// Every result message is written to both earnedMessage and this mesh, through msgTk2dtexto.
	/// </summary>
	public tk2dTextMesh mensagemCompra;

	/// <summary>
	/// Stays false until the first BuyItem call, so Update handles no purchases and no refunds
	/// before then.
	/// </summary>
	public bool processList;
	/// <summary>
	/// True while the result panel is up; it blocks all processing in Update, so at most one
	/// purchase result is shown per dismissal.
	/// </summary>
	public bool earnedCoinsActive;
	public MenuInicialMobile menuInicialMobile;

	/// <summary>
	/// Clears the blocking flag without hiding the panel, unlike Fechar.
	/// </summary>
	private void confirmarCompra(){
		earnedCoinsActive = false;
	}

	void Start () {
		checkTransaction=false;
		errorProblemItunes=false;
		timerToShowErrorMessage=0;

		processList= false;
	}

	
	/// <summary>
	/// The editor branch handles the purchase and returns straight away, so refunds are looked at
	/// only on frames when no purchase was handled in the editor.
	/// </summary>
	void Update () {
		if(processList){
			if(!earnedCoinsActive){
				// In the editor, no store reply is awaited: a pending BuyItem call or any queued
				// purchase is granted at once.
				if(Application.isEditor && (checkTransaction || BillingFacadeObject.purchasedList.Count>0)){
					//gambiarra para simular transacao OK
					if(BillingFacadeObject.purchasedList.Count>0)
						itemToBuy = GetItemIDByName(BillingFacadeObject.purchasedList[0]);
					// The head is removed only when the grant succeeds; the panel is raised either
					// way.
					if(ProcessItemBought()){
						errorProblemItunes=false;
						if(BillingFacadeObject.purchasedList.Count>0)
							BillingFacadeObject.purchasedList.RemoveAt(0);
						BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
					}
					checkTransaction = false;
					menuInicialMobile.BringDismissEarnedCoins(true);
					earnedCoinsActive = true;
					return;
				} else {
					// On a device, the branch is entered once the store leaves its processing
					// state, or whenever the purchased queue holds a name.
					if(BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO || 
					   BillingFacadeObject.status == BillingFacadeObject.Estado.CANCELADO || BillingFacadeObject.status == BillingFacadeObject.Estado.FALHA || BillingFacadeObject.purchasedList.Count>0){
						if(BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO || BillingFacadeObject.purchasedList.Count>0){
							print("Transacao finalizada com sucesso ");
							// A purchase with this fixed test product ID is dropped with no grant
							// and no panel, and the rest of the frame is skipped.
							if("com.galbelor.htr.test" == BillingFacadeObject.purchasedList[0]) {
								BillingFacadeObject.purchasedList.RemoveAt(0);
								return;
							}
							itemToBuy = GetItemIDByName(BillingFacadeObject.purchasedList[0]);
							// A failed grant leaves the name at the head of the queue, so it is
							// tried again once the panel is dismissed.
							if(ProcessItemBought()){
								errorProblemItunes=false;
								BillingFacadeObject.purchasedList.RemoveAt(0);
							}
						}else{
							// Cancel and failure share this message; the queue is not touched.
							print("Transacao finalizada com erro: ");
							errorProblemItunes=true;
							timerToShowErrorMessage=0;
							earnedMessage.Text = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.";
							msgTk2dtexto(earnedMessage.Text);
						}
						// Resetting to IDLE stops the branch from firing again on the next frame
						// unless more names are queued.
						BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
						checkTransaction = false;

						menuInicialMobile.BringDismissEarnedCoins(true);
						earnedCoinsActive = true;
					}
				}
				// One refund is handled per frame, from the head of the refunded queue.
				if(BillingFacadeObject.refundedList.Count>0){
					if("com.galbelor.htr.test" == BillingFacadeObject.refundedList[0]) {
						BillingFacadeObject.refundedList.RemoveAt(0);
						return;
					}
					Debug.Log("refund count: "+BillingFacadeObject.refundedList.Count);
					// An unknown name maps to 0; ProcessRefund then returns false, and the name
					// stays at the head and is retried each frame.
					ItemToBuy item = GetItemIDByName(BillingFacadeObject.refundedList[0]);
					
					if(ProcessRefund(item)){
						BillingFacadeObject.refundedList.RemoveAt(0);
						
						// All ownership arrays and coins are saved, because TakeItemsBack may have
						// cleared parts and equipped slots in memory.
						PlayerPrefsX.SetIntArray("Equipamentos", MainScript.Equipamentos);
						PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
						PlayerPrefsX.SetBoolArray("Chassi", MainScript.Chassi);
						PlayerPrefsX.SetBoolArray("Roda", MainScript.Roda);
						PlayerPrefsX.SetBoolArray("Motor", MainScript.Motor);
						PlayerPrefsX.SetInt("grana", (int)MainScript.getGrana());
						
						// Reloading through the Loading scene makes the menus rebuild from the
						// changed state.
						Application.LoadLevel("Loading");
					} else {
						Debug.Log("failed refund " +BillingFacadeObject.refundedList[0]);
					}
				}	
			}
		}
	}
	
	/// <summary>
	/// Hides the result panel and lets Update handle the next queued item.
	/// </summary>
	public void Fechar(){
		menuInicialMobile.BringDismissEarnedCoins(false);
		earnedCoinsActive = false;
	}

	private void msgTk2dtexto(string texto){
		mensagemCompra.text = texto;
		mensagemCompra.Commit();
	}
	/// <summary>
	/// Grants the item in itemToBuy and returns whether it was a known item. Coin packs only set
	/// earnedCoins in the switch and are credited below; unlocks and parts are persisted inside the
	/// switch itself.
	/// </summary>
	private bool ProcessItemBought(){
		uint earnedCoins = 0;
		bool state=false;

		switch(itemToBuy){
		case ItemToBuy.BasicCoinsPack: earnedCoins = 30000;
								state=true;
				break;
		case ItemToBuy.GreatCoinsPack: earnedCoins = 70000;
								state=true;
								break;
		case ItemToBuy.RichCoinsPack: earnedCoins = 160000;
								state=true;
								break;
		case ItemToBuy.MillionaireCoinsPack: earnedCoins = 350000;
								state=true;
								break;
		case ItemToBuy.PresidentialCoinsPack: earnedCoins = 1000000;
								state=true;
								break;
		case ItemToBuy.SupremeCoinsPack: earnedCoins = 2000000;
								state=true;
								break;
		case ItemToBuy.SampleCoinsPack: earnedCoins = 500000;
								state=true;
								break;
		case ItemToBuy.AdvancedLevelUnlock: 
			PlayerPrefsX.SetInt("UnlockAdvancedLevel",1);
			MainScript.UnlockedAdvancedLevel = 1;
			state=true;
			break;
		case ItemToBuy.ProLevelUnlock:
			PlayerPrefsX.SetInt("UnlockProLevel",1);
			MainScript.UnlockedProLevel = 1;
			state=true;
			break;
		case ItemToBuy.TrackSet1:
		case ItemToBuy.TestePack:
			PlayerPrefsX.SetInt("editorExtraSet1", 1);
			// The guard keeps an empty locks array from throwing.
			if ( locks.Length >= 1 )
				locks[0].SetActive( false );
			TrackEditor.extraSetUnlocked[0] = true;

			state=true;
			break;
		case ItemToBuy.SpecialCar1:
			// Special cars 1 to 4 are body slots 16 to 19 in Carenagem.
			MainScript.Carenagem[16] = true;
			PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
			state = true;
			break;
		case ItemToBuy.SpecialCar2:
			MainScript.Carenagem[17] = true;
			PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
			state = true;
			break;
		case ItemToBuy.SpecialCar3:
			MainScript.Carenagem[18] = true;
			PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
			state = true;
			break;
		case ItemToBuy.SpecialCar4:
			MainScript.Carenagem[19] = true;
			PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
			state = true;
			break;
		}
		// Exactly one message branch is picked; TestePack matches none, since 100 lies outside
		// both ranges, so the earlier message text stays.
		if(state){
			if(earnedCoins>0){
				// Coins are stored as uint and saved to PlayerPrefs as an int.
				MainScript.addToGrana(earnedCoins);
				PlayerPrefsX.SetInt("grana",(int)MainScript.getGrana());
				earnedMessage.Text = "CONGRATULATIONS! YOU\nEARNED "+earnedCoins+" COINS!";
				msgTk2dtexto(earnedMessage.Text);
			} else 
			if (itemToBuy == ItemToBuy.AdvancedLevelUnlock)
			{
				earnedMessage.Text = "CONGRATULATIONS! THE\nADVANCED LEVELS\nARE UNLOCKED!";
				msgTk2dtexto(earnedMessage.Text);
			} else 
			if (itemToBuy == ItemToBuy.ProLevelUnlock)
			{
				earnedMessage.Text = "CONGRATULATIONS! THE\nPRO LEVELS\nARE UNLOCKED!";
				msgTk2dtexto(earnedMessage.Text);
			} else
			if((itemToBuy >= ItemToBuy.TrackSet1) && (itemToBuy < ItemToBuy.SpecialCar1)){
				// Counts track sets from 1: TrackSet1 gives 1 + 9 - 9 = 1.
				int setNumber = 1 + (int)itemToBuy - (int)ItemToBuy.TrackSet1;
				earnedMessage.Text = "CONGRATULATIONS! THE\nTRACK PIECE SET " + setNumber + "\nIS AVAILABLE IN EDITOR!";
				msgTk2dtexto(earnedMessage.Text);
			}
			else
			if((itemToBuy >= ItemToBuy.SpecialCar1) && (itemToBuy <= ItemToBuy.SpecialCar4)){
				string carname = string.Empty;
				// The offset from SpecialCar1 is 0 to 3, since the enclosing test limits it to
				// SpecialCar1 through SpecialCar4.
				switch((int)itemToBuy - (int)ItemToBuy.SpecialCar1){
				case 0: carname = "SPECIAL CAR 1"; break;
				case 1: carname = "SPECIAL CAR 2"; break;
				case 2: carname = "SPECIAL CAR 3"; break;
				case 3: carname = "SPECIAL CAR 4"; break;
				}
				earnedMessage.Text = "CONGRATULATIONS! THE\n" + carname + "\nIS AVAILABLE IN GARAGE!";
				msgTk2dtexto(earnedMessage.Text);
			}
				
			// A statistic is sent only for known items, under the product ID.
			SendStatistics.send(GetPackName((int)itemToBuy));
		} else {
				earnedMessage.Text = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.\nINVALID ITEM.";
				msgTk2dtexto(earnedMessage.Text);
		}
		return state;
	}

	/// <summary>
	/// Reverses ProcessItemBought for one item and returns whether the item was known. Coin packs
	/// are not reversed in the switch; the amount is recovered below.
	/// </summary>
	private bool ProcessRefund(ItemToBuy refundedItem)
	{
		bool state=false;
		uint amountSum = 0;
		// Unlock keys are deleted rather than set to 0.
		switch(refundedItem){
		case ItemToBuy.BasicCoinsPack: amountSum = 30000; state=true; break;
		case ItemToBuy.GreatCoinsPack: amountSum = 70000; state=true; break;
		case ItemToBuy.RichCoinsPack: amountSum = 160000; state=true; break;
		case ItemToBuy.MillionaireCoinsPack: amountSum = 350000; state=true; break;
		case ItemToBuy.PresidentialCoinsPack: amountSum = 1000000; state=true; break;
		case ItemToBuy.SupremeCoinsPack: amountSum = 2000000; state=true; break;
		case ItemToBuy.SampleCoinsPack: amountSum = 500000; state=true; break;
		case ItemToBuy.AdvancedLevelUnlock: 
			PlayerPrefsX.DeleteKey("UnlockAdvancedLevel");
			MainScript.UnlockedAdvancedLevel = 0;
			state=true;
			break;
		case ItemToBuy.ProLevelUnlock: 
			PlayerPrefsX.DeleteKey("UnlockProLevel");
			MainScript.UnlockedProLevel = 0;
			state=true;
			break;
		case ItemToBuy.TrackSet1:
		case ItemToBuy.TestePack:
			PlayerPrefsX.DeleteKey("editorExtraSet1");
			if ( locks.Length >= 1 )
				locks[0].SetActive( true );
			TrackEditor.extraSetUnlocked[0] = false;

			state = true;
			break;
		case ItemToBuy.SpecialCar1: 
			MainScript.Carenagem[16] = false;
			PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
			state = true;
			break;
		case ItemToBuy.SpecialCar2: 
			MainScript.Carenagem[17] = false;
			PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
			state = true;
			break;
		case ItemToBuy.SpecialCar3: 
			MainScript.Carenagem[18] = false;
			PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
			state = true;
			break;
		case ItemToBuy.SpecialCar4: 
			MainScript.Carenagem[19] = false;
			PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
			state = true;
			break;
		}

		if(state){
			// update grana
			if(amountSum>0){
				// Coins are subtracted only when the balance is strictly larger. For example,
				// refunding the basic pack (30000) with exactly 30000 coins goes to TakeItemsBack,
				// which clears parts worth at least 3000 before taking coins.
				if(MainScript.getGrana() > amountSum){
					MainScript.subFromGrana(amountSum);
				} else {
					TakeItemsBack(amountSum);
				}
			}
			SendStatistics.send("Refunded_"+GetPackName((int)refundedItem));
			Debug.Log("Refunded: "+GetPackName((int)refundedItem));
		}
		return state;
	}


	/// <summary>
	/// Returns false only when the store refuses to start the purchase; on other platforms no store
	/// is called and the editor path in Update grants the item.
	/// </summary>
	public bool BuyItem(int packID)
	{
		string packName = string.Empty;
		packName = GetPackName(packID);

		print("Calling BuyCoinsPack()");
		if(Application.platform == RuntimePlatform.Android){
			SendStatistics.send("TryBuy_" + packName);
			// Marks the shared billing state as busy, so the device branch in Update waits until
			// the store reports a result.
			BillingFacadeObject.status = BillingFacadeObject.Estado.PROCESSANDO;
			time = 0;
			timeout=15;
			if(!BillingFacade.getInstance().buy(packName)){
				return false;
			}
		}
		// The raw ID is cast with no check; an unknown ID ends in the invalid-item message when
		// the grant runs.
		itemToBuy = (ItemToBuy)packID;
		checkTransaction=true;
		processList=true;
		return true;
	}

	/// <summary>
	/// Maps an ItemToBuy value to its store product ID; IDs with no member give null.
	/// </summary>
	public string GetPackName(int packID)
	{
		string packName = string.Empty;
		switch(packID){
		case (int)ItemToBuy.BasicCoinsPack: 	packName = BASIC_COINS_PACK; break;
		case (int)ItemToBuy.GreatCoinsPack: 	packName = GREAT_COINS_PACK; break;
		case (int)ItemToBuy.RichCoinsPack: 		packName = RICH_COINS_PACK; break;
		case (int)ItemToBuy.MillionaireCoinsPack: packName = MILLIONAIRE_COINS_PACK; break;
		case (int)ItemToBuy.PresidentialCoinsPack: 	packName = PRESIDENTIAL_COINS_PACK; break;
		case (int)ItemToBuy.SupremeCoinsPack: 	packName = SUPREME_COINS_PACK; break;


		case (int)ItemToBuy.AdvancedLevelUnlock: packName = UNLOCK_ADVANCED_LEVEL; break;
		case (int)ItemToBuy.ProLevelUnlock: packName = UNLOCK_PRO_LEVEL; break;
		case (int)ItemToBuy.TrackSet1: packName = EXTRA_TRACK_SET_1; break;

		case (int)ItemToBuy.SpecialCar1: packName = SPECIAL_CAR_1; break;
		case (int)ItemToBuy.SpecialCar2: packName = SPECIAL_CAR_2; break;
		case (int)ItemToBuy.SpecialCar3: packName = SPECIAL_CAR_3; break;
		case (int)ItemToBuy.SpecialCar4: packName = SPECIAL_CAR_4; break;

		case (int)ItemToBuy.TestePack:			packName = TESTE_PACK; break;
		case (int)ItemToBuy.SampleCoinsPack:	packName = SAMPLE_COINS_PACK; break;
		default:
			return null;
		}
		return packName;
	}

	/// <summary>
	/// Recovers a refunded coin amount by removing owned parts, from the most expensive down, until
	/// under 3000 is still owed or nothing is left at the cheapest level. Whatever is still owed is
	/// then taken from coins, clamped at the balance. Equipped slots whose part was removed fall
	/// back to index 0.
	/// </summary>
	private void TakeItemsBack(uint amountSum)
	{
		const uint COMPRA_CARENAGEM = 500000;
		const uint COMPRA_RGM5 = 55000;
		const uint COMPRA_CARENAGEM8 = 90000;
		const uint COMPRA_CARENAGEM7 = 70000;
		const uint COMPRA_CARENAGEM6 = 60000;
		const uint COMPRA_RGM4 = 50000;
		const uint COMPRA_CARENAGEM5 = 40000;
		const uint COMPRA_RGM3 = 25000;
		const uint COMPRA_RGM2 = 10000;
		const uint COMPRA_RGM1 = 3000;
		
		// Prices by body index 0 to 15; indices 9 to 15 each cost 500000, and the special-car
		// slots 16 to 19 are not in this table.
		uint[] carenagem_preco = { 0, 0, 0, 40000, 60000, 70000, 90000, 200000, 300000,
			COMPRA_CARENAGEM, COMPRA_CARENAGEM, COMPRA_CARENAGEM, COMPRA_CARENAGEM, COMPRA_CARENAGEM, COMPRA_CARENAGEM, COMPRA_CARENAGEM
		};
		// Price by level index 0 to 5, shared by wheels, engines and chassis.
		uint[] roda_motor_chassi_preco = { 0, 3000, 10000, 25000, 50000, 55000 };
		// Each pass removes at most one part; passes that end with continue restart at the top.
		// Example: 100000 owed with body 6 and wheel level 2 owned: the first pass removes body 6
		// (90000), leaving 10000; the second removes wheel 2, leaving 0 and ending the loop.
		while (amountSum >= COMPRA_RGM1) { // 3000
			
			/// carenagem grande
			if (amountSum >= COMPRA_CARENAGEM)
			{
				if (MainScript.Carenagem[15]) {
					MainScript.Carenagem[15] = false;
					amountSum -= carenagem_preco[15];
					Debug.Log("take back carenagem" + 15);
					continue;
				} else if (MainScript.Carenagem[14]) {
					MainScript.Carenagem[14] = false;
					amountSum -= carenagem_preco[14];
					Debug.Log("take back carenagem" + 14);
					continue;
				} else if (MainScript.Carenagem[13]) {
					MainScript.Carenagem[13] = false;
					amountSum -= carenagem_preco[13];
					Debug.Log("take back carenagem" + 13);
					continue;
				} else if (MainScript.Carenagem[12]) {
					MainScript.Carenagem[12] = false;
					amountSum -= carenagem_preco[12];
					Debug.Log("take back carenagem" + 12);
					continue;
				} else if (MainScript.Carenagem[11]) {
					MainScript.Carenagem[11] = false;
					amountSum -= carenagem_preco[11];
					Debug.Log("take back carenagem" + 11);
					continue;
				} else if (MainScript.Carenagem[10]) {
					MainScript.Carenagem[10] = false;
					amountSum -= carenagem_preco[10];
					Debug.Log("take back carenagem" + 10);
					continue;
				} else if (MainScript.Carenagem[9]) {
					MainScript.Carenagem[9] = false;
					amountSum -= carenagem_preco[9];
					Debug.Log("take back carenagem" + 9);
					continue;
				}
			}

			// The mid bodies 8 to 4 are checked in turn, each only if the debt covers its price.
			if (amountSum >= 300000 && MainScript.Carenagem[8]) {
				MainScript.Carenagem[8] = false;
				amountSum -= carenagem_preco[8];
				Debug.Log("take back carenagem" + 8);
			} else if (amountSum >= 200000 && MainScript.Carenagem[7]) {
				MainScript.Carenagem[7] = false;
				amountSum -= carenagem_preco[7];
				Debug.Log("take back carenagem" + 7);
			} else if (amountSum >= COMPRA_CARENAGEM8 && MainScript.Carenagem[6]) {
				MainScript.Carenagem[6] = false;
				amountSum -= carenagem_preco[6];
				Debug.Log("take back carenagem" + 6);
			} else if (amountSum >= COMPRA_CARENAGEM7 && MainScript.Carenagem[5]) {
				MainScript.Carenagem[5] = false;
				amountSum -= carenagem_preco[5];
				Debug.Log("take back carenagem" + 5);
			} else if (amountSum >= COMPRA_CARENAGEM6 && MainScript.Carenagem[4]) {
				MainScript.Carenagem[4] = false;
				amountSum -= carenagem_preco[4];
				Debug.Log("take back carenagem" + 4);
			} else {
				// At each level, the wheel is taken first, then the engine, then the chassis.
				if (amountSum >= COMPRA_RGM5) {	// R$ 55000 Item05RGM
					if (MainScript.Roda[5]) {
						MainScript.Roda[5] = false;
						amountSum -= roda_motor_chassi_preco[5];
						Debug.Log("take back roda" + 5);
						continue;
					} else if (MainScript.Motor[5]) {
						MainScript.Motor[5] = false;
						amountSum -= roda_motor_chassi_preco[5];
						Debug.Log("take back motor" + 5);
						continue;
					} else if (MainScript.Chassi[5]) {
						MainScript.Chassi[5] = false;
						amountSum -= roda_motor_chassi_preco[5];
						Debug.Log("take back chassi" + 5);
						continue;
					}
				}
				if (amountSum >= COMPRA_RGM4) {	// R$ 50000 Item04RGM
					if (MainScript.Roda[4]) {
						MainScript.Roda[4] = false;
						amountSum -= roda_motor_chassi_preco[4];
						Debug.Log("take back roda" + 4);
						continue;
					} else if (MainScript.Motor[4]) {
						MainScript.Motor[4] = false;
						amountSum -= roda_motor_chassi_preco[4];
						Debug.Log("take back motor" + 4);
						continue;
					} else if (MainScript.Chassi[4]) {
						MainScript.Chassi[4] = false;
						amountSum -= roda_motor_chassi_preco[4];
						Debug.Log("take back chassi" + 4);
						continue;
					}
				}
				// Body 3 (40000) sits between level 4 and level 3 parts in the order.
				if (amountSum >= COMPRA_CARENAGEM5 && MainScript.Carenagem[3]) {	// R$ 40000
					MainScript.Carenagem[3] = false;
					amountSum -= carenagem_preco[3];
					Debug.Log("take back carenagem" + 3);
				} else {
					if (amountSum >= COMPRA_RGM3) {	// R$ 25000 Item03RGM
						if (MainScript.Roda[3]) {
							MainScript.Roda[3] = false;
							amountSum -= roda_motor_chassi_preco[3];
							Debug.Log("take back roda" + 3);
							continue;
						} else if (MainScript.Motor[3]) {
							MainScript.Motor[3] = false;
							amountSum -= roda_motor_chassi_preco[3];
							Debug.Log("take back motor" + 3);
							continue;
						} else if (MainScript.Chassi[3]) {
							MainScript.Chassi[3] = false;
							amountSum -= roda_motor_chassi_preco[3];
							Debug.Log("take back chassi" + 3);
							continue;
						}
					}
					if (amountSum >= COMPRA_RGM2) {	// R$ 10000 Item02RGM
						if (MainScript.Roda[2]) {
							MainScript.Roda[2] = false;
							amountSum -= roda_motor_chassi_preco[2];
							Debug.Log("take back roda" + 2);
							continue;
						} else if (MainScript.Motor[2]) {
							MainScript.Motor[2] = false;
							amountSum -= roda_motor_chassi_preco[2];
							Debug.Log("take back motor" + 2);
							continue;
						} else if (MainScript.Chassi[2]) {
							MainScript.Chassi[2] = false;
							amountSum -= roda_motor_chassi_preco[2];
							Debug.Log("take back chassi" + 2);
							continue;
						}
					}
					// At level 1, a removal ends the pass without continue; with nothing owned,
					// the loop stops even though 3000 or more is still owed.
					if (amountSum >= COMPRA_RGM1) {	// R$ 3000 Item01RGM
						if (MainScript.Roda[1]) {
							MainScript.Roda[1] = false;
							amountSum -= roda_motor_chassi_preco[1];
							Debug.Log("take back roda" + 1);
						} else if (MainScript.Motor[1]) {
							MainScript.Motor[1] = false;
							amountSum -= roda_motor_chassi_preco[1];
							Debug.Log("take back motor" + 1);
						} else if (MainScript.Chassi[1]) {
							MainScript.Chassi[1] = false;
							amountSum -= roda_motor_chassi_preco[1];
							Debug.Log("take back chassi" + 1);
						} else {	// nothing left to take back
							break;
						}
					}
				}
			}
		}
		
		// Coins never go below zero; the part of the debt beyond the balance is dropped.
		if (amountSum > MainScript.getGrana()) {
			MainScript.subFromGrana(MainScript.getGrana());
			Debug.Log("take back all coins");
		} else {
			MainScript.subFromGrana(amountSum);
			Debug.Log("take back coins" + amountSum);
		}
		
		// Slot 0 is the body, 8 the engine, 4 the wheel and 1 the chassis; each reverts to part 0
		// if the equipped part was taken back.
		if (!MainScript.Carenagem[MainScript.Equipamentos[0]]) {
			MainScript.Equipamentos[0] = 0;
		}
		if (!MainScript.Motor[MainScript.Equipamentos[8]]) {
			MainScript.Equipamentos[8] = 0;
		}
		if (!MainScript.Roda[MainScript.Equipamentos[4]]) {
			MainScript.Equipamentos[4] = 0;
		}
		if (!MainScript.Chassi[MainScript.Equipamentos[1]]) {
			MainScript.Equipamentos[1] = 0;
		}
	}

	/// <summary>
	/// Inverse of GetPackName. It is static, so it can be called without an instance.
	/// </summary>
	public static ItemToBuy GetItemIDByName(string packName){

		ItemToBuy packID;
		switch(packName){
		case BASIC_COINS_PACK: 				packID =  ItemToBuy.BasicCoinsPack; break;
		case GREAT_COINS_PACK: 				packID =  ItemToBuy.GreatCoinsPack; break;
		case RICH_COINS_PACK: 				packID =  ItemToBuy.RichCoinsPack; break;
		case MILLIONAIRE_COINS_PACK: 		packID =  ItemToBuy.MillionaireCoinsPack; break;
		case PRESIDENTIAL_COINS_PACK: 		packID =  ItemToBuy.PresidentialCoinsPack; break;
		case SUPREME_COINS_PACK: 			packID =  ItemToBuy.SupremeCoinsPack; break;
			
		case UNLOCK_ADVANCED_LEVEL: 		packID =  ItemToBuy.AdvancedLevelUnlock; break;
		case UNLOCK_PRO_LEVEL:				packID =  ItemToBuy.ProLevelUnlock; break;

		case EXTRA_TRACK_SET_1:				packID = ItemToBuy.TrackSet1; break;

		case SPECIAL_CAR_1:					packID = ItemToBuy.SpecialCar1; break;
		case SPECIAL_CAR_2:					packID = ItemToBuy.SpecialCar2; break;
		case SPECIAL_CAR_3:					packID = ItemToBuy.SpecialCar3; break;
		case SPECIAL_CAR_4:					packID = ItemToBuy.SpecialCar4; break;
		case TESTE_PACK: 					packID =  ItemToBuy.TestePack; break;
		case SAMPLE_COINS_PACK: 			packID =  ItemToBuy.SampleCoinsPack; break;
		// Unknown names give 0, which both ProcessItemBought and ProcessRefund treat as no item.
		default:return ((ItemToBuy)0);
		}
		return packID;
	}

}

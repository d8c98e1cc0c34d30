/*
 * Keeps the car setup screen's selected item and four equipped slots, and applies purchases and
 * equips to MainScript's state. EquippedItems holds car, chassis, wheel and engine indices that
 * mirror MainScript.Equipamentos slots 0, 1, 4 and 8. LoadEquippedItems copies them in and
 * EquipItem copies them back. BuyItem and EquipItem first record currentItem in its slot, then
 * save settings and refresh Navigation_CarSetup.
 */
using UnityEngine;

public class Functionality_CarSetup : MonoBehaviour {
	
	/// <summary>
	/// Positions in EquippedItems. CheckCurrentEquippedItem writes the same numbers.
	/// </summary>
	public const int index_EquippedItems_Car = 0;
	public const int index_EquippedItems_Chassi = 1;
	public const int index_EquippedItems_Wheel = 2;
	public const int index_EquippedItems_Engine = 3;
		
	private static Functionality_CarSetup _instance = null;
	public static Functionality_CarSetup Instance {
		get {
			return _instance;
		}
	}
	
	public CategoryTabs currentCategory;
	
	public CarSetupItem[] carItems;
	public CarSetupItem[] engineItems;
	public CarSetupItem[] chassiItems;
	public CarSetupItem[] wheelItems;
	
	public CarSetupItem currentItem;
	
	public int[] EquippedItems = new int[4];
	
	public enum CategoryTabs{
		Car,
		Engine,
		Chassi,
		Wheel
	}
	
	void Awake(){
		if(_instance != null && _instance != this)
			Destroy(this);
		else
			_instance = this;
	}
	
	public void LoadEquippedItems(){
		EquippedItems[0] = MainScript.Equipamentos[0];
		EquippedItems[1] = MainScript.Equipamentos[1];
		EquippedItems[2] = MainScript.Equipamentos[4];
		EquippedItems[3] = MainScript.Equipamentos[8];
	}

	public void BuyItem(){
		
		// Special items go through the store, and only car items 16 to 19 map to store entries.
		// Any other special item skips straight to the common steps below.
		if(currentItem.isSpecial){
			switch(currentItem.itemType){
				case CarSetupItem.ItemType.Car:
					switch(currentItem.itemIndex){
						case 16:
							Store_Mobile.Instance.BuyItem(10);
							break;
						case 17:
							Store_Mobile.Instance.BuyItem(11);
							break;
						case 18:
							Store_Mobile.Instance.BuyItem(12);
							break;
						case 19:
							Store_Mobile.Instance.BuyItem(13);
							break;
					}
					break;
			}
		}
		else{
			switch(currentItem.itemType){
				case CarSetupItem.ItemType.Car:
					// Ordinary items set the owned flag in their type's array and take the price
					// from the player's money.
					MainScript.Carenagem[currentItem.itemIndex] = true;
					break;
				case CarSetupItem.ItemType.Chassi:
					MainScript.Chassi[currentItem.itemIndex] = true;
					break;
				case CarSetupItem.ItemType.Wheel:
					MainScript.Roda[currentItem.itemIndex] = true;
					break;
				case CarSetupItem.ItemType.Engine:
					MainScript.Motor[currentItem.itemIndex] = true;
					break;
			}
			MainScript.subFromGrana((uint)currentItem.itemPrice);

			// The all-unlocked check runs only while its PlayerPrefsX key is absent.
			if (!PlayerPrefsX.HasKey(MainScript.KEY_PIECE_OF_CAKE))
				if(MainScript.CheckAllItemsUnlocked())
					GameCenter.Instance.ReportAchievement(GameCenter.piece_of_cake);

		}
		// The bought item enters EquippedItems, but MainScript.Equipamentos changes only when
		// EquipItem runs.
		CheckCurrentEquippedItem();
		Navigation_Intermediate.SaveCarSettings();
		Navigation_CarSetup.Instance.UpdateInterface();
	}
	
	public void EquipItem(){
		CheckCurrentEquippedItem();
		
		MainScript.Equipamentos[0] = EquippedItems[0];
		MainScript.Equipamentos[1] = EquippedItems[1];
		MainScript.Equipamentos[4] = EquippedItems[2];
		MainScript.Equipamentos[8] = EquippedItems[3];
		
		Navigation_CarSetup.Instance.UpdateInterface();
		Navigation_Intermediate.SaveCarSettings();
	}
	
	public void CheckCurrentEquippedItem(){
		switch(currentItem.itemType){
			case CarSetupItem.ItemType.Car:
				EquippedItems[0] = currentItem.itemIndex;
				// A chosen car also becomes the car that wheel previews are shown on.
				Navigation_CarSetup.Instance.lastCarSelected = currentItem.itemIndex;
				break;
			case CarSetupItem.ItemType.Chassi:
				EquippedItems[1] = currentItem.itemIndex;
				break;
			case CarSetupItem.ItemType.Wheel:
				EquippedItems[2] = currentItem.itemIndex;
				break;
			case CarSetupItem.ItemType.Engine:
				EquippedItems[3] = currentItem.itemIndex;
				break;
		}
	}
	
	/// <summary>
	/// Neither overload touches wheel items.
	/// </summary>
	public void DeactivateModels(){
		foreach(CarSetupItem carItem in carItems)
			carItem.gameObject.SetActive(false);

		foreach(CarSetupItem chassiItem in chassiItems)
			chassiItem.gameObject.SetActive(false);
		
		foreach(CarSetupItem engineItem in engineItems)
			engineItem.gameObject.SetActive(false);
	}
	
	public void DeactivateModels(GameObject except){
		foreach(CarSetupItem carItem in carItems)
			carItem.gameObject.SetActive(false);

		foreach(CarSetupItem chassiItem in chassiItems)
			chassiItem.gameObject.SetActive(false);
		
		foreach(CarSetupItem engineItem in engineItems)
			engineItem.gameObject.SetActive(false);
		
		// A wheel selection shows the last selected car fitted with that wheel in place of except.
		// Otherwise except is shown if it is not null.
		if(currentItem.itemType == CarSetupItem.ItemType.Wheel){
			carItems[Navigation_CarSetup.Instance.lastCarSelected].gameObject.SetActive(true);
			CarModelHelper.Instance.SetWheel(currentItem.itemIndex, carItems[Navigation_CarSetup.Instance.lastCarSelected]);
			
		}else if(except)
			except.SetActive(true);
	}
	
	/// <summary>
	/// Car settings are reloaded each time the scene with this name loads.
	/// </summary>
	void OnLevelWasLoaded(int levelIdx){
		if(Application.loadedLevelName == "CarSetup_Plus_Mobile_New"){
			Navigation_Intermediate.LoadCarSettings();
		}
	}
}

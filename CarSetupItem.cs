using UnityEngine;

/// <summary>
/// One item of the garage: a car, chassis, wheel or engine model, with its index in its list,
/// name, price and state. Special cars are bought with money instead of coins.
/// </summary>
public class CarSetupItem : MonoBehaviour
{
	public enum ItemType
	{
		Car,
		Chassi,
		Wheel,
		Engine
	}

	public enum ItemStatus
	{
		Available,
		Bought,
		Equipped
	}

	public ItemType itemType;
	public ItemStatus currentItemStatus;
	public int itemIndex;
	public string itemName;
	public float itemPrice;
	public bool isSpecial;
	/// <summary>
	/// The car model's wheels and lights; set for cars only.
	/// </summary>
	public AdjustNewCar carAdjusts;
}

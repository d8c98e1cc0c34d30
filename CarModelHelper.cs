/*
 * Shows one car model, fitted with a chosen wheel type, under carsParent for a dedicated model
 * camera. CreateCarModel checks both indices, stores them, enables the camera, hides every other
 * model and poses carsParent before swapping wheels. The SetWheel overloads repeat only the swap,
 * on the stored car or on a given car. Each swap copies an old wheel's pose, parent and scale,
 * destroys it and stores a fresh copy of the wheel prefab in its slot.
 */
using UnityEngine;

public class CarModelHelper : MonoBehaviour {
	
	private static CarModelHelper _instance = null;
	public static CarModelHelper Instance {
		get {
			return _instance;
		}
	}
	
	public Camera modelsCamera;
	public GameObject carsParent;
	
	/// <summary>
	/// Both stay -1 until CreateCarModel accepts a pair, and the first SetWheel overload indexes
	/// carItems with currentCarIndex.
	/// </summary>
	public int currentCarIndex = -1;
	public int currentWheelIndex = -1;
	
	public CarSetupItem[] carItems;
	public CarSetupItem[] wheelItems;
	
	void Awake(){
		if(_instance != null && _instance != this)
			Destroy(this);
		else
			_instance = this;
		
		// Passing null hides every car and wheel model at startup.
		DeactivateCarModels(null);
	}
	
	public void CreateCarModel(){
		// MainScript.Equipamentos slots 0 and 4 supply the car and wheel indices.
		CreateCarModel(MainScript.Equipamentos[0], MainScript.Equipamentos[4], transform);
	}
	
	public void CreateCarModel(Transform carPos){
		CreateCarModel(MainScript.Equipamentos[0], MainScript.Equipamentos[4], carPos);
	}
	
	public void CreateCarModel(int carModelIndex, int wheelModelIndex, Transform carPos){
		
		if(carModelIndex < 0 || carModelIndex >= carItems.Length)
			return;
		
		if(wheelModelIndex < 0 || wheelModelIndex >= wheelItems.Length)
			return;
		
		currentCarIndex = carModelIndex;
		currentWheelIndex = wheelModelIndex;
		
		ViewModels(true);
		
		//If the car position is null, set it to zero
		if(carPos == null){
			carsParent.transform.position = Vector3.zero;
			carsParent.transform.rotation = Quaternion.identity;
			carsParent.transform.localScale = Vector3.one;
		}
		
		DeactivateCarModels(carItems[carModelIndex]);
		
		if((carItems[carModelIndex] != null) && (carItems[carModelIndex].carAdjusts != null))
			carItems[carModelIndex].carAdjusts.EnableFlares(true);
		
		if(carPos != null){
			carsParent.transform.position = carPos.position;
			carsParent.transform.rotation = carPos.rotation;
			carsParent.transform.localScale = carPos.localScale;
		}

		//If it's a special car, we can't modify the wheels and attaches, so we exit
		if(carItems[carModelIndex].isSpecial)
			return;
		
		//Change the wheel models
		if(carItems[carModelIndex].carAdjusts && carItems[carModelIndex].carAdjusts.canAdjustCar)
		for(int j = 0; j < carItems[carModelIndex].carAdjusts.wheels.Length; j++){
			
			// An empty slot gets the new wheel at the origin with no parent and unit scale.
			Vector3 wheelPos = Vector3.zero;
			Quaternion wheelRot = Quaternion.identity;
			Vector3 wheelSca = Vector3.one;
			Transform wheelParent = null;
				
			//Get the position and rotation of the current wheel
			if(carItems[carModelIndex].carAdjusts.wheels[j] != null){
				wheelPos = carItems[carModelIndex].carAdjusts.wheels[j].gameObject.transform.position;
				wheelRot = carItems[carModelIndex].carAdjusts.wheels[j].gameObject.transform.rotation;
				wheelSca = carItems[carModelIndex].carAdjusts.wheels[j].gameObject.transform.localScale;
				wheelParent = carItems[carModelIndex].carAdjusts.wheels[j].gameObject.transform.parent.transform;
				
				//Destroy the car wheel
				Destroy(carItems[carModelIndex].carAdjusts.wheels[j].gameObject);
			}

			GameObject wheel = (GameObject) Instantiate(wheelItems[wheelModelIndex].gameObject, wheelPos, wheelRot);
			wheel.transform.parent = wheelParent;
			wheel.transform.localScale = wheelSca;
			
			// The copy starts inactive because DeactivateCarModels left its source wheel item
			// inactive.
			wheel.SetActive(true);
			
			//Set the new wheel of the car parts to the current car
			carItems[carModelIndex].carAdjusts.wheels[j] = wheel;
		}
	}
	
	/// <summary>
	/// Only the item equal to except is reactivated. With a car item or null, every wheel item
	/// stays hidden.
	/// </summary>
	public void DeactivateCarModels(CarSetupItem except){
		
		foreach(CarSetupItem carItem in carItems) {
			carItem.gameObject.SetActive(false);
			if(carItem == except)
				carItem.gameObject.SetActive(true);
		}

		foreach(CarSetupItem wheeltItem in wheelItems) {
			wheeltItem.gameObject.SetActive(false);
			if(wheeltItem == except)
				wheeltItem.gameObject.SetActive(true);
		}
	}
	
	public void ViewModels(bool view){
		if(view){
				modelsCamera.enabled = true;
		}
		else
			modelsCamera.enabled = false;
		
	}
	
	/// <summary>
	/// Unlike CreateCarModel, this checks neither index nor the special flag, and it uses the car
	/// chosen by the last accepted CreateCarModel call.
	/// </summary>
	public void SetWheel (int wheelIdx){
		//Change the wheel models
		for(int j = 0; j < carItems[currentCarIndex].carAdjusts.wheels.Length; j++){
			Quaternion wheelRot = Quaternion.identity;
			Vector3 wheelPos = Vector3.zero;
			Vector3 wheelSca = Vector3.one;
			Transform wheelParent = null;
			
			AdjustNewCar car = carItems[currentCarIndex].carAdjusts;
	
			//Get the position and rotation of the current wheel
			if(car.wheels[j] != null){ 
				wheelRot = car.wheels[j].gameObject.transform.rotation;
				wheelPos = car.wheels[j].gameObject.transform.position;
				wheelSca = car.wheels[j].gameObject.transform.localScale;
				wheelParent = car.wheels[j].gameObject.transform.parent;
				
				//Destroy the car wheel
				Destroy(car.wheels[j].gameObject);
			}
			
			GameObject wheel = (GameObject) Instantiate(wheelItems[wheelIdx].gameObject, wheelPos, wheelRot);
			wheel.transform.parent = wheelParent;
			wheel.transform.localScale = wheelSca;
			car.wheels[j] = wheel;
			
			car.wheels[j].SetActive(true);
		}
	}
	
	/// <summary>
	/// Same swap on the car passed in, as the setup screen's wheel preview does, without touching
	/// currentCarIndex.
	/// </summary>
	public void SetWheel (int wheelIdx, CarSetupItem _car){
		//Change the wheel models
		for(int j = 0; j < _car.carAdjusts.wheels.Length; j++){
			Quaternion wheelRot = Quaternion.identity;
			Vector3 wheelPos = Vector3.zero;
			Vector3 wheelSca = Vector3.one;
			Transform wheelParent = null;
			
			AdjustNewCar car = _car.carAdjusts;
	
			//Get the position and rotation of the current wheel
			if(car.wheels[j] != null){ 
				wheelRot = car.wheels[j].gameObject.transform.rotation;
				wheelPos = car.wheels[j].gameObject.transform.position;
				wheelSca = car.wheels[j].gameObject.transform.localScale;
				wheelParent = car.wheels[j].gameObject.transform.parent;
				
				//Destroy the car wheel
				Destroy(car.wheels[j].gameObject);
			}
			
			GameObject wheel = (GameObject) Instantiate(wheelItems[wheelIdx].gameObject, wheelPos, wheelRot);
			wheel.transform.parent = wheelParent;
			wheel.transform.localScale = wheelSca;
			car.wheels[j] = wheel;
			
			car.wheels[j].SetActive(true);
		}
	}
}

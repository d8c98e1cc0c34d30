/*
 * Switches the how-to-play screen between two views: the button-control view, shown at Start
 * together with the Next button, and the touch-control view, which hides Next.
 */
using UnityEngine;



public class Navigation_HowToPlay: MonoBehaviour
{
	public GameObject gameplayTouch;
	public GameObject gameplayButton;
	
	public GameObject btnNext;
	
	private static Navigation_HowToPlay _instance = null;
	public static Navigation_HowToPlay Instance { get { return _instance; } }

	//******************************************************************************
	// AWAKE
	//******************************************************************************
	
	void Awake() 
	{
		// Keeps one instance in Instance; a later copy destroys only its own component.
		if (_instance != null && _instance != this)
		{
			Destroy (this);
		}
		else
		{
			_instance = this;
		}
	}	
	
	//******************************************************************************
	// START
	//******************************************************************************
	
	void Start ()
	{
		ShowGameplayButton();
	}
	
	public void ShowGameplayButton()
	{
		gameplayTouch.SetActive(false);
		gameplayButton.SetActive(true);
		
		btnNext.SetActive(true);
	}
	
	/// <summary>
	/// The touch view hides btnNext, so advancing is only possible from the button view.
	/// </summary>
	public void ShowGameplayTouch()
	{
		gameplayTouch.SetActive(true);
		gameplayButton.SetActive(false);
		
		btnNext.SetActive(false);		
	}
}

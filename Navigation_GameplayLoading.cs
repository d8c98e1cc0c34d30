/*
 * Sets up the gameplay loading screen: it turns off the main and HUD cameras when they are
 * assigned and starts the loading feedback paging loop.
 */
using UnityEngine;



public class Navigation_GameplayLoading : MonoBehaviour
{
	public GameObject loadingFeedback;
	
	public PagingMarker loadingFeedbackPaging;
	
	public GameObject mainCamera;
	
	public GameObject hudCamera;

	//******************************************************************************
	// START
	//******************************************************************************
	
	void Start()
	{
		if (mainCamera != null)
		{
			mainCamera.SetActive(false);
		}
		
		if (hudCamera != null)
		{
			hudCamera.SetActive(false);
		}
		
		// The coroutine runs on the paging marker itself, so its lifetime is tied to that
		// component rather than to this one.
		loadingFeedbackPaging.StartCoroutine(loadingFeedbackPaging.CallCoUpdate());	
	}
	
}

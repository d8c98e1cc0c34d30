using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrackScrollListSnapping : MonoBehaviour {

	public tk2dUIScrollableArea m_scroll;
	
	// Used to list the spheres, the spheres will change color corresponding to the current page
	public List<tk2dSprite> sphereList = new List<tk2dSprite>();
	
	
	// Scroll per item, need to know the total of items to scroll correctly
	public float itemsPerScroll = 3f;
	
	// Slight offset when showing the scroll, it makes the super last camera snap a little bit more 
	// instead of having too much empty space at the end making the scroll too big to pass
	public float offSetContent = 0.5f;
	
	// The list with the track pieces
	public List<TrackData> trackPieces = new List<TrackData>();
	
	// BOOLEAN FLAG
	private bool onScroll = false;
	
	// The current track the user is in page
	public int currentIndex = 0;
	
	// The color of the inactive track pages
	public Color emptyColor;
	
	// The color of the current track page
	public Color currentPageColor;
	
	//A way to check if the player is going left or going right in the scroll
	public int state = 0;
	
	// COROUTINE STUFF
	public float newValue = 0f;
	public float m_Value = 0f;
	
	void OnEnable () {
		m_scroll.OnScroll += GetScrollAction;
	}
	
	void OnDisable () {
		m_scroll.OnScroll -= GetScrollAction;
	}
	
	void Start () {
		// With no pieces the page maths would divide by zero, so the component turns itself off.
		if(trackPieces.Count <= 0) {
			enabled = false;
		}
		if(sphereList.Count > 0) {
			SetColors();
		}
	}
	
	void Update () {
		// DEBUG PURPOSES
		if(Input.GetKeyDown(KeyCode.Space) && !onScroll)  {
			// Page position is index times (items per page plus offset) over piece count, e.g.
			// page 1 with 3 items, 0.5 offset and 14 pieces gives 3.5/14 = 0.25.
			m_scroll.Value = currentIndex * (itemsPerScroll + offSetContent)/ trackPieces.Count;
		}
		
		// Releasing the mouse mid-scroll stops the check coroutine and snaps immediately, then
		// hands scrolling back to the area.
		if(Input.GetMouseButton(0) == false && onScroll) {
			StopCoroutine("ScrollCheck");
			UpdateScrollPosition();
			onScroll = false;
			state = 0;
			m_scroll.enabled = true;
		}
	}
	
	public void GetScrollAction(tk2dUIScrollableArea scroll) {
		StartCoroutine("ScrollCheck");
	}
	
	// A coroutine that will constantly check what is the state we are now: going right or left
	IEnumerator ScrollCheck () {
		// OnScroll fires many times per drag; only the first call runs the check loop.
		if(onScroll) {
			yield break;
		}
		onScroll = true;
		// Samples the value 0.1 seconds apart to tell direction: rising means right (1), falling
		// means left (-1), and an unchanged value leaves the last direction in place.
		while( !Input.GetMouseButtonUp(0) ) {
			newValue = m_scroll.Value;
			yield return new WaitForSeconds(0.1f);
			if(newValue < m_scroll.Value) {
				state = 1;
			}
			else if(newValue > m_scroll.Value) {
				state = -1;
			}
			else if(newValue == m_scroll.Value && state == 0) {
				state = 0;
			}
			yield return null;
		}
		UpdateScrollPosition();
		onScroll = false;
	}
	
	// Update the scroll position now to a new location
	private void UpdateScrollPosition () {
		switch(state) {
			case -1:
				if(currentIndex > 0) {
					currentIndex--;
				}
			break;
			case 1:
				// The last page index is ceil(count / itemsPerScroll) - 1, e.g. 10 pieces at 3 per
				// page allows indices 0 to 3.
				if(currentIndex < Mathf.CeilToInt(trackPieces.Count/itemsPerScroll) - 1) {
					currentIndex++;
				}
			break;
		}
		// Sets the position without raising OnScroll, so snapping does not start another check;
		// the area stays disabled until the mouse is released.
		m_scroll.SetScrollPercentWithoutEvent(currentIndex * (itemsPerScroll + offSetContent)/ trackPieces.Count);
		m_scroll.enabled = false;
		SetColors();
	}
	
	// Sets the correct colors on the spheres/navigation system.
	private void SetColors () {
		// Sphere i stands for page i; only the current page gets the highlight colour.
		for(int i = 0; i < sphereList.Count; i++) {
			if(i == currentIndex) {
				sphereList[i].color = currentPageColor;
			} else {
				sphereList[i].color = emptyColor;
			}
		}
	}
}

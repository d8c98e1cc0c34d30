/*
 * Builds a row of page indicator sprites centred on a pivot and tints the one at the current page
 * with the selected color. Start creates the indicators from maxPages and colors them. When
 * isLoading is set, it also starts an endless loop that advances the page every 0.8 seconds. Page
 * steps forward or back with wrap-around, and the pagingAnimationStarted flag keeps that loop from
 * being started twice until OnDisable clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PagingMarker : MonoBehaviour {

	public Color normalColor, selectedColor;
	public int currentPageIndex, maxPages;	
	public tk2dSlicedSprite indicatorPrefab;

	public Transform indicatorsPivot;	

	private tk2dSlicedSprite[] pageIndicator = new tk2dSlicedSprite[0];
	public float xOffset = 0.1f;

	private bool pagingAnimationStarted = false;
	public bool isLoading;
	
	
	public void Start () {
		
		// Start overwrites any inspector value, so the gap between indicators is 5 units.
		xOffset = 5;

		GenerateIndicators ();
		SetIndicatorsColor ( currentPageIndex );

		if ( isLoading ) {
			StartCoroutine( CallCoUpdate() );
		}

	}

	int halfLength = 0;
	float evenXOffset = 0;

	public void Page( bool pagingUp )
	{				
		if ( pagingUp ) {			
			// Wrapping uses the built indicator count, not maxPages; with no indicators, paging
			// down from 0 sets the index to -1 and SetIndicatorsColor returns early.
			if ( currentPageIndex < pageIndicator.Length - 1)
				currentPageIndex++;
			else
				currentPageIndex = 0;
		} else {
			if ( currentPageIndex > 0 )
				currentPageIndex--;
			else				
				currentPageIndex = pageIndicator.Length-1;
		}

		SetIndicatorsColor ( currentPageIndex );
	}

	public void SetIndicatorsColor( int currentPage ) {

		if ( pageIndicator.Length <= 0 )
			return;
		
		for ( int i = 0; i < pageIndicator.Length;  i++) {
			pageIndicator[ i ].color = normalColor;
			
			if ( i == currentPage )
				pageIndicator[ i ].color = selectedColor;
		}
	}


	void GenerateIndicators() {
		
		if ( maxPages <= 0)
			return;
		
		//Clear indicators
		if( pageIndicator.Length > 0 ) {
			for ( int i = 0; i < pageIndicator.Length; i++ ) {
				Destroy( pageIndicator[i].gameObject );
			}
		}

		//genenrate them based on length
		pageIndicator = new tk2dSlicedSprite[maxPages];
		bool isEven = false;

		if ( maxPages % 2 == 0)			
			isEven = true;
		else
			isEven = false;
			
		// Example: with 4 pages halfLength is 2, so index 2 sits at the pivot, indices 0 and 1
		// move left by 2 and 1 steps of width plus gap, and index 3 moves right by one; the even
		// shift of half a step then gives -1.5, -0.5, 0.5 and 1.5 steps. With 3 pages index 1 is
		// centred and no shift is added.
		halfLength = maxPages / 2;

		for (int i = 0; i < maxPages; i++) {
			tk2dSlicedSprite newIndicator = Instantiate( indicatorPrefab ) as tk2dSlicedSprite;

			// Half of one indicator's collider width, taken from each new instance; it is only set
			// when the count is even.
			if ( isEven )
				evenXOffset = newIndicator.collider.bounds.size.x / 2;
			
			newIndicator.name = "PageIndicator"+ (i).ToString();
			pageIndicator[i] = newIndicator;

			if ( indicatorsPivot ) {
				Vector3 newPos = indicatorsPivot.position;

				//if even there is additional offset for half of one element
				if ( isEven )
					newPos.x += evenXOffset + xOffset / 2;
				
				if ( i < halfLength) {
					newPos.x -= Mathf.Abs( halfLength - i ) * ( newIndicator.collider.bounds.size.x + xOffset );
				} else if ( i > halfLength ) {
					newPos.x += Mathf.Abs( halfLength - i  ) * ( newIndicator.collider.bounds.size.x + xOffset ) ;
				}

				newIndicator.transform.position = newPos;
				newIndicator.transform.rotation = indicatorsPivot.rotation;
				// Parenting after placement keeps the world position just computed.
				newIndicator.transform.parent = indicatorsPivot.transform;	

			} else {
				Vector3 newPos = transform.position;

				//if even there is additional offset for half of one element
				if ( isEven )
					newPos.x += evenXOffset + xOffset / 2;
				
				if ( i < halfLength) {
					newPos.x -= Mathf.Abs( halfLength - i  ) * ( newIndicator.collider.bounds.size.x + xOffset );
				} else if ( i > halfLength ) {
					newPos.x += Mathf.Abs( halfLength - i  ) * ( newIndicator.collider.bounds.size.x + xOffset ) ;
				}

				newIndicator.transform.position = newPos;
				newIndicator.transform.rotation = transform.rotation;
				newIndicator.transform.parent = transform;
			}
		}
	}
	
	private IEnumerator CoUpdate() {		
		if( currentPageIndex < maxPages - 1 )
			currentPageIndex++;
		else
			currentPageIndex = 0;
		
		SetIndicatorsColor ( currentPageIndex );				
		
		// This wait paces the loop, because CallCoUpdate yields on each CoUpdate run, so each page
		// step is followed by 0.8 seconds.
		yield return new WaitForSeconds( 0.8F );
	
	}

	public IEnumerator CallCoUpdate() {
		
		// A second call returns at once while a loop is already running.
		if ( pagingAnimationStarted)
			yield break;
		else
			pagingAnimationStarted = true;


		while( true ) {
			yield return StartCoroutine( CoUpdate() );
		}
		
	}

	void OnDisable() {
		// Clearing the flag lets a later CallCoUpdate call start a new loop.
		pagingAnimationStarted = false;
	}
}

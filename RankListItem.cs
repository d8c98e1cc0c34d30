/*
 * Represents one row of a ranking list: text meshes and background sprites for display, plus the
 * stored record of a player's lap, car and parts. SetCarIcon shows only the icon for a car type,
 * and SetThisAsPlayerItem recolors the row white on blue. CallRankPlayerInfo copies the record
 * into the shared Navigation_Ranking detail panel, sizes three stat bars, builds the car model and
 * routes the Escape key to that screen's BackInfoDetails method.
 */
using UnityEngine;

public class RankListItem : MonoBehaviour {

	public GameObject[] carIcons;
	public tk2dTextMesh rankPosition;
	public tk2dTextMesh rankPlayerName;
	public tk2dTextMesh rankPlayerBestLap;

	public tk2dSlicedSprite rankPositionBackground;
	public tk2dSlicedSprite rankCarIconBackground;
	public tk2dSlicedSprite rankPlayerNameBackground;
	public tk2dSlicedSprite rankPlayerBestLapBackground;

	//vars for the created item
	public string recordDate;
	public string recordBestLap;
	public string recordPlayerName;	
	public string recordCarModelName;
	public int recordCarId, recordEngineId, recordChassiId, recordTireId;
	public string recordPosition;

	public Navigation_Ranking rankNavigation;

	public CarTypes rankCarType;

	/// <summary>
	/// Values are used as indices into carIcons, so the array order must match these numbers.
	/// </summary>
	public enum CarTypes
	{
		Orient			= 0,
		Trotter			= 1,
		Luxe			= 2,
		Snake			= 3,
		Speedx			= 4, 
		Stealth			= 5,
		Daytone			= 6,
		Champion		= 7,
		Formula			= 8,
		Cadillac		= 9,
		Fort			= 10,
		Lee				= 11,
		Maranello		= 12,
		Naja			= 13,
		Poncho			= 14,
		Greaser			= 15,
		Capone			= 16,
		Eliot			= 17,
		Indy			= 18,
		Wingy			= 19,		
	}

	public void SetCarIcon( CarTypes c_type ) {

		foreach( GameObject obj in carIcons ) {

			obj.SetActive( false );
			// Compares each icon with the entry at the type's index; a type past the end of
			// carIcons throws an index exception.
			if ( obj == carIcons[(int)c_type]) {
				obj.SetActive( true );
			}
		}

	}

	//public variable for getting the size of this object.
	public Vector3 m_size;

	void Awake() {
		// Read once from the collider bounds, so later scaling is not reflected.
		m_size = collider.bounds.size;
	}

	public void CallRankPlayerInfo() {
		

		if ( !rankNavigation )
			return;

		Navigation_Ranking.Instance.infoPlayerBestLap.text = recordBestLap;
		Navigation_Ranking.Instance.infoPlayerBestLap.Commit ();

		string charToRemove = string.Empty;
		int charIndex = 0;
		// Removes the first "MODEL" occurrence, e.g. "MODELX" becomes "X"; names without it are
		// shown unchanged.
		if ( recordCarModelName.Contains("MODEL") ) {
			charIndex = recordCarModelName.IndexOf( "MODEL" );
			charToRemove = recordCarModelName.Remove(charIndex, 5);

			Navigation_Ranking.Instance.infoPlayerCarName.text = charToRemove;
		}
		else {
			Navigation_Ranking.Instance.infoPlayerCarName.text = recordCarModelName;
		}

		Navigation_Ranking.Instance.infoPlayerCarName.Commit ();

		Navigation_Ranking.Instance.infoPlayerData.text = recordDate;
		Navigation_Ranking.Instance.infoPlayerData.Commit ();

		Navigation_Ranking.Instance.infoPlayerPosition.text = recordPosition.ToString();
		Navigation_Ranking.Instance.infoPlayerPosition.Commit ();

		Navigation_Ranking.Instance.infoPlayerTime.text = "???";
		Navigation_Ranking.Instance.infoPlayerTime.Commit ();

		Navigation_Ranking.Instance.infoPlayerName.text = recordPlayerName;
		Navigation_Ranking.Instance.infoPlayerName.Commit ();

		// Each stat writes its value as the width of a bar on the ranking screen.
		CalculateAcceleration();
		CalculateSpeed ();
		CalculateGrip ();


		Navigation_Ranking.Instance.rankingPanelManager.DismissAll (Navigation_Ranking.Instance.PANEL_RANKING_PLAYER_INFO);
		
		//call method to show the player car
		if ( CarModelHelper.Instance != null && Navigation_Ranking.Instance.rankingCarModelTransform != null ) {
			CarModelHelper.Instance.CreateCarModel( this.recordCarId, this.recordTireId, Navigation_Ranking.Instance.rankingCarModelTransform );
		}

		// From here the Escape key calls BackInfoDetails on the ranking screen through
		// SimpleAndroidHelper's Update.
		SimpleAndroidHelper.SetEscapeMethod ( Navigation_Ranking.Instance, "BackInfoDetails" );

	}

	public void SetThisAsPlayerItem()
	{
		rankPosition.color = SimpleInterfaceManager.Instance.color_White;
		rankPlayerName.color = SimpleInterfaceManager.Instance.color_White;
		rankPlayerBestLap.color = SimpleInterfaceManager.Instance.color_White;		

		rankPositionBackground.color = SimpleInterfaceManager.Instance.color_Blue;
		rankPlayerNameBackground.color = SimpleInterfaceManager.Instance.color_Blue;
		rankPlayerBestLapBackground.color = SimpleInterfaceManager.Instance.color_Blue;		
		rankCarIconBackground.color = SimpleInterfaceManager.Instance.color_Blue;		
	}

	//speed, accel, grip (in a range of 3 grades)
	private void CalculateSpeed()
	{
		float ret = 0;
		
		// Integer division halves the chassis id before the float math: chassis 3, engine 2 and
		// car 5 give ((1+1)+2)/10/1.4 ≈ 0.286, plus 5/50 = 0.1, so about 0.386.
		ret =  (((1f + recordChassiId / 2) + recordEngineId)/10f)/1.4f;
		ret += ((recordCarId) / 50.0f);
		
		// Special cars skip the formula: item indices 16 to 19 get fixed values, and any other
		// special index keeps the computed value.
		if( CarModelHelper.Instance.carItems[recordCarId].isSpecial )
		{
			switch(CarModelHelper.Instance.carItems[recordCarId].itemIndex)
			{
			case 16 	: 	ret = 0.87f	;	break;
			case 17	: 	ret = 0.9f	;	break;
			case 18	: 	ret = 0.92f	;	break;
			case 19 : 	ret = 1.0f	;	break;
				
			}			
		}
		Navigation_Ranking.Instance.infoPlayer_Bar_Speed.dimensions = new Vector2( ret, Navigation_Ranking.Instance.infoPlayer_Bar_Speed.dimensions.y );
	}
	private void CalculateAcceleration()
	{
		float ret = 0;
		
		// Here the engine id is the one halved, e.g. chassis 3, engine 3 and car 0 give
		// (4+1)/10/1.4 ≈ 0.357.
		ret =  (((1f + recordChassiId) + recordEngineId / 2)/10f)/1.4f;
		ret += ((recordCarId) / 50.0f);
		
		if( CarModelHelper.Instance.carItems[recordCarId].isSpecial )
		{
			switch(CarModelHelper.Instance.carItems[recordCarId].itemIndex)
			{
			case 16 	: 	ret = 0.75f	;	break;
			case 17	: 	ret = 0.85f	;	break;
			case 18	: 	ret = 0.9f	;	break;
			case 19 : 	ret = 0.95f	;	break;
				
			}			
		}
		Navigation_Ranking.Instance.infoPlayer_Bar_Accel.dimensions = new Vector2( ret, Navigation_Ranking.Instance.infoPlayer_Bar_Accel.dimensions.y  );
		
	}		
	private void CalculateGrip()
	{
		float ret = 0;
		
		// Grip counts the tire twice and ignores the car id: chassis 2 and tire 4 give (3+4+4)/18
		// ≈ 0.611.
		ret = (((1 + recordChassiId) + (recordTireId) + (recordTireId))/18.0f);
		
		if( CarModelHelper.Instance.carItems[recordCarId].isSpecial )
		{
			switch(CarModelHelper.Instance.carItems[recordCarId].itemIndex)
			{
			case 16 	: 	ret = 0.65f	;	break;
			case 17	: 	ret = 0.75f	;	break;
			case 18	: 	ret = 0.9f	;	break;
			case 19 : 	ret = 1.0f	;	break;
			}
		}
		Navigation_Ranking.Instance.infoPlayer_Bar_Grip.dimensions = new Vector2( ret, Navigation_Ranking.Instance.infoPlayer_Bar_Grip.dimensions.y  );	
	}



}

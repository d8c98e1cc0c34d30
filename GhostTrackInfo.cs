/*
 * Keeps one ghost's fields as strings in a fixed-position array of eleven entries, so the object
 * converts directly to and from a string array. Each property reads or writes its own index, and
 * ToStringArray returns that same array.
 */
using UnityEngine;

public class GhostTrackInfo {

	/// <summary>
	/// Index layout of infoList; changing the order changes how existing arrays are read.
	/// </summary>
	private const int ghostIDIdx = 	 	0;
	private const int trackIDIdx = 	 	1;
	private const int playerNameIdx = 	2;
	private const int totalTimeIdx = 	3;
	private const int countryIdx = 	 	4;
	private const int idCarIdx = 	 	5;
	private const int idEngineIdx = 	6;
	private const int idChassiIdx = 	7;
	private const int idTireIdx = 	 	8;
	private const int slotNumberIdx =	9;
	private const int rawDataIdx = 		10;
	private const int infoLength = 	 	11;
	
	private string[] infoList;
	
	public GhostTrackInfo() {
		
		infoList = new string[infoLength];
		
		// A new instance has GhostId "-1" and every other field empty.
		infoList[ghostIDIdx] = "-1";
		infoList[trackIDIdx] = string.Empty;
		infoList[playerNameIdx] = string.Empty;
		infoList[totalTimeIdx] = string.Empty;
		infoList[countryIdx] = string.Empty;
		infoList[idCarIdx] = string.Empty;
		infoList[idEngineIdx] = string.Empty;
		infoList[idChassiIdx] = string.Empty;
		infoList[idTireIdx] = string.Empty;
		infoList[slotNumberIdx] = string.Empty;
		infoList[rawDataIdx] = string.Empty;
		
	}
	
	public GhostTrackInfo( string[] prefs ) {
		
		// The caller's array is kept by reference, so a property whose index lies past the array's
		// end throws IndexOutOfRangeException.
		infoList = prefs;
		
	}
	
	public string GhostId {
		get { return infoList[ghostIDIdx]; }
		set { infoList[ghostIDIdx] = value; }
	}

	public string IdTrack {
		get { return infoList[trackIDIdx]; }
		set { infoList[trackIDIdx] = value; }
	}
	
	
	public string PlayerName {
		get { return infoList[playerNameIdx]; }
		set { infoList[playerNameIdx] = value; }
	}
	
	public string TotalTime {
		get { return infoList[totalTimeIdx]; }
		set { infoList[totalTimeIdx] = value; }
	}
	
	public string Country {
		get { return infoList[countryIdx]; }
		set { infoList[countryIdx] = value; }
	}
	
	public string IdCar {
		get { return infoList[idCarIdx]; }
		set { infoList[idCarIdx] = value; }
	}
	
	public string IdEngine {
		get { return infoList[idEngineIdx]; }
		set { infoList[idEngineIdx] = value; }	
	}
	
	public string IdChassi {
		get { return infoList[idChassiIdx]; }
		set { infoList[idChassiIdx] = value; }
	}
	
	public string IdTire {
		get { return infoList[idTireIdx]; }
		set { infoList[idTireIdx] = value; }
	}
	
	public string RawData {
		get { return infoList[rawDataIdx]; }
		set { infoList[rawDataIdx] = value; }
	}
	
	public string SlotNumber {
		get { return infoList[slotNumberIdx]; }
		set { infoList[slotNumberIdx] = value; }
	}
	
	public override string ToString ()
	{
		// RawData is not included in this text.
		return string.Format ("GhostTrackInfo:\nGhostId={0}\nIdTrack={1}\nPlayerName={2}\nTotalTime={3}\nCountry={4}\nIdCar={5}\nIdEngine={6}\nIdChassi={7}\nIdTire={8}\nSlotNumber={9}", this.GhostId, this.IdTrack, this.PlayerName, this.TotalTime, this.Country, this.IdCar, this.IdEngine, this.IdChassi, this.IdTire, this.SlotNumber);
	}
	

	public string[] ToStringArray() {
		// Returns the internal array itself, so changes made through it show up in this object.
		return infoList;
	}
	
}

/// <summary>
/// One shared track as the server lists it; every value is the server's text.
/// </summary>
public class TrackInfo
{
	public string idUserTrack;
	public string name;
	public string createdBy;
	public string content;
	public string downloaded;
	public string ratingAverage;
	public string trackVersion;
	public string country;
	public string trackWinner;
	/// <summary>
	/// Best lap on this track in seconds, "0" when nobody has sent one.
	/// </summary>
	public string bestLap;
}

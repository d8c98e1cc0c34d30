using System.Collections;

/// <summary>
/// Server reply carrying a page of shared tracks (TrackInfo items).
/// </summary>
public class ListTrackMessageJSON : MessageJSON
{
	public string numPages;
	public string totalTracks;
	public ArrayList listTracks = new ArrayList();
}

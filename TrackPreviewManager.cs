using UnityEngine;

/// <summary>
/// The menu's track preview: shows the preview of the default tracks or of the extra tracks, or
/// none, and gives each built preview its centring offset.
/// </summary>
public class TrackPreviewManager : MonoBehaviour
{
	public enum TrackType
	{
		NONE,
		DEFAULT,
		EXTRA
	}

	private static TrackPreviewManager _instance = null;
	public static TrackPreviewManager Instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// The track whose preview is being built, 0-19 as in defaultTracks.
	/// </summary>
	public static int numerodapista = 0;

	public GameObject defaultTracksPreview;
	public GameObject extraTracksPreview;
	/// <summary>
	/// Local position of each track's piece root (Paidetodos) that centres it in the preview,
	/// by track number; tracks beyond the list are not moved.
	/// </summary>
	public Vector3[] trackCenters = new Vector3[0];

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(this);
		}
		else
		{
			_instance = this;
		}
	}

	public void setTrackType(TrackType type)
	{
		if (defaultTracksPreview != null)
		{
			defaultTracksPreview.SetActive(type == TrackType.DEFAULT);
		}
		if (extraTracksPreview != null)
		{
			extraTracksPreview.SetActive(type == TrackType.EXTRA);
		}
	}

	public Vector3 centralizePaiDeTodos()
	{
		if (numerodapista >= 0 && numerodapista < trackCenters.Length)
		{
			return trackCenters[numerodapista];
		}
		return Vector3.zero;
	}
}

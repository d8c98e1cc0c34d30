using UnityEngine;
using System.Text;

/// <summary>
/// Scene singleton for what the new screens share: the interface colours, the default track
/// designs for the previews, the unlock flags and the main panel manager.
/// </summary>
public class SimpleInterfaceManager : MonoBehaviour
{
	private static SimpleInterfaceManager _instance = null;
	public static SimpleInterfaceManager Instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// Set by the results screens so the next main menu opens the championship or the extra tracks.
	/// </summary>
	public static bool showChampionshipPanel = false;
	public static bool showExtraTracksPanel = false;

	/// <summary>
	/// Local y of the first row in a tk2d scrollable list: that far below the top of its content.
	/// </summary>
	public const float TK2D_SCROLLABLE_AREA_CONTENT_OFFSET = -30f;

	public SimplePanelTransitionManager mainPanelManager;

	public Color color_White = Color.white;
	public Color color_Gray = new Color(0.5f, 0.5f, 0.5f, 1f);
	public Color color_Blue = new Color(0f, 0.6f, 1f, 1f);
	public Color color_Green = new Color(0.1f, 0.8f, 0.2f, 1f);
	public Color color_Orange = new Color(1f, 0.55f, 0f, 1f);
	public Color color_Red = new Color(0.9f, 0.1f, 0.1f, 1f);

	public bool DIFFICULTY_ADVANCED_UNLOCKED = false;
	public bool DIFFICULTY_PRO_UNLOCKED = false;
	public bool IS_FIRST_TIME_IN_GHOST_MODE = true;

	/// <summary>
	/// The previews of the 20 game tracks (Pista00 to Pista19), in the editor's design format:
	/// piece ids joined by '|'. Each is a rectangle of straights (0) and right 45-degree curves (1,
	/// two to a corner), starting on a long side and closed by the closing piece (10); later
	/// tracks are longer and wider.
	/// </summary>
	public string[] defaultTracks = MakeDefaultTracks();

	void Awake()
	{
		// A duplicate removes only itself; the first instance stays the singleton.
		if (_instance != null && _instance != this)
		{
			Destroy(this);
		}
		else
		{
			_instance = this;
		}
	}

	public void SetObjectTransparency(tk2dBaseSprite obj, float alpha)
	{
		Color color = obj.color;
		color.a = alpha;
		obj.color = color;
	}

	public void SetObjectTransparency(tk2dTextMesh obj, float alpha)
	{
		Color color = obj.color;
		color.a = alpha;
		obj.color = color;
		obj.Commit();
	}

	private static string[] MakeDefaultTracks()
	{
		string[] tracks = new string[20];
		for (int i = 0; i < tracks.Length; i++)
		{
			string corner = "1|1|";
			string longSide = new StringBuilder().Insert(0, "0|", 2 + i / 4).ToString();
			string shortSide = new StringBuilder().Insert(0, "0|", 1 + i % 4).ToString();
			// One straight after the start, then round the rectangle; the closing piece takes the
			// place of the last straight before the start.
			tracks[i] = "0|" + corner + shortSide + corner + longSide + corner + shortSide + corner + longSide.Substring(4) + "10";
		}
		return tracks;
	}
}

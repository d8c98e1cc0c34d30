/// <summary>
/// What the older player tracks scene is opened with: whether it shows a track's details, and
/// whether that track is a shared one.
/// </summary>
public static class PistasPlayers
{
	public static bool DetailsPista = false;
	public static bool detailshared = false;
}

/// <summary>
/// What the older leaderboard scene is opened with: whether to show the records and for which
/// track.
/// </summary>
public static class LeaderBoard_Plus
{
	public static bool viewRecords = false;
	public static int numerodapista = 0;
}

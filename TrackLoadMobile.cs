/// <summary>
/// The track the older mobile track selection scene shows first.
/// </summary>
public static class TrackLoadMobile
{
	public static int numerodapista = 0;
}

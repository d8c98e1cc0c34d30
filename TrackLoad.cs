/// <summary>
/// What the older track selection scene keeps between scenes: the track shown first and which of
/// the 20 tracks are unlocked.
/// </summary>
public static class TrackLoad
{
	public static int numerodapista = 0;
	public static bool[] pistaDesbloqueada = new bool[20];
}

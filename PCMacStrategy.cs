/// <summary>
/// Storage for every other platform: its own saves file in the app's data folder.
/// </summary>
public class PCMacStrategy : PersistenceStrategy
{
	public PCMacStrategy() : base("playerprefsx_pc.json")
	{
	}
}

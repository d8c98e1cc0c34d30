/// <summary>
/// Storage for Android and iPhone: the saves file in the app's data folder.
/// </summary>
public class MobileStrategy : PersistenceStrategy
{
	public MobileStrategy() : base("playerprefsx.json")
	{
	}
}

/// <summary>
/// State of a RecordGameplay recording.
/// </summary>
public enum RecordStatus
{
	paused,
	recording,
	stopped
}

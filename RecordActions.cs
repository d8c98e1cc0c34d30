/// <summary>
/// What a replay line records. The number is written into the replay text (RecordGameplay) and
/// read back (Navigation_Loading), so the values must not change.
/// </summary>
public enum RecordActions
{
	trackPosition = 0,
	playerMovement = 1
}

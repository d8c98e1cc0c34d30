using UnityEngine;

/// <summary>
/// Base of ShareTrackManager: the states its listeners receive.
/// </summary>
public class ServerManager : MonoBehaviour
{
	/// <summary>
	/// A request raises REQUEST, then one TRANSACTION_FINISHED_* state. The failures start at 4:
	/// listeners test (int)state > 3 for them.
	/// </summary>
	public enum SMStates
	{
		REQUEST,
		TRANSACTION_FINISHED_OK,
		TRANSACTION_FINISHED_FAILED = 4,
		TRANSACTION_FINISHED_TIMEOUT
	}
}

/*
 * Holds one downloaded ghost's track info and recorded events on a scene object, where
 * GhostInstanciador finds it by name and reads both.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ghost mode from server.
/// </summary>
public class GhostModeFromServer : MonoBehaviour
{
	private GhostTrackInfo ghostTrackInfo;
	private List<RecordedEvent> replayData;
	
	public GhostTrackInfo GhostData {
		get {
			return this.ghostTrackInfo;
		}
		set {
			this.ghostTrackInfo = value;
		}
	}
	
	public List<RecordedEvent> ReplayData {
		get {
			return this.replayData;
		}
		set {
			this.replayData = value;
		}
	}
}

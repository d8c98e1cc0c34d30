/*
 * Holds one track editor piece's ID, name, waypoints and lock status, and passes its selection on
 * to the navigation editor.
 */
using UnityEngine;

// Holding track data to build track
public class TrackEditor_TrackPieceInfo : MonoBehaviour {
	
	public int trackPieceID = 0;
	public string trackPieceName = string.Empty;
	
	public GameObject[] trackPieceWayPoints;
	
	public TrackPieceStatus currentTrackPieceStatus = TrackPieceStatus.Unlocked;
	
	public GameObject trackPieceLockedIcon;
	
	public Navigation_TrackEditor navigationTrackEditor;
	
	public SimpleButtonHelper m_button;
	
	void Awake() {
		// Falls back to a SimpleButtonHelper on the same object when none is assigned.
		if(m_button == null) {
			m_button = GetComponent<SimpleButtonHelper>();
		}
		// Locked pieces get red as their default color before it is applied below.
		if(currentTrackPieceStatus == TrackPieceStatus.Locked) {
			m_button.defaultColor = SimpleButtonHelper.ObjectColors.Red;
		}
		m_button.SetButtonColorDefault();
	}
	
	public void SelectThisPiece () {
		// Selection is ignored when no navigation editor is set or the editor instance reports the
		// track already closed.
		if(!navigationTrackEditor || (Functionality_TrackEditor.Instance && Functionality_TrackEditor.Instance.trackAlreadyClosed ) ) {
			return;
		}
		navigationTrackEditor.SelectThisPiece(this);
	}
	
	public enum TrackPieceStatus {
		Unlocked = 0,
		Locked
	}
}

/*
 * Forwards taps on a list entry to whichever track editor is linked, passing either this item's
 * piece index or its UI components.
 */
using UnityEngine;

public class IdentifyListItem : MonoBehaviour {
	
	//Link to the mobile track editor
	public TrackEditorMobile trackEditorMob;
	
	public int trackPieceIndex;
	public Functionality_TrackEditor funcTrackEditor;
	
	
	public void SelectListItem () {
		// funcTrackEditor takes precedence when both editors are linked.
		if (funcTrackEditor) {
	        funcTrackEditor.LoadSelectTrackOnList(trackPieceIndex);
		} else {
			trackEditorMob.LoadSelectTrackOnList(GetComponent<UIListItem>());
		}
	}
	
	public void SelectTrackPiece () {
		trackEditorMob.SelectPieceInTrackPieceScrollList(GetComponent<tk2dUIItem>(), trackPieceIndex);
	}
}

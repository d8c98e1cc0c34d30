using UnityEngine;

/// <summary>
/// The older records screen's detail panel: shows one leaderboard row until back() closes it.
/// </summary>
public class RecordViewer : MonoBehaviour
{
	public SpriteText nameText;
	public SpriteText positionText;
	public SpriteText bestLapText;
	public SpriteText carText;
	public SpriteText dateText;

	private bool showing;

	public void UpdateRecordInfo(Record record)
	{
		nameText.Text = record.GetName();
		positionText.Text = record.GetPosition();
		bestLapText.Text = record.GetScore();
		carText.Text = record.GetCarModelName();
		dateText.Text = record.GetDateInsert();
		showing = true;
	}

	/// <summary>
	/// Closes the shown record; false when none was shown, so the caller leaves the screen.
	/// </summary>
	public bool back()
	{
		bool wasShowing = showing;
		showing = false;
		return wasShowing;
	}
}

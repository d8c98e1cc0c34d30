using UnityEngine;

/// <summary>
/// Builds a player's track for racing. Once GeraPista is set it lays the pieces of pistavec end to
/// end from the start pivot, as TrackEditor.GeraPistaM does, and links each lane's waypoints
/// through them, as TrackEditor.OrganizaWP does.
/// </summary>
public class TrackEd : MonoBehaviour
{
	public int[] pistavec;
	public bool GeraPista;
	public ListaPecas pecas;
	public Transform largada, largadapivo;
	/// <summary>
	/// The first and last waypoints of lanes 1-4 at the start line.
	/// </summary>
	public GameObject wayprimeiro1, wayultimo1, wayprimeiro2, wayultimo2, wayprimeiro3, wayultimo3, wayprimeiro4, wayultimo4;

	void Update()
	{
		if (!GeraPista || pistavec == null)
		{
			return;
		}
		GeraPista = false;
		Vector3 positione = largadapivo.position;
		Quaternion rotatione = largadapivo.rotation;
		GameObject[] wayprimeiro = { wayprimeiro1, wayprimeiro2, wayprimeiro3, wayprimeiro4 };
		GameObject[] wayultimo = { wayultimo1, wayultimo2, wayultimo3, wayultimo4 };
		GameObject[] wayatual = (GameObject[])wayprimeiro.Clone();
		// An empty slot (-1) ends the design.
		for (int i = 0; i < pistavec.Length && pistavec[i] != -1; i++)
		{
			GameObject peca = (GameObject)Instantiate(pecas[pistavec[i]], positione, rotatione);
			peca.name += i;
			// Id 10 is the closing piece: its joint2 end is laid on the start line.
			if (pistavec[i] == 10)
			{
				Transform joint = peca.transform.FindChild("joint2");
				joint.position = largada.position;
				joint.rotation = largada.rotation;
			}
			// Waypoints 0-3 are the lanes' P waypoints and 4-7 their U waypoints (the piece itself links
			// P to U). A lane enters the piece at its P waypoint when it has one, else at its U
			// waypoint; the closing piece without one sends the lane back to the start.
			TrackData tdata = peca.GetComponent<TrackData>();
			for (int w = 0; w < 4; w++)
			{
				GameObject p = tdata.wayPoints[w];
				wayatual[w].GetComponent<nextWay>().Proximo = p != null ? p : pistavec[i] == 10 ? wayprimeiro[w] : tdata.wayPoints[w + 4];
				wayatual[w] = tdata.wayPoints[w + 4];
			}
			Transform locator = peca.transform.Find("locator1");
			positione = locator.position;
			rotatione = locator.rotation;
		}
		for (int w = 0; w < 4; w++)
		{
			wayatual[w].GetComponent<nextWay>().Proximo = wayultimo[w];
		}
	}
}

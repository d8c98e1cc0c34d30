using UnityEngine;
using System;

/// <summary>
/// Test-drives the edited track: links the four lane waypoint chains through the placed pieces,
/// spawns the equipped car at the start line and swaps cameras until EndTest.
/// </summary>
public class TestTrack_Mobile : MonoBehaviour
{
    public Camera testTrackCam;
    private FolowCar camscript;
    //waypoints to follow the car
    public GameObject[] Waypoints;
    /// <summary>
    /// Order matches TrackData.wayPoints: entries 0-3 are the P waypoints of lanes 1-4, entries 4-7
    /// the U waypoints; the casts below depend on this order.
    /// </summary>
    public enum WaypoinsIndex
    {
        W1P,
        W2P,
        W3P,
        W4P,
        W1U,
        W2U,
        W3U,
        W4U
    };
    public GameObject sombra;
    public GameObject[] carsList;

    private GameObject testCar;
    public GameObject wayatual1;
    public GameObject wayatual2;
    public GameObject wayatual3;
    public GameObject wayatual4;
    public Transform startPivot;

    private static TestTrack_Mobile _instance = null;
    public static TestTrack_Mobile Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // if the _scene_ instance is already set to something other than this
        if (_instance != null && _instance != this)
        {
            // Removes only this component, not its GameObject, so the existing Instance keeps
            // serving calls.
            Destroy(this); // then destroy this instance
        }
        else
        {
            _instance = this; // else set the _scene_ instance to this
        }

    }

    // Use this for initialization
    void Start()
    {

        // The test camera stays off until StartTest so the editor camera alone renders while
        // editing.
        testTrackCam.gameObject.SetActive(false);
        camscript = testTrackCam.GetComponent<FolowCar>();
    }

    public void StartTest()
    {
        //First organize our waypoints
        OrganizeTrackWayPoints();

        //Setup our track camera for the start of the stage
        testTrackCam.transform.position = Functionality_TrackEditor.Instance.trackCam.transform.position;
        testTrackCam.transform.rotation = Functionality_TrackEditor.Instance.trackCam.transform.rotation;

        //activate and deactivate objects used for test screen
        Functionality_TrackEditor.Instance.trackCam.gameObject.SetActive(false);

        testTrackCam.gameObject.SetActive(true);

        //start the "Game" with the car following the route of the waypoints
        //create a random integer to select starting waypoint
        int indiceRandomico = UnityEngine.Random.Range(0, 4);

        //create our vector3 position to lock the player's z
        Vector3 tempPosition = startPivot.transform.position;
        // Only z is taken from the lane waypoint; x and y stay at the start pivot, so the car
        // starts on the start line in the chosen lane.
        tempPosition.z = Waypoints[indiceRandomico].transform.position.z;

        //apply that position
        testCar = (GameObject)Instantiate(carsList[MainScript.Equipamentos[0]].gameObject, tempPosition, startPivot.rotation);

        // Removed so the spawned car does not add a second AudioListener next to the scene's own.
        if (testCar.GetComponent<AudioListener>())
        {
            Destroy(testCar.GetComponent<AudioListener>());
        }

        acelera acsp = testCar.GetComponent<acelera>();

        Functionality_TrackEditor.Instance.playerCarData = testCar.GetComponent<OficialTimer>();
        Functionality_TrackEditor.Instance.playerCarMechanic = acsp;

        acsp.player = true;

        // Gives the test car a distinct name; its clone name gets "player" added after it.
        testCar.name = testCar.name + "player";

        camscript.target = testCar;
        camscript.targetfront = testCar.transform.FindChild("train");
        camscript.targetacel = acsp;

        //activate this car
        acsp.Waypoint = Waypoints[indiceRandomico];
        // Waypoint is set before StartEngine so the car has a target when the message arrives.
        testCar.SendMessage("StartEngine");
    }

    /// <summary>
    /// Counts the placed pieces before the first -1 entry in trackIntDesing, e.g. [3, 7, 10, -1]
    /// gives 3; entries after a gap are not counted.
    /// </summary>
    private int GetLastPieceId()
    {
        int toReturn = 0;
        for (int i = 0; i < Functionality_TrackEditor.Instance.placedPieces.Length; i++)
        {
            if(Functionality_TrackEditor.Instance.trackIntDesing[i] > -1)
                toReturn++;
            else
                break;
        }
        return toReturn;
    }

    /// <summary>
    /// Each lane's chain starts from its start line waypoint and goes through the P waypoint of
    /// each piece when present, else straight to U; lane 1 goes from wayPointLargada_p1 to
    /// piece0.W1P, then piece0.W1U, then piece1.W1P and on.
    /// </summary>
    public void OrganizeTrackWayPoints()
    {
        //reset the tracks waypoint from the last test
        wayatual1 = Functionality_TrackEditor.Instance.wayPointLargada_p1;
        wayatual2 = Functionality_TrackEditor.Instance.wayPointLargada_p2;
        wayatual3 = Functionality_TrackEditor.Instance.wayPointLargada_p3;
        wayatual4 = Functionality_TrackEditor.Instance.wayPointLargada_p4;

        //link the waypoints of every placed piece
        int lastPieceID = GetLastPieceId();
        // With no placed pieces the chains are not linked and the loop is not closed, so the
        // previous links stay.
        if(lastPieceID <= 0)
            return;

        for(int i = 0; i < lastPieceID; i++)
        {
            //acquire the waypoints of the current track piece
            TrackData currentTrackPiece = Functionality_TrackEditor.Instance.placedPieces[i].GetComponent<TrackData>();

            /************************************** 
             First find the next piece waypoint
             if there is no other piece set the current to the start line 
             ***********************************/ 

            #region Waypoint 1
            //first waypoint
            nextWay way1Script = (nextWay)wayatual1.GetComponent("nextWay");
            // A missing P waypoint (Unity null) means the piece has only a U waypoint for this
            // lane.
            if (currentTrackPiece.wayPoints[(int)WaypoinsIndex.W1P])
            {
                wayatual1 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W1P];
                way1Script.Proximo = wayatual1;
            }
            else
            {
                wayatual1 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W1U];
                way1Script.Proximo = wayatual1;

                //a piece of type 10 links back to the start line
                if (Functionality_TrackEditor.Instance.trackIntDesing[i] == 10)
                    way1Script.Proximo = Functionality_TrackEditor.Instance.wayPointLargada_p1;
            }
            //undergoing piece of first waypoint
            wayatual1 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W1U];
            #endregion

            #region Waypoint 2
            //second waypoint
            nextWay way2Script = (nextWay)wayatual2.GetComponent("nextWay");
            if (currentTrackPiece.wayPoints[(int)WaypoinsIndex.W2P])
            {
                wayatual2 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W2P];
                way2Script.Proximo = wayatual2;
            }
            else
            {
                wayatual2 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W2U];
                way2Script.Proximo = wayatual2;

                //a piece of type 10 links back to the start line
                if (Functionality_TrackEditor.Instance.trackIntDesing[i] == 10)
                    way2Script.Proximo = Functionality_TrackEditor.Instance.wayPointLargada_p2;
            }
            //undergoing piece of the second waypoint
            wayatual2 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W2U];
            #endregion

            #region Waypoint 3
            //third waypoint
            nextWay way3Script = (nextWay)wayatual3.GetComponent("nextWay");
            if (currentTrackPiece.wayPoints[(int)WaypoinsIndex.W3P])
            {
                wayatual3 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W3P];
                way3Script.Proximo = wayatual3;
            }
            else
            {
                wayatual3 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W3U];
                way3Script.Proximo = wayatual3;

                //a piece of type 10 links back to the start line
                if (Functionality_TrackEditor.Instance.trackIntDesing[i] == 10)
                    way3Script.Proximo = Functionality_TrackEditor.Instance.wayPointLargada_p3;
            }
            //undergoing piece of the third waypoint
            wayatual3 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W3U];
            #endregion

            #region Waypoint 4
            //fourth waypoint
            nextWay way4Script = (nextWay)wayatual4.GetComponent("nextWay");
            if (currentTrackPiece.wayPoints[(int)WaypoinsIndex.W4P])
            {
                wayatual4 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W4P];
                way4Script.Proximo = wayatual4;
            }
            else
            {
                wayatual4 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W4U];
                way4Script.Proximo = wayatual4;

                //a piece of type 10 links back to the start line
                if (Functionality_TrackEditor.Instance.trackIntDesing[i] == 10)
                    way4Script.Proximo = Functionality_TrackEditor.Instance.wayPointLargada_p4;
            }
            //undergoing piece of the fourth waypoint
            wayatual4 = currentTrackPiece.wayPoints[(int)WaypoinsIndex.W4U];
            #endregion
        }

        //close the loop at the start line
        nextWay way0_1Script = (nextWay)wayatual1.GetComponent("nextWay");
        way0_1Script.Proximo = Functionality_TrackEditor.Instance.wayPointLargada_u1;

        nextWay way0_2Script = (nextWay)wayatual2.GetComponent("nextWay");
        way0_2Script.Proximo = Functionality_TrackEditor.Instance.wayPointLargada_u2;

        nextWay way0_3Script = (nextWay)wayatual3.GetComponent("nextWay");
        way0_3Script.Proximo = Functionality_TrackEditor.Instance.wayPointLargada_u3;

        nextWay way0_4Script = (nextWay)wayatual4.GetComponent("nextWay");
        way0_4Script.Proximo = Functionality_TrackEditor.Instance.wayPointLargada_u4;
    }

    public void EndTest()
    {
        Functionality_TrackEditor.Instance.trackCam.gameObject.SetActive(true);

        Functionality_TrackEditor.Instance.EndTestTrack();

        testTrackCam.gameObject.SetActive(false);
        // The shadow is found by its clone name, so only the first object named "Sombra(Clone)" is
        // destroyed.
        sombra = GameObject.Find("Sombra(Clone)");

        Destroy(testCar);
        Destroy(sombra);
        sombra = null;
    }
}

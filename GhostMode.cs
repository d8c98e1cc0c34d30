/*
 * Moves a ghost car between two replay samples and keeps its name label facing the camera. Samples
 * arrive through SetReplayData. Movement begins only after StartEngine, which is received by
 * SendMessage, sets play and starts the linked Replay.
 */
using UnityEngine;

public class GhostMode : MonoBehaviour
{
    public bool play;
    public GameObject nameLbl;
    public Camera mainCamera;
    public Replay replay;

    Vector3 replayPosFrom;
    Vector3 replayRotFrom;
    Vector3 replayPosTo;
    Vector3 replayRotTo;
    float replayTimeFrom;
    float replayTimeTo;


    void StartEngine()
    {
        play = true;
		
		if (replay != null) {
			this.replay.StartReplay();
		}
    }

    void Start()
    {
        GameObject mainCameraObj = GameObject.Find("Main Camera");

        if (mainCameraObj != null)
        {
            this.mainCamera = mainCameraObj.camera;
        }   
    }

    void Update()
    {
        if (this.mainCamera != null && this.nameLbl != null)
        {
            // Looking at the label's position minus the camera's back vector aims the label along
            // the camera's forward direction, using the camera's up, so the text stays readable
            // from any angle.
            this.nameLbl.transform.LookAt(this.nameLbl.transform.position - this.mainCamera.transform.rotation * Vector3.back,
                 this.mainCamera.transform.rotation * Vector3.up);
        }
		
        if (this.play)
        {
            this.DoReplayMovement();
        }

    }

    public void SetReplayData(float time1, Vector3 pos1, Vector3 rot1,
        float time2, Vector3 pos2, Vector3 rot2)
    {
        this.replayPosFrom = pos1;
        this.replayRotFrom = rot1;
        this.replayTimeFrom = time1;

        this.replayTimeTo = time2;
        this.replayPosTo = pos2;
        this.replayRotTo = rot2;
    }

    void DoReplayMovement()
    {
        if (replayTimeFrom == 0)
            return;

        // Fraction of the way between the two samples: from 2.0 s to 2.5 s, a Time.time of 2.25
        // gives 0.5, the midpoint.
        float tempMax = replayTimeTo - replayTimeFrom;
        float tempValue = Time.time - replayTimeFrom;

        Vector3 tempPos = Vector3.Lerp(replayPosFrom, replayPosTo, tempValue / tempMax);
        // Lerp clamps t to 1, so once Time.time passes 0.1 s the transform is set straight to the
        // interpolated pose.
        transform.position = Vector3.Lerp(transform.position, tempPos, Time.time * 10f);

        Quaternion tempRot = Quaternion.Lerp(Quaternion.Euler(replayRotFrom), Quaternion.Euler(replayRotTo), tempValue / tempMax);

        transform.localRotation = Quaternion.Lerp(transform.localRotation, tempRot, Time.time * 10f);
    }
}

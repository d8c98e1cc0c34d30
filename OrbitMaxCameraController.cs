/*
 * Drives the camera each frame after Update has read input: pinch, zoom and orbit run, then
 * EndMovement applies the pose.
 */
using UnityEngine;

public class OrbitMaxCameraController : MonoBehaviour
{
    public OrbitMaxCamera camOrbit;

    // Update is called once per frame
    void LateUpdate()
    {
        if (camOrbit != null)
        {
            camOrbit.PinchCamera();
            camOrbit.MoveCamera_Zoom();
            camOrbit.MoveCamera_Orbit();
            camOrbit.EndMovement();
        }
    }
}

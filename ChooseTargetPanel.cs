using UnityEngine;

/// <summary>
/// Holds only a target reference for other code to read.
/// </summary>
public class ChooseTargetPanel : MonoBehaviour
{
  public Transform target;
	
  // Use this for initialization
  void Start ()
  {
  }
	
  // Update is called once per frame
  void Update ()
  {
  }
}

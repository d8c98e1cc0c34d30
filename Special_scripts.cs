/*
 * SetStartPos moves its object to startPos once when it starts, in world or parent-local space,
 * then disables itself; Sombrathinking does nothing.
 */
using System.Net.Security;
using UnityEngine;

public class SetStartPos : MonoBehaviour {
    public Vector3 startPos;
    public bool isGlobal = false;
    void Start()
    {
      if(isGlobal)
      {
        transform.position = startPos;
      }else
      {
        transform.localPosition = startPos;
      }
       // Start runs only once, so disabling just stops any later per-frame callbacks.
       this.enabled = false;
    }
}

public class Sombrathinking : MonoBehaviour {
  void Start()
  {
  }

  void Update()
  {

  }
}

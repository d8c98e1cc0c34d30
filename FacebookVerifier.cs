/*
 * An empty component: it has no fields, and its constructor does nothing.
 */
using UnityEngine;

public class FacebookVerifier : MonoBehaviour
{
	public FacebookVerifier ()
	{
	}
}

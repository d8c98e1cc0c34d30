/*
 * Applies one motion effect per physics step to this GameObject, chosen by the effect field. Drop
 * and Shake act once and then set effect back to None, while the spins, the zero rotation, the
 * position reset and Follow repeat every FixedUpdate until effect is changed. ShakeScreen stores
 * speed and strength and selects Shake, so the next FixedUpdate starts the shake.
 */
using UnityEngine;

/// Simple movement on a object for Collectibles and/or letters.
public class ObjectMotion : MonoBehaviour {
	public MotionEffect effect;
	public GameObject m_object;
	public float m_Speed = 1;
	public float m_Strength = 1;

	public enum MotionEffect
	{
		None = 0,
		Drop,
		SpinX,
		SpinY,
		SpinZ,
		Shake,
		StareCamera,
		ResetPos,
		Follow,
	}

	void FixedUpdate () {


		switch ( effect )
		{
			case MotionEffect.Drop:
			{
				// Without a rigidbody, Drop stays selected and retries each step; the impulse
				// points along local up, scaled by m_Strength.
				if ( rigidbody ) {
					rigidbody.AddRelativeForce( Vector3.up * m_Strength, ForceMode.Impulse );
					effect = MotionEffect.None;
				}
			}
			break;

			case MotionEffect.SpinX:
			{					
				// Time.deltaTime here is the fixed step, and FixedUpdate runs less often per real
				// second at a lower timeScale, so dividing by timeScale keeps about m_Speed
				// degrees per real second.
				transform.Rotate( Vector3.right * m_Speed * Time.deltaTime / Time.timeScale, Space.Self );
			}
			break;

			case MotionEffect.SpinY:
			{					
				transform.Rotate( Vector3.up * m_Speed * Time.deltaTime / Time.timeScale, Space.Self );
			}
			break;

			case MotionEffect.SpinZ:
			{					
				transform.Rotate( Vector3.forward * m_Speed * Time.deltaTime / Time.timeScale, Space.Self );
			}
			break;

			case MotionEffect.Shake:
			{
				iTween.ShakePosition( gameObject, Vector3.up * m_Strength, m_Speed );
				effect = MotionEffect.None;
			}
			break;

			case MotionEffect.StareCamera:
			{
				transform.rotation = Quaternion.Euler( 0, 0, 0 );
			}
			break;

			case MotionEffect.ResetPos:
			{
				transform.localPosition = Vector3.zero;
			}
			break;

			case MotionEffect.Follow:
			{
				if ( !m_object )
				{
					effect = MotionEffect.None;
				}
				else {
					// Each step closes 40% of the remaining gap, e.g. a gap of 10 becomes 6, then
					// 3.6.
					transform.localPosition = Vector3.Lerp ( transform.localPosition, m_object.transform.position, 0.4f );				
				}				
			}
			break;
		}
	}


	public void ShakeScreen()
	{
		m_Speed = 0.7f;
		m_Strength = 0.1f;
		effect = MotionEffect.Shake;
	}

	public void ShakeScreen( float speed, float strength )
	{
		m_Speed = speed;
		m_Strength = strength;
		effect = MotionEffect.Shake;
	}
}

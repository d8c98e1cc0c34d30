/*
 * Holds references for collision effects; both collision handlers are empty, so collisions do
 * nothing here.
 */
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class SpecialFX : MonoBehaviour {
	public GameObject amassador;
	public Transform ParticlePosition;
	public ParticleEmitter ParticleEm;
	public Collider colisor;
	public AudioSource Faisca; 
	
	void OnCollisionEnter(Collision hit) {
	}
	void OnCollisionStay(Collision hit) {
	}
	
}

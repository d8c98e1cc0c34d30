/*
 * Applies the saved music volume to the AudioSource at start, then enables the source once tempo
 * seconds have passed.
 */
using UnityEngine;

public class musicavolume : MonoBehaviour {
	private float count;
	public float tempo = 1;
	
	void Start () {
		if(PlayerPrefsX.HasKey("volumemusic"))
			MainScript.volumemusic = PlayerPrefsX.GetFloat("volumemusic");
		audio.volume = MainScript.volumemusic;
	}
	
	void Update () {
		if(count > tempo)
			audio.enabled = true;
		else
			count+=Time.deltaTime;
	}
}

/*
 * Sets this object's AudioSource volume once at start from the music or effects setting chosen by
 * tipo.
 */
using UnityEngine;

public class ControlaVolume : MonoBehaviour {
	
	public enum Tipo {Musica, Efeito};
	public Tipo tipo;
	
	void Start () {
		if (tipo == Tipo.Musica)
            audio.volume = MainScript.volumemusic;
			
		if (tipo == Tipo.Efeito)
            audio.volume = MainScript.volumefx;
	}
}

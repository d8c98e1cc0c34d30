using UnityEngine;

public class BloquinhoAcelerador : MonoBehaviour {
	// Use this for initialization
	void Start () {
		bloquinho.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// The small threshold keeps the block hidden while the slider rests near zero.
		if (slider.Value > 0.01f)
		{
			bloquinho.SetActive(true);
		}
		
		else
		{
			bloquinho.SetActive(false);
		}
	}
	
	public GameObject bloquinho;
	public UISlider slider;
}

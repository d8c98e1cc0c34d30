/*
 * Scrolls two background objects left every physics step and puts each back at a fixed local x
 * once it passes a left limit, so the pair keeps looping.
 */
using UnityEngine;

public class AnimFundo : MonoBehaviour {
	
	public GameObject fundo1;
	public GameObject fundo2;
	float posicaoInicial;
    public float velocidade;
	// Use this for initialization
	void Start () {
		posicaoInicial = 3493.888f;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		UpdatePosition(fundo1);
		UpdatePosition(fundo2);
	}
	
	void UpdatePosition(GameObject obj)
	{
		if (obj.transform.localPosition.x < -1237.11f)
		{
		obj.transform.localPosition = new Vector3(posicaoInicial, obj.transform.localPosition.y, obj.transform.localPosition.z);		
		}
		else
		{
		// Moves in world space by velocidade per fixed step, while the wrap test above reads local
		// x.
		obj.transform.position = new Vector3(obj.transform.position.x - velocidade, obj.transform.position.y, obj.transform.position.z);
		}
	}
}

/*
 * Loops two background objects leftward like a conveyor: each physics step moves them velocidade
 * units in local x, and one that drops below posicaoFinal_local_x is put back at
 * posicaoInicial_local_x.
 */
using UnityEngine;

public class AnimFundoChampionship : MonoBehaviour {
	
	public GameObject fundo1;
	public GameObject fundo2;
	public float posicaoInicial_local_x;
	public float posicaoFinal_local_x;
    public float velocidade;
	
	void Start () {
		posicaoInicial_local_x = posicaoInicial_local_x * 1f;
		posicaoFinal_local_x = posicaoFinal_local_x * 1f;
	}
	
	void FixedUpdate () {
		UpdatePosition(fundo1);
		UpdatePosition(fundo2);
	}
	
	void UpdatePosition(GameObject obj)
	{
		// The reset replaces that step's move, so the speed is velocidade per fixed step, not per
		// second.
		if (obj.transform.localPosition.x < posicaoFinal_local_x)
		{
			obj.transform.localPosition = new Vector3(posicaoInicial_local_x,  obj.transform.localPosition.y, obj.transform.localPosition.z);		
		}
		else
		{
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x - velocidade, obj.transform.localPosition.y, obj.transform.localPosition.z);
		}
	}
}

/*
 * Sets MenuInicial.idSelecao to idBotao on every frame the button is active.
 */
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class MudaEstados : MonoBehaviour {
	public UIButton botao;
	public int idBotao;
	void Update () 
	{
		if(botao.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			MenuInicial.idSelecao = idBotao;	
		}
	}
}

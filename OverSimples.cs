/*
 * Switches a menu button between its normal and over sprites while idItem differs from
 * MenuInicial.idSelecao; the selected button's sprite is left as it is.
 */
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class OverSimples : MonoBehaviour {
	public int idItem;
	public UIButton botao;
	public tk2dSlicedSprite slicedSpriteBotao;
	public string nomeBTnormal;
	public string nomeBTover;
	
	void Update ()
	{
		if(MenuInicial.idSelecao != idItem)
		{
			if (botao.controlState == UIButton.CONTROL_STATE.NORMAL)
			{
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTnormal);
			}
			if (botao.controlState == UIButton.CONTROL_STATE.OVER)
			{
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTover);
			}
		}
	}
}

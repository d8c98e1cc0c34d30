/*
 * Picks the sprite of one garage list button each frame, from GarageButton's values and the
 * button's state. The button's item number is posicao - 2 + botaoID; for example, posicao 10 and
 * botaoID 3 give 11. Above 15, carroExtra[botaoID - 1] decides whether it shows the equipped
 * sprite. Otherwise it shows the equipped sprite only when the item number equals idItemEquipado.
 * In all other cases NORMAL, OVER and ACTIVE map to their names.
 */
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class OverOutroBotao : MonoBehaviour {
	public UIButton botao;
	public tk2dSlicedSprite slicedSpriteBotao;
	public string nomeBTnormal;
	public string nomeBTover;
	public string nomeBTactive;
	public string nomeBTdesabilitado;
	public string estadoEquipado;
	public int botaoID;

	void Update () 
	{
		if(GarageButton.posicao-2+botaoID>15)
		{
			if(GarageButton.carroExtra[botaoID-1])
			{
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(estadoEquipado);
			}
			else
			{	
				if (botao.controlState.ToString() == "NORMAL")
					slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTnormal);
				if (botao.controlState.ToString() == "OVER")
					slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTover);
				if (botao.controlState.ToString() == "ACTIVE")
					slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTactive);
			}
		}
		else if((GarageButton.posicao-2+botaoID) == GarageButton.idItemEquipado)
		{
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(estadoEquipado);
		}
		else
		{
			if (botao.controlState.ToString() == "NORMAL")
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTnormal);
			if (botao.controlState.ToString() == "OVER")
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTover);
			if (botao.controlState.ToString() == "ACTIVE")
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTactive);
		}
	}
}

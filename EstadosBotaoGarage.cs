using UnityEngine;

/// <summary>
/// Changes a garage button's sprite or colour every frame according to its EZ GUI control state and
/// the shared GarageButton selection.
/// </summary>
public class EstadosBotaoGarage : MonoBehaviour {

	public UIButton botao; 
	public tk2dSlicedSprite slicedSpriteBotao;
	public tk2dSprite spriteBotao;

	public string nomeBTnormal;
    public string nomeBTover;
    public string nomeBTactive;
	public string nomeBTdesabilitado;

	public bool botaoDesabitado;
	public bool botaoDesabilitar;
	public bool botaoItens;
	public int selBotaoReferencia;
	public bool botaoCompraItens;
	public string estadoEquipado;
	public int indiceItens = 4;

	public int selTipoBotao = 1;
	public int selTipoSeta = 1;

	public enum tipoBotao
	{
		sprite = 1, 
		cor = 2,
	}
	public enum tipoSeta
	{
		cima = 1, 
		baixo = 2,
	}

	/// <summary>
	/// On hover, item buttons publish their reference to GarageButton; any other button clears it
	/// to 0.
	/// </summary>
	void validaEstadoOver()
	{
		if(botaoItens)
		{
			GarageButton.botaoSelecaoItens = selBotaoReferencia;
		}
		else GarageButton.botaoSelecaoItens = 0;
	}

	void estadosBotoes()
	{

		if(selTipoBotao == 1)
		{
			//Seta o estado normal dos botões 
			if(slicedSpriteBotao != null)
			{				
				 // The button for the currently selected garage section stays shown as active
				 // whatever its hover state.
				 if(GarageButton.indice == indiceItens)
				{			
					slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTactive);
				}
				else
				{
					
					if(botao.controlState.ToString() == "NORMAL")
			    	{
					
						slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTnormal);

			    	}
					if(botao.controlState.ToString() == "OVER")
			   		{
						slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTover);
						
						validaEstadoOver();
	
			    	}
					if(botao.controlState.ToString() == "ACTIVE")
			    	{
						slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(nomeBTactive);
			    	}
				}		
				
			}
			//Fim do estado normal dos botões
			
			
			//Seta o estado normal da seta
			if(spriteBotao != null)
			{

	
				if(botao.controlState.ToString() == "NORMAL")
			    {
					spriteBotao.spriteId = spriteBotao.GetSpriteIdByName(nomeBTnormal);
			    }
				if(botao.controlState.ToString() == "OVER")
			    {
					spriteBotao.spriteId = spriteBotao.GetSpriteIdByName(nomeBTover);

					validaEstadoOver();
			    }
				if(botao.controlState.ToString() == "ACTIVE")
			    {
					spriteBotao.spriteId = spriteBotao.GetSpriteIdByName(nomeBTactive);
			    }
			}
			//Fim do estado normal da seta
			
			
			//Desabilita o botão na posicao um, se a mesma estiver dessa forma (seta cima)
			if(botaoDesabilitar && GarageButton.posicao==1 && selTipoSeta == 1 )
			{
					spriteBotao.spriteId = spriteBotao.GetSpriteIdByName(nomeBTdesabilitado);

	
			}
			//Fim do desabilita o botão na posicao um, se a mesma estiver dessa forma (seta cima)


			
			
			//Desabilita o botão se a referência estiver no final do vetor (seta baixo)
			if(botaoDesabilitar && GarageButton.finalVetor && selTipoSeta == 2)
			{
					spriteBotao.spriteId = spriteBotao.GetSpriteIdByName(nomeBTdesabilitado);
	
			}
			//Fim do desabilita o botão se a referência estiver no final do vetor (seta baixo)

			
		}
		
		//Habilita ou desabilita a cor do botão sem sprite
		if(selTipoBotao == 2)
		{
			if(botao.controlState.ToString() == "NORMAL")
			{
				// Color takes components from 0 to 1; the alpha of 0 hides the sprite while it is
				// not hovered.
				slicedSpriteBotao.color = new Color(255,255,255,0);
			}
			if(botao.controlState.ToString() == "OVER")
			{
				slicedSpriteBotao.color= new Color(255,255,255,255);
				
				validaEstadoOver();
			}
		}
		//Fim do habilita ou desabilita a cor do botão sem sprite
		
		
		
		//Faz a troca de imagem dos itens que estão equipados
		if(botaoCompraItens)
		{
			if(GarageButton.itemEquipado[0] && selBotaoReferencia == 1)
			{
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(estadoEquipado);
			}
			
			if(GarageButton.itemEquipado[1] && selBotaoReferencia == 2)
			{
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(estadoEquipado);
			}
			
			if(GarageButton.itemEquipado[2] && selBotaoReferencia == 3)
			{
				slicedSpriteBotao.spriteId = slicedSpriteBotao.GetSpriteIdByName(estadoEquipado);
			}
		}
		//Fim do faz a troca de imagem dos itens que estão equipados
	}
	
	void Update () 
	{
		estadosBotoes();
	}


}

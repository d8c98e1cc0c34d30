/*
 * Runs a garage and shop screen for cars, engines, chassis and wheels. Each frame, Update reads
 * which tab and slot are active and lays out a three-slot scrolling window over the chosen
 * category. It previews the hovered item, marks each slot BUY, EQUIP or EQUIPED, and recomputes
 * the speed, handling and grip sliders. Cars past index 15 are extras, and only owned ones are
 * listed. They are drawn from idCarrosExtras and counted with countCarroExtra instead of the plain
 * index. Prices carry a random offset added in Start and subtracted on display, and every frame
 * ends by writing equipment, ownership and coins to PlayerPrefsX.
 */
using UnityEngine;
using System.Collections.Generic;

public class GarageButton : MonoBehaviour {
	public UIButton[] botao;
	public tk2dSprite[] setasSelecaoActive;
	public UIPanelManager PanelManagerItens;
	public UIPanelManager PanelManagerLoja;
	public GameObject[] posicaoElementos;
	public GameObject[] objetosCarros;
	public GameObject[] objetosEngine;
	public GameObject[] objetosChassi;
	public GameObject[] objetosWheel;
	public int indicePosicaoItens;
	/// <summary>
	/// Index of the middle visible slot; slot i (0 to 2) shows item posicao-1+i, so posicao 1 shows
	/// items 0, 1 and 2.
	/// </summary>
	public static int posicao;
	public UIButton[] botoesMouseScroll;
	public int painelNovo;
	/// <summary>
	/// A value of 1 to 3 picks visible slot botaoSelecaoItens-1, whose item index is
	/// posicao+(botaoSelecaoItens-2); 0 means no slot, and 4 keeps the last computed attributes.
	/// </summary>
	public static int botaoSelecaoItens;
	int posicaoSelecao;
	private int itemAtual;
	public tk2dTextMesh[] nomeCampo;
	public tk2dTextMesh nomeItemSelecionado;
	public UISlider handling;
	public UISlider speed;
	public UISlider grip;
	public tk2dTextMesh[] precoItens;
	/// <summary>
	/// Random amount added to every price array in Start and subtracted again wherever a price is
	/// shown or charged, so the displayed figures are the base prices.
	/// </summary>
	private uint camuflagemPreco=0;
	public tk2dTextMesh moedasJogador;
	public tk2dSlicedSprite[] botoesEstadoItens;
	public tk2dTextMesh[] textoEstadoItens;
	bool botaoItensSelecionado;
	public GameObject[] pneus;
	/// <summary>
	/// Slot in MainScript.Equipamentos for the current category: 0 car, 1 chassis, 4 wheel, 8
	/// engine, matching voltarAtributosCarroEquipado.
	/// </summary>
	int indiceEquipamentos;
	string itemSelecionado;
	float rodaAtiva;
	float chassiAtivo;
	float carenagemAtiva;
	float motorAtivo;
	public static int idItemEquipado;
	private bool mouseOut = false;
	public tk2dTextMesh usuarioCoins;
	public tk2dTextMesh pacoteCoins;
	public UIPanelManager Coinspanel;
	public MenuStoreMobile menuStore;
	public List<GameObject[]> itens = new List<GameObject[]>();
	public List<string[]> itensNomes = new List<string[]>();
	private float escala;
	private float[] posicaoDestaque;
	int idPneus;
	uint preco;
	public UIButton[] botoesMenuLateral;
	public tk2dTextMesh[] sinalVezes;
	public tk2dSprite[] spriteMoeda;
	private int idCarenagem;
	public static bool mouseOver = false;
	
	private float[] escalaObjetosDestaque ={0.12f,0.12f,0.12f,0.12f}; 
	private float[] rotacaoXobjetosDestaque={0,0,30,0};

	
	string[] nomeCarro ={ "ORIENT", "TROTTER", "LUXE", "SNAKE", "SPEEDX", "STEALTH",		
			"DAYTONA", "CHAMPION", "FORMULA", "RITA", "FORT", "LEE", "MARANELLO", "NAJA", "PONCHO" ,
			"GREASER", "CAPONE", "ELIOT", "INDIE", "WINGY"};
	
	string[] nomeMotor   = { "STOCK", "CARBON", "BEARING", "PRO BRUSHED", "BRUSHLESS", "BRUSHLESS +" };
	
	string[] nomeChassi  = {"STOCK", "HALF CUSTOM", "FULL CUSTOM", "AFTER MARKET 01", "AFTER MARKET 03",
			"AFTER MARKET 02" };
	
	string[] nomeRoda    = {"STOCK PLASTIC", "CUSTOM 01 PLASTIC", "CUSTOM 02 PLASTIC", "ALLOY 01", "ALLOY 02",
			"ALLOY 03" };

	private uint[] precoCarros = { 0, 0, 0, 40000, 60000, 70000, 90000, 200000,300000, 500000,500000,500000,500000,500000,500000,500000,0,0,0, 0 };
	private uint[] precoOutros = { 0, 3000, 10000, 25000, 50000, 55000 };
	private uint[] precoMoedas = { 30000, 70000, 160000, 350000, 1000000, 2000000 };
	public List<uint[]> itensPrecos = new List<uint[]>();
	List<bool[]> itensComprados= new List<bool[]>();
	public static int indice = 0;
	float[] atributosAnteriores=new float[3];
	public static bool finalVetor = false;
	public static bool[] itemEquipado = new bool[3];
	/// <summary>
	/// Runs last in Update; hovering any side-menu button clears the slot selection, so the next
	/// frame's instanciaObjetoSelecionado restores the equipped car's name and preview.
	/// </summary>
	private void verificaBotoesMenuLateral()
	{
		for(int i=0;i<botoesMenuLateral.Length;i++)
		{
			if(botoesMenuLateral[i].controlState==UIButton.CONTROL_STATE.OVER)
			{
				mouseOut=true;
				botaoSelecaoItens=0;
				botaoItensSelecionado=false;
			break;
			}
		}
	}
	
	/// <summary>
	/// Shows only the arrow for the active tab indice (0 to 3); setasSelecaoActive needs at least
	/// four entries.
	/// </summary>
	public void renderSetas()
	{
		for (int i=0;i<4;i++)
		{
			if(i!=indice)
			{
				setasSelecaoActive[i].renderer.enabled=false;
				
			}
		}
		setasSelecaoActive[indice].renderer.enabled=true;
		
	}
	public void painelCar() {
		PanelManagerItens.BringIn("Carros_DT");
	}
	
	public void painelChassi() {
		PanelManagerItens.BringIn("Chassi_DT");
	}
	public void painelEngine() {
		PanelManagerItens.BringIn("Engine_DT");
	}
	public void painelWheel() {
		PanelManagerItens.BringIn("Wheel_DT");
	}
	
	/// <summary>
	/// The first of the four tab buttons in ACTIVE state sets indice; if none is active, indice
	/// keeps its last value.
	/// </summary>
	public void selecaoItens()
	{
		if (botao[0].controlState.ToString()=="ACTIVE"){indice=0;}
		else if (botao[1].controlState.ToString()=="ACTIVE"){indice=1;}
		else if (botao[2].controlState.ToString()=="ACTIVE"){indice=2;}
		else if (botao[3].controlState.ToString()=="ACTIVE"){indice=3;}
	}
	/// <summary>
	/// When the category changes, the three objects of the old window are returned to the local
	/// origin and the window restarts at posicao 1 for the new category.
	/// </summary>
	public void resetarPosicoes()
	{
		if (painelNovo!=indicePosicaoItens){
			itens[painelNovo][posicao-1].transform.localPosition = new Vector3(0,0,0);
			itens[painelNovo][posicao].transform.localPosition = new Vector3(0,0,0);
			itens[painelNovo][posicao+1].transform.localPosition = new Vector3(0,0,0);
			posicao=1;
			painelNovo=indicePosicaoItens;
		}
	}
	/// <summary>
	/// Catalogue indices of the owned extra cars, packed from slot 0 in the order
	/// habilitarCarrosExtras finds them.
	/// </summary>
	public static int[] idCarrosExtras=new int[4];
	public static int countCarroExtra=0;
	public static int instanciaSpecialCar=0;
	private int carroAnterior=-1;
	public static bool[] carroExtra=new bool[3];
	/// <summary>
	/// 6 minus the number of owned extras; the car list's scroll bound is its length minus this, so
	/// each owned extra opens one more scroll step.
	/// </summary>
	private int limite;
	string[] nomeCarrosExtras = new string[4];
	/// <summary>
	/// Scans car ownership from index 16 on, copying each owned extra's name and index into the
	/// next free slot of nomeCarrosExtras and idCarrosExtras. For example, owning 17 and 19 gives
	/// ids {17, 19}, names at slots 0 and 1, and limite 4.
	/// </summary>
	private void habilitarCarrosExtras()
	{
		limite=6;
		int contador=0;
		
		for(int i=16;i< MainScript.Carenagem.Length;i++)
		{
			if(MainScript.Carenagem[i])
			{	
				limite--;
				nomeCarrosExtras[contador]=nomeCarro[i];
				idCarrosExtras[contador]=i;
				contador++;
			}
		
		}
		
		
		
	}

	/// <summary>
	/// Maps the open panel's name to a category, resetting the window on a change, then places the
	/// three visible objects and fills their name and price labels.
	/// </summary>
	public void mostrarBarraVertical() {
		if (PanelManagerItens.CurrentPanel.name == "Carros_DT") {			
			indicePosicaoItens = 0;
			resetarPosicoes();
		}
		if (PanelManagerItens.CurrentPanel.name == "Engine_DT") {	
			indicePosicaoItens = 1;
			resetarPosicoes();
		}
		if (PanelManagerItens.CurrentPanel.name == "Chassi_DT") {	
			indicePosicaoItens = 2;
			resetarPosicoes();
		}
		if (PanelManagerItens.CurrentPanel.name == "Wheel_DT") {	
			indicePosicaoItens = 3;
			resetarPosicoes();
		}
		// Picks the first extra to show: at posicao 18 the window starts at item 17, which is the
		// second extra slot, so the counter starts at 1.
		switch(posicao)
		{
			case 16:
			countCarroExtra=0;
				break;
			case 17:
			countCarroExtra=0;
				break;
			case 18: 
			countCarroExtra=1;
				break;
			default: 
				countCarroExtra=0;
				break;
			
		}

		// Objects just outside the window are sent back to the origin so they don't linger at a
		// slot position after scrolling.
		for (int i = 0; i<posicaoElementos.Length; i++) {
			if (posicao>1){itens[indicePosicaoItens][posicao-2].transform.localPosition = new Vector3(0,0,0);}
			if(posicao<= 14 && indicePosicaoItens==0)
			{
				itens[indicePosicaoItens][posicao+2].transform.localPosition = new Vector3(0,0,0);
				// limite below 6 means at least one extra car is owned, so its object is also
				// parked before being laid out.
				if(limite != 6)
				{
					itens[indicePosicaoItens][idCarrosExtras[countCarroExtra]].transform.localPosition = new Vector3(0,0,0);
				}
			}
			else if (indicePosicaoItens!=0)
			{
				for(int x=0;x<idCarrosExtras.Length;x++)
				{
					itens[0][idCarrosExtras[x]].transform.localPosition = new Vector3(0,0,0);
				}
				itens[indicePosicaoItens][posicao+1].transform.localPosition = new Vector3(0,0,0);
			}
			else
			{	
				if(countCarroExtra<=2)
				{
				itens[indicePosicaoItens][idCarrosExtras[countCarroExtra+1]].transform.localPosition =new Vector3(0,0,0);
				}
			}
				
			
			// Slots past catalogue index 15 show the next owned extra in order, with a blank price
			// and the coin icons hidden; the counter stops at 3, the last idCarrosExtras entry.
			if(posicao-1+i>15)
			{
				if (nomeCarrosExtras[countCarroExtra]!=null)
				{
				
				nomeCampo[i].text = nomeCarrosExtras[countCarroExtra];
				nomeCampo[i].Commit();
				precoItens[i].text =" ";
				precoItens[i].Commit();
				
				
				 itens[indicePosicaoItens][idCarrosExtras[countCarroExtra]].transform.localPosition = posicaoElementos[i].transform.localPosition;
				sinalVezes [i].renderer.enabled = false;
				spriteMoeda [i].renderer.enabled = false;
				countCarroExtra++;
					if(countCarroExtra>3)
					{
						countCarroExtra=3;
					}
				
				}
			}
			else
			{
			
				nomeCampo[i].text = itensNomes[indicePosicaoItens][posicao-1+i];
				nomeCampo[i].Commit();
				// Shows stored price minus the offset, or FREE when that base is 0; for example
				// stored 3450 with offset 450 shows 3000.
				precoItens[i].text = (itensPrecos[indicePosicaoItens][posicao-1+i]-camuflagemPreco) > 0 ? (itensPrecos[indicePosicaoItens][posicao-1+i]-camuflagemPreco).ToString() : "FREE" ;
				precoItens[i].Commit();
			
				itens[indicePosicaoItens][posicao-1+i].transform.localPosition = posicaoElementos[i].transform.localPosition;
				
				if (posicao<4){itens[indicePosicaoItens][posicao+2].transform.localPosition = new Vector3(0,0,0);}
				sinalVezes [i].renderer.enabled = true;
				spriteMoeda [i].renderer.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Scrolls up one item; while still in the extras range, the extra counter steps back with it.
	/// </summary>
	public void barraVerticalBotaoCima() {
		if (posicao > 1){
		posicao--;
			if(posicao>15)
			{	if(nomeCarrosExtras[countCarroExtra]!=null)
				countCarroExtra--;
			}
		}
	}
	/// <summary>
	/// Scrolls down one item within the same bounds validaFinalVetor checks. Cars stop at length
	/// minus limite; with 20 car objects and no extras that is posicao 14, showing items 13 to 15.
	/// Other categories stop at length minus 2; for six engines that is 4, showing items 3 to 5.
	/// </summary>
	public void barraVerticalBotaoBaixo() {
				
		if(indicePosicaoItens==0)
		{
			
			if (posicao < itens[indicePosicaoItens].Length-limite)
			{
				posicao++;
				if(posicao>15)
				{
					if( nomeCarrosExtras[countCarroExtra]!=null)
					{
						countCarroExtra++;
						if(countCarroExtra>3)
						{
						countCarroExtra=3;
						}
					}
				}
			
			}
		}
		else
		{
			if (posicao < itens[indicePosicaoItens].Length-2)
			{
				posicao++;
			}
		}
				
	}
	/// <summary>
	/// The wheel only scrolls while the pointer is over one of the four scroll-area buttons.
	/// </summary>
	public void mudarScroll()
	{
		if (botoesMouseScroll[0].controlState.ToString()=="OVER" ||botoesMouseScroll[1].controlState.ToString()=="OVER" || 
		    botoesMouseScroll[2].controlState.ToString()=="OVER" ||botoesMouseScroll[3].controlState.ToString()=="OVER" )
		{
			if (Input.GetAxis("Mouse ScrollWheel") < 0) {// forward
				barraVerticalBotaoBaixo();
			}
			if (Input.GetAxis("Mouse ScrollWheel") > 0) {// backwards
				barraVerticalBotaoCima();
			}		
		}
	}
	/// <summary>
	/// Builds parallel lists indexed by category (0 car, 1 engine, 2 chassis, 3 wheel). The three
	/// non-car categories share the one precoOutros array. The ownership list holds the MainScript
	/// arrays themselves, so marking an item bought there changes MainScript directly.
	/// </summary>
	private void itensAdicionarElementos()
	{
	itens.Add (objetosCarros);
	itens.Add (objetosEngine);
	itens.Add (objetosChassi);
	itens.Add (objetosWheel);
	
	itensNomes.Add(nomeCarro);
	itensNomes.Add(nomeMotor);
	itensNomes.Add(nomeChassi);
	itensNomes.Add(nomeRoda);
	
	itensPrecos.Add(precoCarros);
	itensPrecos.Add(precoOutros);
	itensPrecos.Add(precoOutros);
	itensPrecos.Add(precoOutros);
	
	itensComprados.Add (MainScript.Carenagem);
	itensComprados.Add (MainScript.Motor);
	itensComprados.Add (MainScript.Chassi);
	itensComprados.Add (MainScript.Roda);
	}
	
	/// <summary>
	/// finalVetor is true exactly when posicao sits at the scroll bound used by
	/// barraVerticalBotaoBaixo.
	/// </summary>
	private void validaFinalVetor()
	{
		
		 if (indicePosicaoItens == 0)
		{
			if (posicao == itens[indicePosicaoItens].Length-limite){
			    finalVetor = true;
		}
				else{
			    finalVetor = false;
		}
		}
		else
		{
			if (posicao == itens[indicePosicaoItens].Length-2){
			    finalVetor = true;
		}
				else{
			    finalVetor = false;
		}
		}
			
	}

	bool carregadPrimeiraVez=false;
	
	/// <summary>
	/// Updates the preview when the hovered slot's item differs from the name shown. On the car
	/// tab, regular cars (index up to 15) and extras take separate branches so an extra resolves
	/// through idCarrosExtras. When nothing is hovered, it restores the equipped car's name and
	/// stats once, guarded by botaoItensSelecionado. It sets carroAnterior to -1 so that
	/// instanciaCarro respawns the equipped car.
	/// </summary>
	private void instanciaObjetoSelecionado(){ 
	

		if(mouseOut){
		nomeItemSelecionado.text=" ";
		}
		if (indicePosicaoItens == 0){
		if ((botaoSelecaoItens>0 && botaoSelecaoItens<4) && (itensNomes[indicePosicaoItens][posicao+ (botaoSelecaoItens-2)] != nomeItemSelecionado.text) && posicao+(botaoSelecaoItens-2)<=15)
		{
			itemAtual=botaoSelecaoItens;
			nomeItemSelecionado.text=itensNomes[indicePosicaoItens][posicao+ (botaoSelecaoItens-2)];
			nomeItemSelecionado.Commit();
			botaoItensSelecionado=false;
			instanciaCarroOver();	
			idCarenagem = posicao+ (botaoSelecaoItens-2);
		}
		if((botaoSelecaoItens>0 && botaoSelecaoItens<4) && (itensNomes[indicePosicaoItens][idCarrosExtras[instanciaSpecialCar]] != nomeItemSelecionado.text) && posicao+(botaoSelecaoItens-2)>15)
		{
				itemAtual=botaoSelecaoItens;
				nomeItemSelecionado.text=itensNomes[indicePosicaoItens][idCarrosExtras[countCarroExtra]];
				nomeItemSelecionado.Commit();
				botaoItensSelecionado=false;
				instanciaCarroOver();	
				idCarenagem =idCarrosExtras[countCarroExtra];
		}
		}
		else if ((botaoSelecaoItens>0 && botaoSelecaoItens<4) && (itensNomes[indicePosicaoItens][posicao+ (botaoSelecaoItens-2)] != nomeItemSelecionado.text))
		{ 
		
			itemAtual=botaoSelecaoItens;
			nomeItemSelecionado.text=itensNomes[indicePosicaoItens][posicao+ (botaoSelecaoItens-2)];
			nomeItemSelecionado.Commit();
			botaoItensSelecionado=false;
			instanciaCarroOver();	
			idCarenagem = posicao+ (botaoSelecaoItens-2);
		}
		
		// For extras the visible label is copied back, because nomeCampo already holds the extra's
		// name for that slot.
		if (posicao+(botaoSelecaoItens-2)>15 &&botaoSelecaoItens!=0)
		{
			if (botaoSelecaoItens==1){
			nomeItemSelecionado.text=nomeCampo[0].text;
			nomeItemSelecionado.Commit();
			}
			if (botaoSelecaoItens==2){
			nomeItemSelecionado.text=nomeCampo[1].text;
			nomeItemSelecionado.Commit();
			}
			if (botaoSelecaoItens==3){
			nomeItemSelecionado.text=nomeCampo[2].text;
			nomeItemSelecionado.Commit();
			}
			botaoItensSelecionado=false;
		}
		// Devolver o nome do item equipado caso item nao pertence ao vetor
		if (botaoSelecaoItens == 0 && botaoItensSelecionado==false)
		{
			nomeItemSelecionado.text = itensNomes[0][MainScript. Equipamentos[0]];
			nomeItemSelecionado.Commit();
			
			itemAtual = 0;
			botaoItensSelecionado=true;
			voltarAtributosCarroEquipado();
			carroAnterior=-1;
			instanciaCarro();	
			
		}
		
		// Remembers whether nothing was hovered this frame, which blanks the selected-item name at
		// the start of the next call.
		if(botaoSelecaoItens==0)
		{
			mouseOut=true;
		}else
		{
			mouseOut=false;
		}
		
	
	}
	
	/// <summary>
	/// Must run before Start adds the price offset; the lists hold the arrays themselves, so the
	/// later in-place increments still show through them.
	/// </summary>
	private void inicializaPainelItens()
	{
	itensAdicionarElementos ();
	posicao = 1;
	painelNovo=indicePosicaoItens;
	}
	
	private void mostrarMoedasJogador()
	{ 
		moedasJogador.text= MainScript.getGrana().ToString();
		moedasJogador.Commit();
		
		usuarioCoins.text= MainScript.getGrana().ToString();
		usuarioCoins.Commit();
		 
	}
	/// <summary>
	/// The first three cars and the first engine, chassis and wheel are always marked owned.
	/// </summary>
	private void inicializaItensCompra()
	{
		MainScript.Carenagem[0]=true;
		MainScript.Carenagem[1]=true;
		MainScript.Carenagem[2]=true;
		MainScript.Chassi[0]=true;
		MainScript.Motor[0]=true;
		MainScript.Roda[0]=true;

	}
	
	/// <summary>
	/// Sets each visible slot's state text in two passes. The first pass picks BUY or EQUIP by
	/// ownership and records itemEquipado per slot. The second pass overwrites the equipped item's
	/// slot with EQUIPED, saves the equipment array and flags extra-car slots in carroExtra. Extra
	/// slots walk idCarrosExtras from index 1 when posicao is 18, otherwise from 0, matching
	/// mostrarBarraVertical.
	/// </summary>
	private void botaoItensComprados()
	{
		
		if (painelNovo==0) { indiceEquipamentos=0;}  // carro
		else if (painelNovo==1) { indiceEquipamentos=8;}  // motor
		else if (painelNovo==2) { indiceEquipamentos=1;}  // chassi
		else { indiceEquipamentos=4;}  // roda
		int contCarroExtraSlot = posicao==18 ? 1 : 0;


		for (int i=0;i<textoEstadoItens.Length;i++)
		{	
				if (posicao-1+i>15)
				{	
					textoEstadoItens[i].text = itensComprados[painelNovo][idCarrosExtras[contCarroExtraSlot]] == true ? "EQUIP" : "BUY";
					itemEquipado[i] = MainScript.Equipamentos[indiceEquipamentos] == idCarrosExtras[contCarroExtraSlot++] ? itemEquipado[i]=true:itemEquipado[i]=false;
				}
				else
				{
					textoEstadoItens[i].text = itensComprados[painelNovo][posicao-1+i] == true ? "EQUIP" : "BUY";
					itemEquipado[i] = MainScript.Equipamentos[indiceEquipamentos] == posicao-1+i ? itemEquipado[i]=true:itemEquipado[i]=false;
				}
		}
		// para carro equipado aplicasar EQUIPED
		int contCarroEspecial=0;
		for (int i=0;i<textoEstadoItens.Length;i++)
		{
			if(posicao-1+i>15)
			{
				if(posicao==18)
				{
					if(MainScript.Equipamentos[indiceEquipamentos] == idCarrosExtras[contCarroEspecial+1])
					{		
					textoEstadoItens[i].text="EQUIPED";
					idPneus = posicao-1+i;
					idItemEquipado=MainScript.Equipamentos[indiceEquipamentos];
					PlayerPrefsX.SetIntArray("Equipamentos",MainScript.Equipamentos);
					carroExtra[i]=true;
					}
					else
					{
					carroExtra[i]=false;
					}
					contCarroEspecial++;
				}
				else
				{
					if(MainScript.Equipamentos[indiceEquipamentos] == idCarrosExtras[contCarroEspecial])
					{		
					textoEstadoItens[i].text="EQUIPED";
					idPneus = posicao-1+i;
					idItemEquipado=MainScript.Equipamentos[indiceEquipamentos];
					PlayerPrefsX.SetIntArray("Equipamentos",MainScript.Equipamentos);
					carroExtra[i]=true;
					}
					else
					{
					carroExtra[i]=false;
					}
					contCarroEspecial++;
				}
			
			}
			else
			{
			if(MainScript.Equipamentos[indiceEquipamentos] == posicao-1+i)
				{		
				textoEstadoItens[i].text="EQUIPED";
				idPneus = posicao-1+i;
				idItemEquipado=MainScript.Equipamentos[indiceEquipamentos];
				PlayerPrefsX.SetIntArray("Equipamentos",MainScript.Equipamentos);
				}
			}
			idItemEquipado=MainScript.Equipamentos[indiceEquipamentos];
		}		
		
	 	for (int i=0;i<textoEstadoItens.Length;i++)
		{
			textoEstadoItens[i].Commit();
		}
	 		
	}
	
	private void voltar()
	{
	}
	
	/// <summary>
	/// Called every frame from Update, so equipment, ownership of all four categories and the coin
	/// total are written to PlayerPrefsX continuously.
	/// </summary>
	private void Back()
	{	
		PlayerPrefsX.SetIntArray("Equipamentos",MainScript.Equipamentos);
		
		PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
		PlayerPrefsX.SetBoolArray("Chassi",MainScript.Chassi);
		PlayerPrefsX.SetBoolArray("Roda",MainScript.Roda);
		PlayerPrefsX.SetBoolArray("Motor",MainScript.Motor);
		
		PlayerPrefsX.SetInt("grana", (int)MainScript.getGrana());
		
	}
	/// <summary>
	/// Works out the stat sliders from the hovered or equipped parts. Extras 16 to 19 use fixed
	/// values, and regular cars use a formula. botaoSelecaoItens 4 restores the values saved in
	/// atributosAnteriores. Each computed set is saved so the next 4 can restore it.
	/// </summary>
	private void atributosItens()
	{
		
		if(botaoSelecaoItens == 1 || botaoSelecaoItens==2 || botaoSelecaoItens==3)
		{
			itemSelecionado =itensNomes[indicePosicaoItens][posicao + (botaoSelecaoItens-2)];
		}

		
		if (botaoSelecaoItens<4 && botaoSelecaoItens>0)
			{
				if(painelNovo == 0)
				{
					carenagemAtiva = posicao + (botaoSelecaoItens-2);
				}
				else if (painelNovo ==1)
				{
					motorAtivo = posicao + (botaoSelecaoItens-2);
				}
				else if (painelNovo ==2){
					chassiAtivo = posicao + (botaoSelecaoItens-2);
				}
				else 
				{
					rodaAtiva =posicao + (botaoSelecaoItens-2);
				}
			}
			else if (botaoSelecaoItens >=4|| botaoSelecaoItens<=0)
			{
				voltarAtributosCarroEquipado();
				
			}

			if(nomeItemSelecionado.text == nomeCarro[19])
			{
				speed.Value=1f;
        		handling.Value=0.95f;
        		grip.Value=0.8f;
				salvarAtributosAnteriores();
			}
			else if (nomeItemSelecionado.text == nomeCarro[18])
			{
				speed.Value=0.95f;
        		handling.Value=0.9f;
        		grip.Value=0.9f;
				salvarAtributosAnteriores();
			}
			else if (nomeItemSelecionado.text == nomeCarro[17])
			{
				speed.Value=0.85f;
        		handling.Value=0.8f;
        		grip.Value=1.0f;
				salvarAtributosAnteriores();
			}
			else if (nomeItemSelecionado.text == nomeCarro[16])
			{
				speed.Value=0.85f;
        		handling.Value=0.8f;
        		grip.Value=1.0f;
				salvarAtributosAnteriores();
			}
			else if(botaoSelecaoItens==4){
					if(carenagemAtiva < 16) {
						speed.Value = atributosAnteriores[0];
        				handling.Value = atributosAnteriores[1];
        				grip.Value = atributosAnteriores[2];
					}
					else if (nomeItemSelecionado.text == nomeCarro[19])
					{
						speed.Value=1f;
       		 			handling.Value=0.95f;
       		 			grip.Value=0.8f;
						salvarAtributosAnteriores();
					}
					else if (nomeItemSelecionado.text == nomeCarro[18])
						{
							speed.Value=0.95f;
        				handling.Value=0.9f;
        				grip.Value=0.9f;
						salvarAtributosAnteriores();
						}
						else if (nomeItemSelecionado.text == nomeCarro[17])
						{
							speed.Value=0.85f;
        				handling.Value=0.8f;
        				grip.Value=1.0f;
						salvarAtributosAnteriores();
						}
						else if (nomeItemSelecionado.text == nomeCarro[16])
						{
							speed.Value=0.85f;
        				handling.Value=0.8f;
        				grip.Value=1.0f;
						salvarAtributosAnteriores();
						}
				}
			else 
			{
				if(carenagemAtiva< 16){
					// For example, car 5, chassis 2 and engine 3 give speed (1+1+3)/10/1.4 + 5/50
					// ≈ 0.457 and handling (1+2+1.5)/14 + 0.1 ≈ 0.421. Equipamentos[5] and [6] are
					// halved with integer division.
					speed.Value = ((1+(chassiAtivo/2)+motorAtivo))/10/1.4f +(carenagemAtiva/50);        
        			handling.Value = ((1+chassiAtivo+(motorAtivo/2))/10/1.4f)+(carenagemAtiva/50);
        			grip.Value = (1+chassiAtivo+rodaAtiva+rodaAtiva+(MainScript.Equipamentos[5]/2)+(MainScript.Equipamentos[6]/2))/18;
					salvarAtributosAnteriores();
				}
				else if(nomeItemSelecionado.text == nomeCarro[19])
			{
				speed.Value=1f;
        		handling.Value=0.95f;
        		grip.Value=0.8f;
				salvarAtributosAnteriores();
			}
			else if (nomeItemSelecionado.text == nomeCarro[18])
			{
				speed.Value=0.95f;
        		handling.Value=0.9f;
        		grip.Value=0.9f;
				salvarAtributosAnteriores();
			}
			else if (nomeItemSelecionado.text == nomeCarro[17])
			{
				speed.Value=0.85f;
        		handling.Value=0.8f;
        		grip.Value=1.0f;
				salvarAtributosAnteriores();
			}
			else if (nomeItemSelecionado.text == nomeCarro[16])
			{
				speed.Value=0.85f;
        		handling.Value=0.8f;
        		grip.Value=1.0f;
				salvarAtributosAnteriores();
			}
			}
	}
	
	private void salvarAtributosAnteriores()
	{
		atributosAnteriores[0]=speed.Value;
		atributosAnteriores[1]=handling.Value;
		atributosAnteriores[2]=grip.Value;
	}
	/// <summary>
	/// Resets the part indices the formula uses to the equipped car, chassis, wheel and engine.
	/// </summary>
	private void voltarAtributosCarroEquipado()
	{
				rodaAtiva =MainScript.Equipamentos[4];
				chassiAtivo = MainScript.Equipamentos[1];
				carenagemAtiva = MainScript.Equipamentos[0];
				motorAtivo = MainScript.Equipamentos[8];
	}
	

	/// <summary>
	/// Equips the item if it is owned (a slot past 15 holds the extra car idCarrosExtras gives it).
	/// Otherwise it charges base price = stored price minus offset, or shows NO MONEY when that
	/// exceeds the player's coins.
	/// </summary>
	private void equiparItem()
	{
		// instanciaSpecialCar is set by instanciaCarroOver during hover, so for extras this tests
		// the most recently previewed extra.
		if(itensComprados[indicePosicaoItens][posicao+(botaoSelecaoItens-2)>15 ? idCarrosExtras[instanciaSpecialCar] : posicao + (botaoSelecaoItens-2)])
		{
			if (botaoSelecaoItens<4 && botaoSelecaoItens>0)
			{
				if (indiceEquipamentos==0){
					if(posicao+(botaoSelecaoItens-2)>15)
					{
					MainScript.Equipamentos[0]=idCarrosExtras[instanciaSpecialCar];
					}
					else
					{
					MainScript.Equipamentos[0]=posicao+ (botaoSelecaoItens-2);
					}
				}
				else 
				{
					MainScript.Equipamentos[indiceEquipamentos]=posicao+ (botaoSelecaoItens-2);
				}
			}
		}
		else if (((itensPrecos[indicePosicaoItens][posicao+ (botaoSelecaoItens-2)])-camuflagemPreco)>(int)MainScript.getGrana())
		{
			PanelManagerLoja.BringIn("NO MONEY");
		}
		else
		{
			// Multiplying by uint.MaxValue wraps modulo 2^32 under the default unchecked
			// arithmetic, giving 2^32 minus the base price. For example, a base of 3000 gives
			// 4294964296, the value passed to addToGrana.
			uint valordesconto = uint.MaxValue * ((itensPrecos[indicePosicaoItens][posicao+ (botaoSelecaoItens-2)])-camuflagemPreco);
			MainScript.addToGrana(valordesconto);
			// Writes through to the matching MainScript ownership array, which Back then saves.
			itensComprados[indicePosicaoItens][posicao+ (botaoSelecaoItens-2)]=true;
			mostrarMoedasJogador();
			
		}
	}
	private void fecharPopUpFreeCoins()
	{
		mostrarMoedasJogador();
		PanelManagerLoja.BringIn ("INICIO_EMPTY");
	}
	
	private void Buy()
	{
		PanelManagerLoja.BringIn("BUY COINS");
	}
	
	private void atualizarPreco()
	{
		// The coin panel's index is 1-based; index 1 shows the first pack, 30000 once the offset
		// is removed.
		pacoteCoins.text=(precoMoedas[Coinspanel.CurrentPanel.index-1] - camuflagemPreco).ToString();
		pacoteCoins.Commit();
	}
	
	private void BuyCoins()
	{
		if (menuStore.BuyItem(Coinspanel.CurrentPanel.index))
		{
			PanelManagerLoja.BringIn("BUYING NOTIFICATION");
			mostrarMoedasJogador();
		}
	}
	
	/// <summary>
	/// Scale from the screen aspect ratio: about 1.25 (for example 1280x1024) gives 0.62, about
	/// 1.333 gives 0.7, and anything else gives 1.0.
	/// </summary>
	private float fatorEscala()
	{
		float relacao = (float)Screen.width/(float)Screen.height;
		if (relacao<1.26f && relacao > 1.24f) return 0.620f; //5:4
		if (relacao<1.34f && relacao > 1.32f) return 0.7f; // 4:3
	return 1.0f;// 16:9, 16:10 etc...
	}
	
	/// <summary>
	/// index is 1-based; values above the array length clamp to the last entry.
	/// </summary>
	private void setprice(SpriteText preco, int index, uint[] pr)
	{
		if(index> pr.Length) index = pr.Length;
		uint valor = pr[index-1] - camuflagemPreco; 
		preco.Text = (valor > 0 ? string.Empty + valor : "FREE");
	}
	
	GameObject atual;
	/// <summary>
	/// Respawns the preview only when the equipped car id differs from carroAnterior. The clone is
	/// made kinematic, so physics does not move it, and is parented under CarroPlayer.
	/// </summary>
	private void instanciaCarro(){
	if(carroAnterior != MainScript.Equipamentos[0])
	{		
		Destroy(atual);
		carroAnterior = MainScript.Equipamentos[0];
		atual = (GameObject) Instantiate(carrosplayers[MainScript.Equipamentos[0]], CarroPlayer.transform.position, CarroPlayer.transform.localRotation);
		acelera ac = (acelera) atual.GetComponent("acelera");

		ac.player = true;
		ac.onlinemode = true;
		ac.carenagem = MainScript.Equipamentos[0];

		atual.rigidbody.isKinematic = true;
		atual.rigidbody.interpolation = RigidbodyInterpolation.None;
		atual.transform.parent = CarroPlayer.transform;
		mouseOver=true;
	}
	}

	/// <summary>
	/// Replaces the preview with the hovered item without touching carroAnterior, so instanciaCarro
	/// leaves it alone until the hover ends. On the car tab, items 16 to 19 map to extra slots 0 to
	/// 3, anything higher clamps to 3. Other tabs spawn the part object scaled to 0.04.
	/// </summary>
	private void instanciaCarroOver(){
	if(indice == 0){
		Destroy(atual);
			if(posicao + (botaoSelecaoItens-2) >15)
			{
				if (posicao + (botaoSelecaoItens-2) == 16)
				{
					instanciaSpecialCar =0;
				}
				else if (posicao + (botaoSelecaoItens-2) == 17)
				{
					instanciaSpecialCar =1;
				}
				else if (posicao + (botaoSelecaoItens-2) == 18)
				{
					instanciaSpecialCar =2;
				}
				else if (posicao + (botaoSelecaoItens-2) == 19)
				{
					instanciaSpecialCar =3;
				}
				else instanciaSpecialCar=3;
			atual = (GameObject) Instantiate(carrosplayers[idCarrosExtras[instanciaSpecialCar]], CarroPlayer.transform.position, CarroPlayer.transform.localRotation);
			}
		else{	
		atual = (GameObject) Instantiate(carrosplayers[posicao + (botaoSelecaoItens-2)], CarroPlayer.transform.position, CarroPlayer.transform.localRotation);
		}
		acelera ac = (acelera) atual.GetComponent("acelera");
		
		ac.player = true;
		ac.onlinemode = true;
		ac.carenagem = idCarenagem;
		
		atual.rigidbody.isKinematic = true;
		atual.rigidbody.interpolation = RigidbodyInterpolation.None;
		atual.transform.parent = CarroPlayer.transform;
	} else{
		Destroy(atual);
		atual = (GameObject) Instantiate(itens[indicePosicaoItens][posicao + (botaoSelecaoItens-2)], CarroPlayer.transform.position, CarroPlayer.transform.localRotation);
		atual.transform.localScale=new Vector3(0.04f,0.04f,0.04f);
		atual.transform.parent = CarroPlayer.transform;	
	}
	mouseOver=false;
	}
	
	public GameObject CarroPlayer;
	public GameObject[] carrosplayers;

	
	/// <summary>
	/// Spawns the equipped car, builds the category lists and marks the starter items owned. It
	/// then picks an offset of 211 to 768: Unity's integer Random.Range excludes the maximum, so
	/// the terms are 2–7 hundreds, 1–6 tens and 1–8 units. That offset is added in place to all
	/// three price arrays.
	/// </summary>
	void Start (){
		idItemEquipado=MainScript. Equipamentos[indiceEquipamentos];
		habilitarCarrosExtras();
		instanciaCarro();
		indice = 0;
		botaoSelecaoItens = 0;
		itemAtual=0;
		usuarioCoins.text= ((int)MainScript.getGrana()).ToString();
		usuarioCoins.Commit();
		inicializaPainelItens();
		mostrarMoedasJogador();
		inicializaItensCompra();
		menuStore.processList=true;
		escala = fatorEscala();
		camuflagemPreco = (uint)(Random.Range(2, 8)*100 + Random.Range(1,7)*10+Random.Range(1,9));
		for(int i=0; i<precoCarros.Length; i++) precoCarros[i]+=camuflagemPreco;
		for(int i=0; i<precoMoedas.Length; i++) precoMoedas[i]+=camuflagemPreco;
		for(int i=0; i<precoOutros.Length; i++) precoOutros[i]+=camuflagemPreco;
	}
	/// <summary>
	/// Refreshes both coin labels only when the shown text no longer matches the current total.
	/// </summary>
	private void atualizaMoedasRedeem() {
        if(moedasJogador.text != MainScript.getGrana().ToString()) {
			moedasJogador.text= MainScript.getGrana().ToString();
			moedasJogador.Commit();
			
			usuarioCoins.text= MainScript.getGrana().ToString();
			usuarioCoins.Commit();
		}

    }

	/// <summary>
	/// Order matters here. Tab and layout come first, so hover and buy state read the current
	/// window. Attributes come after the hover preview, which sets the selected name they compare
	/// against. The side-menu check runs last, so its reset takes effect on the next frame.
	/// </summary>
	void Update (){
		selecaoItens();
		renderSetas();
		mostrarBarraVertical();
		mudarScroll();
		validaFinalVetor();
		instanciaObjetoSelecionado();	

		botaoItensComprados();
		voltar();
		
		atributosItens();
		atualizarPreco();
		instanciaCarro();
		atualizaMoedasRedeem();
		Back();
		verificaBotoesMenuLateral();
	}
}

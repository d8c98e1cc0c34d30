/*
 * Drives the garage menu scene: it shows a spinning model of the player's equipped car, lets the
 * player browse, buy and equip bodies, chassis, engines and wheels, buy coins and refuel, and
 * returns to the menu or starts a quick race. Update runs every frame and reads the current panel
 * of several UIPanelManager instances to refresh prices, buy and equip labels and the speed,
 * handling and grip sliders, and to route the Escape key. Ownership flags, equipped indices and
 * money live in static MainScript state. Purchases and equips change that state, IntanciaCar
 * rebuilds the displayed car from it, and Back saves it with PlayerPrefsX before loading the next
 * scene.
 */
using UnityEngine;

//	----------------------------------------------------------------------------------------------------
public class Garage : MonoBehaviour {
	
	//	-----------------------------
	private bool showRaceItens;
	/// <summary>
	/// Opening the info items clears showRaceItens and opening the race items clears this flag, so
	/// the two are never both set by those methods.
	/// </summary>
	private bool showInfoItens;
	public GameObject subMenu;
	public GameObject subMenuSeta;
	public GameObject infoSeta;
	public GameObject raceItens;
	public GameObject infoItens;
	public GameObject subItemFim;
	public GameObject subItemInicio;
	
	/// <summary>
	/// Static, so the How To Play page counter is shared by every Garage and keeps its value across
	/// scene loads; 0 means the next HowToPlay call opens the first page.
	/// </summary>
	public static int VerificaPassagem = 0;
	
	//	-----------------------------
	public UIPanelManager panelManager;
	public UIPanelManager PanelManagerCreditsPopUp;
	public UISlider grip;
	public UISlider handling;
	public UISlider speed;
	
	//	-----------------------------
	public UIPanelManager carpanel;
	public SpriteText precoCar;
	public SpriteText equipCar;
	public GameObject BuyCarButton;
	public SpriteText buyCar;
	public GameObject unlockCar;
	
	//	-----------------------------
	public UIPanelManager wheelpanel;
	public SpriteText precoWheel, equipWheel, buyWheel;
	public GameObject unlockWheel;
	
	//	-----------------------------
	public UIPanelManager motorpanel;
	public SpriteText precoMotor, equipMotor, buyMotor;
	public GameObject unlockMotor;
	
	//	-----------------------------
	public UIPanelManager chassipanel;
	public SpriteText precoChassi, equipChassi, buyChassi;
	public GameObject unlockChassi;
	
	//	-----------------------------
	//	carregando scripts
	public MenuInicial menuInicial;
	
	//	-----------------------------
	public UIPanelManager Coinspanel;
	public SpriteText precoCoins;
	public SpriteText Coins;
	public MenuStoreMobile menuStore;
	
	public SpriteText warnMsg;
	
	//	-----------------------------
	public GameObject CarroPlayer;
	//	-----------------------------
	public GameObject atual;
	/// <summary>
	/// Car prefabs indexed by body (carenagem) index; IntanciaCar instantiates one of them into
	/// atual.
	/// </summary>
	public GameObject[] carrosplayers;
	
	acelera acc;
	
	//	-----------------------------
	private string painelAnterior;
	
	//	-----------------------------
	public GameObject UnlockInPopUp;
	public GameObject	PopUpMessage;
	public GameObject	PopUpBack;
	
	/// <summary>
	/// Assigns newLayer to obj and then, depth first, to every descendant transform.
	/// </summary>
	void SetLayerRecursively( GameObject obj, int newLayer ){
		obj.layer = newLayer;
	    foreach (Transform child in obj.transform){
	        SetLayerRecursively( child.gameObject, newLayer ); 
	    }
	}
	
	//	-----------------------------
	private uint camuflagemPreco;
	/// <summary>
	/// Body prices indexed by body index, which is the panel index minus one; entries of 0 display
	/// as FREE.
	/// </summary>
	private uint[] precoCarros = 	new uint[]{	0,
												0,
												0,
												40000,
												60000,
												70000,
												90000,
												200000,
												300000,
												500000,
												500000,
												500000,
												500000,
												500000,
												500000,
												500000,
												0,
												0,
												0,
												0};
	/// <summary>
	/// Coin pack prices, read by setprice at the coins panel index minus one.
	/// </summary>
	private uint[] precoMoedas = new uint[]{30000, 70000, 160000, 350000, 1000000, 2000000};
	/// <summary>
	/// One price list shared by chassis, engines and wheels, indexed by part index; part 0 costs
	/// nothing.
	/// </summary>
	private uint[] precoOutros = new uint[]{0, 3000, 10000, 25000, 50000, 55000};
	
	/// <summary>
	/// Order matters: the sub-menus start hidden, the car is built from the saved body index, the
	/// first three bodies and the first chassis, engine and wheel are marked owned, and then every
	/// price table gains the same offset.
	/// </summary>
	void Start(){
		
		raceItens.SetActiveRecursively( false );
		infoItens.SetActiveRecursively( false );
		
		IntanciaCar();
		
		MainScript.Carenagem[0] = true;
		MainScript.Carenagem[1] = true;
		MainScript.Carenagem[2] = true;
		MainScript.Chassi[0] = true;
		MainScript.Motor[0] = true;
		MainScript.Roda[0] = true;
		
		audio.volume = MainScript.volumemusic;
		
		// Random.Range(int,int) excludes its maximum, so the offset lies between 211 and 768; for
		// example, draws of 3, 4 and 5 give 345, which turns a stored 40000 into 40345.
		camuflagemPreco = (uint)(Random.Range(2,8) * 100 + Random.Range(1,7) * 10 + Random.Range(1,9));
		for (int i = 0; i < precoCarros.Length; i++)
			precoCarros[i] += camuflagemPreco;
		
		for (int i = 0; i < precoMoedas.Length; i++)
			precoMoedas[i] += camuflagemPreco;
		
		for (int i = 0; i < precoOutros.Length; i++)
			precoOutros[i] += camuflagemPreco;
	}
	
	/// <summary>
	/// Replaces the displayed car: the previous acelera's shadow object and the previous car are
	/// destroyed, then the prefab for the equipped body is instantiated at CarroPlayer's position.
	/// </summary>
	public void IntanciaCar(){
		
		if(acc){
			Destroy(acc.sombra);
		}
		
		Destroy(atual);
		atual = (GameObject)Instantiate(carrosplayers[MainScript.Equipamentos[(int)ArrayIndex.CARENAGEM]], CarroPlayer.transform.position, CarroPlayer.transform.localRotation);
		// Kinematic so physics does not move the showroom car; parenting it under CarroPlayer lets
		// the rotation in Update spin it.
		atual.rigidbody.isKinematic = true;
		atual.transform.parent = CarroPlayer.transform;
		acc = atual.GetComponent<acelera>();
		// Marks the acelera component as the player's and copies the body index into it.
		acc.onlinemode = acc.player = true;
		acc.carenagem = MainScript.Equipamentos[(int)ArrayIndex.CARENAGEM];
	}
	//	----------------------------------------------------------------------------------------------------
	private void setprice(SpriteText preco, int index, uint[] pr) {
		
		if(index > pr.Length)
			index = pr.Length;
		uint value = pr[index-1] - camuflagemPreco;
		preco.Text = (value > 0 ? "" + value : "FREE");
	}
	
	/// <summary>
	/// Labels the item at index BOUGHT when its ownership flag is set, and EQUIPED when
	/// MainScript.Equipamentos[equipindex] holds that index; both states turn the text green.
	/// </summary>
	private void setLabels(SpriteText buy, SpriteText equipCar, bool[] b, int index, int equipindex, GameObject btnUnlock, bool showUnlockInAll){
		buy.Text = (b[index]?"BOUGHT":"BUY");
		buy.color = (b[index]?Color.green:Color.white);
		equipCar.Text = (MainScript.Equipamentos[equipindex]==index?"EQUIPED":"EQUIP");
		equipCar.color = (MainScript.Equipamentos[equipindex]==index?Color.green:Color.white);
		
		// The unlock button is moved to local z -200 on every call.
		Vector3 pos = btnUnlock.transform.localPosition; pos.z = -200f; btnUnlock.transform.localPosition = pos;
	}
	
	void Update() {
		
		if ( showRaceItens ) {
			
			// A time-scaled Lerp factor moves subMenu a fraction of the remaining distance each
			// frame, which gives an ease-out slide.
			Vector3 pos = Vector3.Lerp( subMenu.transform.position, subItemFim.transform.position, Time.deltaTime * 2.8f );
			subMenu.transform.position = pos;
			
		}else{
			
			Vector3 pos = Vector3.Lerp( subMenu.transform.position, subItemInicio.transform.position, Time.deltaTime * 2.8f );
			
			if ( raceItens.active ) {
				
				// When closing, the race items are hidden only once the per-frame step has a
				// squared length under 0.5, near the end of the slide.
				if ( ( pos - subMenu.transform.position ).sqrMagnitude < 0.5f )
					raceItens.SetActiveRecursively( false );
				
			}
			
			subMenu.transform.position = pos;
			
		}
		
		
		if (CarroPlayer) {
			// Spins CarroPlayer about the car's up axis, and the child car turns with it.
			CarroPlayer.transform.RotateAround(atual.transform.up, Time.deltaTime/6);
			
			menuStore.processList = true;
		}
		
		//	-----------------------------
		float ccarroplayer = MainScript.Equipamentos[(int)ArrayIndex.RODAS];
		float ochassiplayer = MainScript.Equipamentos[(int)ArrayIndex.CHASSI];
		float carrocarroplayer = MainScript.Equipamentos[(int)ArrayIndex.CARENAGEM];
		float carromotorplayer = MainScript.Equipamentos[(int)ArrayIndex.MOTOR];
		
		switch (panelManager.CurrentPanel.index) {
			case 2:
				// Car panels below 17 map to body index-1; panels 17 and up map through
				// ArrumaPaineisCarros.carenagemID, so panel 18 uses carenagemID[1]-1.
				if(carpanel.CurrentPanel.index < 17)
					carrocarroplayer = carpanel.CurrentPanel.index - 1;
				else
					carrocarroplayer = ArrumaPaineisCarros.carenagemID[carpanel.CurrentPanel.index - 17] - 1;
				break;
			case 3:
				ochassiplayer = chassipanel.CurrentPanel.index - 1;
				break;
			case 4:
				carromotorplayer = motorpanel.CurrentPanel.index - 1;
				break;
			case 5:
				ccarroplayer = wheelpanel.CurrentPanel.index - 1;
				break;
		}
		
		// Bodies 16 to 19 use fixed slider values whatever parts are fitted.
		if(carrocarroplayer == 19){
			speed.Value = 1f;
			handling.Value = 0.95f;
			grip.Value = 0.8f;
		}else if(carrocarroplayer == 18){
			speed.Value = 0.95f;
			handling.Value = 0.9f;
			grip.Value = 0.9f;
		}else if(carrocarroplayer == 17 || carrocarroplayer == 16){
			speed.Value = 0.85f;
			handling.Value = 0.8f;
			grip.Value = 1f;
		}else{
			// Example with chassis 2, engine 3 and body 5: speed = (1+1+3)/14 + 0.1 ≈ 0.457, and
			// handling = (1+2+1.5)/14 + 0.1 ≈ 0.421.
			speed.Value = ( 1 + ((float)ochassiplayer / 2) + (float)carromotorplayer ) / 10 / 1.4f + (float)carrocarroplayer / 50;
			handling.Value = ( 1 + (float)ochassiplayer + ( (float)carromotorplayer / 2 ) ) / 10 / 1.4f + (float)carrocarroplayer / 50;
			
			// Wheels count twice and each tyre slot counts half; with chassis 2, wheels 1 and
			// tyres 2 and 4, grip = (1+2+1+1+1+2)/18 ≈ 0.444.
			grip.Value = ( 1 + (float)ochassiplayer + (float)ccarroplayer + (float)ccarroplayer + MainScript.Equipamentos[(int)ArrayIndex.PNEU_DIANT]/2 + MainScript.Equipamentos[(int)ArrayIndex.PNEU_TRAS]/2) / 18;
		}
		
		// Escape is read once per frame; each panel block below that handles the press clears
		// isBackBtn, so blocks after it do not act on the same press.
		bool isBackBtn = false;
		if(Input.GetKeyDown(KeyCode.Escape)){
			isBackBtn = true;
		}
		
		//	---------------- PADRAO, VOLTA PARA TELA QUE TINHA MENU
		if(panelManager.CurrentPanel.name == "GARAGE" && isBackBtn){
			// Back saves progress and loads another scene, but the rest of this frame still runs.
			Back();
		}
		
		//	---------------- MENU DOS CARROS
		if(carpanel.CurrentPanel){
			
			setprice(precoCar, carpanel.CurrentPanel.index, precoCarros);
			if(carpanel.CurrentPanel.index < 17)
				setLabels(buyCar, equipCar, MainScript.Carenagem, carpanel.CurrentPanel.index - 1, 0, unlockCar, true);
			else
				setLabels(buyCar, equipCar, MainScript.Carenagem, ArrumaPaineisCarros.carenagemID[carpanel.CurrentPanel.index - 17] - 1, 0, unlockCar, true);
			
			if(isBackBtn){
				panelManager.BringIn("GARAGE");
				isBackBtn = false;
			}
		}
		
		//	---------------- MENU DAS RODAS
		if(wheelpanel.CurrentPanel){
			
			setprice(precoWheel, wheelpanel.CurrentPanel.index, precoOutros);
			setLabels(buyWheel, equipWheel, MainScript.Roda, wheelpanel.CurrentPanel.index - 1, (int)ArrayIndex.RODAS, unlockWheel, false);
			
			if(isBackBtn){
				panelManager.BringIn("GARAGE");
				isBackBtn = false;
			}
		}
		
		//	---------------- MENU DOS MOTORES
		if(motorpanel.CurrentPanel){
			
			setprice(precoMotor, motorpanel.CurrentPanel.index, precoOutros);
			setLabels(buyMotor, equipMotor, MainScript.Motor, motorpanel.CurrentPanel.index - 1, (int)ArrayIndex.MOTOR, unlockMotor, false);
			
			if(isBackBtn){
				panelManager.BringIn("GARAGE");
				isBackBtn = false;
			}
		}
		
		//	---------------- MENU DOS CHASSIS
		if(chassipanel.CurrentPanel){
			
			setprice(precoChassi, chassipanel.CurrentPanel.index, precoOutros);
			setLabels(buyChassi, equipChassi, MainScript.Chassi, chassipanel.CurrentPanel.index - 1, (int)ArrayIndex.CHASSI, unlockChassi, false);
			
			if(isBackBtn){
				panelManager.BringIn("GARAGE");
				isBackBtn = false;
			}
		}
		
		//	---------------- MENU COINS
		if(Coinspanel.CurrentPanel){
			
			setprice(precoCoins, Coinspanel.CurrentPanel.index, precoMoedas);
			
			if(isBackBtn){
				// Back from the coin store returns to FREE COINS rather than to GARAGE.
				panelManager.BringIn("FREE COINS");
				isBackBtn = false;
			}
		}
		
		//	------------ TEM QUE TER NO FINAL PQ NAO ACONTECE CASO AS PRIMEIRAS CONDIÇÕES ACIMA SEJAM VERDADEIRAS
		if(isBackBtn){
			int tmp = panelManager.CurrentPanel.index;
			// Escape on main panels 6 to 9 returns to GARAGE.
			if(tmp == 9 || tmp == 8 || tmp == 6 || tmp == 7){
				panelManager.BringIn("GARAGE");
				isBackBtn = false;
			}
		}
		
		Coins.Text = MainScript.getGrana().ToString();
		
		Vector3 production_pos = speed.transform.parent.position;
		// The sliders' parent goes to z -300 on main panels 1 and 6 to 9, and to -130 on every
		// other panel.
		production_pos.z = (panelManager.CurrentPanel.index == 1
						|| panelManager.CurrentPanel.index == 6
						|| panelManager.CurrentPanel.index == 7
						|| panelManager.CurrentPanel.index == 8
						|| panelManager.CurrentPanel.index == 9
					 	? -300f : -130f);
		speed.transform.parent.position = production_pos;
	}
	//	----------------------------------------------------------------------------------------------------
	public void ShowRaceItens() {
		
		// Each call flips the flag. Opening closes the info items and swaps the arrows; closing
		// only hides the arrow and leaves raceItens for Update to hide after the slide.
		showRaceItens = !showRaceItens;
		
		if ( showRaceItens ) {
			
			// condição do infoItens
			showInfoItens = false;
			subMenuSeta.SetActiveRecursively( true );
			infoSeta.SetActiveRecursively( false );
			raceItens.SetActiveRecursively( true );
			infoItens.SetActiveRecursively( false );
			
		}else{
			
			subMenuSeta.SetActiveRecursively( false );
			
		}
		
	}
	
	//	----------------------------------------------------------------------------------------------------
	public void ShowInfoItens() {
		
		// Unlike the race items, closing the info items hides them at once.
		showInfoItens = !showInfoItens;
		
		if ( showInfoItens ) {
			
			// condição do infoItens
			showRaceItens = false;
			subMenuSeta.SetActiveRecursively( false );
			infoSeta.SetActiveRecursively( true );
			raceItens.SetActiveRecursively( false );
			infoItens.SetActiveRecursively( true );
			
		}else{
			
			infoItens.SetActiveRecursively( false );
			infoSeta.SetActiveRecursively( false );
			
		}
		
	}
	
	//	----------------------------------------------------------------------------------------------------
	void Back(){
		// Saves the equipped indices, the four ownership arrays and the money; nextLevel is set
		// before the loading scene is loaded.
		PlayerPrefsX.SetIntArray("Equipamentos", MainScript.Equipamentos);
		PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
		PlayerPrefsX.SetBoolArray("Chassi", MainScript.Chassi);
		PlayerPrefsX.SetBoolArray("Roda", MainScript.Roda);
		PlayerPrefsX.SetBoolArray("Motor", MainScript.Motor);
		PlayerPrefsX.SetInt("grana", (int)MainScript.getGrana());
        Navigation_Loading.nextLevel = "Menu_Plus";
        Application.LoadLevel(MainScript.loading);
	}
	
	/// <summary>
	/// Equips the browsed body only if it is owned, using the same panel-to-body mapping as Update,
	/// then rebuilds the displayed car.
	/// </summary>
	void SetCar(){
		
		if(carpanel.CurrentPanel.index < 17){
			if(!MainScript.Carenagem[carpanel.CurrentPanel.index-1])
				return;
			MainScript.Equipamentos[(int)ArrayIndex.CARENAGEM] = carpanel.CurrentPanel.index-1;
		}else{
			if(!MainScript.Carenagem[ArrumaPaineisCarros.carenagemID[carpanel.CurrentPanel.index - 17] - 1])
				return;
			MainScript.Equipamentos[(int)ArrayIndex.CARENAGEM] = ArrumaPaineisCarros.carenagemID[carpanel.CurrentPanel.index - 17] - 1;
		}
		
		IntanciaCar();
	}
	
	/// <summary>
	/// Only an owned chassis is equipped; like every equip method, it then rebuilds the car from
	/// the equipped body index.
	/// </summary>
	void EquipChassi(){
		if(!MainScript.Chassi[chassipanel.CurrentPanel.index-1])
			return;
		MainScript.Equipamentos[(int)ArrayIndex.CHASSI] = chassipanel.CurrentPanel.index-1;
		IntanciaCar();
	}
	
	void EquipWheel(){
		if(!MainScript.Roda[wheelpanel.CurrentPanel.index-1])
			return;
		MainScript.Equipamentos[(int)ArrayIndex.RODAS] = wheelpanel.CurrentPanel.index-1;
		IntanciaCar();
	}
	
	void EquipEngine(){
		if(!MainScript.Motor[motorpanel.CurrentPanel.index-1])
			return;
		MainScript.Equipamentos[(int)ArrayIndex.MOTOR] = motorpanel.CurrentPanel.index-1;
		IntanciaCar();
	}
	
	void HideBanner(){
		
		// Hides the Tapjoy banner ad and removes the HookedViews logo; QuickRace calls this before
		// leaving the scene.
		TapjoyManager.GetInstance().HideBannerAd();
		HookedViews.RemoveLogo();
		
	}
	
	//	----------------------------------------------------------------------------------------------------
	public void QuickRace() {
		
		MainScript.isQuickPlay = true;
		// The loop leaves pickThisIndex at the first track whose placement at the current
		// difficulty is not 1, or at the last track if all are 1. For example, placements 1, 1, 3
		// give 2, so Random.Range(0, 3) picks 0, 1 or 2.
		int pickThisIndex = -1;
		
		//	o primeiro que não ele completou, ele pega
		for ( int i = 0; i < MainScript.Colocacoes[MainScript.dificuldade].Length; i ++ ) {
			
			pickThisIndex ++;
			
			if( MainScript.Colocacoes[MainScript.dificuldade][i] != 1 )
				break;
			
		}
		
		//	soma 1 pq o randomrange aqui em (MIN, MAX) exclui o MAX
		int maxPlus1 = pickThisIndex + 1;
		
		int sortIndex = Random.Range(0, maxPlus1);
		// An index at or past the last entry of cenasGameplay is stepped back by one.
		if(sortIndex >= MainScript.cenasGameplay.Length - 1)
			-- sortIndex;
		
		HideBanner();
		
		Navigation_Loading.nextLevel = MainScript.cenasGameplay[ sortIndex ];
		SendStatistics.send("QuickPlay_" + MainScript.cenasGameplay[sortIndex]);
		Application.LoadLevel(MainScript.loading);
		
	}//	end QuickRace
	
	//	----------------------------------------------------------------------------------------------------
	void CreditsButtonBack() {
		PanelManagerCreditsPopUp.BringIn("Popup_Empty");
		// Resetting the counter makes the next HowToPlay call open the first page again.
		VerificaPassagem = 0;
	}
	
	void GoToCredits() {
		PanelManagerCreditsPopUp.BringIn("CREDITOS");
	}
	
	void HowToPlay() {
		
		// verifica a passagem da tela
		if ( VerificaPassagem == 0 ) {
				
			PanelManagerCreditsPopUp.BringIn("HOW TO PLAY");
			
			VerificaPassagem ++;
			
		}else {
			
			PanelManagerCreditsPopUp.BringIn("HOW TO PLAY 02");
			
			VerificaPassagem = 0;
			
		}
		
	}
	
	void Refill() {
		
		// Charges 10 for each missing fuel unit out of 100, so fuel at 70 costs 300; without
		// enough money nothing changes.
		uint value = (uint)(( 100 - MainScript.Equipamentos[(int)ArrayIndex.GASOLINA] ) * 10);
		
		if(value <= MainScript.getGrana()){
			MainScript.subFromGrana(value);
			MainScript.Equipamentos[(int)ArrayIndex.GASOLINA] = 100;
		}
		
	}
	
	void Buy() {
		panelManager.BringIn("BUY COINS");
	}
	
	void BuyCoins() {
		// The previous panel is stored only when BuyItem reports success, so BackB can return
		// there after the notification.
		if(menuStore.BuyItem(Coinspanel.CurrentPanel.index)){
			painelAnterior = panelManager.CurrentPanel.name;
			panelManager.BringIn("BUYING NOTIFICATION");
		}
	}
	/// <summary>
	/// Number of GetFree calls left that skip the featured full-screen offer.
	/// </summary>
	int featuredAppOfferCounter = 0;
	void FreeCoin() {
		panelManager.BringIn("FREE COINS");
	}
	
	void GetFree() {
		print("show offers");
		TapjoyManager.GetInstance().ShowOffers();
		// When the counter is 0 and the featured offer is shown, the next five calls skip it, and
		// each skipped call counts down by one.
		if(featuredAppOfferCounter == 0 && TapjoyManager.GetInstance().ShowFeaturedAppFullScreen())
			featuredAppOfferCounter = 5;
		else if(featuredAppOfferCounter > 0)
			--featuredAppOfferCounter;
	}
	
	//	----------------------------------------------------------------------------------------------------
	void BuyCarro(){
		// Same mapping as SetCar: panels from 17 up map through carenagemID.
		int index = carpanel.CurrentPanel.index < 17 ? carpanel.CurrentPanel.index - 1 : ArrumaPaineisCarros.carenagemID[carpanel.CurrentPanel.index - 17] - 1;
		// An owned body is ignored; otherwise the charge is the stored price minus the offset, for
		// example 40345 - 345 = 40000.
		if(MainScript.Carenagem[index])
			return;
		
		if( MainScript.getGrana() >= precoCarros[index] - camuflagemPreco ){
			MainScript.subFromGrana(precoCarros[index] - camuflagemPreco);
			MainScript.Carenagem[index] = true;
		}else{
			painelAnterior = panelManager.CurrentPanel.name;
			panelManager.BringIn("NO MONEY");
		}
	}
	
	void BuyChassi(){
		// Same flow as BuyCarro with precoOutros: an owned part is ignored, an affordable part is
		// charged and marked owned, and otherwise NO MONEY opens while the current panel is kept
		// for BackB.
		int index = chassipanel.CurrentPanel.index - 1;
		if(MainScript.Chassi[index])
			return;
		
		if( MainScript.getGrana() >= precoOutros[index] - camuflagemPreco ){
			MainScript.subFromGrana(precoOutros[index] - camuflagemPreco);
			MainScript.Chassi[index] = true;
		}else{
			painelAnterior = panelManager.CurrentPanel.name;
			panelManager.BringIn("NO MONEY");
		}
	}
	
	void BuyEngine(){
		// Same purchase flow for engines, using the same price list as chassis and wheels.
		int index = motorpanel.CurrentPanel.index - 1;
		if(MainScript.Motor[index])
			return;
		
		if( MainScript.getGrana() >= precoOutros[index] - camuflagemPreco ){
			MainScript.subFromGrana(precoOutros[index] - camuflagemPreco);
			MainScript.Motor[index] = true;
		}else{
			painelAnterior = panelManager.CurrentPanel.name;
			panelManager.BringIn("NO MONEY");
		}
	}
	
	void BuyWheel(){
		// Same purchase flow for wheels; the ownership flag is what later allows EquipWheel.
		int index = wheelpanel.CurrentPanel.index - 1;
		if(MainScript.Roda[index])
			return;
		
		if( MainScript.getGrana() >= precoOutros[index] - camuflagemPreco ){
			MainScript.subFromGrana(precoOutros[index] - camuflagemPreco);
			MainScript.Roda[index] = true;
		}else{
			painelAnterior = panelManager.CurrentPanel.name;
			panelManager.BringIn("NO MONEY");
		}
	}
	
	void ChecaCarro(){
		// When equipped slot 0, the body index that the car panel labels read, is above 15, a
		// warning is shown on the EARNED COINS panel.
		if(MainScript.Equipamentos[0] > 15){
			warnMsg.Text = "THIS CAR DOES NOT\nALLOW CUSTOMIZATIONS.";
			panelManager.BringIn("EARNED COINS");
		}
	}
	
	public void BackB(){
		// Returns to the panel that was stored before NO MONEY or BUYING NOTIFICATION.
		panelManager.BringIn(painelAnterior);
	}
}

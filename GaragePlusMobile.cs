using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Garage screen: browses bodies, engines, chassis and wheels, previews them on CarroPlayer, and
/// handles buying, equipping, coin packs and the redeem popup.
/// </summary>
public class GaragePlusMobile : MonoBehaviour
{
    public bool menuFicaNaTela = false;
    public bool mostrarSetasDoMenu = false;
    public UIButton[] botao;
    public float timeItween = 0.2f;
    public float delayItween = 0.0f;
    public float delayButtonsMenuItween = 0.0f;
    public ChooseTargetPanel panelAtual;
    public ChooseTargetPanel ATUALPopUp_Panel;
    public ChooseTargetPanel carPanel;
    public ChooseTargetPanel menuPecasPanel;
    public ChooseTargetPanel BUYCOINS_panel;
    public ChooseTargetPanel BUYINGNOTIFICATION_panel;
    public ChooseTargetPanel NOMONEY_panel;
    public ChooseTargetPanel EARNEDCOINS_panel;
    public ChooseTargetPanel REDEEM_panel;
    public ChooseTargetPanel REDEEMMESSAGE_panel;
    public ChooseTargetPanel FUNDO_panel;
    public int indicePanelItens;
    /// <summary>
    /// Static, so it keeps its value across scene loads and is shared by all instances;
    /// atributosItens reads it every frame.
    /// </summary>
    public static int botaoSelecaoItens;
    public int painelNovo;

    private float rodaAtiva;
    private float chassiAtivo;
    private float carenagemAtiva;
    private float motorAtivo;
    private float timeRedeem;
    private bool firstClick;
    private bool buyCoinsOn;
    private int indiceEquipamentos;

    //Guarda os itens que estão equipado no carro do jogador
    private int[] itensEquipadosPeloUsuario = new int[4];

    //Nomes de cada item de coda grupo Engine/Chassi/Carenagem/Roda
    private string[] nomeCarro = new string[] { "ORIENT", "TROTTER", "LUXE", "SNAKE", "SPEEDX", "STEALTH", "DAYTONA", "CHAMPION", "FORMULA", "RITA", "FORT", "LEE", "MARANELLO", "NAJA", "PONCHO", "GREASER", "CAPONE", "ELIOT", "INDIE", "WINGY" };
    private string[] nomeMotor = new string[] { "STOCK", "CARBON", "BEARING", "PRO BRUSHED", "BRUSHLESS", "BRUSHLESS +" };
    private string[] nomeChassi = new string[] { "STOCK", "HALF CUSTOM", "FULL CUSTOM", "AFTER MARKET 01", "AFTER MARKET 02", "AFTER MARKET 03" };
    private string[] nomeRoda = new string[] { "STOCK PLASTIC", "CUSTOM 01 PLASTIC", "CUSTOM 02 PLASTIC", "ALLOY 01", "ALLOY 02", "ALLOY 03" };

    //Adiciona nomes dentro de uma listas de nomes
    public List<string[]> itensNomes = new List<string[]>();

    //Guarda se os carros foram ou não comprados pelo usuário
    private List<bool[]> itensComprados = new List<bool[]>();

    //Lista com o preço de cada item em cada grupo diferente
    public List<uint[]> itensPrecos = new List<uint[]>();

    /// <summary>
    /// Indexed like nomeCarro; 0 means no charge.
    /// </summary>
    private uint[] precoCarros = new uint[] { 0, 0, 0, 40000, 60000, 70000, 90000, 200000, 300000, 500000, 500000, 500000, 500000, 500000, 500000, 500000, 0, 0, 0, 0 };
    /// <summary>
    /// Shared by engines, chassis and wheels, indexed by part id 0 to 5.
    /// </summary>
    private uint[] precoOutros = new uint[] { 0, 3000, 10000, 25000, 50000, 55000 };
    /// <summary>
    /// Coins credited per pack, indexed by pacoteMoedasAtualId.
    /// </summary>
    private uint[] precoMoedas = new uint[] { 30000, 70000, 160000, 350000, 1000000, 2000000 };

    private string[] nomeCarrosExtras = new string[4];
    //Salva umas referencias que serão usadas depois
    private bool menuPanelIsON = true;
    /// <summary>
    /// -1 matches no body id, so the first instanciaCarro always builds a model.
    /// </summary>
    private int carroAnterior = -1;

    //salva referencias de objetos instanciados - Engines - Chassi - Wheels
    public List<GameObject[]> itens = new List<GameObject[]>();

    private float itemOverTargetPosX = -4091.92f;
    private float targetCarroPosX = -4089.367f;

    /// <summary>
    /// Static; Start resets it to 0, and selecaoItens sets it from the buttons.
    /// </summary>
    public static int indice = 0;
    public static int instanciaSpecialCar = 0;
    public static int[] idCarrosExtras = new int[4];
    public static int countCarroExtra = 0;
    public GameObject[] objetosEngine;
    public GameObject[] objetosChassi;
    public GameObject[] objetosWheel;
    public GameObject[] pacoteMoedasObj;
    private int pacoteMoedasAtualId;

    public tk2dSprite[] setasSelecaoActive;
    public GameObject setaCima;
    public GameObject setaBaixo;
    public GameObject setaItemDir;
    public GameObject setaItemEsq;
    public bool instanciarCarros = false;
    
    //Salva todos nomes dos carros do jogador
    public string[] carrosplayers;

    private bool popIsOn = false;
    private bool botaoItensSelecionado = false;
    private bool voltandoSelecaoItens;

    public GameObject CarroPlayer;
    public GameObject TiraCarroPlayerDaTela;
    public GameObject objSelecionadoPos;
    public GameObject atual;

    private int itemAtualId = 0;
    private int ultimoItemId;
    private int idCarenagem;
    private int limite = 0;

    private string itemSelecionado;

    public tk2dTextMesh[] nomeCampo;
    public tk2dTextMesh usuarioCoins;
    public tk2dTextMesh nomeItemSelecionado;
    public tk2dTextMesh pacoteCoins;
    public tk2dTextMesh moedasJogador;
    public tk2dTextMesh backMenuText;
    public tk2dTextMesh btnEquiped;
    public tk2dTextMesh btnBuy;
    public tk2dTextMesh precoItens;
    public tk2dTextMesh aviso;

    private uint camuflagemPreco = 0;

    private float[] atributosAnteriores = new float[3];

    public RedeemManager redeemManager;
    public static bool bringRedeemMsgPanel = false;
    public SpriteText redeemEmail;
    public SpriteText redeemCodigo;
    private float timeRedeemToWait = 25;
    private bool primeiraVezQEntra = true;

    /// <summary>
    /// itensAdicionarElementos must run before the first Update, which indexes itensNomes and
    /// itensPrecos.
    /// </summary>
    void Start()
    {
        verificaActiveSeta();
        timeRedeem = Time.time;
        instanciaCarro();
        itensAdicionarElementos();
        indice = 0;
        mostrarMoedasJogador();
        RenderSetas(-1);
        voltarAtributosCarroEquipado();
        GuardaSkillItemSelecionadoPeloUsuario();
        MudaPacoteMoedas();

        redeemEmail.Text = MainScript.PlayerEmail;

    }

    void Update()
    {
        // While firstClick is true, i.e. after a release, the redeem timer is pinned to now. The
        // 25-second check in VerificarDrag therefore measures how long the current press has
        // lasted; before the first release it counts from Start.
        if (firstClick)
        {
            timeRedeem = Time.time;
        }

        atributosItens();
        VerificarDrag();
        AtualizaPrecoItens();
        if (bringRedeemMsgPanel)
        {
            BringRedeemMsg();
            bringRedeemMsgPanel = false;
        }

        if (CarroPlayer != null && atual != null)
        {
            // The menu and the body, engine and chassis panels spin around the up axis, while the
            // wheels panel (3) spins around the right axis. Time.deltaTime keeps the rate
            // independent of frame rate.
            if (menuPanelIsON || indicePanelItens < 3)
            {
                CarroPlayer.transform.RotateAround(atual.transform.up, Time.deltaTime / 6);
            }
            else
            {
                CarroPlayer.transform.RotateAround(-atual.transform.right, Time.deltaTime / 6);
            }
        }

    }

    public Collider col;
    public Camera cam;
    private float prevdelta = 0;
    private Vector3 camStart;
    private Vector3 lastp;
    public dir direcao;
    public enum dir { X=0, Y};

    public UISlider handling;
    public UISlider speed;
    public UISlider grip;
    
    private void VerificarDrag()
    {
        // With a popup open, swipes are read vertically and page coin packs; otherwise they are
        // read horizontally and page items.
        if (popIsOn)
        {
            direcao = dir.Y;
        }
        else
        {
            direcao = dir.X;
        }


        float delta = 0;

        // VERIFICA SE O DEVICE É MOBILE
        if (Input.touchCount > 0)
        {
            //VERIFICA SE PRIMEIRA VEZ QUE ENTROU
            if (firstClick)
            {
                firstClick = false;
                timeRedeem = Time.time;
            }

            // The redeem panel opens only while the coin shop set buyCoinsOn and the press has
            // lasted over timeRedeemToWait seconds. firstClick is set again so the timer restarts.
            if (Time.time - timeRedeem > timeRedeemToWait && buyCoinsOn)
            {
                firstClick = true;
                RedeemPanel();
                print(1234567890);
            }

            Touch t = Input.touches[0];

            if (col)
            {
                Ray ray = cam.ScreenPointToRay(t.position);
                RaycastHit h = new RaycastHit();

                // A press outside col is dropped for this frame, including its Ended phase, so a
                // swipe released off the collider does not page.
                if (!col.Raycast(ray, out h, Mathf.Infinity))
                    return;
            }

            // Baseline for the delta; every later frame of the same touch is measured against it.
            if (t.phase == TouchPhase.Began)
            {
                lastp = Input.touches[0].position;
            }

            if (direcao == dir.X)
                prevdelta = delta = t.position.x - lastp.x;
            if (direcao == dir.Y)
                prevdelta = delta = t.position.y - lastp.y;

            if (t.phase == TouchPhase.Ended)
            {
                firstClick = true;
                // A swipe needs more than 60 pixels. A negative delta (left, or down while a popup
                // is open) moves forward; a positive one moves back.
                if (Mathf.Abs(prevdelta) > 60)
                {
                    if (prevdelta < 0)
                    {
                        if (!popIsOn)
                        {
                            SomarItemAtualId();
                        }
                        else
                        {
                            SomarIdPacoteMoedas();
                        }
                        return;
                    }
                    else
                    {
                        if (!popIsOn)
                        {
                            SubtrairItemAtualId();
                        }
                        else
                        {
                            SubtrairIdPacoteMoedas();
                        }
                        prevdelta = 0;

                        lastp = Vector3.zero;
                    }
                }


            }

        }
        // quando não é um device mobile.
        else
            if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
            {
                //VERIFICA SE PRIMEIRA VEZ QUE ENTROU
                if (Input.GetMouseButton(0))
                {
                    // Same redeem timer logic as the touch branch, for mouse input on non-mobile
                    // platforms only.
                    if (firstClick)
                    {
                        firstClick = false;
                        timeRedeem = Time.time;
                    }

                    if (Time.time - timeRedeem > timeRedeemToWait && buyCoinsOn)
                    {
                        firstClick = true;
                        RedeemPanel();
                        print(1234567890);
                    }

                    if (col)
                    {
                        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                        RaycastHit h = new RaycastHit();

                        if (!col.Raycast(ray, out h, Mathf.Infinity))
                            return;
                    }


                    if (Input.GetMouseButtonDown(0))
                    {
                        lastp = Input.mousePosition;
                    }

                    if (direcao == dir.X)
                        prevdelta = delta = Input.mousePosition.x - lastp.x;
                    else if (direcao == dir.Y)
                    {
                        prevdelta = delta = Input.mousePosition.y - lastp.y;
                    }
                }
                else
                {
                    // Cleared whenever the button is up; prevdelta keeps the last drag value so
                    // the release can still be evaluated.
                    lastp = Vector3.zero;
                }

                // GetMouseButton is already false on the release frame, so the decision uses
                // prevdelta from the last held frame.
                if (Input.GetMouseButtonUp(0))
                {
                    firstClick = true;

                    if (Mathf.Abs(prevdelta) > 60)
                    {
                        print(">>>entrou2 ");
                        if (prevdelta < 0)
                        {
                            if (!popIsOn)
                            {
                                SomarItemAtualId();
                            }
                            else
                            {
                                SomarIdPacoteMoedas();
                            }
                            return;
                        }
                        else
                        {
                            if (!popIsOn)
                            {
                                SubtrairItemAtualId();
                            }
                            else
                            {
                                SubtrairIdPacoteMoedas();
                            }
                            prevdelta = 0;

                            lastp = Vector3.zero;
                        }
                    }
                }
            }
    }

    private void RedeemPanel()
    {
        BringPopUpPanel(REDEEM_panel);
    }

    private void BringRedeemMsg()
    {
        BringPopUpPanel(REDEEMMESSAGE_panel);
    }

    private void CloseRedeemPanel()
    {
        DismissPopUpPanel();
        // The email typed in the redeem panel is kept in MainScript and stored under
        // "playerEmail".
        MainScript.PlayerEmail = redeemEmail.text;
        PlayerPrefsX.SetString("playerEmail", MainScript.PlayerEmail);

    }

    

    public void SomarIdPacoteMoedas()
    {
        // Packs run from 0 to 5, matching the six entries of precoMoedas; the arrows hide at each
        // end.
        if (pacoteMoedasAtualId == 5)
        {
            return;
        }

        setaBaixo.SetActive(true);
        pacoteMoedasAtualId++;
        MudaPacoteMoedas();
        if (pacoteMoedasAtualId == 5)
        {
            setaCima.SetActive(false);
        }
    }
    public void SubtrairIdPacoteMoedas()
    {
        if (pacoteMoedasAtualId == 0)
        {
            return;
        }

        pacoteMoedasAtualId--;
        setaCima.SetActive(true);
        MudaPacoteMoedas();
        if (pacoteMoedasAtualId == 0)
        {
            setaBaixo.SetActive(false);
        }
    }

    public void MudaPacoteMoedas()
    {
        // Exactly one pack object is active at a time.
        for (int i = 0; i < pacoteMoedasObj.Length; i++)
        {
            if (i == pacoteMoedasAtualId)
            {
                pacoteMoedasObj[i].SetActive(true);
            }
            else {
                pacoteMoedasObj[i].SetActive(false);
            }
        }

        atualizarPreco();
    }

    public void MudaTxtBotaoBackMenu()
    {
        if (!menuPanelIsON)
        {
            backMenuText.text = "BACK";
            backMenuText.Commit();
        }
        else
        {
            backMenuText.text = "MENU";
            backMenuText.Commit();
        }
    }

    public void AtivarCarroPlayer(bool ativar)
    {
        atual.SetActive(ativar);
    }

    public void BringChooseCarPanel()
    {
        // Reopening the car panel while already on it is ignored, except right after Start or
        // Back, which set primeiraVezQEntra.
        if (indicePanelItens == 0 && !primeiraVezQEntra)
        {
            return;
        }

        primeiraVezQEntra = false;

        if (!menuFicaNaTela)
        {
            DismissObj(menuPecasPanel);
        }
        panelAtual = carPanel;
        BringObj(carPanel);
        menuPanelIsON = false;
        // Hides the current model before instanciaCarroOver replaces it, so this must stay ahead
        // of that call.
        AtivarCarroPlayer(menuPanelIsON);
        // Restores the saved equipment before itemAtualId is read, undoing any preview written by
        // AtualizarSkills.
        ArrumaItensEquipadosPeloUsuario();
        indicePanelItens = 0;
        itemAtualId = itensEquipadosPeloUsuario[indicePanelItens];
        indiceEquipamentos = 0;
        RenderSetas(indicePanelItens);
        verificaActiveSeta();
        MudaTxtBotaoBackMenu();


        if (!instanciarCarros)
        {
            Destroy(atual);

        }
        instanciaCarroOver();
        TrocarNomeItem();
        AtualizaTxtEquipBuy();


    }

    //Traz o painel com as engines para a tela
    public void BringChooseEnginePanel()
    {
        if (!menuFicaNaTela)
        {
            DismissObj(menuPecasPanel);
        }
        panelAtual = carPanel;
        BringObj(carPanel);
        menuPanelIsON = false;
        ArrumaItensEquipadosPeloUsuario();
        indicePanelItens = 1;
        itemAtualId = itensEquipadosPeloUsuario[indicePanelItens];
        // indiceEquipamentos is the MainScript slot: body 0, chassis 1, wheels 4, engine 8.
        indiceEquipamentos = 8;
        RenderSetas(indicePanelItens);
        verificaActiveSeta();
        MudaTxtBotaoBackMenu();
        AtivarCarroPlayer(menuPanelIsON);
        instanciaCarroOver();
        TrocarNomeItem();
        AtualizaTxtEquipBuy();


    }

    //Traz o painel com os chassis para a tela
    public void BringChooseChassiPanel()
    {
        if (!menuFicaNaTela)
        {
            DismissObj(menuPecasPanel);
        }
        panelAtual = carPanel;
        BringObj(carPanel);
        menuPanelIsON = false;
        ArrumaItensEquipadosPeloUsuario();
        indicePanelItens = 2;
        itemAtualId = itensEquipadosPeloUsuario[indicePanelItens];
        indiceEquipamentos = 1;
        RenderSetas(indicePanelItens);
        verificaActiveSeta();
        MudaTxtBotaoBackMenu();
        AtivarCarroPlayer(menuPanelIsON);
        instanciaCarroOver();
        TrocarNomeItem();
        AtualizaTxtEquipBuy();


    }
    //Traz o painel com as Rodas para a tela
    public void BringChooseWhelPanel()
    {
        if (!menuFicaNaTela)
        {
            DismissObj(menuPecasPanel);
        }
        panelAtual = carPanel;
        BringObj(carPanel);
        menuPanelIsON = false;
        ArrumaItensEquipadosPeloUsuario();
        indicePanelItens = 3;
        itemAtualId = itensEquipadosPeloUsuario[indicePanelItens];
        indiceEquipamentos = 4;
        RenderSetas(indicePanelItens);
        verificaActiveSeta();
        MudaTxtBotaoBackMenu();
        AtivarCarroPlayer(menuPanelIsON);
        instanciaCarroOver();
        TrocarNomeItem();
        AtualizaTxtEquipBuy();

    }

    public void BackPanelAtual()
    {

        // On the menu panel, Back leaves the scene; nextLevel must be set before the loading scene
        // starts.
        if (menuPanelIsON)
        {
            Navigation_Loading.nextLevel = "Menu_Plus_Mobile";
            Application.LoadLevel(MainScript.loading);
        }
        else
        {
            // Undoes previews before the equipped car is rebuilt.
            ArrumaItensEquipadosPeloUsuario();
            DismissObj(panelAtual);
            panelAtual = menuPecasPanel;
            menuPanelIsON = true;
            MudaTxtBotaoBackMenu();
            RenderSetas(-1);
            Destroy(atual);

            //instancia o painel proxima o carro ou alguma peça que estava no centro antes de voltar para o painel
            voltandoSelecaoItens = true;
            // voltandoSelecaoItens forces instanciaCarro to rebuild even when the equipped body id
            // has not changed, since atual was just destroyed.
            instanciaCarro();
            TrocarNomeItem();
            primeiraVezQEntra = true;
        }


    }

    /// <summary>
    /// Dismisses the previous popup first, so at most one is shown; CarroPlayer is hidden behind
    /// it, and popIsOn switches swipes to coin packs.
    /// </summary>
    public void BringPopUpPanel(ChooseTargetPanel panel)
    {
        //Apaga o pop-Up que estava antes
        DismissPopUpPanel();
        BringObj(FUNDO_panel);
        CarroPlayer.SetActive(false);
        BringObj(panel);
        //Atualiza o painel Atual
        ATUALPopUp_Panel = panel;
        //Deixa um pop-Up sempre On
        popIsOn = true;
    }

    /// <summary>
    /// Does nothing before any popup has been shown. ATUALPopUp_Panel is kept afterwards, so later
    /// calls repeat the dismiss tweens and show CarroPlayer again.
    /// </summary>
    public void DismissPopUpPanel()
    {
        //verifica se resulta null
        if (ATUALPopUp_Panel == null)
        {
            return;
        }
        CarroPlayer.SetActive(true);
        DismissObj(FUNDO_panel);
        //apaga pop-up
        DismissObj(ATUALPopUp_Panel);
        //Desativa pop-ups
        popIsOn = false;
        // Closing any popup also stops the redeem timer check.
        buyCoinsOn = false;
    }

    public void BringObj(ChooseTargetPanel panel)
    {
        //Cria um Hashtable que será utilizado como parâmetro para o movimento do objeto
        Hashtable hash = new Hashtable();

        //Insere o delay
        hash["delay"] = delayItween;

        //Insere o tempo
        hash["time"] = timeItween;

        //Insere a posição onde o objeto deverá chegar
        hash["position"] = panel.target;

        //Insere o tipo de tween por hash, em parâmetro tenho que passar o enumerador iTween.EaseType
        hash["easetype"] = iTween.EaseType.easeOutQuint;

        //Move o objeto
        iTween.MoveTo(panel.gameObject, hash);
    }

    /// <summary>
    /// Fills only the keys the caller left out, so caller values win; the caller's Hashtable is
    /// modified.
    /// </summary>
    public void BringObj(ChooseTargetPanel panel, Hashtable args)
    {
        //Como eu já Imputei alguns Parametros na Hashtable no inicio do código eu preciso verificar se uma variável ainda recebeu algum valor

        //Verifica se position == null
        if (args["position"] == null)
        {
            //Insere posição
            args["position"] = panel.target;
        }

        //Verifica se easetype == null
        if (args["easetype"] == null)
        {
            //Insere o tipo de tween
            args["easetype"] = iTween.EaseType.easeOutQuint;
        }

        //Verifica se delay == null
        if (args["delay"] == null)
        {
            //Insere delay
            args["delay"] = delayItween;
        }

        //Verifica se time == null
        if (args["time"] == null)
        {
            //Insere o tempo
            args["time"] = timeItween;
        }

        //Move o objeto
        iTween.MoveTo(panel.gameObject, args);
    }

    /// <summary>
    /// Slides the panel to x = 4000, keeping y; the two-argument Vector3 sets z to 0.
    /// </summary>
    public void DismissObj(ChooseTargetPanel panel)
    {
        //Institui a hashtable
        Hashtable hash = new Hashtable();

        //Insere posição
        hash["position"] = new Vector3(4000.0f, panel.gameObject.transform.position.y);

        //Insere tipo de tween
        hash["easetype"] = iTween.EaseType.easeInBack;

        //Insere o tempo
        hash["time"] = timeItween;

        //Insere o delay
        hash["delay"] = 0f;

        //Move o objeto
        iTween.MoveTo(panel.gameObject, hash);
    }

    /// <summary>
    /// Same filling rule as the BringObj overload, with the off-screen defaults.
    /// </summary>
    public void DismissObj(ChooseTargetPanel panel, Hashtable args)
    {

        //Verifica se a possição == null
        if (args["position"] == null)
        {
            //Posição inicial
            args["position"] = new Vector3(4000.0f, panel.gameObject.transform.position.y);
        }

        //Verifica o tipo de tween da posição
        if (args["easetype"] == null)
        {
            //Tipo de tween
            args["easetype"] = iTween.EaseType.easeInBack;
        }

        //Verifica o delay
        if (args["delay"] == null)
        {
            //Valor do delay
            args["delay"] = 0f;
        }

        //Verifica o tempo
        if (args["time"] == null)
        {
            //Valor do tempo
            args["time"] = timeItween;
        }

        //Move o objeto
        iTween.MoveTo(panel.gameObject, args);
    }

    private void habilitarCarrosExtras()
    {
        limite = 6;
        int j = 0;
        // Scans body ids from 16 up. Each owned one takes the next of the four slots in
        // nomeCarrosExtras and idCarrosExtras, so only four owned ids from 16 fit.
        for (int i = 16; i < MainScript.Carenagem.Length; i++)
        {
            if (MainScript.Carenagem[i])
            {
                // limite starts at 6 and drops by one per owned extra body, e.g. owning 16 and 18
                // leaves 4.
                limite--;
                nomeCarrosExtras[j] = nomeCarro[i];
                idCarrosExtras[j] = i;
                j++;
            }
        }
    }

    //Instancia o carro equipado pelo jogador
    private void instanciaCarro()
    {
        // Skips rebuilding when the same car is already shown, unless returning from item
        // selection. carroAnterior at -1 always rebuilds.
        if (carroAnterior == MainScript.Equipamentos[0] && !voltandoSelecaoItens)
        {
            return;
        }

        voltandoSelecaoItens = false;
        carroAnterior = MainScript.Equipamentos[0];
        // carrosplayers is indexed by body id and holds Resources paths. A missing resource loads
        // null, and the next line then throws.
        GameObject obj = Resources.Load(carrosplayers[MainScript.Equipamentos[0]]) as GameObject;
        MainScript.MoveToLayer(obj.transform,0);
        atual = (GameObject)(GameObject.Instantiate(obj, CarroPlayer.transform.position, obj.transform.localRotation));
        // Parented so it turns with CarroPlayer in Update.
        atual.transform.parent = CarroPlayer.transform;
    }
    //Desativa o carro para nao ser visivel durante a anima
    public void PassaItenSelect()
    {
        atual.SetActive(false);
    }

    public void TrocarNomeItem()
    {
        string[] nome;
        switch (indicePanelItens)
        {
            case 0:
                nome = nomeCarro;
                break;
            case 1:
                nome = nomeMotor;
                break;
            case 2:
                nome = nomeChassi;
                break;
            case 3:
                nome = nomeRoda;
                break;
            default:
                return;
        }

        // Ids past the group's list leave the old name on screen.
        if (itemAtualId >= nome.Length)
            return;

        nomeItemSelecionado.text = nome[itemAtualId];
        nomeItemSelecionado.Commit();
    }

    //Aumenta um indice, passando para carro seguinte[SetaDireita]
    public void SomarItemAtualId()
    {
        // Upper ends are 19 for bodies (20 names) and 5 for the other groups (6 names). They must
        // match the name and price arrays.
        if (indicePanelItens == 0)
        {
            if (itemAtualId == 19/*responsavel por desativar o botão da direita*/)
            {
                return;
            }
        }
        else if (itemAtualId == 5/*responsavel por desativar o botão da direita*/)
        {
            return;
        }
        print(itemAtualId);

        // Only moves while an item panel is open; the arrows update either way.
        if (!menuPanelIsON)
        {

            itemAtualId++;

            instanciaCarroOver();
            TrocarNomeItem();
            AtualizaTxtEquipBuy();
        }
        verificaActiveSeta(true);
    }

    //Diminui um indice, retornando para o carro Anterior [SetaEsquerda]
    public void SubtrairItemAtualId()
    {
        if (itemAtualId == 0/*responsavel por desativar o botão da esquerda*/)
        {
            return;
        }
        print(itemAtualId);

        if (!menuPanelIsON)
        {
            itemAtualId--;

            instanciaCarroOver();
            TrocarNomeItem();
            AtualizaTxtEquipBuy();

        }

        verificaActiveSeta(false);
    }

    /// <summary>
    /// Updates only the arrows a one-step move affects: the arrow in that direction may hide, and
    /// the opposite one always shows.
    /// </summary>
    private void verificaActiveSeta(bool setaDir)
    {

        if (setaDir)
        {
            if (indicePanelItens == 0)
            {
                if (itemAtualId == 19)
                {
                    setaItemDir.SetActive(false);
                }
            }
            else if (itemAtualId == 5/*responsavel por desativar o botão da direita*/)
            {
                setaItemDir.SetActive(false);
            }
            setaItemEsq.SetActive(true);

        }
        else
        {
            if (itemAtualId == 0/*responsavel por desativar o botão da esquerda*/)
            {
                setaItemEsq.SetActive(false);
            }
            setaItemDir.SetActive(true);
        }

    }
    /// <summary>
    /// Recomputes both arrows from scratch for the current group and id.
    /// </summary>
    private void verificaActiveSeta()
    {
        setaItemDir.SetActive(true);
        if (indicePanelItens == 0)
        {
            if (itemAtualId == 19)
            {
                setaItemDir.SetActive(false);
            }
        }
        else if (itemAtualId == 5/*responsavel por desativar o botão da direita*/)
        {
            setaItemDir.SetActive(false);
        }
        setaItemEsq.SetActive(true);
        if (itemAtualId == 0/*responsavel por desativar o botão da esquerda*/)
        {
            setaItemEsq.SetActive(false);
        }
    }

    private void instanciaCarroOver()
    {
        //Destroi objeto atual
        Destroy(atual);

        //instancia o objeto selecionado
        if (indicePanelItens == 0)
        {
            ultimoItemId = itemAtualId;
            GameObject obj = Resources.Load(carrosplayers[itemAtualId]) as GameObject;
            MainScript.MoveToLayer(obj.transform,0);
            atual = (GameObject)(GameObject.Instantiate(obj, CarroPlayer.transform.position, obj.transform.localRotation));
            // Body previews hide their wheels when the model has an AdjustNewCar.
            AdjustNewCar adjust = atual.GetComponentInChildren<AdjustNewCar>();
            if (adjust != null)
            {
                adjust.DisableWheels();
            }

        }
        else if (indicePanelItens == 1)
        {
            // The part prefab arrays are indexed by the same ids 0 to 5 as the names.
            atual = (GameObject)(GameObject.Instantiate(objetosEngine[itemAtualId], CarroPlayer.transform.position, objetosEngine[itemAtualId].transform.localRotation));
        }
        else if (indicePanelItens == 2)
        {
            atual = (GameObject)(GameObject.Instantiate(objetosChassi[itemAtualId], CarroPlayer.transform.position, objetosChassi[itemAtualId].transform.localRotation));

        }
        else if (indicePanelItens == 3)
        {
            atual = (GameObject)(GameObject.Instantiate(objetosWheel[itemAtualId], CarroPlayer.transform.position, objetosWheel[itemAtualId].transform.localRotation));
        }
        atual.transform.parent = CarroPlayer.transform;

        // Each preview is also written into MainScript.Equipamentos.
        AtualizarSkills();

    }

    //Passa o carro que esta no centro para um target de tras [targetTirarCarroDatela]
    public void TiraCarroDaTela(GameObject carro)
    {
        carro.transform.parent = TiraCarroPlayerDaTela.transform;
        carro.transform.position = TiraCarroPlayerDaTela.transform.position;
        carro.transform.rotation = TiraCarroPlayerDaTela.transform.rotation;

    }

    //Deixa a posição Position e a Rotaion do Carro que esta passando na tela igual ao novo carro que esta no centro 
    public void IgualaPosCarroTarget(GameObject carro, GameObject targetDestino)
    {
        carro.transform.position = targetDestino.transform.position;
        carro.transform.rotation = CarroPlayer.transform.rotation;
    }

    //Aparece as diferentes setas de acordo com o tipo de objeto que esta passando na tela
    public void RenderSetas(int indice)
    {
        // Expects four arrow sprites. RenderSetas(-1) hides them all, and a valid index shows its
        // arrow only when mostrarSetasDoMenu is set.
        for (int i = 0; i < 4; i++)
        {
            if (i != indice || !mostrarSetasDoMenu)
            {
                setasSelecaoActive[i].renderer.enabled = false;
            }
            else
            {
                setasSelecaoActive[indice].renderer.enabled = true;
            }
        }
    }

    //Inicia o objeto que esta no centro [targetManiaCarroCentro]
    private void instanciaObjetoSelecionado()
    {
        if (indicePanelItens == 0)
        {
            // Bodies 0 to 15 use their own id; higher ids go through idCarrosExtras.
            if (itensNomes[indicePanelItens][itemAtualId] != nomeItemSelecionado.text && itemAtualId <= 15)
            {
                nomeItemSelecionado.text = itensNomes[indicePanelItens][itemAtualId];
                nomeItemSelecionado.Commit();
                botaoItensSelecionado = false;
                instanciaCarroOver();
                idCarenagem = itemAtualId;
            }
            else if (itensNomes[indicePanelItens][idCarrosExtras[instanciaSpecialCar]] != nomeItemSelecionado.text && itemAtualId > 15)
            {
                nomeItemSelecionado.text = itensNomes[indicePanelItens][idCarrosExtras[countCarroExtra]];
                nomeItemSelecionado.Commit();
                botaoItensSelecionado = false;
                instanciaCarroOver();
                idCarenagem = idCarrosExtras[countCarroExtra];
            }
        }
        else
        {
            if (itensNomes[indicePanelItens][itemAtualId] != nomeItemSelecionado.text)
            {
                nomeItemSelecionado.text = itensNomes[indicePanelItens][itemAtualId];
                nomeItemSelecionado.Commit();
                botaoItensSelecionado = false;
                instanciaCarroOver();
                idCarenagem = itemAtualId;
            }
        }

        // botaoSelecaoItens 0 reverts the display to the equipped body once; botaoItensSelecionado
        // stops it repeating until another item is shown.
        if (botaoSelecaoItens == 0 && !botaoItensSelecionado)
        {
            nomeItemSelecionado.text = itensNomes[0][MainScript.Equipamentos[0]];
            nomeItemSelecionado.Commit();
            botaoItensSelecionado = true;
            voltarAtributosCarroEquipado();
            // -1 defeats the same-car shortcut in instanciaCarro, so the model is rebuilt.
            carroAnterior = -1;
            instanciaCarro();
        }
    }

    public void selecaoItens()
    {
        // The first button whose control state prints as "ACTIVE" wins; with none active, indice
        // keeps its value.
        if (botao[0].controlState.ToString() == "ACTIVE")
        {
            indice = 0;
        }
        else if (botao[1].controlState.ToString() == "ACTIVE")
        {
            indice = 1;
        }
        else if (botao[2].controlState.ToString() == "ACTIVE")
        {
            indice = 2;
        }
        else if (botao[3].controlState.ToString() == "ACTIVE")
        {
            indice = 3;
        }

    }

    private void AtualizaPrecoItens()
    {
        // Runs every frame, and the current group and id must index itensPrecos. A zero result
        // shows FREE, e.g. precoOutros[0] for stock parts.
        precoItens.text = (itensPrecos[indicePanelItens][itemAtualId] - camuflagemPreco) > 0 ? (itensPrecos[indicePanelItens][itemAtualId] - camuflagemPreco).ToString() : "FREE";
        precoItens.Commit();
    }

    private void Buy()
    {
        // Marks the coin shop as open, which enables the redeem timer in VerificarDrag.
        buyCoinsOn = true;
        BringPopUpPanel(BUYCOINS_panel);
    }

    private void BuyCoins()
    {
        // Credits the coin amount of the pack on screen.
        MainScript.addToGrana(precoMoedas[pacoteMoedasAtualId]);
        DismissPopUpPanel();
        mostrarMoedasJogador();
    }

    //Atualiza o texto que fica no botao de equipar
    private void AtualizaTxtEquipBuy()
    {
        //verifica se o item que esta no centro é o que esta equipado
        if (itensEquipadosPeloUsuario[indicePanelItens] == itemAtualId)
        {
            // The equipped item is always shown as bought too.
            btnEquiped.text = "EQUIPED";
            btnEquiped.Commit();
            btnBuy.text = "BOUGHT";
            btnBuy.Commit();
        }
        else
        {
            btnEquiped.text = "EQUIP";
            btnEquiped.Commit();

            if (itensComprados[indicePanelItens][itemAtualId])
            {
                btnBuy.text = "BOUGHT";
                btnBuy.Commit();
            }
            else
            {
                btnBuy.text = "BUY";
                btnBuy.Commit();
            }
        }
    }

    /// <summary>
    /// On an unbought item this either buys it or opens the no-money popup. Buying does not equip:
    /// a later call on a bought item takes the first branch and equips it.
    /// </summary>
    private void equiparItem()
    {
        //verifica se o carro ja foi comprado
        if (itensComprados[indicePanelItens][itemAtualId])
        {
            //muda a configuraçao no MAin cpm o novo carro
            if (indiceEquipamentos == 0)
            {
                // The chained assignment updates MainScript and the local copy together, so the
                // next ArrumaItensEquipadosPeloUsuario keeps the new choice instead of reverting
                // it.
                MainScript.Equipamentos[0] = itensEquipadosPeloUsuario[0] = itemAtualId;
            }
            else
            {
                // indiceEquipamentos is the MainScript slot and indicePanelItens the local one;
                // they differ, e.g. the engine is MainScript slot 8 but local slot 1.
                MainScript.Equipamentos[indiceEquipamentos] = itensEquipadosPeloUsuario[indicePanelItens] = itemAtualId;
            }
        }
        //entao avalia se possui dinheiro para comprar o carro
        else if (itensPrecos[indicePanelItens][itemAtualId] - camuflagemPreco > MainScript.getGrana())
        {
            // Only shows the popup; nothing is bought and the balance is unchanged.
            BringPopUpPanel(NOMONEY_panel);
        }
        else
        {//caso possua grana, muda o valor do carro para comprado e adiciona ao arry, deixando a mudança salva
            uint customMoney = (uint)(uint.MaxValue * (itensPrecos[indicePanelItens][itemAtualId] - camuflagemPreco));
            MainScript.addToGrana(customMoney);
            itensComprados[indicePanelItens][itemAtualId] = true;
            mostrarMoedasJogador();
        }
        AtualizaTxtEquipBuy();
    }

    private void mostrarMoedasJogador()
    {
        moedasJogador.text = MainScript.getGrana().ToString();
        moedasJogador.Commit();
    }

    private void itensAdicionarElementos()
    {
        // itens has no body entry, so itens[0] is engines while itensNomes[0] and itensPrecos[0]
        // are bodies.
        itens.Add(objetosEngine);
        itens.Add(objetosChassi);
        itens.Add(objetosWheel);

        itensNomes.Add(nomeCarro);
        itensNomes.Add(nomeMotor);
        itensNomes.Add(nomeChassi);
        itensNomes.Add(nomeRoda);

        // These lists follow indicePanelItens: 0 body, 1 engine, 2 chassis, 3 wheels. All three
        // part groups share one price table.
        itensPrecos.Add(precoCarros);
        itensPrecos.Add(precoOutros);
        itensPrecos.Add(precoOutros);
        itensPrecos.Add(precoOutros);

        itensComprados.Add(MainScript.Carenagem);
        itensComprados.Add(MainScript.Motor);
        itensComprados.Add(MainScript.Chassi);
        itensComprados.Add(MainScript.Roda);
    }

    //Salva os atributos diferentes do padrão no vetor
    private void salvarAtributosAnteriores()
    {
        atributosAnteriores[0] = speed.Value;
        atributosAnteriores[1] = handling.Value;
        atributosAnteriores[2] = grip.Value;

    }

    //Se o botao não estiver selecionado, volta os atributos do barra para o carro selecionado
    private void voltarAtributosCarroEquipado()
    {
        // MainScript slots are 0 body, 1 chassis, 4 wheels and 8 engine.
        rodaAtiva = MainScript.Equipamentos[4];
        chassiAtivo = MainScript.Equipamentos[1];
        carenagemAtiva = MainScript.Equipamentos[0];
        motorAtivo = MainScript.Equipamentos[8];
    }

    private void atualizarPreco()
    {
        pacoteCoins.text = (precoMoedas[pacoteMoedasAtualId] - camuflagemPreco).ToString();
        pacoteCoins.Commit();

        usuarioCoins.text = MainScript.getGrana().ToString();
        usuarioCoins.Commit();
    }

    //Atualiza as Skills do player
    private void AtualizarSkills()
    {
        // Writes the previewed item straight into MainScript.Equipamentos, so browsing changes the
        // live equipment. ArrumaItensEquipadosPeloUsuario copies the saved choices back when a
        // panel opens or Back is pressed.
        if (indiceEquipamentos == 0)
        {
            if (itemAtualId > 15)
            {
                // Ids above 15 map through idCarrosExtras[instanciaSpecialCar] instead of the raw
                // id.
                MainScript.Equipamentos[0] = idCarrosExtras[instanciaSpecialCar];
            }
            else
            {
                MainScript.Equipamentos[0] = itemAtualId;
            }
        }
        else
        {
            MainScript.Equipamentos[indiceEquipamentos] = itemAtualId;
        }
    }

    /// <summary>
    /// Taken once in Start; this is the state previews are rolled back to.
    /// </summary>
    private void GuardaSkillItemSelecionadoPeloUsuario()
    {
        itensEquipadosPeloUsuario[0] = MainScript.Equipamentos[0];
        itensEquipadosPeloUsuario[1] = MainScript.Equipamentos[8];
        itensEquipadosPeloUsuario[2] = MainScript.Equipamentos[1];
        itensEquipadosPeloUsuario[3] = MainScript.Equipamentos[4];
    }

    /// <summary>
    /// Local slots follow panel order (0 body, 1 engine, 2 chassis, 3 wheels), while MainScript
    /// slots are 0, 8, 1 and 4. This method and GuardaSkillItemSelecionadoPeloUsuario must keep the
    /// same mapping.
    /// </summary>
    private void ArrumaItensEquipadosPeloUsuario()
    {
        MainScript.Equipamentos[0] = itensEquipadosPeloUsuario[0];
        MainScript.Equipamentos[8] = itensEquipadosPeloUsuario[1];
        MainScript.Equipamentos[1] = itensEquipadosPeloUsuario[2];
        MainScript.Equipamentos[4] = itensEquipadosPeloUsuario[3];
        // Also moves browsing back to the item equipped in the current panel.
        itemAtualId = itensEquipadosPeloUsuario[indicePanelItens];
    }

    //Seta os atributos pada cada peça
    private void atributosItens()
    {
        // Runs every frame from Update, and itemAtualId must fit the current group. Order matters:
        // if a body 16 to 19 is named on screen, its fixed stats win over everything. Otherwise
        // botaoSelecaoItens 4 restores the last snapshot, and any other value recomputes from the
        // active parts. Worked example with chassis 2, engine 3, body 4: speed is (1 + 1 + 3) / 10
        // / 1.4 + 4 / 50 ≈ 0.357 + 0.08 = 0.437, and handling is (1 + 2 + 1.5) / 14 + 0.08 ≈
        // 0.401. With wheels 3 and slots 5 and 6 at 3 and 1, grip is (1 + 2 + 3 + 3 + 1 + 0) / 18
        // ≈ 0.556, since those two slots are halved by integer division.
        itemSelecionado = itensNomes[indicePanelItens][itemAtualId];
        //verifica se o utilza esta navegando e atualiza as variaveis com o item do carro atual
        if (botaoSelecaoItens < 4 && botaoSelecaoItens > 0)
        {
            // While botaoSelecaoItens is 1 to 3, painelNovo picks which part follows the browsed
            // item: 0 body, 1 engine, 2 chassis, anything else wheels.
            if (painelNovo == 0)
            {
                carenagemAtiva = itemAtualId;
            }
            else if (painelNovo == 1)
            {
                motorAtivo = itemAtualId;
            }
            else if (painelNovo == 2)
            {
                chassiAtivo = itemAtualId;
            }
            else
            {
                rodaAtiva = itemAtualId;
            }
        }
        //verifica se o usuario saiu da navegaçao e precisa voltar os atributos
        else if (botaoSelecaoItens >= 4 || botaoSelecaoItens <= 0)
        {
            // Outside that range the active parts fall back to MainScript.Equipamentos every
            // frame.
            voltarAtributosCarroEquipado();
        }
        //atualiza os atributos dos carros 16...19

        if (nomeItemSelecionado.text == nomeCarro[19])
        {
            //atualiza speed
            speed.Value = 1;
            //atualiza handling
            handling.Value = 0.95f;
            //atualiza grip
            grip.Value = 0.8f;
            //salva os atributos setados novamente
            salvarAtributosAnteriores();
        }
        else if (nomeItemSelecionado.text == nomeCarro[18])
        {
            //atualiza speed
            speed.Value = 0.95f;
            //atualiza handling
            handling.Value = 0.9f;
            //atualiza grip
            grip.Value = 0.9f;
            //salva os atributos setados novamente
            salvarAtributosAnteriores();
        }
        else if (nomeItemSelecionado.text == nomeCarro[17])
        {
            //atualiza speed
            speed.Value = 0.85f;
            //atualiza handling
            handling.Value = 0.8f;
            //atualiza grip
            grip.Value = 1;
            //salva os atributos setados novamente
            salvarAtributosAnteriores();
        }
        else if (nomeItemSelecionado.text == nomeCarro[16])
        {
            //atualiza speed
            speed.Value = 0.85f;
            //atualiza handling
            handling.Value = 0.8f;
            //atualiza grip
            grip.Value = 1;
            //salva os atributos setados novamente
            salvarAtributosAnteriores();
        }
        //Solta os atributos originais caso seja botao
        else if (botaoSelecaoItens == 4)
        {

            //volta os atributos anteriores caso na seja carro
            if (carenagemAtiva < 16)
            {
                // For an ordinary body, button 4 reuses the snapshot instead of recomputing.
                speed.Value = atributosAnteriores[0];
                handling.Value = atributosAnteriores[1];
                grip.Value = atributosAnteriores[2];
            }
            else if (nomeItemSelecionado.text == nomeCarro[19])
            {
                //atualiza speed
                speed.Value = 1;
                //atualiza handling
                handling.Value = 0.95f;
                //atualiza grip
                grip.Value = 0.8f;
                //salva os atributos setados novamente
                salvarAtributosAnteriores();
            }
            else if (nomeItemSelecionado.text == nomeCarro[18])
            {
                //atualiza speed
                speed.Value = 0.95f;
                //atualiza handling
                handling.Value = 0.9f;
                //atualiza grip
                grip.Value = 0.9f;
                //salva os atributos setados novamente
                salvarAtributosAnteriores();
            }
            else if (nomeItemSelecionado.text == nomeCarro[17])
            {
                //atualiza speed
                speed.Value = 0.85f;
                //atualiza handling
                handling.Value = 0.8f;
                //atualiza grip
                grip.Value = 1;
                //salva os atributos setados novamente
                salvarAtributosAnteriores();
            }
            else if (nomeItemSelecionado.text == nomeCarro[16])
            {
                //atualiza speed
                speed.Value = 0.85f;
                //atualiza handling
                handling.Value = 0.8f;
                //atualiza grip
                grip.Value = 1;
                //salva os atributos setados novamente
                salvarAtributosAnteriores();
            }

        }
        //atualiza os atributos bases do carro
        else
        {
            //caso nao for um carro especial, calcula os atributos a partir das peças
            if (carenagemAtiva < 16)
            {
                //----------------SPEED------------------
                //                                 Chassi            Motor
                speed.Value = (1f + chassiAtivo / 2f + motorAtivo) / 10f / 1.4f + carenagemAtiva / 50;
                //----------------HANDLING------------------
                //                   Chassi          Motor
                handling.Value = (1f + chassiAtivo + motorAtivo / 2f) / 10f / 1.4f + carenagemAtiva / 50;
                //----------------GRIP------------------
                //                    Chassi                          Wheel              Wheel             Wheeladerenca 1     Wheeladerenca2
                grip.Value = (1f + chassiAtivo + rodaAtiva + rodaAtiva + MainScript.Equipamentos[5] / 2 + MainScript.Equipamentos[6] / 2) / 18f;
                //salva os atributos setados novamente
                salvarAtributosAnteriores();
            }
            else if (nomeItemSelecionado.text == nomeCarro[19])
            {
                //atualiza speed
                speed.Value = 1;
                //atualiza handling
                handling.Value = 0.95f;
                //atualiza grip
                grip.Value = 0.8f;
                //salva os atributos setados novamente
                salvarAtributosAnteriores();
            }
            else if (nomeItemSelecionado.text == nomeCarro[18])
            {
                //atualiza speed
                speed.Value = 0.95f;
                //atualiza handling
                handling.Value = 0.9f;
                //atualiza grip
                grip.Value = 0.9f;
                //salva os atributos setados novamente
                salvarAtributosAnteriores();
            }
            else if (nomeItemSelecionado.text == nomeCarro[17])
            {
                //atualiza speed
                speed.Value = 0.85f;
                //atualiza handling
                handling.Value = 0.8f;
                //atualiza grip
                grip.Value = 1;
                //salva os atributos setados novamente
                salvarAtributosAnteriores();
            }
            else if (nomeItemSelecionado.text == nomeCarro[16])
            {
                //atualiza speed
                speed.Value = 0.85f;
                //atualiza handling
                handling.Value = 0.8f;
                //atualiza grip
                grip.Value = 1;
                //salva os atributos setados novamente
                salvarAtributosAnteriores();
            }
        }
    }
}

using UnityEngine;

public class HUDController : MonoBehaviour {

    public int position;
	public UISlider velocimeterdigi;
	public UISlider acelerador;
    public UISlider volante;
    public Transform volantinho;
    public SpriteText Nitro;
    public SpriteText Lap;
    public SpriteText Position;
    public SpriteText TotalTime;
    public SpriteText BestLap;
    public SpriteText CurrLap;
    public SpriteText BestLapFim;

    public acelera Playercar;
    public OficialTimer PlayerStatus;
    public GameObject BackButton;
    public GameObject Dpad; //usando acelerometro, no celular
    public UIButton menuTemp;
    public tk2dTextMesh estadoOnRecover;
    public FolowCar cam;
    public UIPanelManager manager;
    public static bool finalizouCorridaMenu = false;
    public GameObject pai;
    public GameObject next;
    public GameObject record;
    public tk2dTextMesh moedasGanhasPosicao, moedasGanhasRecord, moedasGanhasTotal;
    bool fim = false;
    public tk2dSprite[] iconesCarros;
    public tk2dSlicedSprite[] boxLapAceso;
    private float multiplica = 0.0033333334f; // 1 / 300. usado no slider de controle que parece um acelerador
    public bool testando; //para desativar os textos do velocimetro
    public GameObject semaforo;

    private void escalaCamera() {
        try {
            if (MainScript.cameraSec == 1) {
                semaforo.transform.localScale = new Vector3(2.5f, -2.5f, 2.5f);
            } else {
                semaforo.transform.localScale = new Vector3(this.transform.localScale.x, -this.transform.localScale.y, this.transform.localScale.z);
            }
        } catch {
        }
    }

    // Use this for initialization
    void Start () {
        // recupera o tempo marcado na pista atual, fora do editor e das pistas do player
        if (Application.loadedLevelName.ToString() != "PistaPlayer_plus" && Application.loadedLevelName != "Editor_plus_Mobile" && Application.loadedLevelName != "Editor_plus") {
            // A stored best time of zero means the track has never been timed, so this flag is
            // false on a first run.
            primeiraMarcacaoTempo = MainScript.MelhoresTempos[MainScript.getIndex(Application.loadedLevelName.ToString())] != 0;
            tempoRecorde = MainScript.MelhoresTempos[MainScript.getIndex(Application.loadedLevelName.ToString())];
        }

        escalaCamera();
        // não mostrar tutorial se já tiver finalizado em outra corrida
        finalizouCorridaMenu = false;

        // esconde as bandeiras da HUD
        for (int i = 0; i < boxLapAceso.Length; i++) {
            boxLapAceso[i].renderer.enabled = false;
        }

        // se for modo acelerômetro, não exibe
        if (MainScript.controle) {
            Dpad.SetActiveRecursively(false);
        }

        //esconde o record
        if (this.record) {
            record.SetActiveRecursively(false);
        }

        // marca o botão da camera atual
        UIRadioBtn[] botoesCamera = (UIRadioBtn[])FindSceneObjectsOfType(typeof(UIRadioBtn));
        foreach (UIRadioBtn botao in botoesCamera) {
            // Each radio button is matched to a camera by the number that follows ChangeCam in its
            // method name.
            string idCamera = botao.methodToInvoke.Replace("ChangeCam", string.Empty);
            if (idCamera.Equals(string.Empty + MainScript.cameraSec)) {
                botao.Value = true;
            } else {
                botao.Value = false;
            }
        }
	}

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) ) {
            if (manager.CurrentPanel.name != "TELA PAUSE") {
                bool acao = true;
                if (Application.loadedLevelName == "Editor_plus") {
                    acao = false;
                }
                if (!fim && acao) {
                    Pause();
                    manager.BringIn("TELA PAUSE");
                }
            }
            else {
                UnPause();
            }
        }

        if (fim) {
            hud_esquerdo.SetActiveRecursively(false);
            hud_esquerdo_U.SetActiveRecursively(false);
            hud_direito.SetActiveRecursively(false);
        }

        atualizaCorBotaoRadio();

        // atualizando icone na HUD, lado esquerdo
        for (int i = 0; i < iconesCarros.Length; i++) {
            if (i != MainScript.Equipamentos[0]) {
                this.iconesCarros[i].renderer.enabled = false;
            }
        }

		if (!Playercar) {
            return;
        }

        // caso não esteja pausado
        if (Time.timeScale > 0) {
            // Everything below needs the throttle knob; without it the frame stops here and speed,
            // laps and the finish screen are not updated.
            if (!acelerador || !acelerador.GetKnob()) {
                return;
            }

            // ARRUMANDO O ACELERADOR QUE FICA TODO BARRA OGRE NO CELULAR
            if (acelerador.GetKnob().controlState == UIButton.CONTROL_STATE.DISABLED) {
                acelerador.GetKnob().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }

            // minha solução para esse comportamente estranho, onde seria mais fácil controlar o escancarado do que com o deslize V_V
            if (Input.GetMouseButton(0)) { // botão esquerdo precisionado, aí é fácil kkkk no mouse é fácil
                // verifica se está fora dos limites
                if (Input.mousePosition.y > 410) { // largura
                    acelerador.Value = 1f;
                } else if (Input.mousePosition.y < 120) { // final
                    acelerador.Value = 0f;
                } else {
                    // Maps touch height to throttle: y=118 gives 0 and each pixel adds 1/300, so
                    // y=268 gives 0.5 and about y=418 reaches 1. Below 120 and above 410 the value
                    // is clamped to 0 and 1.
                    acelerador.Value = (Input.mousePosition.y - 118) * multiplica ;
                }
            } else { // se não fica voltando ao nomral
                // With no touch the throttle falls by one unit per second of scaled time, so a
                // full throttle takes one scaled second to reach zero.
                acelerador.Value -= Time.deltaTime;
            }

            // aplica esse valor no carro
            Playercar.playeracell = acelerador.Value * 1000;

            if (!testando) {
				velocimeterdigi.Value = Playercar.velocity / 100;
			}
        } else {
            acelerador.GetKnob().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }


        if (this.menuTemp) {
            if (Playercar.energized) {
                menuTemp.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                estadoOnRecover.text = "ON";
                estadoOnRecover.Commit();
            } else {
                menuTemp.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                estadoOnRecover.text = "RECOVER";
                estadoOnRecover.Commit();
            }
        }
        if (PlayerStatus) {
			if (!PlayerStatus.finish) {
	            BestLap.Text = HTRUtils.FmtTime(PlayerStatus.BestLapTime);
	            BestLapFim.Text = BestLap.Text;
	            NetworkRecords.bestLap = BestLapFim.Text;
                CurrLap.Text = HTRUtils.FmtTime(PlayerStatus.LapTime);
			}
            int lapatual = PlayerStatus.Lap;
            // The lap shown is clamped to 1..4, so a lap counter of 0 before the start reads 1 and
            // a counter past 4 reads 4.
            Lap.Text = ((lapatual < 1) ? 1 : ((lapatual > 4) ? 4 : lapatual)).ToString();
            if (lapatual > 0 && lapatual <= 4) {
                // Lap boxes are indexed from zero, so lap 1 lights box 0. Boxes stay lit once
                // shown, and Start hides them all.
                boxLapAceso[lapatual - 1].renderer.enabled = true;
            }

            // Without opponent logic active the player is alone and always shown in first place.
            if (!PlayerStatus.IADATA.active) { //caso esteja no modo normal vai ser a posição  1
                Position.Text = "1";
            } else {
                Position.Text = PlayerStatus.position.ToString();
            }
        }

        // Camera mode 3 marks the end of the race. The fim flag makes this block run only once,
        // and it also stops the pause key from working afterwards.
        if (!fim && cam.cameran == 3) {
            fim = true;
            if (MainScript.isQuickPlay) { // caso seja modo de teste de pista
                Quit();
            } else {

                BestLap.Text = HTRUtils.FmtTime(PlayerStatus.BestLapTime);
                BestLapFim.Text = BestLap.Text;
                NetworkRecords.bestLap = BestLapFim.Text;
                manager.BringIn("TELA PODIUM");

                HookedViews.ShowPopupRate(false);
                
                // recuperando nivel atual
                int levelAtual = MainScript.getIndex(Application.loadedLevelName), hudMoneyRecord = 0, hudMoneyPosition = 0;

                // The parent is hidden here so the finish screen can show its children when it is
                // brought in.
                pai.SetActiveRecursively(false); //habilita gameobjects para a entrada da tela depois

				bool temInternet = Application.internetReachability != NetworkReachability.NotReachable;

                if (levelAtual >= 0 && !MainScript.isCustomTrack) {
                    bool primeiraVezBucketList = false, primeiraVezLevel = false, primeiraVezHard = false;

                    // caso seja um novo record
                    if (MainScript.MelhoresTempos[levelAtual] > PlayerStatus.BestLapTime || MainScript.MelhoresTempos[levelAtual] == 0) {
                        MainScript.MelhoresTempos[levelAtual] = PlayerStatus.BestLapTime;
                        PlayerPrefsX.SetFloatArray("MelhoresTempos", MainScript.MelhoresTempos);

                        // caso tenha bateu o recorde habilita o recorde da tela de final
                        if (this.record) {
                            record.SetActiveRecursively(true);
                        }

                        // recompensando recorde
                        if (MainScript.dificuldade == 0) {
                            hudMoneyRecord = 100;
                        } else if (MainScript.dificuldade == 1) {
                            hudMoneyRecord = 150;
                        } else if (MainScript.dificuldade == 2) {
                            hudMoneyRecord = 250;
                        }
                    }

                    // caso seja uma posição melhor que antes tambem
                    if (MainScript.Colocacoes[MainScript.dificuldade][levelAtual] > PlayerStatus.position || MainScript.Colocacoes[MainScript.dificuldade][levelAtual] == 0) {
                        MainScript.Colocacoes[MainScript.dificuldade][levelAtual] = PlayerStatus.position;
                        PlayerPrefsX.SetIntArray("Colocacoes", MainScript.Colocacoes);

                        // verificando bucketlist
                        primeiraVezBucketList = (levelAtual == 13 && MainScript.Colocacoes[MainScript.dificuldade][levelAtual] == 1);

                        // recompensando posição
                        hudMoneyPosition = MainScript.CoinsEarned(PlayerStatus.position, MainScript.dificuldade);
                    }

                    // Next stays hidden unless the player holds first place on this track, and on
                    // track 13 it is also hidden on wins after the first. It is hidden as well on
                    // the track at index cenasGameplay.Length - 2.
                    if (MainScript.Colocacoes[MainScript.dificuldade][levelAtual] != 1) { // caso nao esteja na primeira posição, desativa o proximo desse level
                        next.SetActiveRecursively(false);
                    } else if (levelAtual == 13 && !primeiraVezBucketList) {
                        next.SetActiveRecursively(false);
                    } else if (levelAtual == MainScript.cenasGameplay.Length - 2) { // caso premeiro lugar na ultima pista, desativa o botão
                        next.SetActiveRecursively(false);
                    }
                }

                // caso seja uma pista customizada
                if (MainScript.isCustomTrack) {

                    float getBestLap = PistaPlayerEd.customTrackInfo.BestLap;

                    // caso seja um record
                    if (getBestLap > PlayerStatus.BestLapTime || getBestLap == 0) {
                        PistaPlayerEd.customTrackInfo.BestLap = PlayerStatus.BestLapTime;

                        // mostrar uma tela de record
                        if (this.record) {
                            record.SetActiveRecursively(true);
                        }

                        if (PistaPlayerEd.customTrackInfo.IsPlayer) { // caso sejá uma pista criada pelo player, apenas atualiza seu número
                            // Player-made tracks are saved under the track name, while downloaded
                            // tracks are saved under their TrackID.
                            PlayerPrefsX.SetStringArray(TrackEditor.Pistanome + "_trackInfo", PistaPlayerEd.customTrackInfo.ToStringArray());

                            if (temInternet && PistaPlayerEd.customTrackInfo.IsShared) {
                                NetworkRecords.EnableBtns();
                            }
                        } else { // caso a pista seja de terceiro, atualiza pelo número inclusive
                            PlayerPrefsX.SetStringArray("trackInfo_" + PistaPlayerEd.customTrackInfo.TrackID, PistaPlayerEd.customTrackInfo.ToStringArray());

                            // The _tmp key acts as a gate: the record buttons are turned on only
                            // when that key is absent.
                            if (temInternet && !PlayerPrefsX.HasKey("trackInfo_" + PistaPlayerEd.customTrackInfo.TrackID + "_tmp")) {
                                // caso esteja conectado então faz a verificação do record
                                NetworkRecords.EnableBtns();
                            }
                        }
                    }

                    next.SetActiveRecursively(false); // caso seja uma cneas criada, desativa o proximo botão!!!
                } else { // nao é uma pista do player, npelo menos nao o rodou

                    NetworkRecords.idCustomTrack = null;
                    NetworkRecords.versionCustomTrack = null;

					// If this track had no timed run when the race started, the buttons are turned
					// on even without internet. Otherwise they are turned on only for an improved
					// time with a connection.
					if(!primeiraMarcacaoTempo) {
                        NetworkRecords.EnableBtns();
					} else if(temInternet && tempoRecorde > PlayerStatus.BestLapTime) { // caso melhore o record e esteja conectado, envia pra server
						NetworkRecords.EnableBtns();
					}
                }

                // recompensando o player com a grana pelo record e posição
                moedasGanhasPosicao.text = hudMoneyPosition.ToString();
                moedasGanhasRecord.text = hudMoneyRecord.ToString();
                moedasGanhasTotal.text = (hudMoneyRecord + hudMoneyPosition).ToString();

                moedasGanhasPosicao.Commit();
                moedasGanhasRecord.Commit();
                moedasGanhasTotal.Commit();

                // Both rewards are never negative, so the unsigned casts keep their value. The
                // total is saved right away.
                MainScript.addToGrana((uint)hudMoneyRecord + (uint)hudMoneyPosition);
                PlayerPrefsX.SetInt("grana", (int)MainScript.getGrana() );

                // desabilita o valor de dinheiro
                if (hudMoneyRecord == 0 && hudMoneyPosition == 0) {
                    // Hiding the parent also hides the record and position coin labels.
                    moedasGanhasTotal.transform.parent.gameObject.SetActive(false); // aproveitando que o pai for escondido, é só esconder!!!
                }

				if(Application.loadedLevelName == "Pista00") { //tj novice race01
					TapjoyManager.GetInstance().ActionComplete(MainScript.TJC_COMPLETE_A_RACE_IN_HTR_HIGH_TECH_RACING); //action novice race01
				}
            }
        }
    }

    void Volante() {
    }
    void NitroFire() {

    }
    void UnPause() {
        // Normal play runs at a time scale of 6 rather than 1, and the opponent logic divides its
        // timers by 6 to match.
        Time.timeScale = 6f;
        escalaCamera();
        manager.BringIn("Empty_HUD");
    }

    void Quit() {
        Time.timeScale = 6f;

        HookedViews.RemoveRate(); // remover o rate da tela caso seja q tenha sido habilitada

        // caso a corrida tenha finalizado e o player optar por sair, desbloqueia a nova pista o apenas se for primeiro lugar!
        if (fim && !MainScript.isCustomTrack) {
            // caso nao seja a última pista
            if (MainScript.getIndex(Application.loadedLevelName) < 19 && PlayerStatus.position == 1) {
                TrackLoad.pistaDesbloqueada[MainScript.getIndex(Application.loadedLevelName) + 1 ] = true;
            }

            // caso tenha finalizado de maneira melhor da que entrou
            if (MainScript.Colocacoes[MainScript.dificuldade][MainScript.getIndex(Application.loadedLevelName)] > PlayerStatus.position) {
                MainScript.Colocacoes[MainScript.dificuldade][MainScript.getIndex(Application.loadedLevelName)] = PlayerStatus.position;
            }

            // deve ir para o menu
            finalizouCorridaMenu = true;

            verificaLevel();
        } else {
            Navigation_Loading.nextLevel = "Menu_Plus";
            Application.LoadLevel(MainScript.loading);
        }

    }

    void Pause() {
        Time.timeScale = 0;
    }
    void Restart() {

        Time.timeScale = 6f;
        HookedViews.RemoveRate(); // remover o rate da tela caso seja q tenha sido habilitada

        Navigation_Loading.nextLevel = Application.loadedLevelName;
        Application.LoadLevel(MainScript.loading);


        // Restart has already asked for the reload; this only updates the stored place. Tracks
        // that are not levels return -1 from getIndex and must not index Colocacoes.
        if (MainScript.getIndex(Application.loadedLevelName) == -1) { // caso NÃO seja level, nao faz o record
            return;
        }

        // caso tenha finalizado de maneira melhor da que entrou
        if (MainScript.Colocacoes[MainScript.dificuldade][MainScript.getIndex(Application.loadedLevelName)] > PlayerStatus.position) {
            MainScript.Colocacoes[MainScript.dificuldade][MainScript.getIndex(Application.loadedLevelName)] = PlayerStatus.position;
        }
    }
    void Reslot() {
        if (Playercar.active) {
            Playercar.thiswayfolow.recovery = true;			
		}
    }

    public static string proximoLevel;


    /// <summary>
    /// When a Novice, Advanced or Pro final track is finished for the first time, this loads the
    /// ending scene. proximoLevel records where to go after it. All other finishes go to the
    /// leaderboard, the menu or the next track.
    /// </summary>
    public static void verificaLevel() { // caso esteja em algum level de vitoria, vai para o level de dar valor para o player
        if (NetworkRecords.viewRecordBT) {
            if (Application.loadedLevelName.ToString() == "Pista05"
                && MainScript.nivelNoviceCompletado[MainScript.dificuldade] == 0
                ) {
                MainScript.nivelNoviceCompletado[MainScript.dificuldade] = 1;
                PlayerPrefsX.SetInt("nivelNoviceCompletado" + MainScript.dificuldade, 1);
                proximoLevel = "LeaderBoard_plus";
                Navigation_Loading.nextLevel = "FinalDeJogo_Plus Novice";
                Application.LoadLevel(MainScript.loading);
            } else if (Application.loadedLevelName.ToString() == "Pista10"
                && MainScript.nivelAdvancedCompletado[MainScript.dificuldade] == 0
                ) {
                MainScript.nivelAdvancedCompletado[MainScript.dificuldade] = 1;
                PlayerPrefsX.SetInt("nivelAdvancedCompletado" + MainScript.dificuldade, 1);
                proximoLevel = "LeaderBoard_plus";
                Navigation_Loading.nextLevel = "FinalDeJogo_Plus Advanced";
                Application.LoadLevel(MainScript.loading);
            } else if (Application.loadedLevelName.ToString() == "Pista13"
                && MainScript.nivelProCompletado[MainScript.dificuldade] == 0
                ) {
                MainScript.nivelProCompletado[MainScript.dificuldade] = 1;
                PlayerPrefsX.SetInt("nivelProCompletado" + MainScript.dificuldade, 1);
                proximoLevel = "LeaderBoard_plus";
                Navigation_Loading.nextLevel = "FinalDeJogo_Plus";
                Application.LoadLevel(MainScript.loading);
            } else {
                Navigation_Loading.nextLevel = "LeaderBoard_plus";
                Application.LoadLevel(MainScript.loading);
            }
        } else {
            if (Application.loadedLevelName.ToString() == "Pista05"
                && MainScript.nivelNoviceCompletado[MainScript.dificuldade] == 0
                ) {
                MainScript.nivelNoviceCompletado[MainScript.dificuldade] = 1;
                PlayerPrefsX.SetInt("nivelNoviceCompletado" + MainScript.dificuldade, 1);
                proximoLevel = Application.loadedLevelName;
                Navigation_Loading.nextLevel = "FinalDeJogo_Plus Novice";
                Application.LoadLevel(MainScript.loading);
            } else if (Application.loadedLevelName.ToString() == "Pista10"
                && MainScript.nivelAdvancedCompletado[MainScript.dificuldade] == 0
                ) {
                MainScript.nivelAdvancedCompletado[MainScript.dificuldade] = 1;
                PlayerPrefsX.SetInt("nivelAdvancedCompletado" + MainScript.dificuldade, 1);
                proximoLevel = Application.loadedLevelName;
                Navigation_Loading.nextLevel = "FinalDeJogo_Plus Advanced";
                Application.LoadLevel(MainScript.loading);
            } else if (Application.loadedLevelName.ToString() == "Pista13"
                && MainScript.nivelProCompletado[MainScript.dificuldade] == 0
                ) {
                MainScript.nivelProCompletado[MainScript.dificuldade] = 1;
                PlayerPrefsX.SetInt("nivelProCompletado" + MainScript.dificuldade, 1);
                proximoLevel = Application.loadedLevelName;
                Navigation_Loading.nextLevel = "FinalDeJogo_Plus";
                Application.LoadLevel(MainScript.loading);
            } else if (finalizouCorridaMenu) {
                Navigation_Loading.nextLevel = "Menu_Plus";
                Application.LoadLevel(MainScript.loading);
            } else {
                Navigation_Loading.nextLevel = MainScript.getNext(Application.loadedLevelName);
                Application.LoadLevel(MainScript.loading);
            }
        }
    }

    void Next() { //qual sera a proxima pista?  ^^
        Time.timeScale = 6f;
        HookedViews.RemoveRate(); // remover o rate da tela caso seja q tenha sido habilitada

        // The level load has already been requested, so the place update below still runs in this
        // frame.
        verificaLevel();

        // caso tenha finalizado de maneira melhor da que entrou
        if (MainScript.Colocacoes[MainScript.dificuldade][MainScript.getIndex(Application.loadedLevelName)] > PlayerStatus.position) {
            MainScript.Colocacoes[MainScript.dificuldade][MainScript.getIndex(Application.loadedLevelName)] = PlayerStatus.position;
        }
    }


	public float tempoRecorde;
    private float absolutvalue;

	public GameObject hud_esquerdo, hud_direito, hud_esquerdo_U;
    public bool primeiraMarcacaoTempo; //indica para saber se há tempo marcado na pista atual do level do mapa

    //cores dos botoes
    public tk2dSlicedSprite[] botoesRadio;
    public string botoesSelecionado;
    public string botoesDeselecionado;

    private void atualizaCorBotaoRadio() {
        for (int i = 0; i < botoesRadio.Length; i++) {
            // Button i is shown as selected when it matches the camera index, so the button order
            // must follow the ChangeCam numbering.
            string nomeSprite = (MainScript.cameraSec == i) ? botoesSelecionado : botoesDeselecionado;
            botoesRadio[i].spriteId = botoesRadio[i].GetSpriteIdByName(nomeSprite);
        }
    }

    void ChangeCam0() {
        MainScript.cameraSec = 0;
        PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
    }

    void ChangeCam1() {
        MainScript.cameraSec = 1;
        PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
    }

    void ChangeCam2() {
        MainScript.cameraSec = 2;
        PlayerPrefsX.SetInt("camera", MainScript.cameraSec);
    }
}

/*
 * Keeps the racing game's shared state in static fields and persists it through PlayerPrefsX.
 * LoadAllPlayerPrefsVariables fills the fields from saved keys, or writes defaults where a key is
 * missing, and only then does IsPlayerPrefsLoaded return true. Other code reads and writes these
 * fields directly. Colocacoes, a three-row table indexed first by dificuldade and then by track,
 * drives the level unlocks, the special-car unlocks, the extra-track checks and the AI
 * acceleration value. The coin balance is kept only in transformed form: it is changed through
 * setGrana and read back through getGrana. SaveTrack records downloaded custom tracks under keys
 * of their own.
 */
using System;
using Json;
using UnityEngine;

public class MainScript : MonoBehaviour
{
    /// <summary>
    /// The order of the members fixes their underlying integers: TOP is 0, RACER is 1 and PERSPEC
    /// is 2.
    /// </summary>
    public enum CameraMode
    {
        TOP,
        RACER,
        PERSPEC
    };
    /// <summary>
    /// The current choice is held in currentGameMode, which starts as Championship until other code
    /// sets it.
    /// </summary>
    public enum GameModes
    {
        Practice,
        Championship,
        ExtraTracks,
        GhostMode,
        YourTracks,
        Contest,
        Community,
        SingleRace
    };

    public const string DOMAIN_SERVER = "http://www.racinggames.example";
    public const string REQUEST_SHARE_TRACK_URL = DOMAIN_SERVER + "/games/htr/user_tracks/share_track.php";
    public const string REQUEST_LIST_TRACK_URL = DOMAIN_SERVER + "/games/htr/user_tracks/list_track.php";
    public const string REQUEST_LIST_TRACK_QUALIFIERS_URL = DOMAIN_SERVER + "/games/htr/user_tracks/list_track_qualifiers.php";
    public const string REQUEST_DOWNLOAD_TRACK_URL = DOMAIN_SERVER + "/games/htr/user_tracks/download_track.php";
    public const string REQUEST_RATE_TRACK_URL = DOMAIN_SERVER + "/games/htr/user_tracks/rate_track.php";
    public const string REQUEST_CHECK_TRACK_VERSIONS_URL = DOMAIN_SERVER + "/games/htr/user_tracks/check_track_versions.php";
    public const string REQUEST_SHARE_TRACK_CONTEST_RULES_URL = DOMAIN_SERVER + "/games/htr/user_tracks/share_track_contest_rules.php";
    public const string REQUEST_LEADERBOARD_URL = DOMAIN_SERVER + "/games/htr/leaderboard/leaderboard.php";

    /// <summary>
    /// These are string flags, "1" for yes and "0" for no, and not booleans.
    /// </summary>
    public const string CONTEST_YES = "1";
    public const string CONTEST_NO = "0";
    
    /// <summary>
    /// The Idx constants are the positions 0 to 10 of the achievements, in the same order as the
    /// KEY_ strings further down. IsProLevelUnLocked and CalculaAceleracaoIA also use
    /// IdxDownload100Tracks (10) as a column index into Colocacoes.
    /// </summary>
    public const int IdxBeatFirstTrack = 0;
    public const int IdxNoviceRacer = 1;
    public const int IdxAdvancedRacer = 2;
    public const int IdxProRacer = 3;
    public const int IdxSkilledRacer = 4;
    public const int IdxPieceOfCake = 5;
    public const int IdxShare5Tracks = 6;
    public const int IdxShare20Tracks = 7;
    public const int IdxDownload20Tracks = 8;
    public const int IdxDownload50Tracks = 9;
    public const int IdxDownload100Tracks = 10;
    //Cameras  para a troca de camera
    public static float luz = 0.25f;

    /// <summary>
    /// Holds the saved camera choice. It is read from the "camera" key at load time and defaults to
    /// 0.
    /// </summary>
    public static int cameraSec = 0;

    public static bool controle = false;

    //Audio
    public static float volumemusic = 1;

    public static float volumefx = 1;

    //DadosArquivosPlayerPref
    public static int oponentes = 3;

    public static int dificuldade = 1;

    public static String[] pista;

    //Cheats
    public static int cheat = 0;

    //Grana
    private static uint grana = 0;

    //Ajuste da categoria lenta/media/rapida
    public static int categoriaAjuste = 0;

    //Resultados
    public static int[][] Colocacoes = { new int[20], new int[20], new int[20] };

    //1 = sim, 0 = nao
    //DadosArquivosPlayerPref
    //Tempos
    public static float[] MelhoresTempos = new float[30];

    //Ultimas configuracoes do player - DadosArquivosPlayerPref
    //Slots salvos (-1 caso nao tenha nada salvo)
    public static int[] LastSlots = new int[30];

    public static float handcap = 6.0f;

    //DadosArquivosPlayerPref
    public static bool[] Carenagem = new bool[20];

    //DadosArquivosPlayerPref
    public static bool[] Chassi = new bool[6];

    //DadosArquivosPlayerPref
    public static bool[] Roda = new bool[6];

    //DadosArquivosPlayerPref
    public static bool[] Motor = new bool[6];

    //DadosArquivosPlayerPref
    public static int[] Equipamentos =
        new int[50];

    //Tempo total preenchido na tela de resultados para ser exibido na tela de selecao de pistas
    //DadosArquivosPlayerPref
    public static float[] TotalTimes = new float[30];

    //Cenas de gameplay para passar de cena em cena na tela previa 
    public static string[] cenasGameplay = new[]
    {
        "Pista00", "Pista01", "Pista02", "Pista03", "Pista04",
        "Pista05", "Pista06", "Pista07", "Pista08", "Pista09",
        "Pista10", "Pista11", "Pista12", "Pista13", "Pista14",
        "Pista15", "Pista16", "Pista17", "Pista18", "Pista19",
        "FinalDeJogo"
    };

    // This player name is the one that will be saved to the server
    private static string playerNameLoad;

    /// <summary>
    /// A plain wrapper over playerNameLoad. Loading fills it from the "playerName" key, or from
    /// DEFAULT_PLAYER_NAME when that key is missing.
    /// </summary>
    public static string PlayerName
    {
        get { return playerNameLoad; }
        set { playerNameLoad = value; }
    }

    public static string PlayerEmail = string.Empty;

    public static string loadingStartDatabase = "Loading_Plus_Starting_Database_Mobile_New";
    public static string autoSaveInfo = "GalbeLorAutoSaveInfo";
    public static string loading = "Loading_Plus_Mobile_New";
    public static string novice = "TrackselectionNovice_Plus_Mobile";
    public static string advanced = "TrackselectionAdvanced_Plus_Mobile";
    public static string pro = "TrackselectionPro_Plus_Mobile";
    public static string extrasTracks = "TrackselectionExtra_Plus_Mobile";

    public static bool isQuickPlay = false;
    public static bool isCustomTrack = false;
    public static bool ClickRestart = false;

    /// <summary>
    /// Sets the layer depth-first on root and on every descendant, because enumerating a Transform
    /// yields only its direct children and the recursion covers the deeper levels. A childless root
    /// changes only itself.
    /// </summary>
    public static void MoveToLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform child in root)
        {
            MoveToLayer(child, layer);
        }
    }

    public static string PlayerCountryCode = null;
    public static string PlayerUserName = null;
    public static int UnlockedAdvancedLevel = 0;
    public static int UnlockedProLevel = 0;
    public static string TJC_COMPLETE_A_RACE_IN_HTR_HIGH_TECH_RACING = "YOUR_TAPJOY_ACTION_ID";

    public static float TIME_TO_SHOW_FEATURED_BANNER = 1200;
    //20mins -> AD-HOC time
    public static float nextTimeShowFeaturedBanner = TIME_TO_SHOW_FEATURED_BANNER;
    public static string PLATFORM = "Android";
    public static string VERSION = "206";
    public static string STORE = "GOOGLE PLAY";

    public static string KEY_WARNING_MESSAGE_PROMOTION = "WarningMessagePromotion";
    public static string KEY_PLAYER_EMAIL = "playerEmail";


    /// <summary>
    /// The scene name has to be at least five characters long, or Remove throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static int getIndex(string s)
    {
        int i;
        // Drops the first five characters and parses the rest. For example, "Pista07" leaves "07",
        // which gives 7, and "Pista" followed by letters gives -1.
        if (int.TryParse(s.Remove(0, 5), out i))
        {
            return i;
        }
        else
        {
            return -1;
        }
    }

    //retorna proximo item da lista
    public static string getNext(string s)
    {
        int i;
        // The track number is read from the name the same way getIndex reads it.
        if (int.TryParse(s.Remove(0, 5), out i))
        {
            // Track 13 skips straight to the last entry of cenasGameplay, "FinalDeJogo", instead
            // of going on to Pista14.
            if (i == 13)
            {
                return cenasGameplay[cenasGameplay.Length - 1];
            }
            else
            {
                // Any other number moves one place forward. For example, "Pista05" gives 5, and
                // index 6 is "Pista06".
                return cenasGameplay[i + 1];
            }
        }
        else
        {
            // A name with no number after its first five characters leads back to the menu scene.
            return "Menu_Plus_Mobile_New";
        }
    }

    /// <summary>
    /// Zero means no rotation amount has been chosen yet. The first setGrana call picks one, and
    /// every later set and get uses it for the rest of the session.
    /// </summary>
    private static int camuflagemGrana = 0;

    public static void setGrana(uint valor)
    {
        if (camuflagemGrana == 0)
        {
            // The int overload of Random.Range excludes its upper bound, so the amount lies
            // between 5 and 24.
            camuflagemGrana = UnityEngine.Random.Range(5, 25);
        }
        // Only the value produced by BitRotateRight is stored. getGrana must pass the same
        // camuflagemGrana to BitRotateLeft to get the balance back.
        grana = HTRUtils.BitRotateRight(valor, camuflagemGrana);
    }

    public static uint getGrana()
    {
        return HTRUtils.BitRotateLeft(grana, camuflagemGrana);
    }

    public static void addToGrana(uint valor)
    {
        // Does a read, add and write round trip, so the stored field is transformed again with the
        // same rotation amount.
        setGrana(getGrana() + valor);
    }

    public static void subFromGrana(uint valor)
    {
        setGrana(getGrana() - valor);
    }

    /// <summary>
    /// Pays coins by finishing position for difficulties 0, 1 and 2. Positions 1 to 3 earn coins;
    /// position 4, any other position and any other difficulty return 0. For example, difficulty 1
    /// and position 2 give 300, and difficulty 2 and position 1 give 1200.
    /// </summary>
    public static int CoinsEarned(int position, int difficulty)
    {
        int grana = 0;
        switch (difficulty)
        {
            case 0:
                switch (position)
                {
                    case 1:
                        grana = 200;
                        break;
                    case 2:
                        grana = 100;
                        break;
                    case 3:
                        grana = 75;
                        break;
                    case 4:
                        grana = 0;
                        break;
                }
                break;
            case 1:
                switch (position)
                {
                    case 1:
                        grana = 500;
                        break;
                    case 2:
                        grana = 300;
                        break;
                    case 3:
                        grana = 200;
                        break;
                    case 4:
                        grana = 0;
                        break;
                }
                break;
            case 2:
                switch (position)
                {
                    case 1:
                        grana = 1200;
                        break;
                    case 2:
                        grana = 800;
                        break;
                    case 3:
                        grana = 500;
                        break;
                    case 4:
                        grana = 0;
                        break;
                }
                break;
        }
        return grana;
    }

    /// <summary>
    /// Only first place pays in ghost mode: 200, 500 or 1000 for difficulties 0, 1 or 2. Every
    /// other combination returns 0.
    /// </summary>
    public static int CoinsEarnedGhost(int position, int difficulty)
    {
        int grana = 0;
        switch (difficulty)
        {
            case 0:
                switch (position)
                {
                    case 1:
                        grana = 200;
                        break;
                }
                break;
            case 1:
                switch (position)
                {
                    case 1:
                        grana = 500;
                        break;
                }
                break;
            case 2:
                switch (position)
                {
                    case 1:
                        grana = 1000;
                        break;
                }
                break;
        }
        return grana;
    }

    /// <summary>
    /// Custom tracks also pay only for first place, at lower amounts: 100, 300 or 500 for
    /// difficulties 0, 1 or 2. Every other combination returns 0.
    /// </summary>
    public static int CoinsEarnedCustom(int position, int difficulty)
    {
        int grana = 0;
        switch (difficulty)
        {
            case 0:
                switch (position)
                {
                    case 1:
                        grana = 100;
                        break;
                }
                break;
            case 1:
                switch (position)
                {
                    case 1:
                        grana = 300;
                        break;
                }
                break;
            case 2:
                switch (position)
                {
                    case 1:
                        grana = 500;
                        break;
                }
                break;
        }
        return grana;
    }

    /// <summary>
    /// Returns true when the stored unlock flag is 1, or when column 5 of the current difficulty's
    /// row in Colocacoes equals 1.
    /// </summary>
    public static bool IsAdvancedLevelUnLocked()
    {
        return ((UnlockedAdvancedLevel == 1) || (Colocacoes[dificuldade][5] == 1));
    }

    /// <summary>
    /// Returns true when the stored unlock flag is 1, or when column 10 of the current difficulty's
    /// row equals 1, since IdxDownload100Tracks is 10.
    /// </summary>
    public static bool IsProLevelUnLocked()
    {
        return ((UnlockedProLevel == 1) || (Colocacoes[dificuldade][MainScript.IdxDownload100Tracks] == 1));
    }


    /// <summary>
    /// Works out the AI acceleration value from the loaded scene, the custom-track flag and the
    /// current difficulty's row of Colocacoes. The intro scene returns 980 and custom tracks return
    /// 1000 before the row is looked at. Difficulty 0 and difficulty 1 each start from a base value
    /// and add a step k for each leading entry equal to 1, then clamp the total. Any other
    /// difficulty returns 1000.
    /// </summary>
    public static int CalculaAceleracaoIA()
    {
        // b counts how many of columns 5 and 10 in the current row equal 1, so it is 0, 1 or 2. A
        // larger b means a larger step k.
        int b = 0;

        if (Application.loadedLevelName.Equals("Intro_pc"))
            return 980;


        if (isCustomTrack)
        {
            return 1000;
        }
        //Contabilizando liberacoes de conquistas
        if (Colocacoes[dificuldade][5] == 1)
        {
            b += 1;
        }
        if (Colocacoes[dificuldade][IdxDownload100Tracks] == 1)
        {
            b += 1;
        }

        int a = 0;
        int k = 0;
        // The easy steps are 20, 30 or 40 for b equal to 0, 1 or 2.
        if (dificuldade == 0)
        {
            a = 500;
            switch (b)
            {
                case 0:
                    k = 20;
                    break;
                case 1:
                    k = 30;
                    break;
                case 2:
                    k = 40;
                    break;
            }

            // The loop runs over the difficulty row's tracks and stops at the first entry that
            // is not 1. For example, easy with b=1 and the first three entries set gives
            // 500 + 3*30 = 590.
            for (int i = 0; i < Colocacoes[dificuldade].Length; i++)
            {
                if (Colocacoes[dificuldade][i] == 1)
                {
                    a += k;
                }
                else
                {
                    break;
                }
            }
            // Clamp for easy: from 8 leading first places at k=40 the sum passes 800.
            if (a > 800) a = 800;
        }
        else if (dificuldade == 1)
        {
            // While column 5 is still 0, the medium base depends on the loaded scene: 650 for
            // Pista00, 700 for Pista01, 750 for Pista02 and 800 otherwise. Once column 5 is 1, the
            // base is always 800.
            if (Colocacoes[dificuldade][5] == 0)
            {
                if (Application.loadedLevelName == "Pista00")
                {
                    a = 650;
                }
                else if (Application.loadedLevelName == "Pista01")
                {
                    a = 700;
                }
                else if (Application.loadedLevelName == "Pista02")
                {
                    a = 750;
                }
                else
                {
                    a = 800;
                }
            }
            else
            {
                a = 800;
            }
            // The medium steps are 40, 60 or 80. Example: on Pista01 with column 5 at 0 and column
            // 10 at 0, b is 0 and k is 40. Three leading 1s then give 700 + 3*40 = 820.
            switch (b)
            {
                case 0:
                    k = 40;
                    break;
                case 1:
                    k = 60;
                    break;
                case 2:
                    k = 80;
                    break;
            }

            // This is the same leading-run count as the easy branch. If column 5 is 0, the run
            // stops at index 5 at the latest.
            for (int i = 0; i < Colocacoes[dificuldade].Length; i++)
            {
                if (Colocacoes[dificuldade][i] == 1)
                {
                    a += k;
                }
                else
                {
                    break;
                }
            }
            // Clamps medium to 1000, which is also the fixed value for hard.
            if (a > 1000) a = 1000;
        }
        else
        {
            // Reached for a dificuldade of 2, or for any value other than 0 and 1.
            a = 1000;
        }

        return a;
    }

    /// <summary>
    /// Returns true only when every entry of the current row from index 14 onward equals 1. With
    /// the default 20 columns, that means indices 14 to 19. A row with 14 or fewer entries gives
    /// true.
    /// </summary>
    public static bool CheckExtraTracksFinished()
    {
        bool allTracksFinished = true;
        for (int i = 14; i < Colocacoes[dificuldade].Length; i++)
        {
            if (Colocacoes[dificuldade][i] != 1)
            {
                allTracksFinished = false;
                break;
            }
        }
        return allTracksFinished;
    }

    /// <summary>
    /// Checks the hard row (index 2) from start to end and returns false at the first entry that is
    /// not 1.
    /// </summary>
    public static bool CheckAllTracksFinishedOnHard()
    {
        for (int i = 0; i < Colocacoes[2].Length; i++)
        {
            if (Colocacoes[2][i] != 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true only when every entry of all four part arrays is true. An empty array does not
    /// block the result.
    /// </summary>
    public static bool CheckAllItemsUnlocked()
    {
        foreach (bool carenagem in Carenagem)
        {
            if (!carenagem)
            {
                return false;
            }
        }
        foreach (bool chassi in Chassi)
        {
            if (!chassi)
            {
                return false;
            }
        }
        foreach (bool roda in Roda)
        {
            if (!roda)
            {
                return false;
            }
        }
        foreach (bool motor in Motor)
        {
            if (!motor)
            {
                return false;
            }
        }
        return true;
    }




    /// <summary>
    /// Holds twenty names, one for each slot of Carenagem, so index i names car slot i.
    /// </summary>
    public static string[] nomesCarrosBD = new[]
    {
        "ORIENTMODEL", "TROTTERMODEL", "LUXEMODEL", "SNAKEMODEL", "SPEEDXMODEL", "STEALTHMODEL", "DAYTONAMODEL",
        "CHAMPIONMODEL", "FORMULAMODEL", "CADILACMODEL", "FORDMODEL", "DODGEMODEL", "MARANELLOMODEL",
        "SPEEDSTEROMODEL",
        "BUGGERMODEL",
        "GREASEROMODEL",
        "CAPONEMODEL",
        "ELIOTMODEL",
        "INDIEMODEL"
        , "WINGMODEL",
    };

    //Lista de chassi,motor e rodas para ser usada na tela de configuracao do carro. Apenas para montar a interface.
    public static string[] nomesChassisBD = new[] {"CHASSI01", "CHASSI02", "CHASSI03", "CHASSI04", "CHASSI05", "CHASSI06"};
    public static string[] nomesMotoresBD = new[] {"ENGINE01", "ENGINE02", "ENGINE03", "ENGINE04", "ENGINE05", "ENGINE06"};
    public static string[] nomesRodasBD = new[] {"TIRE01", "TIRE02", "TIRE03", "TIRE04", "TIRE05", "TIRE06", "TIRE07"};

    /// <summary>
    /// Each key is built once at class load and is prefixed with the device's unique identifier, so
    /// the stored values belong to that device.
    /// </summary>
    public static string KEY_BEAT_FIRST_TRACK = SystemInfo.deviceUniqueIdentifier + "KeyBeatFirstTrack";
    public static string KEY_NOVICE_RACER = SystemInfo.deviceUniqueIdentifier + "KeyNoviceRacer";
    public static string KEY_ADVANCED_RACER = SystemInfo.deviceUniqueIdentifier + "KeyAdvancedRacer";
    public static string KEY_PRO_RACER = SystemInfo.deviceUniqueIdentifier + "KeyProRacer";
    public static string KEY_SKILLED_RACER = SystemInfo.deviceUniqueIdentifier + "KeySkilledRacer";
    public static string KEY_PIECE_OF_CAKE = SystemInfo.deviceUniqueIdentifier + "KeyPieceOfCake";
    public static string KEY_SHARE_5_TRACKS = SystemInfo.deviceUniqueIdentifier + "KeyShare5Tracks";
    public static string KEY_SHARE_20_TRACKS = SystemInfo.deviceUniqueIdentifier + "KeyShare20Tracks";
    public static string KEY_DOWNLOAD_20_TRACKS = SystemInfo.deviceUniqueIdentifier + "KeyDownload20Tracks";
    public static string KEY_DOWNLOAD_50_TRACKS = SystemInfo.deviceUniqueIdentifier + "KeyDownload50Tracks";
    public static string KEY_DOWNLOAD_100_TRACKS = SystemInfo.deviceUniqueIdentifier + "KeyDownload100Tracks";

    /// <summary>
    /// Each array has three entries, loaded from keys formed by the name plus the index 0 to 2.
    /// IsSpecialCarUnlocked reads only entry 1.
    /// </summary>
    public static int[] nivelNoviceCompletado = new int[3];
    public static int[] nivelAdvancedCompletado = new int[3];
    public static int[] nivelProCompletado = new int[3];
    public static int[] nivelExtraTracksCompletado = new int[3];

    public static int IsFirstTimeOnGhostMode = 0;

    public static GameModes currentGameMode = GameModes.Championship;
    public static bool sessionsStarted = false;
    public static bool showMessageUGCCommunity = true;
    public static bool showMessageUGCContest = true;

    /// <summary>
    /// Builds a plain comma-separated list of name:value pairs. The coins entry comes first, then
    /// the chassis, engine, wheel and car groups. The booleans print as True or False. With the
    /// default lengths, the output has chassi_0 to chassi_5, motor_0 to motor_5, roda_0 to roda_5
    /// and carro_0 to carro_19.
    /// </summary>
    public static string GetPlayerStateAsJSON()
    {
        //Grana
        string coins = "coins:" + grana;
        //Partes vendidas     
        string chassi = string.Empty;
        string motor = string.Empty;
        string roda = string.Empty;
        string carro = string.Empty;
        chassi = "chassi_0:" + Chassi[0];
        motor = "motor_0:" + Motor[0];
        roda = "roda_0:" + Roda[0];
        carro = "carro_0:" + Carenagem[0];
        // Index 0 is written before the loop so that each later entry can be joined with a leading
        // comma. The loop runs to the length of Carenagem, the longest array.
        for (int i = 1; i < Carenagem.Length; i++)
        {
            // The chassis, engine and wheel entries are added only while i is below the length of
            // Motor, which is 6 by default.
            if (i < Motor.Length)
            {
                chassi += ",chassi_" + i + ":" + Chassi[i];
                motor += ",motor_" + i + ":" + Motor[i];
                roda += ",roda_" + i + ":" + Roda[i];
            }
            carro += ",carro_" + i + ":" + Carenagem[i];
        }
        // Joins the groups in a fixed order: coins, chassi, motor, roda, carro.
        string playerInfo = coins + "," + chassi + "," + motor + "," + roda + "," + carro;

        return playerInfo;
    }

    /// <summary>
    /// Static field initializers run before this body, so the rows set up in Colocacoes's
    /// initializer are replaced here by three fresh 20-entry arrays.
    /// </summary>
    static MainScript()
    {
        for (int i = 0; i < Colocacoes.Length; i++)
        {
            Colocacoes[i] = new int[20];
        }
    }

    /// <summary>
    /// Has four slots, which start as null until other code fills them.
    /// </summary>
    public static OficialTimer[] ultimosresultados = new OficialTimer[4];

    public static int ultimoindexplayer;

    public static int lasttrack;

    /// <summary>
    /// Returns true only once LoadAllPlayerPrefsVariables has run to its final line.
    /// </summary>
    public static bool IsPlayerPrefsLoaded()
    {
        return PlayerPrefsLoaded;
    }

    private static bool PlayerPrefsLoaded = false;

    public static int isParticipatingContest = 0;

    public static int contestWarningTimes = 0;

    public static int TIMES_TO_SHOW_CONTEST_WARNING = 3;

    public static string APP_NAME = "HTR+ High Tech Racing";

    public static string DEFAULT_PLAYER_NAME = "PLAYER";

    public static string cenaRetornoPlayerTrack;

    /// <summary>
    /// Must run before the other code reads the saved state. It parses LoadingJSON and initializes
    /// PlayerPrefsX if needed. Then, for each key, it loads the stored value, or sets a default and
    /// usually writes that default back, and it calls Save once at the end.
    /// </summary>
    public static void LoadAllPlayerPrefsVariables()
    {
        LoadingJSON.GetInstance().Parse();

        if (!PlayerPrefsX.IsInitialized())
        {
            PlayerPrefsX.Init();
        }

        //Grana
        if (PlayerPrefsX.HasKey("grana"))
        {
            // The coins are stored as an int and cast back to uint. setGrana then stores the value
            // in transformed form.
            setGrana((uint) PlayerPrefsX.GetInt("grana"));
        }
        else
        {
            setGrana(0);
            // The value written back is the plain balance from getGrana, which is 0 here.
            PlayerPrefsX.SetInt("grana", (int) getGrana());
        }
        //Volume sons
        if (PlayerPrefsX.HasKey("volumefx"))
        {
            volumefx = PlayerPrefsX.GetFloat("volumefx");
        }
        else
        {
            volumefx = 1;
            PlayerPrefsX.SetFloat("volumefx", volumefx);
        }
        if (PlayerPrefsX.HasKey("volumemusic"))
        {
            volumemusic = PlayerPrefsX.GetFloat("volumemusic");
        }
        else
        {
            volumemusic = 1;
            PlayerPrefsX.SetFloat("volumemusic", volumemusic);
        }
        //Oponentes
        if (PlayerPrefsX.HasKey("oponentes"))
        {
            oponentes = PlayerPrefsX.GetInt("oponentes");
        }
        else
        {
            oponentes = 3;
            PlayerPrefsX.SetInt("oponentes", oponentes);
        }
        //Dificuldade
        if (PlayerPrefsX.HasKey("dificuldade"))
        {
            dificuldade = PlayerPrefsX.GetInt("dificuldade");
        }
        else
        {
            dificuldade = 1;
            PlayerPrefsX.SetInt("dificuldade", dificuldade);
        }

        if (PlayerPrefsX.HasKey("camera"))
        {
            cameraSec = PlayerPrefsX.GetInt("camera");
        }
        else
        {
            cameraSec = 0;
            PlayerPrefsX.SetInt("camera", cameraSec);
        }


        if (PlayerPrefsX.HasKey("Colocacoes"))
        {
            // Replaces the whole jagged table with the stored one, so its row count and row
            // lengths come from the saved data.
            Colocacoes = PlayerPrefsX.GetIntArrayJagged("Colocacoes");
        }
        else
        {
            for (int i = 0; i < Colocacoes.Length; i++)
            {
                for (int j = 0; j < Colocacoes[i].Length; j++)
                {
                    Colocacoes[i][j] = 0;
                }
            }
            // When no saved table exists, an all-zero table is stored so that the key exists on
            // the next load.
            PlayerPrefsX.SetIntArray("Colocacoes", Colocacoes);
        }
        //MelhoresTempos
        if (PlayerPrefsX.HasKey("MelhoresTempos"))
        {
            MelhoresTempos = PlayerPrefsX.GetFloatArray("MelhoresTempos");
        }
        else
        {
            for (int i = 0; i < MelhoresTempos.Length; i++)
            {
                MelhoresTempos[i] = 0;
            }
            PlayerPrefsX.SetFloatArray("MelhoresTempos", MelhoresTempos);
        }
        //LastSlots
        if (PlayerPrefsX.HasKey("LastSlots"))
        {
            LastSlots = PlayerPrefsX.GetIntArray("LastSlots");
        }
        else
        {
            for (int i = 0; i < LastSlots.Length; i++)
            {
                // -1 marks a slot with nothing saved in it.
                LastSlots[i] = -1;
            }
            PlayerPrefsX.SetIntArray("LastSlots", LastSlots);
        }
        //TotalTimes
        if (PlayerPrefsX.HasKey("TotalTimes"))
        {
            TotalTimes = PlayerPrefsX.GetFloatArray("TotalTimes");
        }
        else
        {
            for (int i = 0; i < TotalTimes.Length; i++)
            {
                TotalTimes[i] = 0;
            }
            PlayerPrefsX.SetFloatArray("TotalTimes", TotalTimes);
        }
        //Carenagem
        if (PlayerPrefsX.HasKey("Carenagem"))
        {
            bool[] carenagemSave = PlayerPrefsX.GetBoolArray("Carenagem");
            // A shorter saved array, such as one from an earlier and smaller item list, is copied
            // into the start of the current array. The entries past its end stay as they are, and
            // the longer array is saved back.
            if (carenagemSave.Length < Carenagem.Length)
            {
                for (int i = 0; i < carenagemSave.Length; i++)
                {
                    Carenagem[i] = carenagemSave[i];
                }
                PlayerPrefsX.SetBoolArray("Carenagem", Carenagem);
            }
            else
            {
                // A saved array of the same length or longer replaces the field outright, so its
                // length becomes the new length.
                Carenagem = carenagemSave;
            }
        }
        else
        {
            // When the key is missing, every entry is reset to false, but nothing is written to
            // storage. The same holds for Chassi, Motor, Roda and Equipamentos below.
            for (int i = 0; i < Carenagem.Length; i++)
            {
                Carenagem[i] = false;
            }
        }
        //Chassi
        if (PlayerPrefsX.HasKey("Chassi"))
        {
            bool[] chassiSave = PlayerPrefsX.GetBoolArray("Chassi");
            if (chassiSave.Length < Chassi.Length)
            {
                for (int i = 0; i < chassiSave.Length; i++)
                {
                    Chassi[i] = chassiSave[i];
                }
                PlayerPrefsX.SetBoolArray("Chassi", Chassi);
            }
            else
            {
                Chassi = chassiSave;
            }
        }
        else
        {
            for (int i = 0; i < Chassi.Length; i++)
            {
                Chassi[i] = false;
            }
        }
        //Motor
        if (PlayerPrefsX.HasKey("Motor"))
        {
            bool[] motorSave = PlayerPrefsX.GetBoolArray("Motor");
            if (motorSave.Length < Motor.Length)
            {
                for (int i = 0; i < motorSave.Length; i++)
                {
                    Motor[i] = motorSave[i];
                }
                PlayerPrefsX.SetBoolArray("Motor", Motor);
            }
            else
            {
                Motor = motorSave;
            }
        }
        else
        {
            for (int i = 0; i < Motor.Length; i++)
            {
                Motor[i] = false;
            }
        }
        //Roda
        if (PlayerPrefsX.HasKey("Roda"))
        {
            bool[] rodaSave = PlayerPrefsX.GetBoolArray("Roda");
            if (rodaSave.Length < Roda.Length)
            {
                for (int i = 0; i < rodaSave.Length; i++)
                {
                    Roda[i] = rodaSave[i];
                }

                PlayerPrefsX.SetBoolArray("Roda", Roda);
            }
            else
            {
                Roda = rodaSave;
            }
        }
        else
        {
            for (int i = 0; i < Roda.Length; i++)
            {
                Roda[i] = false;
            }
        }
        //Equipamentos
        if (PlayerPrefsX.HasKey("Equipamentos"))
        {
            int[] equipamentosSave = PlayerPrefsX.GetIntArray("Equipamentos");
            if (equipamentosSave.Length < Equipamentos.Length)
            {
                for (int i = 0; i < equipamentosSave.Length; i++)
                {
                    Equipamentos[i] = equipamentosSave[i];
                }
                PlayerPrefsX.SetIntArray("Equipamentos", Equipamentos);
            }
            else
            {
                Equipamentos = equipamentosSave;
            }
        }
        else
        {
            for (int i = 0; i < Equipamentos.Length; i++)
            {
                Equipamentos[i] = 0;
            }
        }

        // Falls back to 0 when the key is missing.
        IsFirstTimeOnGhostMode = PlayerPrefsX.GetInt("IsFirstTimeOnGhostMode", 0);

        UnlockedAdvancedLevel = PlayerPrefsX.GetInt("UnlockAdvancedLevel");
        UnlockedProLevel = PlayerPrefsX.GetInt("UnlockProLevel");

        isQuickPlay = false;
        isCustomTrack = false;

        likedInFacebook = PlayerPrefsX.GetInt("likedInFacebook", 0);
        //Usado para fazer save no servidor
        if (PlayerCountryCode == null)
        {
            // On Android this only attaches the current thread to the JNI environment.
            // PlayerCountryCode stays null. On other platforms an empty country code and the
            // default user name are set.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJNI.AttachCurrentThread();
            }
            else
            {
                PlayerCountryCode = string.Empty;
                PlayerUserName = DEFAULT_PLAYER_NAME;
            }
        }

        // When no name has been saved, the country code is also reset to empty and
        // DEFAULT_PLAYER_NAME is saved as the name.
        if (PlayerPrefsX.HasKey("playerName"))
        {
            PlayerName = PlayerPrefsX.GetString("playerName");
        } else
        {
            PlayerCountryCode = string.Empty;
            PlayerName = DEFAULT_PLAYER_NAME;
            PlayerPrefsX.SetString("playerName", PlayerName);
        }
        if (PlayerPrefsX.HasKey("playerEmail"))
        {
            PlayerEmail = PlayerPrefsX.GetString("playerEmail");
        }
        else
        {
            PlayerEmail = string.Empty;
        }

        // Loads the per-level completion flags with keys like "nivelProCompletado2". A missing key
        // gives 0 and nothing is written for it.
        for (int i = 0; i < 3; i++)
        {
            if (PlayerPrefsX.HasKey("nivelNoviceCompletado" + i))
            {
                nivelNoviceCompletado[i] = PlayerPrefsX.GetInt("nivelNoviceCompletado" + i);
            } else
            {
                nivelNoviceCompletado[i] = 0;
            }
            if (PlayerPrefsX.HasKey("nivelAdvancedCompletado" + i))
            {
                nivelAdvancedCompletado[i] = PlayerPrefsX.GetInt("nivelAdvancedCompletado" + i);
            }
            else
            {
                nivelAdvancedCompletado[i] = 0;
            }
            if (PlayerPrefsX.HasKey("nivelProCompletado" + i))
            {
                nivelProCompletado[i] = PlayerPrefsX.GetInt("nivelProCompletado" + i);
            }
            else
            {
                nivelProCompletado[i] = 0;
            }
            if (PlayerPrefsX.HasKey("nivelExtraTracksCompletado" + i))
            {
                nivelExtraTracksCompletado[i] = PlayerPrefsX.GetInt("nivelExtraTracksCompletado" + i);
            }
            else
            {
                nivelExtraTracksCompletado[i] = 0;
            }
        }

        contestWarningTimes = PlayerPrefsX.GetInt("ContestWarningTimes", 0);
        isParticipatingContest = PlayerPrefsX.GetInt("IsParticipatingContest", 0);
        
        // The download and share counters use the KEY_NUMER_ names defined further down and
        // default to 0.
        numberTracksDownloaded = PlayerPrefsX.GetInt(KEY_NUMER_TRACKS_DOWNLOADED, 0);
        numberTracksShared = PlayerPrefsX.GetInt(KEY_NUMER_TRACKS_SHARED, 0);

        // Writes all the defaults set above to storage in one call, before the load is marked
        // done.
        PlayerPrefsX.Save();

        PlayerPrefsLoaded = true;
    }

    /// <summary>
    /// Only item indices 16 to 19 can be unlocked here; any other index returns false. Indices 16,
    /// 17 and 18 check entry 1 of the novice, advanced and pro completion arrays. Index 19 needs
    /// the first 20 entries of the hard row to all equal 1.
    /// </summary>
    public static bool IsSpecialCarUnlocked(CarSetupItem item)
    {
        bool unlocked = false;
        switch (item.itemIndex)
        {
            case 16:
                unlocked = (nivelNoviceCompletado[1] == 1);
                break;
            case 17:
                unlocked = (nivelAdvancedCompletado[1] == 1);
                break;
            case 18:
                unlocked = (nivelProCompletado[1] == 1);
                break;
            case 19:
                unlocked = true;
                for (int i = 0; i < 20; i++)
                {
                    if (Colocacoes[2][i] != 1)
                    {
                        unlocked = false;
                        break;
                    }
                }
                break;
            default:break;
        }

        return unlocked;
    }
    
    /// <summary>
    /// Returns true at most once per interval and pushes the next allowed time ahead by
    /// TIME_TO_SHOW_FEATURED_BANNER each time it does. For example, a call at 1250 s of real time
    /// returns true and moves the limit to 2450 s, so calls before then return false.
    /// </summary>
    public static bool CanShowFeaturedBanner()
    {
        if (Time.realtimeSinceStartup > nextTimeShowFeaturedBanner)
        {
            nextTimeShowFeaturedBanner = Time.realtimeSinceStartup + TIME_TO_SHOW_FEATURED_BANNER;
            return true;
        }
        return false;
    }

    public static string KEY_NUMER_TRACKS_DOWNLOADED = "KeyNumerTracksDownloaded";

    public static string KEY_NUMER_TRACKS_SHARED = "KeyNumerTracksShared";

    public static int numberTracksDownloaded = 0;

    public static int numberTracksShared = 0;

    public static int likedInFacebook = 0;

    public static bool GhostModeEnabled = false;

    public static bool GhostDataLoadedSucessful = false;

    public static string KEY_CURRENT_GHOST_MODE_DATA = "KeyCurrentGhostModeData";
    
    public static string KEY_SONY_NP = "SonyNP";

    public static bool DEBUGGING = false;
    public static int SlotNumber = 0;

    /// <summary>
    /// Calls the two-argument overload with forceUpdate false, so a track that is already listed is
    /// not rewritten.
    /// </summary>
    public static bool SaveTrack(CustomTrackInfo trackInfo)
    {
        return SaveTrack(trackInfo, false);
    }
    
    /// <summary>
    /// Stores a track's info under "trackInfo_" plus its ID and keeps a '|'-separated list of the
    /// IDs already saved. It returns true when the info was written and false when the ID was
    /// already listed and forceUpdate is false.
    /// </summary>
    public static bool SaveTrack(CustomTrackInfo trackInfo, bool forceUpdate)
    {
        string trackId = trackInfo.TrackID.ToString();
        string[] alreadyDownloadedTrackIDs = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", '|', string.Empty, 0);
        int i = 0;
        // A linear search. When the ID is not found, i ends equal to the list's length, and the
        // checks below use that as the test for a new ID.
        for (; i < alreadyDownloadedTrackIDs.Length; i++)
        {
            if (alreadyDownloadedTrackIDs[i] == trackId)
            {
                break;
            }
        }
        // Example: with the list "7|9" and ID 9, a call without forceUpdate returns false. A
        // forced call rewrites the info for track 9 and leaves the list unchanged.
        if (i >= alreadyDownloadedTrackIDs.Length || forceUpdate)
        {
            String key = "trackInfo_" + trackId;
            PlayerPrefsX.SetStringArray(key, trackInfo.ToStringArray());

            // The ID is appended only when it is new, so a forced update does not add a duplicate.
            // The list grows by one copied array each time.
            if (i >= alreadyDownloadedTrackIDs.Length)
            {
                String[] result = new String[alreadyDownloadedTrackIDs.Length + 1];
                Array.Copy(alreadyDownloadedTrackIDs, result, alreadyDownloadedTrackIDs.Length);
                result[alreadyDownloadedTrackIDs.Length] = trackId;
                PlayerPrefsX.SetStringArray("pistaNomes_downloaded", '|', result);
            }
            return true;
        }
        return false;
    }

    public static int MAX_LAPS = 4;

    public static float DEFAULT_TIME_SCALE = 6;
}

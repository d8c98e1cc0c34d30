using UnityEngine;

public class MusicControl : MonoBehaviour {

    private static MusicControl _instance = null;
    public static MusicControl Instance
    {
        get
        {
            return _instance;
        }
    }

    public Instanciador inst;
    public AudioClip lose;
    public AudioClip win;
    private bool isGameplayScene;
    public bool forcePause;

    /// <summary>
    /// The first instance wins. A duplicate removes only this component, not its GameObject.
    /// </summary>
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
        }
        else
        {
            _instance = this;
        }
    }

	// Use this for initialization
	void Start () {

        //caso exista o instanciador a scene é a de gameplay
        if (inst != null)
        {
            isGameplayScene = true;
        }

        if (isGameplayScene == true)
        {
            //exceção configurada no teste de volume (se estiver acima de 70%)
            if (MainScript.volumemusic > 0.7f)
            {
                audio.volume = MainScript.volumemusic - 0.2f;
            }
            else
            { 
                audio.volume = MainScript.volumemusic;
            }
        }
        else
        {
            audio.volume = MainScript.volumemusic;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (isGameplayScene == true)
        {
            // forcePause only pauses after the track has started.
            if (forcePause == true && inst.CanStart == true)
            {
                audio.Pause();
            }
            else
            {
                if (audio.isPlaying == false && inst.Started == true)
                    audio.Play();

                //Para a música caso o timescale seja zero e esteja tocando.
                if (Time.timeScale <= 0 && audio.isPlaying == true)
                    audio.Pause();

                //reproduz a música caso em pausado ou aguardando o término do countdown.
                if (inst.Started == true && Time.timeScale > 0 && audio.isPlaying == false)
                    audio.Play();

                // On a win or a loss its clip plays and this component is removed, so Update no
                // longer touches the audio.
                if (inst.Finished == true)
                {
                    //troca para a música da Loss Screen
                    if (Functionality_InGame.Instance.playerCarData.position != 1)
                    {
                        audio.clip = lose;
                        audio.Play();
                        Destroy(this);
                    }
                    else
                    {
                        //troca para a música da Win Screen
                        audio.clip = win;
                        audio.Play();
                        Destroy(this);
                    }
                }
            }
        }
        else if (audio.isPlaying == false)
        {
            audio.volume = MainScript.volumemusic;
            audio.Play();
        }
	}
}

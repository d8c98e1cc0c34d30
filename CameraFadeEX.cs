/*
 * Runs an intro camera sequence and a full-screen color fade before a track starts. Awake holds
 * the track with instanciador.CanStart false, can play fan and motor sounds, and blinks a continue
 * message; Start hides the main camera and popups panel. Events from the path animators fade in
 * from black when a path starts and fade out near its last point; when the last path's fade ends,
 * or on a key or click, StartGame restores the camera and HUD, starts the track and destroys the
 * grandparent object. StartAlphaFade sets the colors and a per-second step, and OnGUI advances the
 * step and draws the overlay.
 */
using UnityEngine;
using System.Collections;

public class CameraFadeEX: MonoBehaviour
{
    /// <summary>
    /// Path animators whose start, point and finish events drive the fades; index selects the
    /// current one.
    /// </summary>
    public CameraPathBezierAnimator[] paths;

    public AudioSource fans;
    public AudioSource motor;
    public bool usarSomFx;
    public GameObject mainCamera;
    public GameObject elementosHUD;
    public Instanciador instanciador;
    public tk2dTextMesh txtContinueMsg;
    public GameObject logo;
    /// <summary>
    /// Current position in paths, advanced by Finished; once it reaches paths.Length,
    /// PointReachedWithNumber does nothing.
    /// </summary>
    public int index=0;
    public bool prepareToStart;

    public Texture2D m_FadeTexture;
    public GUIStyle m_BackgroundStyle       = new GUIStyle();
    public Color m_CurrentScreenOverlayColor= new Color(0.0f, 0.0f, 0.0f, 0.0f);
    public Color m_TargetScreenOverlayColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Per-second change added to the overlay color; it is zeroed when the target is reached.
    /// </summary>
    public Color m_DeltaColor               = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Time.time value before which OnGUI does not advance the fade.
    /// </summary>
    public float m_FadeDelay;
    public System.Action    m_OnFadeFinish;
    /// <summary>
    /// GUI.depth for the overlay; lower depths draw in front of other OnGUI output.
    /// </summary>
    public int              m_FadeGUIDepth  = -1000;

    private void Awake()
    {
        // On a restart the whole intro hierarchy is removed at once, so none of the setup below
        // runs.
        if (MainScript.ClickRestart == true)
        {
            // Destroy is deferred to the end of the frame, so the texture below is still created
            // in this branch.
            Destroy(this.gameObject.transform.parent.transform.parent.gameObject);
        }
        else
        {
            //stop o track
            instanciador.CanStart = false;

            //SOM Fan e Motor
            if (usarSomFx == true)
            {
                if (fans != null && fans.clip != null)
                {
                    fans.volume = MainScript.volumefx;
                    fans.Play();
                }

                if (motor != null && motor.clip != null)
                {
                    motor.volume = MainScript.volumefx;
                    motor.Play();
                }
            }

            // Blinks the continue message until the track starts or this object is deactivated.
            StartCoroutine(continueMsg());
        }

        // A 1x1 texture whose single pixel holds the overlay color; GUI.Label stretches it over
        // the screen.
        m_FadeTexture = new Texture2D(1, 1);
        m_BackgroundStyle.normal.background = m_FadeTexture;
    }

    // Use this for initialization
    void Start()
    {
        // Skipped on restart because Awake already scheduled this object for destruction.
        if (MainScript.ClickRestart == true)
            return;

        //desativar câmera principal
        mainCamera.SetActiveRecursively(false);
        Navigation_InGame.Instance.PANEL_IN_GAME_MAIN_POPUPS.SetActive(false);
    }
	
    IEnumerator continueMsg()
    {
        // The loop ends once StartGame calls instanciador.SetCanStart, so the message stops
        // toggling.
        while (txtContinueMsg != null && instanciador.CanStart == false && this.gameObject.active == true)
        {
            txtContinueMsg.gameObject.SetActiveRecursively(!txtContinueMsg.gameObject.active);
            yield return new WaitForSeconds(3);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (MainScript.ClickRestart == true)
            return;

        // Any key press, or the left mouse button held, skips the intro; the CanStart check keeps
        // StartGame from running again.
        if (Input.anyKeyDown == true || Input.GetMouseButton(0))
        {
            // verificar se o time já foi iniciado, caso negativo, incia o timer:
            if(instanciador.CanStart == false)
            {
                StartGame();
            }
        }

        //Para os motores caso o timescale seja zero e estejam ligados.
        if (Time.timeScale <= 0 && usarSomFx == true && fans.isPlaying && motor.isPlaying)
        {
            motor.Stop();
            fans.Stop();
        }

        //para os motores caso o track já tenha iniciado
        if (instanciador.CanStart == true && usarSomFx == true && motor.isPlaying && fans.isPlaying)
        {
            motor.Stop();
            fans.Stop();
        }
    }

    void OnGUI()
    {
        if (MainScript.ClickRestart == true)
            return;

        // In ghost mode before ghost data loads, the current color is set to the target, so no
        // stepping happens this frame.
        if (MainScript.currentGameMode == MainScript.GameModes.GhostMode && MainScript.GhostDataLoadedSucessful == false)
        {
            m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
        }
        else if (Event.current.type == EventType.Repaint && Time.time > m_FadeDelay)
        {
            if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor)
            {
                // Snaps to the target when the remaining alpha is smaller than one step. Example:
                // fading from alpha 1 to 0 over 10 s gives delta -0.1/s; at deltaTime 0.02 each
                // step is 0.002, so alpha at 0.0015 snaps to 0.
                if (Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a) < Mathf.Abs(m_DeltaColor.a) * Time.deltaTime)
                {
                    m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
                    SetScreenOverlayColor(m_CurrentScreenOverlayColor);
                    m_DeltaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                    // Runs the finish callback, which includes OnFadeFinished while the delegate
                    // added in OnEnable is still attached.
                    if (m_OnFadeFinish != null)
                        m_OnFadeFinish();
                }
                else
                {
                    SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * Time.deltaTime);
                }

            }
        }

        // Nothing is drawn once the overlay is fully transparent.
        if (m_CurrentScreenOverlayColor.a > 0.0f)
        {
            GUI.depth = m_FadeGUIDepth;
            // The rectangle starts 10 pixels off-screen so the stretched texture leaves no gap at
            // the top and left edges.
            GUI.Label(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), m_FadeTexture, m_BackgroundStyle);
        }
    }

    /// <summary>
    /// Stores the color and uploads it to the texture; Apply is needed for the GUI to show the new
    /// pixel.
    /// </summary>
    void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
        m_CurrentScreenOverlayColor = newScreenOverlayColor;
        m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
        m_FadeTexture.Apply();
    }

    /// <summary>
    /// A fade-in starts at the given color and ends at alpha 0; a fade-out does the reverse. A
    /// duration of zero or less sets the color at once and leaves the target and delta unchanged.
    /// </summary>
    public void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration)
    {
        if (fadeDuration <= 0.0f)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
        }
        else
        {
            if (isFadeIn == true)
            {
                m_TargetScreenOverlayColor = new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0.0f);
                SetScreenOverlayColor(newScreenOverlayColor);
            }
            else
            {
                m_TargetScreenOverlayColor = newScreenOverlayColor;
                SetScreenOverlayColor(new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0.0f));
            }
            // Per-second step; it depends on current being set just above, so the two lines must
            // stay in this order.
            m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
        }
    }

    /// <summary>
    /// Same as the three-argument form, but the fade waits fadeDelay seconds from now before
    /// stepping.
    /// </summary>
    public void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay)
    {
        if (fadeDuration <= 0.0f)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
        }
        else
        {
            m_FadeDelay = Time.time + fadeDelay;
            if (isFadeIn == true)
            {
                m_TargetScreenOverlayColor = new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0.0f);
                SetScreenOverlayColor(newScreenOverlayColor);
            }
            else
            {
                m_TargetScreenOverlayColor = newScreenOverlayColor;
                SetScreenOverlayColor(new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0.0f));
            }
            m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
        }
    }

    /// <summary>
    /// Also replaces m_OnFadeFinish with the given callback, which drops every handler attached
    /// before, including OnFadeFinished from OnEnable.
    /// </summary>
    public void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, System.Action OnFadeFinish)
    {
        if (fadeDuration <= 0.0f)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
        }
        else
        {
            m_OnFadeFinish = OnFadeFinish;
            m_FadeDelay = Time.time + fadeDelay;
            if (isFadeIn == true)
            {
                m_TargetScreenOverlayColor = new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0.0f);
                SetScreenOverlayColor(newScreenOverlayColor);
            }
            else
            {
                m_TargetScreenOverlayColor = newScreenOverlayColor;
                SetScreenOverlayColor(new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0.0f));
            }
            m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
        }
    }

    void OnEnable()
    {
        m_OnFadeFinish += OnFadeFinished;
        // Subscribes to every path animator so each path's start, finish and point events reach
        // this component.
        for (int i = 0; i < paths.Length; i++)
        {
            paths[i].AnimationStarted += Play;
            paths[i].AnimationFinished += Finished;
            paths[i].AnimationPointReachedWithNumber += PointReachedWithNumber;
        }
    }
    /// <summary>
    /// Removes the same handlers added in OnEnable.
    /// </summary>
    void OnDisable()
    {
        m_OnFadeFinish -= OnFadeFinished;
        for (int i = 0; i < paths.Length; i++)
        {
            paths[i].AnimationStarted -= Play;
            paths[i].AnimationFinished -= Finished;
            paths[i].AnimationPointReachedWithNumber -= PointReachedWithNumber;
        }
    }
    /// <summary>
    /// Each path starting fades from black to clear over 10 seconds.
    /// </summary>
    void Play()
    {
        StartAlphaFade(Color.black, true, 10f);
    }
    public void Finished()
    {
        index++;
    }
    /// <summary>
    /// Triggers when number equals the point count minus two; for example, with 5 control points,
    /// point 3 starts the fade to black.
    /// </summary>
    public void PointReachedWithNumber(int number)
    {
        if (paths != null && index < paths.Length)
        {
            int numOfPoints = paths[index].bezier.numberOfControlPoints;
            if (numOfPoints - (number + 2) == 0)
            {
                StartAlphaFade(Color.black, false, 10f);
                // Only the last path in the chain arms prepareToStart, so only its fade-out start
                // begins the game.
                if (paths[index].nextAnimation == null)
                {
                    prepareToStart = true;
                }
            }
        }
    }

    /// <summary>
    /// Starts the game only when the last path has armed prepareToStart.
    /// </summary>
    public void OnFadeFinished()
    {
        if (prepareToStart == true)
        {
            StartGame();
        }
    }


    private void StartGame()
    {
        // Cleared first so a later fade finishing cannot call StartGame again.
        prepareToStart = false;
        // ativar câmera principal
        if (mainCamera != null)
        {
            mainCamera.SetActiveRecursively(true);
        }

        // ativar interface do jogo
        if (elementosHUD != null)
        {
            // The panels come from the Navigation_InGame singleton; elementosHUD only decides
            // whether they are shown.
            Navigation_InGame.Instance.PANEL_IN_GAME_MAIN_POPUPS.SetActive(true);
            Navigation_InGame.Instance.PANEL_IN_GAME_MAIN_DEFAULT.SetActive(true);
            Navigation_InGame.Instance.PANEL_IN_GAME_MAIN_PRACTICE.SetActive(true);
            Navigation_InGame.Instance.InitializeInGame();
        }

        // desativar logo do jogo
        if(logo != null)
        {
            logo.SetActiveRecursively(false);
        }
        
        //iniciar o track
        instanciador.SetCanStart();

        //desativa objeto de fade
        Destroy(this.gameObject.transform.parent.transform.parent.gameObject);
    }
}

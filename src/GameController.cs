using UnityEngine;

/// <summary>
/// Switches the menu, game and pause panels and their music. It also freezes time while paused.
/// </summary>
public class GameController : MonoBehaviour
{
   public enum Views
    {
        Start,
        Credits,
        Game,
        Pause
    }

    // these should be added manually in the inspector
    public GameObject StartPanel;
    public GameObject CreditPanel;
    public GameObject GamePanel ;
    public GameObject PausePanel;

    public AudioSource TitleMusic;
    public AudioSource CreditsMusic;

    public LevelController CurrentLevel;

    GameObject activeView = null;

       

    // Update is called once per frame
    void Update()
    {
        //Check if Escape key has been pressed. Can reassign this to the Button in the inspector once we get that far. 
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(GamePanel.activeInHierarchy)
            { 
                PauseGame();
            }
            else if (PausePanel.activeInHierarchy)
            {
                ResumeGame();
            }
        }
    }

    void PauseGame()
    {
        // timeScale 0 halts time-scaled movement and timers. Update still runs, so Escape can
        // resume.
        Time.timeScale = 0f;
        SetView(PausePanel);
        EventManager.TriggerGamePaused();
    }

    /// <summary>
    /// Set in Awake, so the last instance awakened is the one other scripts reach.
    /// </summary>
    public static GameController Current { get; private set; }


    // Use this for initialization
    void Awake()
    {
        Current = this;
        // Starts as GamePanel so the first SetView(StartPanel) in Start hides it.
        this.activeView = GamePanel;

    }
    void Start()
    {
        StartPanel.SetActive(false);
        CreditPanel.SetActive(false);
        PausePanel.SetActive(false);
        SetView(StartPanel);
    }

    public void StartGame()
    {
        // The level is prepared before the game panel, and with it the level object, becomes
        // active.
        CurrentLevel.InitializeLevel();
        TitleMusic.Stop();
        CreditsMusic.Stop();
        SetView(GamePanel);

    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
        SetView(GamePanel);
        EventManager.TriggerGameResumed();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Unlike the GameObject overload, this one also switches title and credits music.
    /// </summary>
    public void SetView(Views view)
    {
        switch (view)
        {
            case Views.Start:
                SetView(StartPanel);
                TitleMusic.Play();
                CreditsMusic.Stop();
                break;
            case Views.Credits:
                SetView(CreditPanel);
                TitleMusic.Stop();
                CreditsMusic.Play();
                break;
            case Views.Game:
                TitleMusic.Stop();
                CreditsMusic.Stop();
                SetView(GamePanel);
                break;
            case Views.Pause:
                SetView(PausePanel);
                break;
        }
    }

    /// <summary>
    /// Shows one panel and hides the previous one. The same panel is a no-op.
    /// </summary>
    void SetView(GameObject view)
    {
        //Do nothing if it's the same view
        if (view == activeView) {
            return;
        }
        //Disable the views we don't want to see
        activeView.SetActive(false);
        //Enable the view we want to see
        view.SetActive(true);
 
        //Setup the player
        if (activeView == GamePanel || view == GamePanel) {
            // The level object is active only while the game panel is shown.
            CurrentLevel.gameObject.SetActive(GamePanel.activeInHierarchy);
        }
       

        //Remember the view we're on
        activeView = view; 
    }
}

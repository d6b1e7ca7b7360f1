using UnityEngine;
using UnityEngine.UI;

public class Game_Controller : MonoBehaviour
{
    public enum GameState { MENU, GAME, GAMEOVER, PAUSE, TUTORIAL, SHOP };
    /// <summary>
    /// This state is static and is read directly by the other scripts.
    /// </summary>
    public static GameState gameState;
    public static bool canPlay = true;
    public bool DeletePrefs;
    public bool SkipTutorial;

    [Header(" Canvas Groups ")]
    public CanvasGroup MENU;
    public CanvasGroup GAME;
    public CanvasGroup GAMEOVER;
    public CanvasGroup PAUSE;

    [Header(" Score Management ")]
    public static int SCORE;
    public static int BESTSCORE;
    public static int COINS;

    [Header(" Texts ")]
    public Text ScoreText;
    public Text BestScoreText;
    public Text GameoverText;
    public Text GameoverBestScoreText;
    public Text CoinsMenuText;
    public Text CoinsGameText;
    public Text PauseScoreText;

    [Header(" Rate Game Links ")]
    public string iOSRateLink;
    public string androidRateLink;    
    public string facebookLink;

    [Header(" Leaderboard ")]
    public string leaderboardID;

    [Header(" Tutorial Management ")]
    bool launchTutorial;

    [Header(" Triggers ")]
    public static bool saveTrigger;
    public static bool gameoverTrigger;

    /// <summary>
    /// -1 differs from the starting score of 0, so the first Update fills the texts.
    /// </summary>
    int previousScore = -1;
    int previousCoins = -1;
    // Start is called before the first frame update
    void Start()
    {
        if(SkipTutorial)
            PlayerPrefs.SetInt("FIRSTTIME", 1);
        LoadBestScore();
        LoadCoins();
        SetMenu();
    }

    // Update is called once per frame
    void Update()
    {
        // While this is set it erases all saved prefs every frame, including best score, coins and
        // FIRSTTIME.
        if(DeletePrefs)
            PlayerPrefs.DeleteAll();

        if(previousScore != SCORE){ //If there is a difference in score
            UpdateTexts();

            // The best score only rises in memory here; it reaches PlayerPrefs on pause or game
            // over.
            if(SCORE > BESTSCORE){ //New highscore
                BESTSCORE = SCORE;
            }

            previousScore = SCORE;
        }

        if(previousCoins!= COINS){
            UpdateTexts();
        }

        // Other scripts raise these static flags; each request runs once on this object's next
        // Update and is then cleared.
        if(saveTrigger){
            SaveCoins();
            saveTrigger = false;
        }

        if(gameoverTrigger){
            SetGameover();
            gameoverTrigger = false;
        }
            

        
    }

    public void SetMenu(){
        gameState = GameState.MENU;
        EnableCG(MENU);
        DisableCG(GAME);
        DisableCG(GAMEOVER);
        DisableCG(PAUSE);
        // Restores normal time in case the menu is reached while paused.
        Time.timeScale = 1;
        UI_Animation_Trigger.animationTrigger = true;
    }

    public void SetMenuFromPause(){
        // Passing through game over saves best score and coins and resets the player before the
        // menu shows.
        SetGameover();
        SetMenu();
    }

    public void SetGame(){
        if(canPlay){
            gameState = GameState.GAME;
            EnableCG(GAME);
            DisableCG(MENU);
            DisableCG(GAMEOVER);
            DisableCG(PAUSE);
            SCORE = 0;
            Time.timeScale = 1;

            // Each script clears its flag on its next Update, which restarts the run.
            Follower_Behavior.resetFollower = true;
            Player_Detection.placeSphere = true;
            Manage_Children_Objects.resetRotations = true;
            Coin_Placement.resetCoins = true;
        }
    }

    public void SetPause(){
        gameState = GameState.PAUSE;
        EnableCG(PAUSE);
        DisableCG(GAME);
        SaveBestScore();
        UpdateTexts();
        // Stops time-scaled motion only; Update still runs, so the UI and fades keep going.
        Time.timeScale = 0;
        UI_Animation_Trigger.animationTrigger = true;
    }

    public void SetGameFromPause(){
        gameState = GameState.GAME;
        DisableCG(PAUSE);
        EnableCG(GAME);
        Time.timeScale = 1;
    }

    public void SetGameover(){
        gameState = GameState.GAMEOVER;
        EnableCG(GAMEOVER);
        DisableCG(GAME);
        DisableCG(PAUSE);
        DisableCG(MENU);

        UI_Animation_Trigger.animationTrigger = true;

        SaveBestScore();
        SaveCoins();

        SaveScoreToLeaderboard();

        Player_Detection.resetPosition = true;
        Follower_Behavior.canFollow = false;
        
    }

    public void SetShop(){
        // The state stays MENU and all four groups are hidden; SHOP is never assigned here.
        gameState = GameState.MENU;
        DisableCG(GAME);
        DisableCG(GAMEOVER);
        DisableCG(PAUSE);
        DisableCG(MENU);
        Time.timeScale = 1;

    }
    
    //=====================================================================================================
    //UTILITIES

    void UpdateTexts(){
        ScoreText.text = string.Empty + SCORE;
        BestScoreText.text = string.Empty + BESTSCORE;
        GameoverBestScoreText.text = BestScoreText.text;
        GameoverText.text = ScoreText.text;
        PauseScoreText.text = ScoreText.text;
        CoinsGameText.text = string.Empty + COINS;
        CoinsMenuText.text = string.Empty + COINS;
    }

    //=====================================================================================================
    //SAVE
    void SaveBestScore(){
        PlayerPrefs.SetInt("BESTSCORE", BESTSCORE);
    }

    void LoadBestScore(){
        // PlayerPrefs returns 0 when the key has never been saved.
        BESTSCORE = PlayerPrefs.GetInt("BESTSCORE");
    }

    void SaveCoins(){
        PlayerPrefs.SetInt("COINS", COINS);
    }

    void LoadCoins(){
        COINS = PlayerPrefs.GetInt("COINS");
    }

    void EnableCG(CanvasGroup cg){
        cg.alpha = 1;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }
    void DisableCG(CanvasGroup cg){
        cg.alpha = 0;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }
    
    //=====================================================================================================
    // RATE GAME

	public void RateGame()
	{
#if UNITY_IOS
		Application.OpenURL (iOSRateLink);
#else
		Application.OpenURL (androidRateLink);
#endif
	}

    public void OpenFacebookLink(){
        Application.OpenURL(facebookLink);
    }
    
    //=====================================================================================================
    // LEADERBOARD
    public void OpenLeaderboard(){
        Social.ShowLeaderboardUI();
    }

    void SaveScoreToLeaderboard(){
        Social.ReportScore(BESTSCORE, leaderboardID, success => {
            Debug.Log(success ? " Score reported " : " Score not reported ");
        });
    }

}

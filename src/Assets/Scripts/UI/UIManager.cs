/*
 * Drives the in-game NGUI interface: the HUD, pause and game-over screens, the medal results
 * screen and the closing credits. OnEnable subscribes handlers to static events from Player,
 * Medals and Boss, and OnDisable removes each of them, so the scene's gameplay code pushes score,
 * chart, gun, heart, donut and medal changes here. Button clicks wired in Start pause, resume,
 * retry or quit by changing Time.timeScale and loading scenes. This class raises its own static
 * onPause and onFinish events. FinishFade starts a timed credits coroutine that ends by loading
 * the main menu. The medal data must arrive through HandlegiveMedal before HandleonFinishScreen
 * prints the stored score.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIManager : MonoBehaviour
{
    public delegate void OnOverheat(bool hasOverheat);
    public static event OnOverheat onOverheat;

    /// <summary>
    /// Raised by Pause with true and by Resume with false on every click, even when the paused
    /// state did not change, so listeners can receive the same value twice in a row.
    /// </summary>
    public delegate void OnPause(bool _isPaused);
    public static event OnPause onPause;

    /// <summary>
    /// Raised by FinishFade just before the credits coroutine starts.
    /// </summary>
    public delegate void OnFinish();
    public static event OnFinish onFinish; 

    public UILabel chartAmount;
    public UILabel score;
    public UILabel curHighscore;
    public UIProgressBar chartProgress;
    public UISprite pauseButton;

    public GameObject resumeButton;
    public GameObject quitGameOverButton;
    public GameObject quitPauseButton;
    public GameObject retryGameOverButton;
    public GameObject retryPauseButton;

    public GameObject gameBlackSplit;
    public GameObject PauseScreen;
    public GameObject GameOverScene;

    /// <summary>
    /// Guards Pause and Resume so the pause screen and Time.timeScale are only toggled when the
    /// state actually changes.
    /// </summary>
    bool isPaused = false;

    public UISprite OverHeat;    
    float overheatAddTime = 0.0f;
    float cooldownTime = 0.1f;
    float overheatCooldownTime = 0.4f; 
    bool _isShooting;
    bool isOverheat;

    public GameObject ActivateSign;

    public UISprite donut;
    //---- Gun Arrays ------ //

    public UISprite normalGunSprite_01;
    public UISprite normalGunSprite_02;
    public UISprite normalGunSprite_03;
    public UISprite lazerGunSprite_01;
    public UISprite lazerGunSprite_02;
    public UISprite lazerGunSprite_03;
    public UISprite shotgunSprite_01;
    public UISprite shotgunSprite_02;
    public UISprite shotgunSprite_03;
    public UISprite machineGun_01;
    public UISprite machineGun_02;
    public UISprite machineGun_03;
    public UISprite circleGunBG;

    //------- Finscreen ------//
    public UISprite MedalSprite;
    public UISprite FinDonut;
    public UILabel finScore;
    public UILabel MedalLable;
    public UISprite MedalRibbon;
    public Color highscoreColor;
    public GameObject HighScoreStamp;

    private int bronzeScore;
    private int silverScore;
    private int goldScore;
    private int platinumScore;

    public UILabel bronzeLabel;
    public UILabel silverLable;
    public UILabel goldLable;
    public UILabel platinumLable;

    public GameObject BlackSplit;
    public GameObject MedalHolder;

    public GameObject FadeToWhite;

    //------ Scores ---- //
    string noMedal = "LevelSelect_Medal(Empty)";
    string silverMedal = "LevelSelect_Medal(Silver)";
    string bronzeMedal = "LevelSelect_Medal(Bronze)";
    string goldMedal = "LevelSelect_Medal(Gold)";
    string platinumMedal = "LevelSelect_Medal(Platinum)";

    /// <summary>
    /// Ribbon names paired one-to-one with the medal names above. OnEnable writes the same value
    /// that noMedalRibbon holds, so the ribbon matches the no-medal case until a medal is given.
    /// </summary>
    string noMedalRibbon = string.Empty;
    string bronzeMedalRibbon = "Results_RibbonbRONZE";
    string silverMedalRibbon = "Results_RibbonSilver";
    string goldMedalRibbon = "Results_RibbonGold";
    string platinumMedalRibbon = "Results_RibbonPlatinum";
    //------ Donuts--------//
    string noDonutFin = "LevelSelect_Donut(Empty)";
    /// <summary>
    /// Written to FinDonut by both donut handlers so the results screen matches the HUD donut icon.
    /// </summary>
    string DonutFin = "LevelSelect_Donut(Full)";

    /// <summary>
    /// Indexed by the life value that HandleonHeartHit receives: 0, 1 and 2 map to _01, _02 and
    /// _03.
    /// </summary>
    public UISpriteAnimation HeartAnim_01;
    public UISpriteAnimation HeartAnim_02;
    public UISpriteAnimation HeartAnim_03;

    //------ Credits ----- //
    public GameObject Credits;
    public GameObject GoBackCreditButton;
    public AudioClip CreditMusic;
    public UILabel CreditLable;

    //--------- Tut Screen -------//

    public GameObject TutPanel;
    public GameObject Tut_01;
    public GameObject Tut_01Lab;
    public GameObject Tut_02;
    public GameObject Tut_02Lab;

    //---------- Gun Details -----//

    public UILabel ZalvaVik;
    public UILabel Credit;
    public UILabel People;
    public UILabel Details;
    public GameObject StoryDetail;

    /// <summary>
    /// Set by Player.onTurboMode and read only at the end of StartCredits, where it decides whether
    /// the closing thank-you screen is shown.
    /// </summary>
    bool _isTurbo;

    UITweener tween;

	/// <summary>
	/// Resets the HUD bars and wires the NGUI click handlers. Each handler takes the clicked
	/// GameObject, which these handlers ignore.
	/// </summary>
	void Start ()
	{
	    OverHeat.fillAmount = 0;
        chartProgress.value = 0;

        // curScore has not been assigned at this point, so the score label starts at its default
        // of 0 until the first Player.onScore arrives.
        score.text = curScore.ToString();


        // Retry and Quit are each shared by more than one button, so pause-screen and game-over
        // buttons behave the same. The credits back button also leads to Quit.
        UIEventListener.Get(pauseButton.gameObject).onClick += Pause;
        UIEventListener.Get(BlackSplit).onClick += MainMenu;

        UIEventListener.Get(resumeButton).onClick += Resume;
        UIEventListener.Get(retryGameOverButton).onClick += Retry;
        UIEventListener.Get(retryPauseButton).onClick += Retry;
        UIEventListener.Get(quitGameOverButton).onClick += Quit;
        UIEventListener.Get(quitPauseButton).onClick += Quit;
        UIEventListener.Get(GoBackCreditButton).onClick += Quit;

        UIEventListener.Get(Tut_01).onClick += CloseTut_01;
        UIEventListener.Get(Tut_02).onClick += CloseTut_02;
    }

    /// <summary>
    /// Subscribes to static events here and unsubscribes in OnDisable. Static events otherwise keep
    /// calling handlers on this object after it is disabled or destroyed by a scene load.
    /// </summary>
    void OnEnable()
    {
        // Clears the ribbon before any medal event can arrive, so a reloaded level does not show
        // the previous run's ribbon.
        MedalRibbon.spriteName = string.Empty;

        Player.onScore += HandleonScore;
        Player.onGameOver += HandleonGameOver;
        Player.onGunChange += HandleonGunChange; 
        Player.onChart += HandleonChart;
        Player.onShoot += HandleonShoot;
        Player.onDonutGet += HandleonDonutGet;
        Player.onHeartHit += HandleonHeartHit;
        Player.onFinishScreen += HandleonFinishScreen;
        Player.onHighscore += HandleonHighscore;
        Player.onTurboMode += HandleonTurboMode;
        Player.onFinishSign += HandleonFinishSign;
        Player.onGotGunTut += HandleonGotGunTut;

        Medals.giveMedal += HandlegiveMedal;
        Medals.onGiveScores += HandleonGiveScores;
        Medals.updateScore += HandleupdateScore;
        Medals.onDonutInit += HandleonDonutInit;

        Boss.onBossDeath += HandleonBossDeath;
    }

    /// <summary>
    /// Must mirror OnEnable exactly. Any handler left subscribed to a static event would still be
    /// invoked after this object is gone.
    /// </summary>
    void OnDisable()
    {
        Player.onScore -= HandleonScore;
        Player.onGameOver -= HandleonGameOver;
        Player.onGunChange -= HandleonGunChange;
        Player.onChart -= HandleonChart;
        Player.onShoot -= HandleonShoot;
        Player.onDonutGet -= HandleonDonutGet;
        Player.onHeartHit -= HandleonHeartHit;
        Player.onFinishScreen -= HandleonFinishScreen;
        Player.onHighscore -= HandleonHighscore;
        Player.onTurboMode -= HandleonTurboMode;
        Player.onFinishSign -= HandleonFinishSign;
        Player.onGotGunTut -= HandleonGotGunTut;

        Medals.giveMedal -= HandlegiveMedal;
        Medals.onGiveScores -= HandleonGiveScores;
        Medals.updateScore -= HandleupdateScore;
        Medals.onDonutInit -= HandleonDonutInit;

        Boss.onBossDeath -= HandleonBossDeath;
    }

    void HandleonGotGunTut()
    {
        TutPanel.SetActive(true);
    }

    /// <summary>
    /// Only turns the sign on; nothing in this class turns it off again.
    /// </summary>
    void HandleonFinishSign()
    {
        ActivateSign.SetActive(true);
    }

    void HandleonTurboMode(bool isActive)
    {
        _isTurbo = isActive;
    }

    /// <summary>
    /// Activates the fade object. FinishFade is public, which lets the fade's end lead on to the
    /// credits.
    /// </summary>
    void HandleonBossDeath()
    {
        FadeToWhite.SetActive(true);
    }

    /// <summary>
    /// Stamps the results screen and recolours the final score. Call order relative to
    /// HandleonFinishScreen does not matter, because one sets the colour and the other sets the
    /// text.
    /// </summary>
    void HandleonHighscore()
    {
        HighScoreStamp.SetActive(true);

        finScore.color = highscoreColor;
    }

    void HandleupdateScore( int highScore)
    {
        curHighscore.text = highScore.ToString();
    }

    /// <summary>
    /// Enables the heart animation matching the life index. Values outside 0 to 2 fall through the
    /// switch and change nothing.
    /// </summary>
    void HandleonHeartHit(int life)
    {
        switch (life)
        {
            case 0:
                HeartAnim_01.enabled = true;
                break;
            case 1:
                HeartAnim_02.enabled = true;
                break;
            case 2:
                HeartAnim_03.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Swaps both the HUD icon and the results-screen donut to their filled sprites when a donut is
    /// collected during play.
    /// </summary>
    void HandleonDonutGet()
    {
        donut.spriteName = "Donut_Icon";
        FinDonut.spriteName = DonutFin;
    }

    /// <summary>
    /// Same swap as HandleonDonutGet, but only when Medals reports the donut as already owned. A
    /// false value leaves whatever sprites the scene set up.
    /// </summary>
    void HandleonDonutInit(bool hasDonut)
    {
        if (hasDonut)
        {
            donut.spriteName = "Donut_Icon";
            FinDonut.spriteName = DonutFin;
        }
        
    }

    /// <summary>
    /// Freezes scaled time and hides the pause button so a pause click cannot stack the pause
    /// screen over the game-over screen. Retry and Quit restore timeScale before loading.
    /// </summary>
    void HandleonGameOver()
    {
        Time.timeScale = 0;
        pauseButton.gameObject.SetActive(false);
        gameBlackSplit.SetActive(true);
        GameOverScene.SetActive(true);
    }

    /// <summary>
    /// Stores the four medal thresholds and shows them on their labels. Note the parameter order
    /// runs from platinum down to bronze, the reverse of the assignments below.
    /// </summary>
    void HandleonGiveScores(int _platinum,int _gold,int _silver,int _bronze)
    {
        bronzeScore = _bronze;
        silverScore = _silver;
        goldScore = _gold;
        platinumScore = _platinum;

        bronzeLabel.text = bronzeScore.ToString();
        silverLable.text = silverScore.ToString();
        goldLable.text = goldScore.ToString();
        platinumLable.text = platinumScore.ToString();
    }

    /// <summary>
    /// Records whether the player is shooting and sets overheatAddTime and cooldownTime to the same
    /// per-gun value, for example 0.35 for gunType 2. Any gunType other than 1 to 4 keeps the
    /// previous values.
    /// </summary>
    void HandleonShoot(bool isShooting, int gunType)
    {
        _isShooting = isShooting;

        switch (gunType)
        {
            case 1:
                overheatAddTime = 0.15f;
                cooldownTime = overheatAddTime;
                break;
            case 2:
                overheatAddTime = 0.35f;
                cooldownTime = overheatAddTime;
                break;
            case 3:
                overheatAddTime = 0.65f;
                cooldownTime = overheatAddTime;
                break;
            case 4:
                overheatAddTime = 0.05f;
                cooldownTime = overheatAddTime;
                break;
        }
    }

    void CloseTut_01(GameObject go)
    {
        Tut_01.SetActive(false);
        Tut_01Lab.SetActive(false);
    }

    void CloseTut_02(GameObject go)
    {
        Tut_02.SetActive(false);
        Tut_02Lab.SetActive(false);
    }

    /// <summary>
    /// Shows the pause screen and stops scaled time with Time.timeScale = 0. A second click while
    /// already paused skips the block but still raises onPause(true).
    /// </summary>
    void Pause(GameObject go)
    {
        if (!isPaused)
        {
            pauseButton.gameObject.SetActive(false);
            gameBlackSplit.SetActive(true);
            PauseScreen.SetActive(true);
            Time.timeScale = 0;
            isPaused = true;
        }

        onPause(true);
    }

    /// <summary>
    /// Undoes Pause: it restores the pause button, hides the overlay and sets timeScale back to 1.
    /// onPause(false) is raised even if the game was not paused.
    /// </summary>
    void Resume(GameObject go)
    {
        if (isPaused)
        {
            pauseButton.gameObject.SetActive(true);
            gameBlackSplit.SetActive(false);
            PauseScreen.SetActive(false);
            Time.timeScale = 1;
            isPaused = false;
        }

        onPause(false); 
    }

    /// <summary>
    /// Resets timeScale before loading, because Time.timeScale is global and would otherwise leave
    /// the main menu frozen after a pause or game over.
    /// </summary>
    void Quit(GameObject go)
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu"); 
    }

    /// <summary>
    /// Reloads the current scene by its build index, with timeScale restored for the same reason as
    /// in Quit.
    /// </summary>
    void Retry(GameObject go)
    {
        Time.timeScale = 1;
        int thisLevel = Application.loadedLevel;
        Application.LoadLevel(thisLevel); 
    }

    /// <summary>
    /// Reached by clicking BlackSplit on the medal results screen.
    /// </summary>
    void MainMenu(GameObject go)
    {
        Application.LoadLevel("MainMenu"); 
    }


    /// <summary>
    /// Maps the medal key from Medals to a medal sprite and a ribbon sprite. An unrecognised key
    /// leaves both sprites as they were, but the score is still stored.
    /// </summary>
    void HandlegiveMedal(string medalName,int mScore)
    {

        switch (medalName)
        {
            case "noMedal":
                MedalSprite.spriteName = noMedal;
                MedalRibbon.spriteName = noMedalRibbon;
                break;
            case "bronze":
                MedalSprite.spriteName = bronzeMedal;
                MedalRibbon.spriteName = bronzeMedalRibbon;
                break;
            case "silver":
                MedalSprite.spriteName = silverMedal;
                MedalRibbon.spriteName = silverMedalRibbon;
                break;
            case "gold":
                MedalSprite.spriteName = goldMedal;
                MedalRibbon.spriteName = goldMedalRibbon;
                break;
            case "platinum":
                MedalSprite.spriteName = platinumMedal;
                MedalRibbon.spriteName = platinumMedalRibbon;
                break;
        }

        // Kept for HandleonFinishScreen, which only prints this stored value. If this event has
        // not fired first, the results screen shows 0.
        _mScore = mScore;
    }

    /// <summary>
    /// Writes the stored medal score to the results label. For a boss finish the black split and
    /// medal panel stay hidden, so the BlackSplit click route to the main menu is only offered on
    /// non-boss levels.
    /// </summary>
    void HandleonFinishScreen(bool isBoss)
    {
        finScore.text = _mScore.ToString();

        if (!isBoss)
        {
            BlackSplit.SetActive(true);
            MedalHolder.SetActive(true);
        }       
    }

    /// <summary>
    /// The fields below hold the latest values pushed by Player and Medals events.
    /// </summary>
    int curScore;

    int _mScore;
    int   levelScore;

    int curScr = 0;
    int curChar = 0;

    /// <summary>
    /// Caches the score for CheckMedal and shows it on the HUD label.
    /// </summary>
    void HandleonScore(int _score)
    {
        curScr = _score;

        score.text = _score.ToString();

        CheckMedal();
    }

    /// <summary>
    /// Stores the chart amount and maps it onto the progress bar.
    /// </summary>
    void HandleonChart(int _chart)
    {
        curChar = _chart;

        // The cast happens before the division, so the result is not truncated: a chart of 45
        // gives 45f / 100 = 0.45, while integer division would give 0.
        chartProgress.value = (float)curChar / 100;

        chartAmount.text = _chart.ToString();

        CheckMedal();
    }

    /// <summary>
    /// Compares the latest score against the thresholds stored by HandleonGiveScores. Before those
    /// arrive, all four thresholds are 0, so any non-negative score reaches the last branch.
    /// </summary>
    void CheckMedal()
    {
        levelScore = curScr;

        if (levelScore >= bronzeScore && levelScore < silverScore)
        {
        }
        else if (levelScore >= silverScore && levelScore < goldScore)
        {
        }
        else if (levelScore >= goldScore && levelScore < platinumScore)
        {
        }
        else if (levelScore >= platinumScore)
        {
        }
    }

    /// <summary>
    /// Shows the HUD gun icon for one of twelve gun codes, in four groups of three: 0–2 normal, 3–5
    /// lazer, 6–8 shotgun and 9–11 machine gun. The position within a group picks sprite _01, _02
    /// or _03.
    /// </summary>
    void HandleonGunChange( int gunType)
    {
        // The machine gun sprites are hidden up front because cases 0 to 8 never touch them. An
        // unknown gunType therefore only hides these three and leaves the other icons as they
        // were.
        machineGun_01.gameObject.SetActive(false);
        machineGun_02.gameObject.SetActive(false);
        machineGun_03.gameObject.SetActive(false);
        switch (gunType)
        {
            // Only the first code of each group (0, 3, 6 and 9) sets circleGunBG. The other codes
            // keep the background set by the previous change, so stepping 0 to 1 keeps
            // "GunIcon_BG".
            case 0:
                circleGunBG.spriteName = "GunIcon_BG";
                circleGunBG.gameObject.SetActive(true);
                normalGunSprite_01.gameObject.SetActive(true);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);
                break;

            // Example: gunType 4 falls in the lazer group (3–5) at position 1, so
            // lazerGunSprite_02 is shown and every other sprite is hidden.
            case 1:
                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(true);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);
                break;

            case 2:
                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(true);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);
                break;

            case 3:
                circleGunBG.spriteName = "LaserGun_BG";
                circleGunBG.gameObject.SetActive(true);
                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(true);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);
                break;

            case 4:
                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(true);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);
                break;

            case 5:
                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(true);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);
                break;

            case 6:
                circleGunBG.spriteName = "FragGunIcon_BG";
                circleGunBG.gameObject.SetActive(true);
                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(true);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);
                break;

            case 7:

                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(true);
                shotgunSprite_03.gameObject.SetActive(false);
                break;

            case 8:

                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(true);
                break;

            // The machine gun cases set all twelve sprites explicitly, repeating the hide done
            // before the switch.
            case 9:
                circleGunBG.spriteName = "SpreadGun_BG";
                circleGunBG.gameObject.SetActive(true);
                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);

                machineGun_01.gameObject.SetActive(true);
                machineGun_02.gameObject.SetActive(false);
                machineGun_03.gameObject.SetActive(false);
                break;

            case 10:

                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);

                machineGun_01.gameObject.SetActive(false);
                machineGun_02.gameObject.SetActive(true);
                machineGun_03.gameObject.SetActive(false);
                break;

            case 11:

                normalGunSprite_01.gameObject.SetActive(false);
                normalGunSprite_02.gameObject.SetActive(false);
                normalGunSprite_03.gameObject.SetActive(false);

                lazerGunSprite_01.gameObject.SetActive(false);
                lazerGunSprite_02.gameObject.SetActive(false);
                lazerGunSprite_03.gameObject.SetActive(false);

                shotgunSprite_01.gameObject.SetActive(false);
                shotgunSprite_02.gameObject.SetActive(false);
                shotgunSprite_03.gameObject.SetActive(false);

                machineGun_01.gameObject.SetActive(false);
                machineGun_02.gameObject.SetActive(false);
                machineGun_03.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Public entry to the ending sequence. It raises onFinish first, so listeners react before the
    /// credits begin.
    /// </summary>
    public void FinishFade()
    {
        onFinish();
        // The coroutine is started by its name as a string, so renaming StartCredits would make
        // this call fail to find it at run time rather than fail to compile.
        StartCoroutine("StartCredits"); 
    }


    /// <summary>
    /// Plays a fixed timeline of fades over about 40 seconds of scaled time, or 37 when _isTurbo is
    /// set. The first label message is whatever CreditLable already holds; each later message is
    /// written only after the previous fade-out's wait has passed.
    /// </summary>
    IEnumerator StartCredits()
    {
        // WaitForSeconds counts scaled time, so a timeScale left at 0 by a game over would stop
        // the coroutine at its first wait.
        Time.timeScale = 1; 

        yield return new WaitForSeconds(2);

        // Calls SoundManager.StopSFX and then passes CreditMusic to SoundManager.Play before the
        // credits panel appears.
        SoundManager.StopSFX();
        SoundManager.Play(CreditMusic, true);

        Credits.SetActive(true);        
        // Fades in over 1 second; the 2-second wait that follows holds the text at full opacity
        // for about 1 second.
        TweenAlpha.Begin(CreditLable.gameObject, 1, 1); 

        yield return new WaitForSeconds(2);

        // The 3-second fade-out is matched by a 3-second wait, so the text below changes only once
        // the label is fully transparent.
        TweenAlpha.Begin(CreditLable.gameObject, 3, 0);

        yield return new WaitForSeconds(3);

        CreditLable.text = "All the remaining machines are back to normal";
        TweenAlpha.Begin(CreditLable.gameObject, 1, 1); 

        yield return new WaitForSeconds(2);

        TweenAlpha.Begin(CreditLable.gameObject, 3, 0);

        yield return new WaitForSeconds(3);

        CreditLable.text = "The world got saved by a guy";
        TweenAlpha.Begin(CreditLable.gameObject, 1, 1);

        yield return new WaitForSeconds(2);

        TweenAlpha.Begin(CreditLable.gameObject, 3, 0);
       
        yield return new WaitForSeconds(3);

        CreditLable.text = "who really likes donuts";
        TweenAlpha.Begin(CreditLable.gameObject, 1, 1); 

        yield return new WaitForSeconds(2);

        TweenAlpha.Begin(CreditLable.gameObject, 3, 0);

        yield return new WaitForSeconds(3);

        // Turns on the credit group together. From here People and Details fade in over 2 seconds
        // and then immediately out over 3, with no hold between.
        ZalvaVik.gameObject.SetActive(true);
        Credit.gameObject.SetActive(true);
        People.gameObject.SetActive(true);
        Details.gameObject.SetActive(true);

        yield return new WaitForSeconds(2);

        // Fades both labels out before their text is replaced, so the swap is never visible.
        TweenAlpha.Begin(People.gameObject, 3, 0);
        TweenAlpha.Begin(Details.gameObject, 3, 0);

        yield return new WaitForSeconds(3);

        // Replaces the name and role text while both labels are faded out, then fades them back in
        // over 2 seconds.
        People.text = "Jordan Vale";
        Details.text = "Programming \n Game Design";

        TweenAlpha.Begin(People.gameObject, 2, 1);
        TweenAlpha.Begin(Details.gameObject, 2, 1);

        yield return new WaitForSeconds(2);

        TweenAlpha.Begin(People.gameObject, 3, 0);
        TweenAlpha.Begin(Details.gameObject, 3, 0);

        yield return new WaitForSeconds(3);

        People.text = "Casey Marsh";
        Details.text = "Level & Game Design \n Art";
        TweenAlpha.Begin(People.gameObject, 2, 1);
        TweenAlpha.Begin(Details.gameObject, 2, 1);

        yield return new WaitForSeconds(2);

        // Fades every credit label at once, clearing the screen for the ending.
        TweenAlpha.Begin(People.gameObject, 3, 0);
        TweenAlpha.Begin(Details.gameObject, 3, 0);
        TweenAlpha.Begin(Credit.gameObject, 3, 0);
        TweenAlpha.Begin(ZalvaVik.gameObject, 3, 0);

        yield return new WaitForSeconds(3);

        // In turbo mode the thank-you text and StoryDetail are skipped, and the main menu loads
        // straight after the fade-out.
        if (!_isTurbo)
        {
            CreditLable.text = "THANK YOU FOR PLAYING";

            StoryDetail.SetActive(true); 

            TweenAlpha.Begin(CreditLable.gameObject, 2, 1);

            yield return new WaitForSeconds(3); 
        }
        // timeScale was already set to 1 at the start of the coroutine, so the main menu loads
        // with normal time.
        Application.LoadLevel("MainMenu"); 

    }
}

/*
 * Drives a level-select popup that shows one level's icon, area, score, donut and medal, and lets
 * the player start or cancel it. Start wires the Play and Cancel clicks and then hides the panel.
 * InitLevel fills the widgets and records the level index that LoadLevel later reads, so it must
 * run before Play is pressed. Showing or hiding the panel toggles BlackSplit with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevelButton:MonoBehaviour
{
	public UISprite lvlIcon;
    public UISprite medal;
    public UISprite donut;
    public UILabel areaTop;
    public UILabel areaShadow;
    public UILabel areaNumTop;
    public UILabel areaNumShadow;
    public UILabel scoreTop;
    public UILabel scoreShadow;
    public GameObject LoadingScreen;

    public GameObject PlayButton;
    public GameObject CancelButton;
    public GameObject BlackSplit;

    /// <summary>
    /// Sprite names that InitLevel picks between for the donut and medal icons.
    /// </summary>
    private const string withDonut = "LevelSelect_Donut(Full)";
    private const string noDonut = "LevelSelect_Donut(Empty)";

    private const string noMed = "LevelSelect_Medal(Empty)";
    private const string bronzeMed = "LevelSelect_Medal(Bronze)";
    private const string silverMed = "LevelSelect_Medal(Silver)";
    private const string goldMed = "LevelSelect_Medal(Gold)";
    private const string platinumMed = "LevelSelect_Medal(Platinum)";

    private bool hasDonut;

    /// <summary>
    /// Written by InitLevel and read by LoadLevel; for example, curLvl 3 loads build index 4.
    /// </summary>
    private int pressedLevel;

    private static Dictionary<string, int> oi = null;

    /// <summary>
    /// OnEnable and OnDisable keep BlackSplit shown exactly while this panel is active.
    /// </summary>
    void OnEnable()
    {
        BlackSplit.SetActive(true);
    }

    void OnDisable()
    {
        BlackSplit.SetActive(false);
    }

	void Start ()
    {
        UIEventListener.Get(CancelButton).onClick += CancelSelection;
        UIEventListener.Get(PlayButton).onClick += LoadLevel;

        // Start runs once, so the listeners are added only once; hiding here also triggers
        // OnDisable.
        gameObject.SetActive(false);
    }

    void CancelSelection(GameObject Go)
    {
        gameObject.SetActive(false);
    }

    void LoadLevel(GameObject Go)
    {
        SoundManager.PlaySFX("GeneralButton");

        LoadingScreen.SetActive(true);
        // Level scenes start at build index 1, so the level index is offset by one.
        Application.LoadLevel(pressedLevel+1);
    }

    public void InitLevel(int curLvl, string lvlIconName, string areaName, string areaNumber, string highScore, int _hasDonut, string _medal)
    {
        pressedLevel = curLvl;
        lvlIcon.spriteName = lvlIconName;
        areaTop.text = areaName;
        areaShadow.text = areaName;
        areaNumTop.text = areaNumber;
        areaNumShadow.text = areaNumber;
        // Only the exact string "0" shows as a dash; any other text is shown as given.
        if (highScore == "0")
        {
            scoreTop.text = "-";
            scoreShadow.text = "-";
        }
        else
        {
            scoreTop.text = highScore;
            scoreShadow.text = highScore;
        }

        // Any nonzero value counts as having the donut.
        if (_hasDonut == 0)
        {
            donut.spriteName = noDonut;
        }
        else
        {
            donut.spriteName = withDonut;
        }

        // A medal string that matches no case leaves the sprite from the previous InitLevel call
        // unchanged.
        switch (_medal)
        {
            case "None":
                medal.spriteName = noMed;
                break;
            case "Bronze":
                medal.spriteName = bronzeMed;
                break;
            case "Silver":
                medal.spriteName = silverMed;
                break;
            case "Gold":
                medal.spriteName = goldMed;
                break;
            case "Platinum":
                medal.spriteName = platinumMed;
                break;
        }
    }
}

/*
 * Code check for a door. Player.onGiveCode shows a fresh code and raises readyForCode(true), which
 * lets ChangeColor.Test pass input on to Change. Change compares the input with the shown code
 * and, on a match, opens the door and closes the input gate. Either way it then shows a new code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ColorTest : MonoBehaviour
{
    public int[] TestArray;
    public Text code;
    public Text answer;
    public Text test;
    public UILabel UIcode;
    public UILabel UIAnswer;
    public UILabel UIInput;
    private string testString = string.Empty;

    public delegate void OnDoorOpen();
    public static event OnDoorOpen onOpenDoor;

    public delegate void ReadyForCode(bool isReady);
    public static event ReadyForCode readyForCode;

    private void OnGUI()
    {
    }

    void Start()
    {
    }

    void OnEnable()
    {
        ChangeColor.changeCol += Change;
        Player.onGiveCode += HandleonGiveCode;
    }

    void OnDisable()
    {
        ChangeColor.changeCol -= Change;
        Player.onGiveCode -= HandleonGiveCode;
    }

    public void Change(string str)
    {

        UIInput.text = str;
        if (str == UIcode.text)
        {
            UIAnswer.text = "Correct";
            // Raises onOpenDoor and then readyForCode(false), which clears ChangeColor.ready, so
            // later input is ignored until Player gives a new code.
            onOpenDoor();
            readyForCode(false);
        }
        else
        {
            UIAnswer.text = "False";
        }
        // The int Range excludes its maximum, so this value is 0 to 11110. GetCode likewise
        // returns 0 to 98 as text.
        testString = UnityEngine.Random.Range(0, 11111).ToString();
        UIcode.text = GetCode();
    }

    void HandleonGiveCode()
    {
        UIcode.text = GetCode();
        readyForCode(true);
    }

    string GetCode()
    {
        return UnityEngine.Random.Range(0, 99).ToString();
    }

    /// <summary>
    /// Nine entries, each from 1 to 4.
    /// </summary>
    int[] GetColorPattern()
    {
        int[] pattern = new int[9];
        for (int i = 0; i < pattern.Length; i++)
        {
            pattern[i] = UnityEngine.Random.Range(1, 5);
        }
        return pattern;
    }

}

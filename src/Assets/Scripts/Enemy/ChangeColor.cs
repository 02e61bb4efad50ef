/*
 * Static gate that forwards a code string to changeCol subscribers, such as ColorTest.Change, only
 * while ready is true. ColorTest.readyForCode sets ready and Player.readyForCode clears it.
 */
using UnityEngine;

public class ChangeColor : MonoBehaviour
{

    public delegate void ChangeCol(string str);

    public static event ChangeCol changeCol;
    public static bool ready = false;

    private void OnEnable()
    {
        ColorTest.readyForCode += HandlereadyForCode;
        Player.readyForCode += HandlereadyForCode1;
    }

    private void OnDisable()
    {
        ColorTest.readyForCode -= HandlereadyForCode;
        Player.readyForCode -= HandlereadyForCode1;
    }

    private void HandlereadyForCode(bool isReady)
    {
        ready = isReady;
    }
    private void HandlereadyForCode1()
    {
        ready = false;
    }

    /// <summary>
    /// Input is dropped while ready is false. Because ready is static, one flag serves every
    /// instance.
    /// </summary>
    public static void Test(string _string)
    {
        if (ready)
            changeCol(_string);
    }

    void Check(string str)
    {
        changeCol(str);
    }
}

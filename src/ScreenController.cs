/*
 * Publishes the screen width in pixels as a static value, captured once in Awake and used by
 * GameController to size its touch zones. screenHeight is never assigned here.
 */
using UnityEngine;

public class ScreenController : MonoBehaviour
{
    // Instance method
    public static ScreenController Instance { get; private set; }

    public static int screenWidth;
    public static int screenHeight;

    //--------------------------------------
    void Awake()
    {
        Instance = this;

        screenWidth = Screen.width;

    }

    void Update()
    {
    }
}

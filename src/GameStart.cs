/*
 * Keeps one instance that survives scene loads. It holds the starting level, set to "1" in Awake,
 * and a game-state string, set to "newGame" in Start.
 */
using UnityEngine;

public class GameStart : MonoBehaviour
{
    // Instance method
    public static GameStart Instance { get; private set; }
    //---------------------------------------

    public string       startLevel;
    public GameObject   moneyText;
    public string       gameState;

    void Start()
    {       
        gameState = "newGame";
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
        Instance = this;
        startLevel = "1";
    }

}

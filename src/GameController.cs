/*
 * Runs one GameController per scene and turns input into player actions. Desktop and web builds
 * read keys. Other platforms split the screen width into left, centre and right zones and record
 * when each zone's touch begins and ends. SimpleTouch turns both side zones held at once into a
 * block, and the release of one side zone into a hit. PauseGame toggles the pause by setting
 * Time.timeScale and sending a pause or resume message to every active GameObject. Start reads
 * ScreenController.screenWidth, so that value must be set before Start runs.
 */
using UnityEngine;

internal enum TouchState  { Undefined, Started, Ended };

internal enum TouchDirs   { N, L, R };

/// <summary>
/// Holds the state of one screen zone: which side it stands for, the Time.time its last touch
/// began, and whether that touch is still down or has been lifted.
/// </summary>
internal struct Touches
{
    public TouchDirs    dir;
    public float        StartTime;
    public TouchState   state;
};

public class GameController : MonoBehaviour
{
    // Instance method
    public static GameController Instance { get; private set; }

    //---------------------------------------

    // Private
    private int         LeftPart;
    private int         RightPart;
    /// <summary>
    /// Holds one slot per zone, not per finger: index 0 is left, 1 is right and 2 is centre. Two
    /// fingers in the same zone write to the same slot.
    /// </summary>
    private Touches[]   zoneTouches;
    private PlayerController player;
    /// <summary>
    /// Records whether this controller has already put the player into a block, so Block and
    /// UnBlock are each called once per change.
    /// </summary>
    private bool        player_block;

    // Public
    public bool paused;
    public GameObject    pauseMenuWdw;
    public GUIText       pauseTxt;
    public GUIText       resultTxt;
    public GUIText       bestTxt;
    public int           currentLvl;

    public GUIText       hptext;

    public bool playerAlive = true;

    /// <summary>
    /// Sets how many seconds a touch must be held before ClassicTouch treats it as long.
    /// </summary>
    public float        long_duration = 1f;
    //---------------------------------------

    void Awake()
    {
        Instance = this;
        paused   = false;
        zoneTouches = new Touches[3];
        for (int i = 0; i < 3; ++i)
        {
            zoneTouches[i].dir       = TouchDirs.N;
            zoneTouches[i].StartTime = 0;
            zoneTouches[i].state     = TouchState.Undefined;
        }
        zoneTouches[0].dir = TouchDirs.L;
        zoneTouches[1].dir = TouchDirs.R;
        zoneTouches[2].dir = TouchDirs.N;
        pauseTxt.text = "";
        // Clears both tutorial flags each time the scene loads, so Tutorial can show its prompts
        // again.
        PlayerPrefs.SetInt("TutStep1", 0);
        PlayerPrefs.SetInt("TutStep2", 0);
    }

    //---------------------------------------

    void Start()
    {
        playerAlive = true;
        player      = GameObject.Find("Player").GetComponent<PlayerController>();
        hptext.text = player.hp.ToString();
        resultTxt.text = "";
        bestTxt.text   = "";
        int Wdt = ScreenController.screenWidth;
        // With a width of 1000, LeftPart is 300 and RightPart is 700. Touches at x below 300 are
        // left, above 700 are right, and from 300 to 700 inclusive are centre.
        LeftPart = (int)(Wdt * 0.3);
        RightPart = Wdt - LeftPart;
    }

    //---------------------------------------

    void Update () {

        // Uses the keyboard on these desktop and web platforms and touch input on any other
        // platform.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsWebPlayer ||
            Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            if(playerAlive)
            {
                // The else-if chain allows one action per frame, in the order P, Q, H, B. GetKey
                // fires on every frame a key is held, so repeated hits are limited only by the
                // player's cooldowns.
                if (Input.GetKey(KeyCode.P))
                {
                    player.HitR();
                }
                else if (Input.GetKey(KeyCode.Q))
                {
                    player.HitL();
                }
                else if (Input.GetKeyDown(KeyCode.H))
                {
                    PauseGame();
                }
                else if (Input.GetKey(KeyCode.B))
                {
                    player.TriggerBlock();
                }
            }

            // Reloads the current scene while R is held, whether or not the player is alive.
            if (Input.GetKey(KeyCode.R)) 
            {  
                Application.LoadLevel(Application.loadedLevel); 
            }
        }
        else
        {
            SimpleTouch();
        }
    }

    //---------------------------------------
  
    void FixateTouches()
    {
        for (int i = 0; i < Input.touches.Length; ++i)
        {
            Touch t = Input.touches[i];
            int zone = -1;
            if (t.position.x < LeftPart)
            {
                zone = 0; // Left
            }
            else if (t.position.x > RightPart)
            {
                zone = 1; // Right
            }
            else
            {
                zone = 2;
            }
            // zone is always set to 0, 1 or 2 above, so this test always passes.
            if (zone >= 0)
            {
                // Only Began and Ended change a slot. A touch that is moved, stationary or
                // cancelled leaves it as it was.
                if (t.phase == TouchPhase.Began)
                {
                    zoneTouches[zone].StartTime = Time.time;
                    zoneTouches[zone].state = TouchState.Started;
                }
                else if (t.phase == TouchPhase.Ended)
                {
                    zoneTouches[zone].state = TouchState.Ended;
                }
            }
        }
    }

    //--------------------------
    void SimpleTouch()
    {
        FixateTouches();
        // Both side zones down together means block. The player_block check stops Block from being
        // called again on every frame.
        if ((zoneTouches[0].state == TouchState.Started) && (zoneTouches[1].state == TouchState.Started))
        {
            if (!player_block)
            {
                player_block = true;
                player.Block();
            };
        }
        else
        {
            // Releases the block as soon as either side zone is no longer Started.
            if (player_block)
            {
                player_block = false;
                player.UnBlock();
            }

            // Fires a lifted side zone's hit once, then resets the slot to Undefined so the hit
            // does not repeat on the next frame.
            if (zoneTouches[0].state == TouchState.Ended)
            {
                player.HitL();
                zoneTouches[0].state = TouchState.Undefined;
            }
            if (zoneTouches[1].state == TouchState.Ended)
            {
                player.HitR();
                zoneTouches[1].state = TouchState.Undefined;
            }
        }
    }

    /// <summary>
    /// Gives an alternative touch scheme. A short release on a side zone hits, a long release on
    /// the centre pauses, any release while paused resumes, and two side zones held long start a
    /// block.
    /// </summary>
    void ClassicTouch()
    {
        if(playerAlive)
        {
            FixateTouches();
            // Wait for long touches
            int longTouches = 0;
            for (int i = 0; i < 3; ++i)
            {
                if (zoneTouches[i].state != TouchState.Undefined)
                {
                    // If a touch began at 3.0 s and ends at 3.4 s, dT is 0.4. That is below the
                    // default long_duration of 1, so a side zone hits.
                    float dT = Time.time - zoneTouches[i].StartTime;
                    if (zoneTouches[i].state == TouchState.Ended)
                    {   // touch finished
                        if (paused)
                        {
                            PauseGame();
                        }
                        else
                        {
                            if (dT < long_duration)
                            {
                                if (zoneTouches[i].dir == TouchDirs.L)
                                {
                                    player.HitL();
                                }
                                else if (zoneTouches[i].dir == TouchDirs.R)
                                {
                                    player.HitR();
                                }
                            }
                            else if (zoneTouches[i].dir == TouchDirs.N)
                            {   // pause by center long touch
                                PauseGame();
                            }
                            zoneTouches[i].state = TouchState.Undefined;
                        }
                    }
                    else
                    {   // touch is indised
                        if ((dT >= long_duration) && (zoneTouches[i].dir != TouchDirs.N))
                        {
                            ++longTouches;
                        }
                    }
                }
            }
            // Only zones 0 and 1 can count as long, so a count of 2 means both sides are held past
            // long_duration.
            if ((longTouches == 2) && (!player_block))
            {
                player_block = true;
                player.Block();
            }
        }else if (Input.GetKey(KeyCode.R)) 
        {  
            Application.LoadLevel(Application.loadedLevel); 
        }
    }

    //---------------------------------------

    public  void PauseGame()
    {
        if (paused)
        {
            // After a loss, resuming restores time and notifies every object. It then resets the
            // level pointer to "1", revives the player with the starting hp and reloads the scene
            // instead of continuing.
            if(EventManager.Instance.lvlState == LevelState.Lost)
            {
                Time.timeScale = 1;
                GameObject[] objs = (GameObject[])FindObjectsOfType(typeof(GameObject));
                foreach (GameObject obj in objs)
                {
                    obj.SendMessage("OnResumeGame", SendMessageOptions.DontRequireReceiver);
                }
                paused = false;
                pauseTxt.text         = "Screwed.";
                EnemyManager.Instance.lvl_ptr = "1";
                EventManager.Instance.pLvl.gameObject.GetComponent<TextMesh>().text = "Lvl: 1 / " + PlayerPrefs.GetInt("PlayerLvl");
                player.gameObject.SetActive(true);
                playerAlive = true;
                player.hp = 0.1f;
                pauseMenuWdw.SetActive(false);
                EventManager.Instance.lvlState = LevelState.Started;
                Application.LoadLevel(Application.loadedLevel); 
                return;
            } 
            Time.timeScale = 1;
            GameObject[] objs1 = (GameObject[])FindObjectsOfType(typeof(GameObject));
            foreach (GameObject obj in objs1)
            {
                obj.SendMessage("OnResumeGame", SendMessageOptions.DontRequireReceiver);
            }
            paused = false;
            pauseMenuWdw.SetActive(false);
            pauseTxt.text = "";
            EventManager.Instance.lvlState = LevelState.Started;
        }
        else
        {
            // Setting timeScale to 0 stops Time.time and physics steps. DontRequireReceiver lets
            // objects that lack the handler ignore the message.
            Time.timeScale = 0;
            GameObject[] objs = (GameObject[])FindObjectsOfType(typeof(GameObject));
            foreach (GameObject obj in objs)
            {
                obj.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
            }
            paused = true;
            pauseTxt.text = "- Click to Play -";
            pauseMenuWdw.SetActive(true);
        }
    }
}

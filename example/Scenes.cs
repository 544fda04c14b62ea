// The host's part of the engine: the scenes that Unity would load from its files, built in code
// from the game's own classes, with the names the scripts look up and the fields a scene sets.
using UnityEngine;

public static class Scenes
{
    /// <summary>A fresh start, as a desktop player or a touch device: the object kept across loads, then MainMenu.</summary>
    public static void Boot(bool touch)
    {
        Engine.Reset();
        Application.platform = touch ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer;
        Screen.width = 1000;
        Engine.scenes.Clear();
        Engine.scenes.Add(("MainMenu", MainMenu));
        Engine.scenes.Add(("TestScene", TestScene));
        Engine.Build(() =>
        {
            GameObject start = Make("GameStart");
            start.AddComponent<GameStart>();
            music tune = start.AddComponent<music>();
            tune.source = start.AddComponent<AudioSource>();
            tune.game = new AudioClip();
        });
        Application.LoadLevel("MainMenu");
        Engine.Frame(0);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        made.SetActive(active);
        return made;
    }

    static GUIText Text(string name, GameObject parent = null, bool active = true) => Make(name, parent, active: active).AddComponent<GUIText>();

    static void MainMenu()
    {
        Make("Play").AddComponent<MenuLevelBtn>().levelNumber = "1";
        Make("Social").AddComponent<SocialManager>();
    }

    static void TestScene()
    {
        Make("Main Camera").AddComponent<Camera>().orthographicSize = 8;
        Make("SceneManager").AddComponent<Scene>().bgSpeed = 15;
        Make("ScreenController").AddComponent<ScreenController>();

        // Clickable, so it has a collider: over the whole view, on layer 5, which does the player no harm.
        GameObject window = Make("PauseWindow", active: false);
        window.layer = 5;
        window.AddComponent<BoxCollider2D>().size = new Vector2(32, 16);
        window.AddComponent<PauseMenu>();
        Make("Restart", window).AddComponent<RestartLevel>();
        Make("Menu", window).AddComponent<MainMenuBtn>();
        GameController game = Make("GameController").AddComponent<GameController>();
        game.pauseMenuWdw = window;
        game.pauseTxt = Text("pauseTxt", window);
        game.resultTxt = Text("resultTxt", window);
        game.bestTxt = Text("bestTxt", window);
        game.hptext = Text("hpText");

        GameObject label = Make("pLvl");
        label.AddComponent<TextMesh>();
        Make("EventManager").AddComponent<EventManager>().pLvl = label;

        EnemyManager enemies = Make("EnemyManager").AddComponent<EnemyManager>();
        enemies.Lamphead = Prefab<Lamphead>("Lamphead", "lamphead");
        enemies.Security_ = Prefab<Security_>("Security", "security");
        enemies.MonsterHand = Prefab<MonsterHand>("MonsterHand", "MonsterHand");
        foreach (string part in new[] { "safe", "head" })
            Make(part, enemies.Security_.transform.FindChild("security").gameObject).AddComponent<SpriteRenderer>();

        GameObject wall = Make("Wall", active: false);
        wall.AddComponent<SpriteRenderer>();
        wall.AddComponent<Rigidbody2D>();
        wall.AddComponent<bg>();
        Make("Background").AddComponent<BackgroundManager>().bgPrefab = wall;

        GameObject player = Make("Player", x: -8, y: -7);
        player.AddComponent<PlayerController>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        GameObject dude = Make("Dude", player);
        dude.AddComponent<Animator>();
        dude.AddComponent<Dude>();
        dude.AddComponent<SwingClips>();
        Make("head1", dude).AddComponent<Animator>();

        Tutorial tutorial = Make("Tutorial").AddComponent<Tutorial>();
        tutorial.tutText = Prompt("tutText", 1);
        tutorial.clubText = Prompt("clubText", 2);
    }

    /// <summary>An enemy prefab: an inactive object with its script, a collider and the animated child its Start looks up.</summary>
    static GameObject Prefab<T>(string name, string animated) where T : Enemy, new()
    {
        GameObject prefab = Make(name, active: false);
        prefab.AddComponent<T>();
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        Make(animated, prefab).AddComponent<Animator>();
        return prefab;
    }

    static GUIText Prompt(string name, int step)
    {
        GUIText prompt = Text(name, active: false);
        prompt.gameObject.AddComponent<tutStep>().stepNum = step;
        return prompt;
    }
}

/// <summary>Plays the part of the hitR and hitL clips, which set the Dude's flags for the swing's first part.</summary>
public class SwingClips : MonoBehaviour
{
    const float Reach = 0.3f;

    void FixedUpdate()
    {
        Animator anim = GetComponent<Animator>();
        Dude dude = GetComponent<Dude>();
        dude.hitter = (anim.state == "hitR" || anim.state == "hitL") && Time.time - anim.stateTime < Reach;
        dude.hitR = dude.hitter && anim.state == "hitR";
        dude.hitL = dude.hitter && anim.state == "hitL";
    }
}

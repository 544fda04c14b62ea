/*
 * Drives the game through a Host that runs text commands, such as clicks, key presses, touches and
 * waits, or single frames with given keys, and checks the scene's objects, texts and the captured
 * console output after each step. Boot sends all console output into one log and builds a fresh
 * Host, and Play does this and then clicks Play, so every test that uses it starts from the menu.
 * Until and Fight step frame by frame until a condition holds or a frame limit runs out, and fail
 * the test if the condition still does not hold. The tests read shared singletons such as
 * GameController.Instance and EnemyManager.Instance, and the assembly runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played through the example's scenes, frame by frame, as the program plays it.</summary>
public class GameTests
{
    /// <summary>
    /// Gathers everything written to the console and its error stream, so tests can search it for
    /// "Exception" or read the line after "Won"; it is kept for the whole test, across every Boot.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Replaced on every Boot, so a test that plays twice works with the second Host after its
    /// second Play.
    /// </summary>
    Host host;

    void Boot(bool touch = false)
    {
        Console.SetOut(log);
        Console.SetError(log);
        host = new Host(touch, log);
    }

    /// <summary>Starts afresh and clicks Play; another level than 1 is set as Restart sets it.</summary>
    void Play(bool touch = false, string level = null)
    {
        Boot(touch);
        // Set after the fresh Host exists and before the click, so the level that loads starts
        // from it; with null, the tests expect level 1.
        if (level != null) GameStart.Instance.startLevel = level;
        host.Run("click Play");
        host.Run("wait 0.1");
    }

    /// <summary>
    /// Gives null when no object of that name is found, which the pause test reads as the pause
    /// text being gone.
    /// </summary>
    static string Text(string name) => GameObject.Find(name)?.GetComponent<GUIText>().text;
    static Enemy[] Enemies => Object.FindObjectsOfType(typeof(Enemy)).Cast<Enemy>().ToArray();
    static bool Paused => GameController.Instance.paused;
    static bool PlayerStands => GameObject.Find("Player") != null;
    static Animator Swing => GameObject.Find("Dude").GetComponent<Animator>();
    static float X(Component c) => c.transform.position.x;
    /// <summary>
    /// The first living enemy of type T with x above -7 and at most -2.5; for example, one at -3
    /// counts and one at -2 does not yet.
    /// </summary>
    static Enemy Near<T>() => Enemies.FirstOrDefault(e => e is T && Host.Alive(e) && X(e) > -7 && X(e) <= -2.5f);

    void Until(Func<bool> done, float seconds = 10)
    {
        // Checks done before each frame and stops after seconds * 60 frames, which is 600 for the
        // default 10, so the assert below fails the test when the limit ran out.
        for (int i = 0; i < seconds * 60 && !done(); i++) host.Frame();
        Assert.True(done());
    }

    /// <summary>Plays as a player would: once an enemy comes near, the club for a guard and the axe for the rest.</summary>
    void Fight(Func<bool> done, float seconds = 30)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Enemy near = Near<Enemy>();
            // With nothing near, the frame gets no keys; otherwise it gets Q for a Security_ guard
            // and P for any other enemy.
            host.Frame(near == null ? null : new[] { near is Security_ ? KeyCode.Q : KeyCode.P });
        }
        Assert.True(done());
    }

    [Fact]
    public void PlayLoadsTheLevelAndTheMusicPlays()
    {
        Boot();
        // The music must start with the click that loads the level, not with the menu.
        Assert.False(music.Instance.source.isPlaying);
        host.Run("click Play");
        Assert.Equal("TestScene", Engine.scenes[Application.loadedLevel].name);
        Assert.True(music.Instance.source.isPlaying);
    }

    [Fact]
    public void SocialSignsInAndOnlyThenReportsAchievements()
    {
        Boot();
        host.Run("wait 0.1");
        // Reported before sign-in, so the stub must never receive it.
        SocialManager.Instance.achieve("before");
        host.Run("click Social");
        Assert.True(Social.localUser.authenticated);
        SocialManager.Instance.achieve("after");
        IAchievement[] reported = null;
        // The stub calls back at once, so reported is already set on the next line.
        Social.LoadAchievements(a => reported = a);
        Assert.Equal(new[] { "after" }, reported.Select(a => a.id));
    }

    [Fact]
    public void TheLevelStartsPausedAndAClickSpaceAndHTurnPauseOnAndOff()
    {
        Play();
        Assert.True(Paused);
        Assert.Equal("- Click to Play -", Text("pauseTxt"));
        // While the game is paused, a second of waiting must leave Time.time exactly where it was.
        float frozen = Time.time;
        host.Run("wait 1");
        Assert.Equal(frozen, Time.time);
        host.Run("click PauseWindow");
        Assert.False(Paused);
        // The pause text object is gone while playing, so Text gives null.
        Assert.Null(Text("pauseTxt"));
        // Holding H for half a second pauses; the space bar then resumes.
        host.Run("press H 0.5");
        Assert.True(Paused);
        Assert.Equal("- Click to Play -", Text("pauseTxt"));
        host.Run("press Space");
        Assert.False(Paused);
    }

    [Fact]
    public void TilesScrollAndOneThatLeavesTheScreenIsPlacedAtTheRightEnd()
    {
        Play();
        host.Run("click PauseWindow");
        bg[] tiles = Object.FindObjectsOfType(typeof(bg)).Cast<bg>().OrderBy(X).ToArray();
        float[] start = tiles.Select(X).ToArray();
        host.Run("wait 1");
        // After one second, every tile has moved left by 14.5 to 15.5 units.
        Assert.All(tiles.Select((t, i) => X(t) - start[i]), moved => Assert.InRange(moved, -15.5f, -14.5f));
        host.Run("wait 1");
        // A second later, the tile that started leftmost has left the screen and sits 25 units to
        // the right of the one that started rightmost, checked to one decimal place.
        Assert.Equal(X(tiles.Last()) + 25, X(tiles[0]), 1);
    }

    [Fact]
    public void LevelOneSendsItsEnemiesAsItsDataSaysAndReusesOneThatLeft()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // the data's 4.5 s stays 4.5 s where a comma is the decimal sign
        try
        {
            Play();
            host.Run("click PauseWindow");
            var spawned = new List<Enemy>();
            var fresh = new HashSet<Enemy>();
            var risen = new HashSet<float>();
            Fight(() =>
            {
                // An enemy standing exactly at x = 20 is taken as just spawned; only those not
                // seen there in the frame before are added, so one that stays there for several
                // frames is counted once.
                HashSet<Enemy> now = Enemies.Where(e => Host.Alive(e) && X(e) == 20).ToHashSet();
                spawned.AddRange(now.Except(fresh));
                fresh = now;
                // Every raised hand's animator state time goes into a set, so one distinct value
                // means its animation started once.
                foreach (Enemy hand in Enemies.OfType<MonsterHand>().Where(e => Host.Alive(e) && X(e) < 18))
                    risen.Add(hand.transform.FindChild("MonsterHand").GetComponent<Animator>().stateTime);
                // Done when four have spawned and the fourth is no longer alive and is past x =
                // -38.
                return spawned.Count == 4 && !Host.Alive(spawned[3]) && X(spawned[3]) < -38;
            });
            Assert.Equal("1", EnemyManager.Instance.lvl_ptr); // not won while the last one was still due
            Assert.Equal(new[] { "Lamphead", "Lamphead", "MonsterHand", "Lamphead" }, spawned.Select(e => e.GetType().Name));
            // The fourth spawn is the first enemy object brought back, not a new one.
            Assert.Same(spawned[0], spawned[3]);
            Assert.Single(risen); // the hand rises once

            host.Run("press P"); // still swinging when the last one leaves and the window shows the win
            // The win must come within one second, 60 frames, and no line of the log may mention
            // an exception.
            Until(() => EnemyManager.Instance.lvl_ptr == "2", 1);
            Assert.DoesNotContain("Exception", log.ToString());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TheAxeKillsALampheadAndPushesAGuardBackTheClubKillsHimAndABlockLetsAnEnemyPass()
    {
        Play(level: "3");
        host.Run("click PauseWindow");
        Enemy guard = null, lamp = null;
        // Waits for a guard within reach, then swings the axe at him.
        Until(() => (guard = Near<Security_>()) != null);
        host.Run("press P");
        host.Run("wait 0.5");
        Assert.True(Host.Alive(guard));
        // The axe leaves the guard alive and throws him back beyond x = 5; the club kills him only
        // once he has come near again.
        Assert.True(X(guard) > 5);
        Until(() => X(guard) <= -2.5f);
        host.Run("press Q");
        host.Run("wait 0.3");
        Assert.False(Host.Alive(guard));

        Until(() => (lamp = Near<Lamphead>()) != null);
        host.Run("press P");
        host.Run("wait 0.3");
        Assert.False(Host.Alive(lamp));

        Until(() => (lamp = Near<Lamphead>()) != null);
        // B blocks, so the lamphead walks on past the player to beyond x = -9, and the player is
        // not struck.
        host.Run("press B");
        host.Run("wait 0.5");
        Assert.True(Host.Alive(lamp));
        Assert.True(X(lamp) < -9);
        Assert.True(PlayerStands);
    }

    [Fact]
    public void OnATouchDeviceLiftingASideTouchSwingsAndHoldingBothBlocks()
    {
        Play(touch: true, level: "3");
        host.Run("click PauseWindow");
        // A touch at x = 100 counts as the left side and one at x = 900 as the right; each swing
        // comes when the touch is lifted.
        host.Run("touch 100 began");
        host.Run("touch 100 ended");
        Assert.Equal("hitL", Swing.state);
        host.Run("touch 900 began");
        host.Run("touch 900 ended");
        Assert.Equal("hitR", Swing.state);
        // Both sides held together block, so during three seconds the guard walks through and the
        // player still stands.
        host.Run("touch 100 began");
        host.Run("touch 900 began");
        host.Run("wait 3");
        Enemy guard = Enemies.OfType<Security_>().Single();
        Assert.True(Host.Alive(guard));
        Assert.True(X(guard) < -9);
        Assert.True(PlayerStands);
        host.Run("touch 900 ended");
        // Lifting one side starts a new animator state at that very moment.
        Assert.Equal(Time.time, Swing.stateTime);
    }

    [Fact]
    public void AnEnemyThatMeetsAPlayerWhoDoesNotSwingAttacksHimAndPlayThenStartsAtLevelOne()
    {
        Play();
        host.Run("click PauseWindow");
        // The level-one prompt pauses the game; clicking resumes it without a swing, so the
        // lamphead reaches the player.
        Until(() => Text("pauseTxt") == "- P to Axe -");
        Enemy lamp = Enemies.Single();
        host.Run("click PauseWindow");
        Until(() => !PlayerStands, 1);
        Assert.False(Host.Alive(lamp));
        Assert.Equal("Screwed.", Text("pauseTxt"));
        Assert.Equal("Result: 1", Text("resultTxt"));
        Assert.Equal("Best: 0", Text("bestTxt"));

        host.Run("click PauseWindow");
        Assert.Equal("- Click to Play -", Text("pauseTxt"));
        GameController lost = GameController.Instance;
        // The second click reloads the scene, giving a new GameController, and play starts again
        // from level 1.
        host.Run("click PauseWindow");
        host.Run("wait 0.1");
        Assert.NotSame(lost, GameController.Instance);
        Assert.Equal("1", EnemyManager.Instance.lvl_ptr);
        Assert.True(PlayerStands);
    }

    [Fact]
    public void WinningALevelGoesOnToTheNextAndPastLevelFifteenAnEarlierOneIsReplayed()
    {
        Play();
        host.Run("click PauseWindow");
        // Fight plays until the level pointer turns to "2"; the win also stores the level under
        // PlayerLvl.
        Fight(() => EnemyManager.Instance.lvl_ptr == "2");
        Assert.Equal("You Rock! Next level: 2", Text("pauseTxt"));
        Assert.Equal("Lvl: 2 / 2", GameObject.Find("pLvl").GetComponent<TextMesh>().text);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLvl"));

        Play(level: "15");
        host.Run("click PauseWindow");
        Fight(() => EnemyManager.Instance.lvl_ptr == "16");
        string[] lines = log.ToString().Split(Environment.NewLine);
        // Past level 15, the game logs "Won" and a number on the next line, which must be an
        // earlier level from 1 to 14.
        Assert.InRange(int.Parse(lines[Array.LastIndexOf(lines, "Won") + 1]), 1, 14);
        Assert.Equal("Lvl: 16 / 16", GameObject.Find("pLvl").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void RestartReloadsTheLevelOrAfterALossTheOneBeforeRReloadsAndMenuLoadsTheMainMenu()
    {
        Play(level: "3");
        host.Run("click PauseWindow");
        host.Run("press H");
        GameController before = GameController.Instance;
        host.Run("click Restart");
        host.Run("wait 0.1");
        Assert.NotSame(before, GameController.Instance);
        Assert.Equal("3", EnemyManager.Instance.lvl_ptr);

        before = GameController.Instance;
        // R reloads the scene as Restart does, again with a new GameController.
        host.Run("press R");
        host.Run("wait 0.1");
        Assert.NotSame(before, GameController.Instance);

        host.Run("click PauseWindow");
        // Unpaused with no swing, the player is struck; Restart after this loss loads level 2, one
        // before the 3 that was lost.
        Until(() => !PlayerStands);
        host.Run("click Restart");
        host.Run("wait 0.1");
        Assert.Equal("2", EnemyManager.Instance.lvl_ptr);

        host.Run("click Menu");
        Assert.Equal("MainMenu", Engine.scenes[Application.loadedLevel].name);
    }

    [Fact]
    public void TheTutorialPromptsTheAxeOnLevelOneAndTheClubOnLevelTwo()
    {
        Play();
        host.Run("click PauseWindow");
        // Level 1 pauses on the axe prompt; pressing P resumes the game and swings, and the
        // tutText object is gone.
        Until(() => Text("pauseTxt") == "- P to Axe -");
        Assert.True(Paused);
        Enemy lamp = Enemies.Single();
        host.Run("press P");
        Assert.False(Paused);
        Assert.Null(GameObject.Find("tutText"));
        Assert.Equal("hitR", Swing.state);
        host.Run("wait 0.3");
        Assert.False(Host.Alive(lamp));
        Assert.True(PlayerStands);

        Play(level: "2");
        host.Run("click PauseWindow");
        // Level 2 gives the club prompt instead, and Q kills the single guard.
        Until(() => Text("pauseTxt") == "- Q to Club -");
        Enemy guard = Enemies.Single();
        host.Run("press Q");
        host.Run("wait 0.3");
        Assert.False(Host.Alive(guard));
        Assert.True(PlayerStands);
    }
}

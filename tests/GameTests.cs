/*
 * Drives the example game through Engine as the host does: each case starts from Scenes.Start,
 * steps 0.02 s frames, and checks scene names, objects on screen, PlayerPrefs and the console
 * lines the stubs write. The engine, the prefs and the console writer are static and shared, so
 * tests run one at a time and each builds its run afresh. Wait(s) advances round(s / 0.02) frames;
 * for example, Wait(1.02) is 51 frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scenes that example/ registers, frame by frame, as a player would.</summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so each test's output starts empty.
    /// </summary>
    public GameTests() => Console.SetOut(output);

    /// <summary>
    /// The level is built at the end of that Frame with Awake done, but none of its Start or Update
    /// has run yet.
    /// </summary>
    static GameController Level(int n)
    {
        Scenes.Start();
        Application.LoadLevel(n);
        Engine.Frame();
        return GameObject.Find("GameController").GetComponent<GameController>();
    }

    /// <summary>
    /// The default rotation has z and w both 0, which Atan2 reads as angle 0.
    /// </summary>
    static GameObject Place(GameObject prefab, float y) => (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(0, y, 0), default);

    /// <summary>Puts pieces on the table at y 0 (50 points each) and ends the match at the next frame.</summary>
    static void EndWith(GameController game, int players, int enemies)
    {
        for (int i = 0; i < players; i++) Place(game.playerObject, 0);
        for (int i = 0; i < enemies; i++) Place(game.enemyObject, 0);
        game.bouts = game.boutsMax + 1;
    }

    static void Tap()
    {
        Engine.Tap();
        Engine.Frame();
    }

    static void Press(KeyCode key)
    {
        Engine.Key(key);
        Engine.Frame();
    }

    static void Click(string name)
    {
        Assert.True(Engine.Click(name), name + " is not on screen");
        Engine.Frame();
    }

    static GameObject Only(string tag) => Assert.Single(GameObject.FindGameObjectsWithTag(tag));

    /// <summary>
    /// The power bar's fill is the y scale of EneryUpPos.
    /// </summary>
    static float Bar => GameObject.Find("EneryUpPos").transform.localScale.y;

    static string Sprite(GameObject go) => go.GetComponent<SpriteRenderer>().sprite.name;

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>The player's three taps on level 1, with the bar set to power just before the third.</summary>
    static GameObject Launch(float power)
    {
        Level(1);
        Engine.Frame();
        var player = Only("Player");
        Tap();
        Tap();
        // Setting the scale fixes the power the third tap launches with, without waiting for the
        // bar to fill.
        GameObject.Find("EneryUpPos").transform.localScale = new Vector3(1, power, 1);
        Tap();
        return player;
    }

    static void ShowAd() => new AndroidJavaClass("com.unity3d.player.UnityPlayer")
        .GetStatic<AndroidJavaObject>("currentActivity").Call("showSpotAd");

    /// <summary>
    /// Counts the AudioSource.Play lines in this test's output.
    /// </summary>
    int Sounds() => output.ToString().Split('\n').Count(line => line.Trim() == "sound");

    [Fact]
    public void MenuOpensAGroupAndLoadsOnlyUnlockedLevels()
    {
        Scenes.Start();
        Click("play1");
        Assert.Null(GameObject.Find("play2"));
        Assert.NotNull(GameObject.Find("6"));
        // Level 2 is active but locked, so the click is accepted yet no listener runs and the
        // scene stays menu.
        Click("2");
        Assert.Equal("menu", Engine.scene);
        Click("back");
        Assert.NotNull(GameObject.Find("play1"));
        Click("play1");
        Click("1");
        Assert.Equal("1", Engine.scene);
    }

    [Fact]
    public void ThreeTapsAimPowerAndLaunchThePlayerWhoStopsAndPassesTheTurn()
    {
        Level(1);
        Engine.Frame();
        var player = Only("Player");
        float x = player.transform.position.x;
        Tap();
        Assert.NotEqual(x, player.transform.position.x);
        Tap();
        Assert.NotNull(GameObject.Find("dir"));
        // Fifty frames of filling leave the bar between 150 and 250.
        Engine.Wait(1);
        Assert.InRange(Bar, 150, 250);
        Tap();
        Assert.Null(GameObject.Find("dir"));
        Engine.Wait(6);
        Assert.Equal("rest", Sprite(player));
        Assert.InRange(player.transform.position.y, -2, 2);
        Only("Enemy");
    }

    [Fact]
    public void ComputerJumpsTiltsAndPushesASecondApartThenCountsTheBout()
    {
        var game = Level(1);
        // Set before the first Start frame, this gives the first turn to the computer.
        game.playerOrEnemy = 1;
        Engine.Frame();
        var enemy = Only("Enemy");
        var controller = enemy.GetComponent<EnemyController>();
        // Pinning the side, direction and force makes the run repeatable: the piece sits at x 1
        // after 1.1 s.
        controller.left_x = 1;
        controller.right_x = 0;
        controller.randDir = 0;
        controller.randForceMin = controller.randForceMax = 250;
        Engine.Wait(1.1f);
        Assert.Equal(new Vector3(1, -4, 0), enemy.transform.position);
        Engine.Wait(2.2f);
        Assert.True(enemy.transform.position.y > -4);
        Engine.Wait(6);
        Assert.Equal(Color.green, enemy.GetComponent<SpriteRenderer>().color);
        Assert.InRange(enemy.transform.position.y, 0, 2);
        Assert.Equal(2, game.bouts);
        Only("Player");
        Assert.Equal(3, Sounds());
    }

    [Fact]
    public void PlayerPushedPastTheTopIsTakenOffUnscoredAndTheComputerPlays()
    {
        var player = Launch(500);
        // Steps until the piece is taken off, for at most 300 frames (6 s).
        for (int frame = 0; frame < 300 && player.activeInHierarchy; frame++) Engine.Frame();
        Assert.InRange(player.transform.position.y, 5.75f, 6);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
        // The computer's piece appears between 48 and 51 frames after the player's is taken off.
        Engine.Wait(0.96f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Engine.Wait(0.06f);
        Only("Enemy");
        // With bouts at 6 the match ends within 1.1 s, and the removed piece scores nothing.
        GameController._instance.bouts = 6;
        Engine.Wait(1.1f);
        Assert.Equal("0", Text("playScore"));
    }

    [Fact]
    public void ComputerPieceOffTheSideIsTakenOffAndCountsTheBoutAfterOneAndAHalfSeconds()
    {
        var game = Level(1);
        game.playerOrEnemy = 1;
        Engine.Frame();
        // x 3.6 is past the side, so the next frame takes the piece off.
        Only("Enemy").transform.position = new Vector3(3.6f, -4, 0);
        Engine.Frame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        // After 70 frames the bout is still uncounted and after 80 it is counted, so it is counted
        // between 1.4 and 1.6 s.
        Engine.Wait(1.4f);
        Assert.Equal(1, game.bouts);
        Engine.Wait(0.2f);
        Assert.Equal(2, game.bouts);
        Only("Player");
    }

    [Fact]
    public void AfterTheLastBoutBadgesShowOneASecondThenTheTotalsAndAWinUnlocksTheNextLevel()
    {
        var game = Level(1);
        var player = Place(game.playerObject, 0);
        var enemy = Place(game.enemyObject, -3);
        game.bouts = game.boutsMax + 1;
        // After 51 frames only the first badge shows: the player's at y 0, not the enemy's at -3,
        // and the UI is still hidden.
        Engine.Wait(1.02f);
        Assert.True(player.transform.FindChild("score").gameObject.activeInHierarchy);
        Assert.False(enemy.transform.FindChild("score").gameObject.activeInHierarchy);
        Assert.Null(GameObject.Find("UI"));
        Engine.Wait(1);
        Assert.NotNull(GameObject.Find("Win"));
        // One piece at y 0 scores 50; the enemy's piece at -3 scores 0.
        Assert.Equal("50", Text("playScore"));
        Assert.Equal("0", Text("enemyScore"));
        Click("Back");
        Click("play1");
        // The win on level 1 raised checkPoint1 to 2, so the reopened group unlocks only levels 1
        // and 2.
        Assert.True(GameObject.Find("2").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("3").GetComponent<Button>().interactable);
    }

    [Fact]
    public void NextLoadsTheFollowingLevelAndBackShowsTheAdAndReturnsToTheMenu()
    {
        EndWith(Level(5), 1, 0);
        Engine.Wait(1.02f);
        Click("Next");
        Assert.Equal("6", Engine.scene);
        // A match with no pieces on level 6 ends at the next frame, which puts Back on screen.
        EndWith(GameObject.Find("GameController").GetComponent<GameController>(), 0, 0);
        Engine.Frame();
        Click("Back");
        Assert.Equal("menu", Engine.scene);
        Assert.Contains("ad: shown", output.ToString());
    }

    [Fact]
    public void EscapeInTheMenuFirstHidesTheAdThenExits()
    {
        Scenes.Start();
        // Showing the ad through the activity stub sets the flag that the first Escape clears.
        ShowAd();
        Press(KeyCode.Escape);
        Assert.Contains("ad: hidden", output.ToString());
        Assert.False(Engine.quit);
        Press(KeyCode.Escape);
        Assert.Contains("activity: exit", output.ToString());
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BackgroundObjectsDriftDownRightAndComeBackAtTheTopLeft()
    {
        Level(1);
        var cloud = GameObject.Find("BackGround").GetComponent<BackGround>().enemy[0].transform;
        cloud.position = new Vector3(0, 0, 0);
        Engine.Frame();
        // One frame moves a cloud 0.02 right and 0.02 down, one unit a second each way.
        Assert.Equal(new Vector3(0.02f, -0.02f, 0), cloud.position);
        cloud.position = new Vector3(5.99f, 0, 0);
        Engine.Frame();
        Assert.InRange(cloud.position.x, -12, -8);
        // Once past x 6 the cloud wraps to an x between -12 and -8 on the line y = x + 17.
        Assert.Equal(17, cloud.position.y - cloud.position.x, 3);
    }

    [Fact]
    public void EveryTapPlaysTheSharedClip()
    {
        Level(1);
        Engine.Frame();
        Tap();
        Tap();
        Assert.Equal(2, Sounds());
    }

    [Fact]
    public void BadgesFollowTheHeightBandsAtTheirEdges()
    {
        var game = Level(1);
        // The heights straddle the band edges; for example, -2.11 and -2.1 land in different
        // bands.
        var pieces = new[] { -2.11f, -2.1f, 1.2f, 3.2f, 4.7f, 5.59f }.Select(y => Place(game.playerObject, y)).ToList();
        game.bouts = game.boutsMax + 1;
        // 301 frames give each of the six badges time to show, one a second.
        Engine.Wait(6.02f);
        Assert.Equal(new[] { "score0 gray", "score50 blue", "score100 yellow", "score150 red", "score200 cyan", "score300 black" },
            pieces.Select(p => p.transform.FindChild("score").GetComponent<SpriteRenderer>())
                .Select(badge => badge.sprite.name + " " + badge.color));
        // 0 + 50 + 100 + 150 + 200 + 300 = 800.
        Assert.Equal("800", Text("playScore"));
    }

    /// <summary>
    /// A win on 7 or 13, each the highest unlocked level of its group, raises the key by one. A win
    /// on 2 with 3 already unlocked, a draw or a loss on 1, and a win on 12, the last of group two,
    /// all leave the key unchanged.
    /// </summary>
    [Theory]
    [InlineData(7, "checkPoint2", 7, 1, 0, 8)]
    [InlineData(13, "checkPoint3", 13, 1, 0, 14)]
    [InlineData(2, "checkPoint1", 3, 1, 0, 3)]
    [InlineData(1, "checkPoint1", 1, 0, 0, 1)]
    [InlineData(1, "checkPoint1", 1, 0, 1, 1)]
    [InlineData(12, "checkPoint2", 12, 1, 0, 12)]
    public void OnlyAWinOnTheHighestUnlockedLevelOfAGroupUnlocksTheNext(int level, string key, int before, int players, int enemies, int after)
    {
        var game = Level(level);
        PlayerPrefs.SetInt(key, before);
        EndWith(game, players, enemies);
        Engine.Wait(2.02f);
        // A draw counts as a loss: Win needs more player pieces than enemy ones.
        Assert.NotNull(GameObject.Find(players > enemies ? "Win" : "Lose"));
        Assert.Equal(after, PlayerPrefs.GetInt(key, 0));
    }

    [Fact]
    public void NextAfterAGroupsLastLevelShowsTheAdAndReturnsToTheMenu()
    {
        Level(12);
        Engine.Frame();
        // Called directly, because the Next button is under Win, which a fresh level keeps hidden.
        SceneController._instance.GoNext();
        Engine.Frame();
        Assert.Equal("menu", Engine.scene);
        Assert.Contains("ad: shown", output.ToString());
    }

    [Fact]
    public void MenuLocksTheLevelsAboveEachGroupsProgress()
    {
        Scenes.Start();
        PlayerPrefs.SetInt("checkPoint1", 3);
        PlayerPrefs.SetInt("checkPoint3", 14);
        // The prefs are set before this frame, in which the menu's behaviours first run. An unset
        // checkPoint2 leaves only level 7 open, and 14 opens 13 and 14.
        Engine.Frame();
        var chose = GameObject.Find("SceneChose").GetComponent<SceneChose>();
        Assert.Equal(new[] { true, true, true, false, false, false }, chose.btn1.Select(b => b.interactable));
        Assert.Equal(new[] { true, false, false, false, false, false }, chose.btn2.Select(b => b.interactable));
        Assert.Equal(new[] { true, true, false, false, false, false }, chose.btn3.Select(b => b.interactable));
    }

    [Fact]
    public void InALevelHomeHidesTheAdAndEscapeWithNoAdExits()
    {
        Level(1);
        ShowAd();
        Press(KeyCode.Home);
        Assert.Contains("ad: hidden", output.ToString());
        Assert.False(Engine.quit);
        Press(KeyCode.Escape);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void APieceStoppingAboveTheHighLineShowsHighRestAndStillPassesTheTurn()
    {
        var player = Launch(450);
        Engine.Wait(7);
        // A 450 launch stops between the high line at 4.7 and the top at 5.75.
        Assert.InRange(player.transform.position.y, 4.7f, 5.75f);
        Assert.Equal("highRest", Sprite(player));
        Only("Enemy");
    }

    [Fact]
    public void NeedleSwingsWithinItsLimitsAndTheBarFillsToFiveHundredAndDrains()
    {
        Level(1);
        Engine.Frame();
        Tap();
        Engine.Frame();
        var needle = GameObject.Find("dir").transform;
        // Records the needle's z, which is sin(angle / 2) in the stub.
        var swing = Enumerable.Range(0, 150).Select(_ => { Engine.Frame(); return needle.rotation.z; }).ToList();
        // A z of 0.55 to 0.57 either way means swings of about 67 to 70 degrees each side.
        Assert.InRange(swing.Max(), 0.55f, 0.57f);
        Assert.InRange(swing.Min(), -0.57f, -0.55f);
        Tap();
        var bar = Enumerable.Range(0, 300).Select(_ => { Engine.Frame(); return Bar; }).ToList();
        Assert.InRange(bar.Max(), 500, 504);
        // After its peak the bar drains to within 4 of empty.
        Assert.InRange(bar.Skip(bar.IndexOf(bar.Max())).Min(), 0, 4);
    }
}

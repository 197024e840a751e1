/*
 * Registers the menu as scene 0 and the levels as scenes 1 to 18 under their numbers, each with a
 * builder that creates that scene's objects from the game's behaviour classes and wires their
 * fields and button listeners. The engine calls a builder when the scene loads, so all of this
 * runs inside a Frame. Level gives its GameController a pair of piece prefabs and the hidden UI,
 * and Menu hands the level buttons to SceneChose in three rows of six.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scenes: 0 "menu" and the levels "1".."18", wired from the game's scripts as the editor
/// did. Art is blank placeholder sprites with names.
/// </summary>
public static class Scenes
{
    /// <summary>A new run: registers the scenes and builds the menu.</summary>
    public static void Start()
    {
        Engine.Reset();
        Engine.AddScene("menu", Menu);
        for (int n = 1; n <= 18; n++)
        {
            // A fresh copy each pass: otherwise every lambda would share n and build level 19 once
            // the loop has ended.
            int level = n;
            Engine.AddScene(n.ToString(), () => Level(level));
        }
        // LoadLevel only queues index 0; this Frame builds the menu at its end, so its behaviours
        // get Awake now and Start in the next frame.
        Application.LoadLevel(0);
        Engine.Frame();
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Button MakeButton(string name, float x, float y, GameObject parent = null, bool active = true)
    {
        var go = Make(name, x, y, parent);
        go.SetActive(active);
        return go.AddComponent<Button>();
    }

    static void Menu()
    {
        var chose = Make("SceneChose", 0, 0).AddComponent<SceneChose>();
        chose.play1 = MakeButton("play1", 0, 1);
        chose.play2 = MakeButton("play2", 0, 0);
        chose.play3 = MakeButton("play3", 0, -1);
        chose.btn1 = Row(1);
        chose.btn2 = Row(7);
        chose.btn3 = Row(13);
        var back = MakeButton("back", 0, -2, active: false);
        back.onClick.AddListener(() => Application.LoadLevel(0));
        chose.back = back.gameObject;
        Make("YoumiAd", 0, 0).AddComponent<YoumiAd>();
    }

    /// <summary>
    /// Six inactive buttons named by level number, spaced one apart and centred: Row(7) puts "7" at
    /// x -2.5 and "12" at 2.5.
    /// </summary>
    static Button[] Row(int first) =>
        Enumerable.Range(first, 6).Select(n => MakeButton(n.ToString(), n - first - 2.5f, 0, active: false)).ToArray();

    static void Level(int n)
    {
        var scene = Make("SceneController", 0, 0).AddComponent<SceneController>();
        scene.sceneNum = n;
        var audio = Make("AudioController", 0, 0);
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioController>();

        var ui = Make("UI", 0, 0);
        var win = Make("Win", 0, 1, ui);
        // Next sits under Win, so it can be clicked only once Win and UI are both active.
        MakeButton("Next", 1, -2, win).onClick.AddListener(scene.GoNext);
        win.SetActive(false);
        Make("Lose", 0, 1, ui).SetActive(false);
        Make("playScore", -1, 0, ui).AddComponent<Text>();
        Make("enemyScore", 1, 0, ui).AddComponent<Text>();
        MakeButton("Back", -1, -2, ui).onClick.AddListener(scene.GoBack);
        ui.SetActive(false);

        // Its y scale starts at 0 and is what the tests read as the power bar's fill.
        Make("EneryUpPos", -3.3f, -4).transform.localScale = new Vector3(1, 0, 1);
        var game = Make("GameController", 0, -4).AddComponent<GameController>();
        game.score = new[] { 0, 50, 100, 150, 200, 300 }.Select(s => new Sprite("score" + s)).ToArray();
        game.UI = ui;
        game.playerObject = Piece("Player");
        game.enemyObject = Piece("Enemy");
        Make("BackGround", 0, 0).AddComponent<BackGround>().enemy =
            new[] { Make("cloud", -6, 6), Make("cloud", -1, 1), Make("cloud", 3, -4) };
    }

    /// <summary>A piece's prefab: a template outside the scene, copied by GameController.</summary>
    static GameObject Piece(string tag)
    {
        var piece = Make(tag, 0, 0);
        piece.tag = tag;
        var face = piece.AddComponent<FaceChange>();
        face.tran = new Sprite("tran");
        face.rest = new Sprite("rest");
        face.highRest = new Sprite("highRest");
        face.changeRate = 0.1f;
        piece.AddComponent<SpriteRenderer>().sprite = face.tran;
        // Drag 1: a full bar (500) slides about 10.2 from the spawn line, past y 5.75; half a bar stops mid-table.
        piece.AddComponent<Rigidbody2D>().drag = 1;
        if (tag == "Player")
        {
            piece.AddComponent<PlayerController>();
            // The aiming parts stay hidden under playerDir until the game activates it.
            var playerDir = Make("playerDir", 0, 0, piece);
            Make("dirCenter", 0, 0, playerDir);
            Make("dir", 0, 0.5f, playerDir);
            Make("dirPos", 0, 1, playerDir);
            playerDir.SetActive(false);
        }
        else
        {
            piece.AddComponent<EnemyController>();
        }
        // A hidden badge 0.6 above the piece, shown once the match is scored.
        Make("score", 0, 0.6f, piece).AddComponent<SpriteRenderer>().gameObject.SetActive(false);
        return Engine.Prefab(piece);
    }
}

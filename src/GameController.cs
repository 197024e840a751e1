/*
 * Drives the match: playerOrEnemy is the shared turn flag, where 0 spawns a player, 1 spawns an
 * enemy and 2 waits while the spawned piece plays out and sets it again. Difficulty scales with k,
 * the current level's share of sceneMaxNum. After boutsMax bouts it scores every tagged piece by
 * height, unlocks the next level on a win, and reveals each piece's score one per second before
 * showing the result panel.
 */
using UnityEngine;
using UnityEngine.UI;

public  class GameController : MonoBehaviour {
    public int boundary_left_x =-3;
    public int boundary_right_x  = 3;
    public int boundary_top_y = 5;
    public int boundary_bottom_y = -5;

    public int playerOrEnemy;


    public GameObject enemyObject;
    public GameObject playerObject;

    public int boutsMax = 5;
    public int bouts =1;

   public static GameController _instance;

    public Sprite[] score;
    public GameObject UI;

    GameObject[] allPlayer;
    GameObject[] allEnemy;
    GameObject[] playerAndEnemyObject;
    int playerScore = 0;
    int enemyScore = 0;
    bool isOver = false;
    int nowIndex;
    //搞个插值
    float k;
    
	// Use this for initialization
	void Start () {
        _instance = this;
        // Runs in Start so SceneController's Awake has already set its instance; the cast avoids
        // integer division. Example: level 3 of 6 gives k 0.5.
        k =(float) SceneController._instance.sceneNum / SceneController._instance.sceneMaxNum;

    }
	
	// Update is called once per frame
	void Update () {
        if (isOver)
            return;
        // bouts starts at 1 and EnemyController raises it at the end of each enemy turn, so with
        // boutsMax 5 play stops after five player and enemy rounds.
        if(bouts > boutsMax)
        {
            isOver = true;
            AllScore();
            
        }
        if(playerOrEnemy == 0 && !isOver)
        {
            // Set to 2 before spawning so the next frame does not spawn a second piece; the
            // spawned piece sets the flag again when its turn ends.
            playerOrEnemy = 2;
            GameObject nowPlayer = Instantiate(playerObject, transform.position, transform.rotation)as  GameObject;
            // At k 0.5 this gives moveSpeed 4.5, spinSpeed 150 and upSpeed 420.
            nowPlayer.GetComponent<PlayerController>().moveSpeed = 2 + 5 * k;
            nowPlayer.GetComponent<PlayerController>().spinSpeed = 50 +  200 * k;
            nowPlayer.GetComponent<PlayerController>().upSpeed = 70 +  700 * k;
        }


        if (playerOrEnemy == 1 && !isOver)
        {
            playerOrEnemy = 2;
            GameObject nowEnemy = Instantiate(enemyObject, transform.position, transform.rotation) as GameObject;
            // The spawn range narrows and the force range tightens as k grows: at k 0.5, x runs
            // from -2 to 1.25, tilt up to 37.5 and force 232.5 to 437.5; at k 1, force is 365 to
            // 375.
            nowEnemy.GetComponent<EnemyController>().left_x =  -3 + 2 * k ;
            nowEnemy.GetComponent<EnemyController>().right_x = (float) (2 -  1.5 * k );
            nowEnemy.GetComponent<EnemyController>().randDir = 60 - 45 * k;
            nowEnemy.GetComponent<EnemyController>().randForceMin = 100 + 265 * k;
            nowEnemy.GetComponent<EnemyController>().randForceMax = 500 - 125 * k;
        }

    }

    void AllScore()
    {
        allPlayer = GameObject.FindGameObjectsWithTag("Player");
        allEnemy = GameObject.FindGameObjectsWithTag("Enemy");
        // Players fill the first slots and enemies the rest, so past the players index i maps to
        // allEnemy[i - allPlayer.Length].
        playerAndEnemyObject = new GameObject[allEnemy.Length + allPlayer.Length];
        for(int i = 0; i <playerAndEnemyObject.Length ; i++)
        {
            if( i >= allPlayer.Length)
            {
                playerAndEnemyObject[i] = allEnemy[i - allPlayer.Length];
                enemyScore += posToScore(allEnemy[i - allPlayer.Length].transform.position.y);
            }
            else
            {
                playerAndEnemyObject[i] = allPlayer[i];
                playerScore += posToScore(allPlayer[i].transform.position.y);
                print(allPlayer[i].transform.position.y);
                print(playerScore);
            }
        }
        print(playerAndEnemyObject.Length);
        print("玩家总分" + playerScore);
        print("敌方总分" + enemyScore);

        // A tie counts as a loss. Each of the three keys tracks one group of six levels and
        // defaults to its first (1, 7, 13); a key advances only when it equals the level just won
        // and is below its group's last, e.g. winning level 3 with checkPoint1 at 3 stores 4.
        if(playerScore > enemyScore)
        {
            int num1 = PlayerPrefs.GetInt("checkPoint1", 1);
            if( num1 == SceneController._instance.sceneNum && num1 < 6)
            {
                PlayerPrefs.SetInt("checkPoint1", SceneController._instance.sceneNum + 1);
            }
            int num2 = PlayerPrefs.GetInt("checkPoint2", 7);
            print(num2 + "        " + SceneController._instance.sceneNum);
            if (num2 == SceneController._instance.sceneNum && num2 < 12)
            {
                PlayerPrefs.SetInt("checkPoint2", SceneController._instance.sceneNum + 1);
                print("dssdds" + SceneController._instance.sceneNum + 1);
            }
            int num3 = PlayerPrefs.GetInt("checkPoint3", 13);
            if (num3 == SceneController._instance.sceneNum && num3 < 18)
            {
                PlayerPrefs.SetInt("checkPoint3", SceneController._instance.sceneNum + 1);
            }
        }
        int i1 = 1;
        // Schedules one ShowScore per piece at 1, 2, 3... seconds; with no pieces none is
        // scheduled, so the i1 check calls it once directly to still show the panel.
        foreach (GameObject go in playerAndEnemyObject)
        {
            Invoke("ShowScore", i1);
            i1++;
        }
        if(i1 == 1)
        {
            ShowScore();
        }

    }

    void ShowScore()
    {
        // nowIndex steps through playerAndEnemyObject in the order the scores were summed; each
        // score value picks a matching sprite from score, which needs six entries, and a color.
        if( playerAndEnemyObject.Length != 0)
        {
            GameObject nowScoreObject = playerAndEnemyObject[nowIndex].transform.FindChild("score").gameObject;
            nowScoreObject.SetActive(true);

            if (posToScore(playerAndEnemyObject[nowIndex].transform.position.y) == 0)
            {
                nowScoreObject.GetComponent<SpriteRenderer>().sprite = score[0];
                nowScoreObject.GetComponent<SpriteRenderer>().color = Color.gray;
            }


            else if (posToScore(playerAndEnemyObject[nowIndex].transform.position.y) == 50)
            {
                nowScoreObject.GetComponent<SpriteRenderer>().sprite = score[1];
                nowScoreObject.GetComponent<SpriteRenderer>().color = Color.blue;
            }
            else if (posToScore(playerAndEnemyObject[nowIndex].transform.position.y) == 100)
            {
                nowScoreObject.GetComponent<SpriteRenderer>().sprite = score[2];
                nowScoreObject.GetComponent<SpriteRenderer>().color = Color.yellow;
            }
            else if (posToScore(playerAndEnemyObject[nowIndex].transform.position.y) == 150)
            {
                nowScoreObject.GetComponent<SpriteRenderer>().sprite = score[3];
                nowScoreObject.GetComponent<SpriteRenderer>().color = Color.red;
            }
            else if (posToScore(playerAndEnemyObject[nowIndex].transform.position.y) == 200)
            {
                nowScoreObject.GetComponent<SpriteRenderer>().sprite = score[4];
                nowScoreObject.GetComponent<SpriteRenderer>().color = Color.cyan;
            }
            else if (posToScore(playerAndEnemyObject[nowIndex].transform.position.y) == 300)
            {
                nowScoreObject.GetComponent<SpriteRenderer>().sprite = score[5];
                nowScoreObject.GetComponent<SpriteRenderer>().color = Color.black;
            }
            else
            {
                nowScoreObject.GetComponent<SpriteRenderer>().sprite = score[0];
                nowScoreObject.GetComponent<SpriteRenderer>().color = Color.black;
            }
            nowIndex += 1;
        }

        // Reached on the last scheduled call, or right away when there are no pieces.
        if (nowIndex >= playerAndEnemyObject.Length)
        {
            UI.SetActive(true);
            if (playerScore > enemyScore )
            {
                UI.transform.FindChild("Win").gameObject.SetActive(true);
            }
            else
            {
                UI.transform.FindChild("Lose").gameObject.SetActive(true);
            }
            UI.transform.FindChild("playScore").GetComponent<Text>().text = playerScore.ToString();
            UI.transform.FindChild("enemyScore").GetComponent<Text>().text = enemyScore.ToString();
        }
    }

    /// <summary>
    /// Maps a height to points in bands: below -2.1 is 0, then 50, 100, 150, 200 up to 5.59, 300
    /// from 5.59 to just under 5.75, and 0 from 5.75, the off-table line. Example: y 5.6 scores
    /// 300, y 2 scores 100.
    /// </summary>
    int posToScore(float pos)
    {
        if (pos < -2.1f)
        {
            return 0;
        }

        else if (pos <  1.2f)
        {
            return 50;
        }
        else if (pos < 3.2f )
        {
            return 100;
        }
        else if (pos < 4.7f )
        {
            return 150;
        }
        else if (pos < 5.59f )
        {
            return 200;
        }
        else if (pos < 5.75f )
        {
            return 300;
        }
        else
        {
            return 0;
        }
    }
}

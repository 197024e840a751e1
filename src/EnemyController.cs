/*
 * Runs one enemy shot as a timed chain: at one-second steps it moves to a random x, tilts by a
 * random angle, then pushes itself along its up axis with random force. It then polls the sprite
 * FaceChange sets, and once that shows a resting face it hands the turn back to GameController and
 * counts a bout. Leaving the table ends the turn instead, either after a delay or, if it had
 * already come to rest, at once.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
    bool isOffTable  = false;
    bool isMoveOver = false;
    Vector3 dir;
    //初始位置范围
    public float left_x = -3;
    public float right_x = 2;
    public float randDir = 60;
    public float randForceMin = 100;
    public float randForceMax = 500;
	// Use this for initialization
	void Start () {

        // With the default randDir of 60 the tilt about z falls between -60 and 61 degrees.
        float randTilt=Random.Range(-randDir, randDir + 1);
        dir = new Vector3(0, 0, randTilt);
        Invoke("GoPos", 1f);
    }
	
	// Update is called once per frame
	void Update () {
        // Same bounds as PlayerController; y 5.75 is also where posToScore stops paying points.
        if(gameObject.transform.position.y  >= 5.75f
        || gameObject.transform.position.x <= -3.55f
        || gameObject.transform.position.x >= 3.55f)
        {
            if (!isOffTable)
            {

                if (!isMoveOver)
                {
                    isOffTable = true;
                    // Drops the pending chain and the polling before scheduling KillMyself; in the
                    // other order the kill would be cancelled too.
                    CancelInvoke();
                    AudioController._instance.PlayDieAudio();
                    Invoke("KillMyself", 1.5f);

                }
                else
                {
                    

                    AudioController._instance.PlayDieAudio();
                    CancelInvoke();
                    Destroy(gameObject);
                }
                gameObject.SetActive(false);
            }
            
        }
    }

    void KillMyself()
    {
        GameController._instance.playerOrEnemy = 0;

        isMoveOver = true;
        GameController._instance.bouts += 1;
        CancelInvoke();
        Destroy(gameObject);

    }

    void GoPos()
    {
        AudioController._instance.PlayDieAudio();
        float randX = Random.Range(left_x, right_x + 1);
        transform.position = new Vector3(randX, transform.position.y, 0);

        Invoke("GoRotate", 1f);

    }

    void GoRotate()
    {
        AudioController._instance.PlayDieAudio();
        gameObject.transform.Rotate(dir);
        Invoke("GoMove", 1f);
    }
    void GoMove()
    {
        AudioController._instance.PlayDieAudio();
        float randForce = Random.Range(randForceMin, randForceMax);
        GetComponent<Rigidbody2D>().AddForce(   new Vector2( gameObject.transform.up.x,gameObject.transform.up.y)   * randForce);
        InvokeRepeating("isOver", 1f, 0.2f);

    }

    void isOver()
    {
        if(GetComponent<SpriteRenderer>().sprite.name == "rest" || GetComponent<SpriteRenderer>().sprite.name == "highRest")
        {
            isMoveOver = true;
            GameController._instance.playerOrEnemy = 0;
            GameController._instance.bouts += 1;
            CancelInvoke();
        }
    }

}

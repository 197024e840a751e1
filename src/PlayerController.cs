/*
 * Plays one player shot through stages raised by clicks: 0 slides the piece between the table's
 * side boundaries, 1 swings an aim arrow, 2 pumps a power bar, and the third click turns the piece
 * to the arrow and launches it with force equal to the bar's height. Once launched it waits for
 * the resting sprite from FaceChange and passes the turn to the enemy; falling off the table
 * passes it too.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public int stage;

    GameObject eneryUpPosObject;
    Vector3 dir;
    GameObject playerDirObject;
    GameObject dirObject;
    GameObject dirCenterObject;
    public float moveSpeed = 2;
    public float spinSpeed = 100;
    public float upSpeed = 10;
    bool isMoveOver;
    float time;
    bool isCanTouch = true;

    bool isOffTable = false;

    // Use this for initialization
    void Start ()
    {
       eneryUpPosObject = GameObject.Find("EneryUpPos");
        playerDirObject = transform.FindChild("playerDir").gameObject;
        playerDirObject.SetActive(false);
        dirObject = playerDirObject.transform.FindChild("dir").gameObject;
        dirCenterObject = playerDirObject.transform.FindChild("dirCenter").gameObject;
        dir = new Vector3(1, 0, 0);

    }

    void KillMyself()
    {
        
        GameController._instance.playerOrEnemy = 1;
        isMoveOver = true;

        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update ()
    {
        if (gameObject.transform.position.y >= 5.75f
           || gameObject.transform.position.x <= -3.55f
           || gameObject.transform.position.x >= 3.55f)
        {
            if (!isOffTable)
            {
                if (!isMoveOver)
                {
                    // Passes the turn to the enemy after 1 s; isOffTable makes sure this fires only
                    // once.
                    Invoke("KillMyself", 1);
                    isOffTable = true;
                    AudioController._instance.PlayDieAudio();
                }
                else
                {

                    // Already at rest, so the turn was handed over and the piece is just removed.
                    AudioController._instance.PlayDieAudio();
                    Destroy(gameObject);
                }
                gameObject.SetActive(false);
            }

        }

        if (stage == 0 && isCanTouch)
        {

            gameObject.transform.Translate(dir * moveSpeed * Time.deltaTime);
            // Setting dir from the absolute x keeps the bounce from flipping back and forth while
            // the piece is still past the boundary.
            if (gameObject.transform.position.x < GameController._instance.boundary_left_x  )
            {
                dir = new Vector3(Mathf.Abs(  dir.x), 0, 0);
            }
            if (gameObject.transform.position.x > GameController._instance.boundary_right_x  )
            {
                dir = new Vector3(-Mathf.Abs(  dir.x), 0, 0);
            }
        }

        if (stage == 1 && isCanTouch)
        {
            playerDirObject.SetActive(true);
            Vector3 center = dirCenterObject.transform.position;
            dirObject.transform.RotateAround(center, new Vector3(0, 0, 1), Time.deltaTime * spinSpeed  );
            // rotation.z is the quaternion component, the sine of half the angle, so ±0.55 turns
            // the swing at roughly ±67 degrees.
            if(dirObject.transform.rotation.z < -0.55f)
            {
                spinSpeed = Mathf.Abs(spinSpeed);
            }

            if(dirObject.transform.rotation.z > 0.55f)
            {
                spinSpeed = -Mathf.Abs(spinSpeed);
            }

        }

        if (stage == 2 && isCanTouch)
        {
            GameObject dirPosObject = playerDirObject.transform.FindChild("dirPos").gameObject;
            dirPosObject.SetActive(false);
            spinSpeed = 0;
            // Bounces the bar's y scale between 0 and 500; the lower check looks one step ahead so
            // a downward step never takes it below zero.
            if(eneryUpPosObject.transform.localScale.y >= 500)
            {
                upSpeed = -Mathf.Abs(upSpeed);
            }
            if (eneryUpPosObject.transform.localScale.y - Mathf.Abs(upSpeed) * Time.deltaTime <= 0)
            {
                upSpeed = Mathf.Abs(upSpeed);
            }
            eneryUpPosObject.transform.localScale = new Vector3(eneryUpPosObject.transform.localScale.x, eneryUpPosObject.transform.localScale.y + upSpeed * Time.deltaTime, eneryUpPosObject.transform.localScale.z);
        }
        if (Input.GetMouseButtonDown(0) && isCanTouch)
        {
            AudioController._instance.PlayDieAudio();
            // A click in stage 1 also nudges the bar by one frame's step before stage 2 starts.
            if (stage == 1)
            {
                eneryUpPosObject.transform.localScale = new Vector3(eneryUpPosObject.transform.localScale.x, eneryUpPosObject.transform.localScale.y + upSpeed * Time.deltaTime, eneryUpPosObject.transform.localScale.z);
            }

            if(stage == 2)
            {
                dirObject.SetActive(false);
                // The piece takes the arrow's rotation so transform.up points where the arrow
                // aimed; the bar's y scale, up to about 500, becomes the force.
                transform.localRotation = dirObject.transform.localRotation;
                GetComponent<Rigidbody2D>().AddForce(new Vector2(gameObject.transform.up.x, gameObject.transform.up.y) * eneryUpPosObject.transform.localScale.y);
                // Turning isCanTouch off stops all stage handling and clicks for this piece and
                // starts the time counter.
                isCanTouch = false;
            }
            stage++;
        }
        
        if (!isCanTouch)
        {
            time += Time.deltaTime;
        }

        // The half-second wait lets FaceChange see the piece moving; until its next tick the
        // sprite can still read rest from before the shot.
        if (stage == 3 && !isMoveOver && time > 0.5f)
        {
            if (GetComponent<SpriteRenderer>().sprite.name == "rest" || GetComponent<SpriteRenderer>().sprite.name == "highRest")
            {
                isMoveOver = true;
                GameController._instance.playerOrEnemy = 1;
            }
        }
    }
}

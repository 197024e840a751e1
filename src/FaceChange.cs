/*
 * Every changeRate seconds compares the position with the last sample and shows tran if it moved
 * or rest if it stayed still; PlayerController and EnemyController read those sprite names to tell
 * when a shot has stopped.
 */
using UnityEngine;

public class FaceChange : MonoBehaviour {
    Vector3 pos;
    public Sprite tran;
    public Sprite rest;
    public Sprite highRest;
    public float changeRate;
    SpriteRenderer nowRenderer;
    // Use this for initialization
    void Start ()
    {
        nowRenderer = GetComponent<SpriteRenderer>();
        if (gameObject.tag == "Enemy")
        {
            nowRenderer.color = Color.green;
        }
        else
        {
            nowRenderer.color = Color.gray;
        }
        pos = transform.position;
        InvokeRepeating("beginChange", 0, changeRate);
    }
	
	// Update is called once per frame
	void Update () {
        if(transform.gameObject.transform.position.y >= 4.7f)
        {
            // Replaces the field itself, so after once reaching y 4.7 the resting face stays
            // highRest.
            rest = highRest;
        }
	}

    void beginChange()
    {
        
        if(transform.position != pos)
        {
            nowRenderer.sprite = tran;
            pos = transform.position;
            
        }

        else
        {
            nowRenderer.sprite = rest;
        }
    }

}

/*
 * Every frame moves each enemy object along (1, -1), and once one passes x 6 or falls below y -10
 * puts it back at the upper left with a random whole offset from -2 to 2 on both axes, e.g. off 1
 * gives (-9, 8, 0).
 */
using UnityEngine;

public class BackGround : MonoBehaviour {
    public GameObject[] enemy;
    Vector3 dir;
    // Use this for initialization
    void Start ()
    {
        dir = new Vector3(1, -1, 0);
    }
	
	// Update is called once per frame
	void Update () {
        foreach (GameObject go in enemy)
        {
            float randomSpeed =Random.Range(1,2);
            go.transform.Translate(dir * Time.deltaTime * randomSpeed);
            if (go.transform.position.x > 6 || go.transform.position.y < -10)
            {

                float off = Random.Range(-2, 3);
                go.transform.localPosition = new Vector3(-10 + off, 7 + off, 0);
            }
        }
	
	}
}

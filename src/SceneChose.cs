/*
 * Sets up the level menu: three group buttons each hide the groups and show their own row of level
 * buttons, and every level button loads the scene named by its own name. Level buttons are enabled
 * only when their name, read as a number, is at most the unlocked level saved for that group, with
 * defaults 1, 7 and 13.
 */
using UnityEngine;
using UnityEngine.UI;
public class SceneChose : MonoBehaviour {
    public Button play1;
    public Button play2;
    public Button play3;
    public GameObject back;
    public Button[] btn1;
    public Button[] btn2;
    public Button[] btn3;

    // Use this for initialization
    void Start ()
    {
        int checkpoint1 = PlayerPrefs.GetInt("checkPoint1",1);
        int checkpoint2 = PlayerPrefs.GetInt("checkPoint2", 7);
        int checkpoint3 = PlayerPrefs.GetInt("checkPoint3", 13);

        play1.onClick.AddListener(GoPlay1);
        play2.onClick.AddListener(GoPlay2);
        play3.onClick.AddListener(GoPlay3);
        //访问的时候：修改闭包变量的值
        for (int i = 0 ; i < btn1.Length; i++)
        {
            // The copy gives each lambda its own index; capturing i directly would leave every
            // listener with the loop's final value.
            int index = i; // 定义局部变量
            btn1[index].onClick.AddListener(()=> { OnClick(btn1[index].name); });
            btn2[index].onClick.AddListener(() => { OnClick(btn2[index].name); });
            btn3[index].onClick.AddListener(() => { OnClick(btn3[index].name); });

            // int.Parse needs each button's name to be a plain number; btn2 and btn3 are indexed
            // by btn1's length, so they need at least as many buttons.
            if ( int.Parse( btn1[i].name ) <= checkpoint1)
            {
                btn1[i].interactable = true;
            }
            else
            {
                btn1[i].interactable = false;
            }

            print(checkpoint2);
            if (int.Parse(btn2[i].name) <= checkpoint2)
            {
                btn2[i].interactable = true;
            }
            else
            {
                btn2[i].interactable = false;
            }
            if (int.Parse(btn3[i].name) <= checkpoint3)
            {
                btn3[i].interactable = true;
            }
            else
            {
                btn3[i].interactable = false;
            }

        }

    }

    void OnClick(string sceneName)
    {
        Application.LoadLevel(sceneName);
        
    }

    void GoPlay1()
    {
        
        PlayActivityFalse();
        foreach (Button btn in btn1)
        {
            btn.gameObject.SetActive(true);
        }
    }
    void GoPlay2()
    {
        PlayActivityFalse();
        foreach (Button btn in btn2)
        {
            btn.gameObject.SetActive(true);
        }
    }
    void GoPlay3()
    {
        PlayActivityFalse();
        foreach (Button btn in btn3)
        {
            btn.gameObject.SetActive(true);
        }
    }

    void PlayActivityFalse()
    {
        play1.gameObject.SetActive(false);
        play2.gameObject.SetActive(false);
        play3.gameObject.SetActive(false);
        // back is shown in place of the group buttons.
        back.SetActive(true);
    }


    // Update is called once per frame
    void Update () {
	
	}
}

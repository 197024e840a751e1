/*
 * Tracks the current level number and handles leaving it: GoNext loads the next build index, or
 * returns to the menu when sceneNum is a multiple of sceneMaxNum, and GoBack shows an ad through
 * the Android activity and loads scene 0. The back key asks the activity to hide its ad and quits
 * the app when hideSpotAd returns false.
 */
using UnityEngine;

public class SceneController : MonoBehaviour {
    AndroidJavaClass mAndroidJavaClass;
    AndroidJavaObject mAndroidJavaObject;

    public static SceneController _instance;

    public int sceneNum = 1;
    public int sceneMaxNum = 6;

    void Awake()
    {
        _instance = this;
        // Gets the running activity from the UnityPlayer class so the Call lines can reach its
        // methods.
        mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
    }




    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!mAndroidJavaObject.Call<bool>("hideSpotAd"))
            {
                //退出应用
                mAndroidJavaObject.Call("exitApp");
                Application.Quit();
            }
        }
        if (Input.GetKeyDown(KeyCode.Home))
        {
            if (!mAndroidJavaObject.Call<bool>("hideSpotAd"))
            {
            }
        }
    }

    public void GoBack()
    {
        mAndroidJavaObject.Call("showSpotAd");
        Application.LoadLevel(0);

    }

    public void GoNext( )
    {

        // Example with sceneMaxNum 6: level 6 or 12 goes back to the menu, level 4 loads build
        // index 5.
        if(sceneNum % sceneMaxNum == 0)
        {
            GoBack();
        }
        else
        {
            sceneNum += 1;
            Application.LoadLevel(sceneNum);
        }
    }
}
//广告部分：
public class YoumiAd : MonoBehaviour
{
    AndroidJavaClass mAndroidJavaClass;
    AndroidJavaObject mAndroidJavaObject;
    // Use this for initialization
    void Start()
    {
        // Same back-key handling as SceneController, set up in Start rather than Awake.
        mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");

    }

    // Update is called once per frame
    void Update()
    {
        //安卓系统上面，Android的返回键对应于Unity的Escape键
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!mAndroidJavaObject.Call<bool>("hideSpotAd"))
            {
                //退出应用
                mAndroidJavaObject.Call("exitApp");
                Application.Quit();
            }
        }
        if (Input.GetKeyDown(KeyCode.Home))
        {
            if (!mAndroidJavaObject.Call<bool>("hideSpotAd"))
            {
               
            }
        }

    }
}

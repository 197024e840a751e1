using UnityEngine;

/// <summary>
/// Single shared audio source; every character event plays this same clip, so replacing it changes
/// all sound cues at once.
/// </summary>
public class AudioController : MonoBehaviour {

    public static AudioController _instance;

    void Awake()
    {
        // Last instance to wake wins; other scripts reach the clip only through this static.
        _instance = this;
    }

    public void PlayDieAudio()
    {
        GetComponent<AudioSource>().Play();
    }


    // Update is called once per frame
    void Update () {
	
	}
}

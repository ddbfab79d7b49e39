/*
 * Plays the button click sound from one persistent instance and keeps its mute state in step with
 * the PlayerPrefs "Sound" key, where 1 means muted and 0 or a missing key means audible.
 */
using UnityEngine;

public class KlikSounds : MonoBehaviour {

    public static KlikSounds instance {get; private set;}
    AudioSource sound;
    private bool mute;

    private void Awake()
    {
        sound = GetComponent<AudioSource>();
        //Singleton
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        mute = false;

        //Cek if PlayerPrefs = 1
        if (PlayerPrefs.GetInt("Sound",0) == 1) {
            sound.mute = true;
            mute = true;
        }

    }

    private void Update() {
        // Polled every frame so a change to the key made elsewhere applies at once; mute records
        // the state last applied, so the AudioSource is only touched when the key changes.
        if (PlayerPrefs.GetInt("Sound", 0) == 1 && !mute) {
            mute = true;
            sound.mute = true;
        } else if (PlayerPrefs.GetInt("Sound", 0) == 0 && mute) {
            mute = false;
            sound.mute = false;
        }
    }

    public void Klik() {
        sound.Play();
    }
}

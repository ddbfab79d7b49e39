/*
 * On the player's first entry into this trigger, releases the gas and brake inputs, plays a sound
 * and shows the score. It then marks the run finished and stores a new high score if it beats the
 * saved one.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishContoller : MonoBehaviour {

    AudioSource sound;
    [SerializeField]
    private Text finishscore;

    private int tempScore;
    private bool isTriger;
	// Use this for initialization
	void Start () {
        isTriger = false;
        sound = GetComponent<AudioSource>();
	}

    private void OnTriggerEnter2D(Collider2D other)
    {

        // isTriger makes this run only once, even if the player collider enters again.
        if (other.tag == "PlayerCollider" && !isTriger) {
            isTriger = true;
            ResetInput();

            sound.Play();
            finishscore.text = "Score : " + GlobalValues.inc.getScore().ToString();

            //Set bool to true
            GlobalValues.inc.setFinish(true);

            //Set save local storage
            if (GlobalValues.inc.getScore() > int.Parse(GlobalValues.inc.getTempScore()))
            {
                // Example: a score of 40 against a stored TempScore of "25" writes Highscore "40",
                // then copies it into TempScore so the next comparison uses 40.
                PlayerPrefs.SetString("Highscore", GlobalValues.inc.getScore().ToString());
                GlobalValues.inc.setTempScore();
            }
            
        }
    }

    //Reset Button GAs and Break
    private void ResetInput() {
        GameManager.inc.setGas(false);
        GameManager.inc.setBreak(false);
    }
}

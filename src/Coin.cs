/*
 * When a collider tagged "Coin" is entered before game over or finish, plays a sound, hides that
 * coin and adds 5 to the shared score.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

    AudioSource coinSound;

	// Use this for initialization
	void Start () {
        coinSound = GetComponent<AudioSource>();
	}
	
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish() && other.tag == "Coin") {
            coinSound.Play();
            other.gameObject.SetActive(false);
            GlobalValues.inc.AddScore(5);
        }
    }
}

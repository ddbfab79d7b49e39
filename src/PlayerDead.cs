/*
 * The first collision with an object tagged "Tile" ends the run and, if the score beats the saved
 * TempScore, stores it as the new high score.
 */
using UnityEngine;

public class PlayerDead : MonoBehaviour {

    private bool isTriger;

    private void OnCollisionEnter2D(Collision2D ground)
    {
        if (ground.gameObject.tag == "Tile" && !isTriger) {
            isTriger = true;
            GlobalValues.inc.setGameover(true);

            //Set save local storage
            if (GlobalValues.inc.getScore() > int.Parse(GlobalValues.inc.getTempScore()))
            {
                PlayerPrefs.SetString("Highscore", GlobalValues.inc.getScore().ToString());
                GlobalValues.inc.setTempScore();
            }
            
        }
    }

}

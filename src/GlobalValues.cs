/*
 * Holds the run state shared across scenes: the finish, game over and playing flags plus the
 * score, in one instance kept alive through scene loads. The best score is kept in PlayerPrefs as
 * a string under "Highscore", with a copy under "TempScore" that other scripts compare against.
 */
using UnityEngine;

public class GlobalValues : MonoBehaviour {

    private bool isFinish;
    private bool isGameover;
    private bool isPlay;

    private int score;

    public static GlobalValues inc { get; private set; }

    private void Awake() {
        //Singleton
        if (!inc)
        {
            inc = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Reset() {
        //Reset All Params
        isFinish = false;
        isGameover = false;
        isPlay = false;
        score = 0;
    }

    public void setFinish(bool isFinish) {
        this.isFinish = isFinish;
    }

    public void setGameover(bool isGameover) {
        this.isGameover = isGameover;
    }

    public void setPlay(bool isPlay) {
        this.isPlay = isPlay;
    }

    public void AddScore(int nilai) {
        score += nilai;
    }

    //Save TempScore
    public void setTempScore() {
        // After a new high score this makes TempScore equal to Highscore, so later runs compare
        // against it.
        PlayerPrefs.SetString("TempScore", PlayerPrefs.GetString("Highscore"));
    }

    //Getter
    public bool IsFinish() {
        return isFinish;
    }

    public bool IsGameover() {
        return isGameover;
    }

    public bool IsPlay() {
        return isPlay;
    }

    public int getScore() {
        return score;
    }


    //TempScore Getter
    public string getTempScore() {
        // Returns "0" when no TempScore has been saved, so a first run compares its score against
        // 0.
        return PlayerPrefs.GetString("TempScore","0");
    }
}

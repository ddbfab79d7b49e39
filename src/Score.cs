/*
 * Keeps the Text's starting content as a prefix and appends the current score each frame, so a
 * prefix of "Score: " with a score of 15 shows "Score: 15".
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

    private Text txtScore;
    private string scores;

    private void Start()
    {
        txtScore = GetComponent<Text>();
        scores = txtScore.text;
        setScore();
    }

    // Update is called once per frame
    void Update()
    {
        setScore();
    }

    public void setScore() {
        txtScore.text = scores + GlobalValues.inc.getScore().ToString();
    }

}

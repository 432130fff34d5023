/*
 * Tracks the current run's score. Start loads the stored high score and resets the saved Score to
 * 0. addScore raises the high score when it is beaten and writes both values to PlayerPrefs, where
 * the lose screen reads them, and Update redraws the label.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreController : MonoBehaviour
{
    public int score = 0;
    public int highScore = 0;
    public GameObject scoreObj;
    private TextMeshProUGUI tmp;
    void Start()
    {
        tmp = GetComponent<TextMeshProUGUI>();
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        PlayerPrefs.SetInt("Score", 0);
    }
    void Update()
    {
        tmp.SetText("Score: " + score + "    High Score: "+ highScore);       
    }
    public void addScore(int add)
    {
        score += add;
        if(score > highScore)
        {
            highScore = score;
        }
        PlayerPrefs.SetInt("HighScore", highScore);
        PlayerPrefs.SetInt("Score", score);

    }
}

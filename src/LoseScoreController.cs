/*
 * Shows the last run's score and the high score, both read once from PlayerPrefs in Start, and
 * redraws the text label every frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class LoseScoreController : MonoBehaviour
{
    public int score = 0;
    public int highScore = 0;
    public GameObject scoreObj;
    private TextMeshProUGUI tmp;
    void Start()
    {
        tmp = GetComponent<TextMeshProUGUI>();
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        score = PlayerPrefs.GetInt("Score", 0);
    }
    void Update()
    {
        tmp.SetText("Score: " + score + "    High Score: "+ highScore);
    }
}

/*
 * Shows the score that PlayerPrefs holds from the last game and the stored highscore, raising the
 * highscore first when the score beats it. RestartGame loads build index 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HighscoreSystem : MonoBehaviour
{
    public Text scoreText;
    public Text highscoreText;

    private int score;
    private int highscore;
    // Start is called before the first frame update
    void Start()
    {
        // A key that is missing reads as 0.
        score = PlayerPrefs.GetInt("Score");
        highscore = PlayerPrefs.GetInt("Highscore");

        if (score > highscore)
        {
            PlayerPrefs.SetInt("Highscore", score);
            highscore = score;
        }

        scoreText.text = "Score: " + score;
        highscoreText.text = "Highscore: " + highscore;
    }

    public void RestartGame()
    {
        SceneManager.LoadScene(0);
    }
}

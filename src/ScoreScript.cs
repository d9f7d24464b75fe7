/*
 * Runs the HUD countdown and score. The timer starts at timeToGameOver, turns red under 3 seconds,
 * and at zero the score is saved to PlayerPrefs and the next build-index scene loads. R reloads
 * the current scene. Health adds time and points on kills.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreScript : MonoBehaviour
{
    public Text scoreText;
    public Text timerText;
    public float timer;
    public int score = 0;
    public float timeToGameOver = 10.0f;
    // Start is called before the first frame update
    void Start()
    {
        timer = timeToGameOver;
        // Adding 0 only writes the initial score text.
        AdjustScore(0);
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        // F0 rounds, so 0.4 s left shows as 0.
        timerText.text = "Timer: " + timer.ToString("F0");

        if (timer <= 0.0f)
        {
            // game over
            PlayerPrefs.SetInt("Score", score);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else if (timer <= 3.0f)
        {
            timerText.color = Color.red;
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    public void GameOver()
    {
        PlayerPrefs.SetInt("Score", score);
        // Loads the build index equal to the number of loaded scenes, 1 when one scene is loaded.
        SceneManager.LoadScene(SceneManager.sceneCount);
    }

    public void AdjustScore(int adj)
    {
        score += adj;
        scoreText.text = "Score: " + score;
    }
}

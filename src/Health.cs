/*
 * Tracks hit points for players and enemies, caps them at maxHealth and mirrors them to an
 * optional slider. The change that takes health from above zero to zero or below kills: an enemy
 * may drop a random prefab, adds 5 seconds and a point to the Canvas ScoreScript, and is
 * destroyed; the player calls GameOver.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    public int curHealth = 100;
    public int maxHealth = 100;
    public int chanceOfDrop = 10;
    public Slider healthbar;
    public GameObject[] dropPrefabs;
    public AudioClip hitClip;

    // private variables
    private AudioSource audioSrc;
    private ScoreScript scoreScript;
    // Start is called before the first frame update
    void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        scoreScript = GameObject.Find("Canvas").GetComponent<ScoreScript>();
        if (healthbar != null)
        {
            healthbar.maxValue = maxHealth;
            healthbar.value = curHealth;
        }
    }

    public void AdjustHealth(int adj)
    {

        if (tag == "Player" && adj < 0)
        {
            audioSrc.PlayOneShot(hitClip, 0.9f);
        }
        curHealth += adj;

        if (curHealth > maxHealth)
        {
            curHealth = maxHealth;
        } else if (curHealth <= 0 && curHealth - adj > 0)
        {
            if (tag == "Enemy")
            {
                // Range(0, 100) yields 0..99, so the drop chance is chanceOfDrop percent.
                if (Random.Range(0, 100) < chanceOfDrop)
                {
                    Instantiate(dropPrefabs[Random.Range(0, dropPrefabs.Length)], transform.position, Quaternion.identity);
                }

                // award points to player score and timer
                scoreScript.timer += 5.0f;
                scoreScript.AdjustScore(1);

                Destroy(gameObject);
            }
            else if (tag == "Player")
            {
                scoreScript.GameOver();
            }
        }
        if (healthbar != null)
        {
            healthbar.value = curHealth;
        }
    }
}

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
        // The health bar is set before clamping, so an overheal can show above maxHealth until the
        // next change.
        curHealth += adj;
        if (healthbar != null)
        {
            healthbar.value = curHealth;
        }

        if (curHealth > maxHealth)
        {
            curHealth = maxHealth;
        } else if (curHealth <= 0)
        {
            if (tag == "Enemy")
            {
                // Random.Range(0, 100) gives 0 to 99, so with chanceOfDrop 10 the check passes for
                // 11 of 100 values.
                int rand = Random.Range(0, 100);
                if (rand <= chanceOfDrop)
                {
                    // dropPrefabs must be non-empty whenever the drop roll succeeds.
                    Instantiate(dropPrefabs[Random.Range(0, dropPrefabs.Length)], transform.position, Quaternion.identity);
                }

                // award points to player score and timer
                scoreScript.timer += 5.0f;
                scoreScript.AdjustScore(1);

                // Score and time are awarded before Destroy; the object stays alive until the end
                // of the frame, so a second lethal hit in the same frame can award points again.
                Destroy(gameObject);
            }
            else if (tag == "Player")
            {
                scoreScript.GameOver();
            }
        }
    }
}

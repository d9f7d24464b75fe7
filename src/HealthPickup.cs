using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    public int healthAmount = 25;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Only objects tagged Player collect health; healing above maxHealth is clamped by
            // Health.
            other.GetComponent<Health>().AdjustHealth(healthAmount);

            Destroy(gameObject);
        }
    }
}

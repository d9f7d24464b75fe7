using UnityEngine;

public class AmmoPickup : MonoBehaviour
{
    public int ammoAmount = 100;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Only objects tagged Player collect ammo; any other trigger leaves the pickup in place.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<TankShooting>().AdjustAmmo(ammoAmount);

            Destroy(gameObject);
        }
    }
}

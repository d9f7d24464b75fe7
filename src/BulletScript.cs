/*
 * On touching any trigger not tagged Bullet, the bullet deals 10 damage to Enemy or Player targets
 * and destroys itself.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Bullet")
        {
            if (other.tag == "Enemy" || other.tag == "Player")
            {
                other.GetComponent<Health>().AdjustHealth(-10);
            }

            Destroy(gameObject);
        }
    }
}

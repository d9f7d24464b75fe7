/*
 * Moves an enemy straight toward the player while facing it, until it is within stopDist. While in
 * range it holds still and fires a bullet each time its cooldown timer runs out.
 */
using UnityEngine;

public class FollowEnemy : MonoBehaviour
{
    public Transform player;
    public float speed = 3.5f;
    public float stopDist = 2f;
    public float shootWait = 1f;
    public GameObject shootObj;
    public GameObject bulletPrefab;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // The first shot waits 5 seconds; later shots wait shootWait.
        timer = 5.0f;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Vector3.MoveTowards(transform.position, player.position, speed * Time.deltaTime);

        transform.LookAt(player.position);

        timer -= Time.deltaTime;

        float dist = Vector3.Distance(transform.position, player.position);
        if (dist <= stopDist)
        {
            if (timer <= 0.0f)
            {
                Shoot();
                timer = shootWait;
            }

            // Discards the step computed above, so the enemy stays put while in range.
            pos = transform.position;
        }
        transform.position = pos;
    }

    void Shoot()
    {
        GameObject bullet = Instantiate(bulletPrefab, shootObj.transform.position, Quaternion.identity);
        // The bullet flies along the enemy's facing, which LookAt has just pointed at the player.
        bullet.GetComponent<Rigidbody>().AddForce(transform.forward * 1000);
        Destroy(bullet, 5.0f);
    }
}

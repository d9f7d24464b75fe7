/*
 * Steers an enemy along the NavMesh toward the player every frame while facing the player. It
 * fires whenever it is within the agent's stopping distance and its cooldown has run out.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavEnemy : MonoBehaviour
{
    private NavMeshAgent nav;

    /// <summary>
    /// Starts at 0, so the first shot comes as soon as the enemy is in range.
    /// </summary>
    private float timer;
    public float shootWait = 1f;
    public GameObject shootObj;
    public GameObject bulletPrefab;
    public Transform player;
    // Start is called before the first frame update
    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        nav.SetDestination(player.position);
        transform.LookAt(player.position);

        timer -= Time.deltaTime;

        float dist = Vector3.Distance(transform.position, player.position);
        // Range is the agent's own stoppingDistance, where it stops advancing.
        if (dist <= nav.stoppingDistance)
        {
            if (timer <= 0)
            {
                Shoot();
                timer = shootWait;
            }
        }
    }

    void Shoot()
    {
        GameObject bullet = Instantiate(bulletPrefab, shootObj.transform.position, Quaternion.identity);
        bullet.GetComponent<Rigidbody>().AddForce(transform.forward * 360.0f);
        Destroy(bullet, 5.0f);
    }
}

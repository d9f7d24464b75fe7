using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject prefabToSpawn;
    public float spawnInterval = 2.0f;
    private float timer = 0.0f;
    public GameObject[] spawnPoints;
    public string spawnpointTag;
    // Start is called before the first frame update
    void Start()
    {
        // Spawn points are gathered once at start; points added later are ignored, and an empty
        // result makes the index lookup fail.
        spawnPoints = GameObject.FindGameObjectsWithTag(spawnpointTag);
        timer = spawnInterval;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0.0f)
        {
            // The pick is uniform across spawn points, and overlapping enemies are possible.
            Instantiate(prefabToSpawn,
              spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position,
              Quaternion.identity);
            timer = spawnInterval;
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

public class EnemySpawner : MonoBehaviour {
    public GameObject enemyPrefab;
    public GameObject[] spawnPoints;
    private float timer;
    public float spawnInterval = 2f;  // 2 másodpercenként spawnolunk

    void Start() {
        timer = spawnInterval;
    }

    void Update() {
        timer -= Time.deltaTime;
        if (timer <= 0f) {
            // Random.Range with int arguments excludes the max, so indices 0-3 are picked;
            // spawnPoints needs at least four entries or this throws.
            Instantiate(enemyPrefab, spawnPoints[Random.Range(0, 4)].transform.position, Quaternion.identity); // Random spawn point
            print("TEST");
            // Resetting to the full interval drops any overshoot, so spawns drift slightly later
            // than exact multiples.
            timer = spawnInterval;  // Timer alaphelyzetbe állítása
        }
    }
}

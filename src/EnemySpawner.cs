/*
 * Counts a timer down each frame and, at zero, spawns one enemy at a random spawn point, then
 * restarts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemySpawner : MonoBehaviour {
    public GameObject enemyPrefab;
    public GameObject[] spawnPoints;
    private float timer;
    public float spawnInterval = 2f;  // 2 másodpercenként spawnolunk

    void Start() {
        // The first enemy appears only after one full interval.
        timer = spawnInterval;
    }

    void Update() {
        timer -= Time.deltaTime;
        if (timer <= 0f) {
            // Integer Random.Range excludes its upper bound, so the index stays within the array.
            Instantiate(enemyPrefab, spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position, Quaternion.identity); // Random spawn point
            print("TEST");
            timer = spawnInterval;  // Timer alaphelyzetbe állítása
        }
    }
}

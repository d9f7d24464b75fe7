// The start: does the engine's part and no more. Builds the game's two scenes in code, joins every
// script in its place, and runs frames from typed lines.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the tank game from the console: the two scene builders are registered as build indices 0
// and 1, scene 0 is loaded, and each typed line becomes frames of Engine.Step. A line "N KEY..."
// holds the listed keys for N frames, and "restart" calls RestartGame on the game-over screen.
// After either, Show prints one status line read from the current scene's Canvas object. Arena
// wires every game script to its objects and fields, turns the templates into prefabs, and places
// spawn points and two starting pickups; GameOverScreen only builds the two score texts.
SceneManager.scenes = new Action[] { Arena, GameOverScreen };
// Clears the scene, runs Arena as build index 0 and sends Start to its scripts before the first
// line is read.
Engine.Load(0);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Both scenes name an object Canvas, so Find succeeds in either; in the arena that object
    // holds a ScoreScript instead, so screen is null and "restart" falls through to the error
    // branch.
    HighscoreSystem screen = GameObject.Find("Canvas").GetComponent<HighscoreSystem>();
    if (line.Trim() == "restart" && screen != null)
    {
        screen.RestartGame();
        // The frame that loads the arena, then the new round's first frame.
        Engine.Step();
        Engine.Step();
    }
    else if (words.Length > 0 && uint.TryParse(words[0], out uint frames) && words.Skip(1).All(word => Enum.IsDefined(typeof(KeyCode), word)))
    {
        // The first word must be a non-negative frame count and every later word a KeyCode name:
        // "50 UpArrow Space" runs 50 frames holding both keys, "10" runs ten frames with none.
        KeyCode[] keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
        for (int i = 0; i < frames; i++)
        {
            // The keys held at the end of one line are the previous state for the next line's
            // first frame, so two lines of "1 Space" make GetKeyDown(Space) true only in the
            // first.
            Engine.Step(keys);
        }
    }
    else
    {
        Console.WriteLine($"cannot read '{line}': type N KEY..., or restart on the game-over screen");
        // Nothing ran, so no status line is printed.
        continue;
    }
    Console.WriteLine(Show());
}

static string Show()
{
    // The component on the Canvas tells the scenes apart: HighscoreSystem on the game-over screen,
    // ScoreScript in the arena.
    if (GameObject.Find("Canvas").GetComponent<HighscoreSystem>() is HighscoreSystem screen)
    {
        return screen.scoreText.text + " | " + screen.highscoreText.text;
    }
    ScoreScript score = GameObject.Find("Canvas").GetComponent<ScoreScript>();
    // Health is reported from the bar's slider value, not from a field of Health.
    GameObject player = GameObject.FindGameObjectWithTag("Player");
    return $"{score.scoreText.text} | {score.timerText.text} | {player.GetComponent<TankShooting>().ammoText.text} | health {player.GetComponent<Health>().healthbar.value}"
        + $" | player {player.transform.position} facing {player.transform.forward} | enemies {GameObject.FindGameObjectsWithTag("Enemy").Length}";
}

static void Arena()
{
    ScoreScript score = new GameObject("Canvas").AddComponent<ScoreScript>();
    score.scoreText = NewText("Score");
    score.timerText = NewText("Timer");

    // Templates are built in the scene like any object and only become prefabs in the loop below.
    GameObject bullet = Body("Bullet", "Bullet", 0.2f);
    bullet.AddComponent<Rigidbody>();
    bullet.AddComponent<BulletScript>();
    GameObject ammo = Body("AmmoPickup", "Untagged", 0.5f);
    ammo.AddComponent<AmmoPickup>();
    GameObject health = Body("HealthPickup", "Untagged", 0.5f);
    health.AddComponent<HealthPickup>();

    GameObject player = Body("Player", "Player", 1);
    player.AddComponent<Rigidbody>();
    player.AddComponent<AudioSource>();
    Health playerHealth = player.AddComponent<Health>();
    playerHealth.healthbar = new GameObject("Healthbar").AddComponent<Slider>();
    playerHealth.hitClip = new AudioClip();
    TankMovement movement = player.AddComponent<TankMovement>();
    movement.moveSpeed = 4;
    movement.rotationSpeed = 1.5f;
    TankScript tank = player.AddComponent<TankScript>();
    tank.force = 2500;
    tank.rotationSpeed = 45;
    TankShooting shooting = player.AddComponent<TankShooting>();
    shooting.ammoText = NewText("Ammo");
    shooting.shootClip = new[] { new AudioClip(), new AudioClip() };
    shooting.bulletPrefab = bullet;
    // The muzzle is a child of the player, 1.5 units ahead along its facing.
    shooting.shootObj = Muzzle(player);

    CameraScript camera = new GameObject("Main Camera").AddComponent<CameraScript>();
    camera.transform.position = new Vector3(0, 3, -5);
    camera.player = player.transform;

    GameObject follower = Enemy(ammo, health);
    FollowEnemy follow = follower.AddComponent<FollowEnemy>();
    // Instantiate redirects fields that point into the copied object's tree, so each spawned
    // enemy's shootObj becomes its own muzzle while bulletPrefab stays on the shared template.
    follow.shootObj = Muzzle(follower);
    follow.bulletPrefab = bullet;
    GameObject navigator = Enemy(ammo, health);
    navigator.AddComponent<NavMeshAgent>().stoppingDistance = 6;
    NavEnemy nav = navigator.AddComponent<NavEnemy>();
    nav.shootObj = Muzzle(navigator);
    nav.bulletPrefab = bullet;
    // Prefab takes each template, and its muzzle child with it, out of the scene, so it gets no
    // Start, Update or trigger calls and no tag search finds it.
    foreach (GameObject prefab in new[] { bullet, ammo, health, follower, navigator })
    {
        Engine.Prefab(prefab);
    }

    // These points must exist before EnemySpawner's array is filled below, since that array is
    // read from the scene once.
    foreach (Vector3 place in new[] { new Vector3(0, 0, 15), new Vector3(0, 0, -15), new Vector3(-15, 0, 0), new Vector3(15, 0, 0) })
    {
        new GameObject("SpawnPoint") { tag = "Respawn" }.transform.position = place;
    }
    Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
    spawner.prefabToSpawn = follower;
    spawner.spawnpointTag = "Respawn";
    EnemySpawner enemySpawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
    enemySpawner.enemyPrefab = navigator;
    enemySpawner.spawnPoints = GameObject.FindGameObjectsWithTag("Respawn");

    // The player starts at the origin facing +z, so these pickups lie 3 and 6 units straight
    // ahead.
    UnityEngine.Object.Instantiate(ammo, new Vector3(0, 0, 3), Quaternion.identity);
    UnityEngine.Object.Instantiate(health, new Vector3(0, 0, 6), Quaternion.identity);
}

static void GameOverScreen()
{
    HighscoreSystem screen = new GameObject("Canvas").AddComponent<HighscoreSystem>();
    screen.scoreText = NewText("Score");
    screen.highscoreText = NewText("Highscore");
}

static Text NewText(string name) => new GameObject(name).AddComponent<Text>();

// Two bodies touch when their centres are closer than the sum of their radii, so a 0.2 bullet
// meets a radius-1 tank within 1.2 units.
static GameObject Body(string name, string tag, float radius)
{
    var body = new GameObject(name) { tag = tag };
    body.AddComponent<Collider>().radius = radius;
    return body;
}

// Every enemy can drop both pickup templates; its behaviour script is added by the caller.
static GameObject Enemy(params GameObject[] drops)
{
    GameObject enemy = Body("Enemy", "Enemy", 1);
    enemy.AddComponent<Health>().dropPrefabs = drops;
    return enemy;
}

static GameObject Muzzle(GameObject tank)
{
    var muzzle = new GameObject("Muzzle");
    muzzle.transform.SetParent(tank.transform);
    muzzle.transform.localPosition = new Vector3(0, 0, 1.5f);
    return muzzle;
}

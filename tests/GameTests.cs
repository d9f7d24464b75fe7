/*
 * Checks the game's scripts against the stub engine by stepping frames of 0.02 s over small
 * hand-built scenes, so most expected values are frame counts times 0.02 or times a per-step
 * amount. The helpers make objects at a chosen x with an optional sphere collider, turn objects
 * into prefabs, and find fired bullets or objects still in the scene. Engine, Input, Time, Random
 * and PlayerPrefs are static and shared by all tests, which is why they run one at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test joins the few objects that its job needs, as the example's scenes do, and runs frames.
public class GameTests
{
    /// <summary>
    /// Empty builders let scripts load scene 0 or 1 without building anything; the keyless step
    /// marks the previous test's held keys as released, so a key pressed in the first Run reads as
    /// key-down. Time.time is never reset.
    /// </summary>
    public GameTests()
    {
        SceneManager.scenes = new System.Action[] { () => { }, () => { } };
        Engine.Load(0);
        Engine.Step();
    }

    static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(keys);
        }
    }

    /// <summary>
    /// With radius 0 no collider is added, so nothing ever touches the object.
    /// </summary>
    static GameObject Thing(string tag, float x = 0, float radius = 0)
    {
        var obj = new GameObject { tag = tag };
        obj.transform.position = new Vector3(x, 0, 0);
        if (radius > 0)
        {
            obj.AddComponent<Collider>().radius = radius;
        }
        return obj;
    }

    static T Add<T>(string tag = "Untagged", float x = 0, float radius = 0) where T : Component, new() => Thing(tag, x, radius).AddComponent<T>();

    /// <summary>
    /// Named so that Find("Canvas") sees it.
    /// </summary>
    static ScoreScript Canvas()
    {
        ScoreScript score = Add<ScoreScript>();
        score.gameObject.name = "Canvas";
        score.scoreText = Add<Text>();
        score.timerText = Add<Text>();
        return score;
    }

    static GameObject Muzzle(Component tank)
    {
        GameObject muzzle = new GameObject("Muzzle");
        muzzle.transform.SetParent(tank.transform);
        muzzle.transform.localPosition = new Vector3(0, 0, 1.5f);
        return muzzle;
    }

    /// <summary>
    /// The template leaves the scene, so Bullets() counts only fired copies.
    /// </summary>
    static GameObject BulletPrefab() => Engine.Prefab(Add<Rigidbody>("Bullet").gameObject);

    static Rigidbody[] Bullets() => GameObject.FindGameObjectsWithTag("Bullet").Select(bullet => bullet.GetComponent<Rigidbody>()).ToArray();

    static int Scene() => SceneManager.GetActiveScene().buildIndex;

    static bool InScene(Component part) => GameObject.FindGameObjectsWithTag(part.tag).Contains(part.gameObject);

    [Fact]
    public void TankScriptPushesAlongItsFacingTurnsAndEndsTheGameBelowTheArena()
    {
        Canvas();
        TankScript tank = Add<TankScript>("Player");
        Rigidbody body = tank.gameObject.AddComponent<Rigidbody>();
        tank.force = 1000;
        tank.rotationSpeed = 90;
        Run(1, KeyCode.UpArrow);
        // 0.4 is 1000 × 0.02 × 0.02 at the Rigidbody's mass of 1.
        Assert.Equal(0.4f, body.velocity.z, 4);
        // 50 frames are 1 s, and 90 degrees a second turns the facing from +z to +x; the next 50
        // with LeftArrow turn it back.
        Run(50, KeyCode.RightArrow);
        Assert.Equal(1, tank.transform.forward.x, 3);
        Run(50, KeyCode.LeftArrow);
        Assert.Equal(1, tank.transform.forward.z, 3);

        tank.transform.position = new Vector3(0, -101, 0);
        Run(1);
        Assert.Equal(1, Scene());
    }

    [Fact]
    public void TankMovementMovesAtMoveSpeedAndTurnsEachPhysicsStep()
    {
        TankMovement tank = Add<TankMovement>();
        tank.gameObject.AddComponent<Rigidbody>();
        tank.moveSpeed = 5;
        tank.rotationSpeed = 3;
        // 5 × 0.02 × 10 frames is 1 unit along +z; 3 degrees in each of 30 steps is 90, facing +x.
        Run(10, KeyCode.UpArrow);
        Assert.Equal(1, tank.transform.position.z, 3);
        Run(30, KeyCode.RightArrow);
        Assert.Equal(1, tank.transform.forward.x, 3);
    }

    [Fact]
    public void TankShootingFiresOneBulletFromTheMuzzleAlongTheFacingWhileAmmoLasts()
    {
        TankShooting gun = Add<TankShooting>("Player");
        gun.gameObject.AddComponent<AudioSource>();
        gun.ammoText = Add<Text>();
        gun.shootClip = new[] { new AudioClip() };
        gun.bulletPrefab = BulletPrefab();
        gun.shootObj = Muzzle(gun);
        gun.transform.forward = new Vector3(1, 0, 0);
        // Space is held three frames but is key-down only in the first, so one bullet fires from
        // the muzzle at x 1.5; bodies move before Update, so it moves 35 × 0.02 = 0.7 only in the
        // two later frames.
        Run(3, KeyCode.Space);
        Rigidbody bullet = Assert.Single(Bullets());
        Assert.Equal(35, bullet.velocity.x, 3);
        Assert.Equal(1.5f + 0.7f * 2, bullet.transform.position.x, 3);
        Assert.Equal("AMMO: 99 / 100", gun.ammoText.text);

        // The keyless frame makes the next Space a fresh press; with no ammo it must fire nothing.
        gun.ammo = 0;
        Run(1);
        Run(1, KeyCode.Space);
        Assert.Single(Bullets());
    }

    [Fact]
    public void PickupsGoToThePlayerUpToTheMaximumAndNotToAnEnemy()
    {
        Canvas();
        // The radius-1 player overlaps both pickups at x 0, raising ammo from 50 and health from
        // 90 to 100; the enemy at x 10 overlaps only the pickup there, which must survive.
        Health health = Add<Health>("Player", 0, 1);
        health.curHealth = 90;
        TankShooting gun = health.gameObject.AddComponent<TankShooting>();
        gun.ammoText = Add<Text>();
        gun.ammo = 50;
        AmmoPickup ammo = Add<AmmoPickup>("Untagged", 0, 0.5f);
        HealthPickup heal = Add<HealthPickup>("Untagged", 0, 0.5f);
        Add<Health>("Enemy", 10, 1);
        AmmoPickup left = Add<AmmoPickup>("Untagged", 10, 0.5f);
        Run(1);
        Assert.Equal(100, gun.ammo);
        Assert.Equal(100, health.curHealth);
        Assert.False(InScene(ammo) || InScene(heal));
        Assert.True(InScene(left));
    }

    [Fact]
    public void BulletsTakeTenHealthFromEnemiesAndThePlayerAndPassThroughBullets()
    {
        Canvas();
        Health enemy = Add<Health>("Enemy", 0, 1);
        Health player = Add<Health>("Player", 10, 1);
        player.gameObject.AddComponent<AudioSource>();
        // Each 0.2 bullet overlaps the body at its x; the two at x 20 overlap only each other and
        // must stay.
        BulletScript[] bullets = { Add<BulletScript>("Bullet", 0, 0.2f), Add<BulletScript>("Bullet", 10, 0.2f), Add<BulletScript>("Bullet", 20, 0.2f), Add<BulletScript>("Bullet", 20, 0.2f) };
        Run(1);
        Assert.Equal(90, enemy.curHealth);
        Assert.Equal(90, player.curHealth);
        Assert.Equal(new[] { false, false, true, true }, bullets.Select(InScene));
    }

    [Fact]
    public void AKillAwardsScoreAndTimeOnceAndDropsChanceOfDropTimesInAHundred()
    {
        ScoreScript score = Canvas();
        GameObject drop = Engine.Prefab(Thing("Drop"));
        foreach (int chance in new[] { 100, 0 })
        {
            Health enemy = Add<Health>("Enemy", 0, 1);
            enemy.curHealth = 10;
            enemy.chanceOfDrop = chance;
            enemy.dropPrefabs = new[] { drop };
            // Both bullets overlap the enemy in the same frame, yet the score must rise by one per
            // kill, 2 over both rounds.
            Add<BulletScript>("Bullet", 0, 0.2f);
            Add<BulletScript>("Bullet", 0.5f, 0.2f);
            // With this seed the drop roll is 0, the lowest it can be.
            Random.InitState(146);
            Run(1);
            Assert.False(InScene(enemy));
        }
        Assert.Equal(2, score.score);
        Assert.Equal(20 - 0.04f, score.timer, 3);
        // Only the chance-100 round drops; chance 0 gives nothing even at the lowest roll.
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
    }

    [Fact]
    public void ThePlayersBarStopsAtMaxHealthAndNoHealthEndsTheGame()
    {
        ScoreScript score = Canvas();
        Health player = Add<Health>("Player", 0, 1);
        player.gameObject.AddComponent<AudioSource>();
        player.healthbar = Add<Slider>();
        Add<HealthPickup>("Untagged", 0, 0.5f);
        Run(1);
        Assert.Equal(100, player.healthbar.value);

        // The bullet's 10 takes the last 10 health; the score of 2 must be saved under Score as
        // scene 1 loads.
        player.curHealth = 10;
        score.score = 2;
        Add<BulletScript>("Bullet", 0, 0.2f);
        Run(1);
        Assert.Equal(1, Scene());
        Assert.Equal(2, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void TheTimerCountsDownTurnsRedAndEndsTheRoundAndRReloadsTheArena()
    {
        ScoreScript score = Canvas();
        score.score = 4;
        Run(1);
        Assert.Equal("Timer: 10", score.timerText.text);
        // 341 frames are 6.82 s and 351 are 7.02 s, so red must come inside that window; 501
        // frames, 10.02 s, must end the round.
        Run(340);
        Assert.NotEqual(Color.red, score.timerText.color);
        Run(10);
        Assert.Equal(Color.red, score.timerText.color);
        Run(150);
        Assert.Equal(1, Scene());
        Assert.Equal(4, PlayerPrefs.GetInt("Score"));

        // R must reload scene 0, which clears the new Canvas, without saving its score of 5 over
        // 4.
        Engine.Load(0);
        Canvas().score = 5;
        Run(1, KeyCode.R);
        Assert.Null(GameObject.Find("Canvas"));
        Assert.Equal(0, Scene());
        Assert.Equal(4, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void HighscoreIsStoredWhenBeatenAndRestartLoadsTheArena()
    {
        // After the first restart the second round runs in scene 0, so the screen works in either
        // scene.
        Engine.Load(1);
        PlayerPrefs.SetInt("Highscore", 5);
        foreach (int score in new[] { 7, 2 })
        {
            PlayerPrefs.SetInt("Score", score);
            HighscoreSystem screen = Add<HighscoreSystem>();
            screen.scoreText = Add<Text>();
            screen.highscoreText = Add<Text>();
            Run(1);
            Assert.Equal("Score: " + score, screen.scoreText.text);
            Assert.Equal("Highscore: 7", screen.highscoreText.text);
            Assert.Equal(7, PlayerPrefs.GetInt("Highscore"));
            screen.RestartGame();
            Run(1);
            Assert.Equal(0, Scene());
        }
    }

    [Fact]
    public void TheCameraClosesInBehindAndAboveThePlayerAndLooksAtIt()
    {
        Transform player = Thing("Player").transform;
        player.forward = new Vector3(1, 0, 0);
        CameraScript camera = Add<CameraScript>();
        camera.player = player;
        camera.transform.position = new Vector3(0, 3, -10);
        // The camera is expected 5 behind the +x-facing player and 3 above, at (-5, 3, 0), so it
        // looks along (5, -3, 0) / √34.
        Run(30);
        Assert.Equal(-5, camera.transform.position.x, 3);
        Assert.Equal(3, camera.transform.position.y, 3);
        Assert.Equal(5 / System.MathF.Sqrt(34), camera.transform.forward.x, 3);
    }

    [Fact]
    public void FollowEnemyClosesInStopsAtStopDistAndFiresAfterItsDelay()
    {
        Thing("Player");
        FollowEnemy enemy = Add<FollowEnemy>("Enemy", 10);
        enemy.shootObj = Muzzle(enemy);
        enemy.bulletPrefab = BulletPrefab();
        // The player has no collider, so the enemy only approaches; after 200 frames it must sit
        // between x 1.9 and 2 without having fired.
        Run(200);
        Assert.InRange(enemy.transform.position.x, 1.9f, 2);
        Assert.Empty(Bullets());
        Run(52);
        // -20 means the bullet heads along -x, from the enemy toward the player.
        Assert.Equal(-20, Assert.Single(Bullets()).velocity.x, 3);
    }

    [Fact]
    public void NavEnemysAgentGoesToThePlayerHaltsAtStoppingDistanceAndFires()
    {
        Thing("Player");
        NavMeshAgent agent = Add<NavMeshAgent>("Enemy", 10);
        agent.stoppingDistance = 4;
        NavEnemy enemy = agent.gameObject.AddComponent<NavEnemy>();
        enemy.shootObj = Muzzle(enemy);
        enemy.bulletPrefab = BulletPrefab();
        // The agent's default speed of 3.5 moves 0.07 a step, so the 6 units from x 10 to distance
        // 4 take about 86 steps; movement stops once within 4, hence 3.9 to 4.
        Run(51);
        Assert.Empty(Bullets());
        Run(49);
        Assert.InRange(enemy.transform.position.x, 3.9f, 4);
        Assert.Equal(-7.2f, Assert.Single(Bullets()).velocity.x, 3);
    }

    [Fact]
    public void SpawnersSpawnAtOneOfTheirPointsEveryInterval()
    {
        // EnemySpawner's point at x 20 is Untagged, so only its own array reaches it.
        Thing("Respawn", 5);
        Thing("Respawn", 10);
        Spawner spawner = Add<Spawner>();
        spawner.spawnpointTag = "Respawn";
        spawner.prefabToSpawn = Engine.Prefab(Thing("A"));
        EnemySpawner enemySpawner = Add<EnemySpawner>();
        enemySpawner.spawnPoints = new[] { Thing("Untagged", 20) };
        enemySpawner.enemyPrefab = Engine.Prefab(Thing("B"));
        Random.InitState(1);
        // 101 frames are 2.02 s and 203 are 4.06 s, where one and then two of each kind are
        // expected.
        Run(101);
        Assert.Contains(Assert.Single(GameObject.FindGameObjectsWithTag("A")).transform.position.x, new[] { 5f, 10f });
        Assert.Equal(20, Assert.Single(GameObject.FindGameObjectsWithTag("B")).transform.position.x);
        Run(102);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("A").Length);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("B").Length);
    }
}

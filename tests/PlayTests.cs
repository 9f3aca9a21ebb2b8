/*
 * Checks the Play scene's scripts by stepping frames with Engine.Run: the spawn timing, the rate
 * and the mix of opponents by distance, score scaling, the removal of objects at the bottom edge,
 * and the Pedo spawn. Each test's constructor clears the live objects, then puts Camera, GameLogic
 * and EnemySpawner on one object, with two prefabs as the spawner's opponents. Spawned opponents
 * are found by their Opponent tag, and each is checked to sit on the top edge of the screen.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share the stub's static object lists and clock, so the assembly attribute above turns
/// off parallel runs.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// All four belong to one object at the origin, so the screen is centred there and the
    /// spawner's gameLogic is that same object.
    /// </summary>
    readonly GameObject cameraObject;
    readonly Camera camera;
    readonly GameLogic logic;
    readonly EnemySpawner spawner;

    public PlayTests()
    {
        // Starts each test in an empty scene, then wires the Play scene's scripts as a scene would.
        SceneManager.LoadScene("Test");
        cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        camera = cameraObject.AddComponent<Camera>();
        logic = cameraObject.AddComponent<GameLogic>();
        // Margin in pixels: on the 1080-pixel-wide screen, spawns are expected between x 100 and
        // 980.
        logic.offset_x = 100;
        spawner = cameraObject.AddComponent<EnemySpawner>();
        spawner.gameLogic = cameraObject;
        spawner.opponentPrefabs = new[] { Prefab<Enemy>("Alien", "Opponent"), Prefab<Wall>("Wall", "Opponent") };
    }

    /// <summary>
    /// The prefab flag keeps the template out of the live list: Attach runs no Awake on it, and tag
    /// searches never count it as spawned.
    /// </summary>
    static GameObject Prefab<T>(string name, string tag) where T : Component, new()
    {
        var prefab = new GameObject(name, true) { tag = tag };
        prefab.AddComponent<T>();
        return prefab;
    }

    /// <summary>
    /// With orthographicSize 5, the camera has 1920 / 10 = 192 pixels per unit, so world y 5 maps
    /// to screen y 1920. A spawn must land there, to two decimals, with x inside the margin.
    /// </summary>
    void AssertAtTopEdge(GameObject spawned)
    {
        var screen = camera.WorldToScreenPoint(spawned.transform.position);
        Assert.Equal(camera.pixelHeight, screen.y, 2);
        Assert.InRange(screen.x, logic.offset_x, camera.pixelWidth - logic.offset_x);
    }

    GameObject[] Spawned()
    {
        var spawned = GameObject.FindGameObjectsWithTag("Opponent");
        foreach (var s in spawned)
        {
            AssertAtTopEdge(s);
        }
        return spawned;
    }

    /// <summary>
    /// An object with no Wall is read as an Enemy, whose kind must be one of aliens; a wall must
    /// match one allowed pair of kind and probability exactly.
    /// </summary>
    void AssertMix(GameObject[] spawned, Enemy.AlienType[] aliens, params (Wall.WallType, float)[] walls)
    {
        foreach (var s in spawned)
        {
            var wall = s.GetComponent<Wall>();
            if (wall == null)
                Assert.Contains(s.GetComponent<Enemy>().alienType, aliens);
            else
                Assert.Contains((wall.wallType, wall.pickupProbability), walls);
        }
    }

    [Fact]
    public void SpawnsBasicAliensAndWoodenOrChestWallsUnderDistanceTen()
    {
        logic.gameSpeed = 1;
        spawner.enemiesToSpawnPerSec = 2;
        Engine.Run(Engine.Step);
        // At speed 1, one frame is expected to cover one and a half steps, 0.03.
        Assert.Equal(1 * Engine.Step + Engine.Step / 2, logic.distanceCovered, 5);
        // After 24 frames, 0.48 s, nothing may have spawned; two more frames reach 0.52 s, past 1
        // / 2 per second = 0.5 s, and exactly one opponent must be there.
        Engine.Run(0.46f);
        Assert.Empty(Spawned());
        Engine.Run(0.04f);
        Assert.Single(Spawned());

        Engine.Run(5.5f);
        Assert.True(logic.distanceCovered < 10);
        var spawned = Spawned();
        Assert.True(spawned.Length > 5);
        // The rate is expected to grow by 0.01 for each spawn, for example to 2.07 after seven.
        Assert.Equal(2 + 0.01f * spawned.Length, spawner.enemiesToSpawnPerSec, 3);
        AssertMix(spawned, new[] { Enemy.AlienType.Basic }, (Wall.WallType.Wooden, 0.1f), (Wall.WallType.Chest, 1.0f));
    }

    [Fact]
    public void FromDistanceEightyOnlyFightersMothersAndMetalSpikeOrChestWallsAndTheRateStopsAtThree()
    {
        spawner.enemiesToSpawnPerSec = 2.995f;
        Engine.Run(Engine.Step);
        logic.distanceCovered = 80;
        Engine.Run(3);
        var spawned = Spawned();
        Assert.True(spawned.Length > 5);
        // 2.995 plus one 0.01 step gives 3.005; no further growth is expected once the rate passes
        // three.
        Assert.Equal(3.005f, spawner.enemiesToSpawnPerSec, 4);
        AssertMix(spawned, new[] { Enemy.AlienType.Fighter, Enemy.AlienType.Mother },
            (Wall.WallType.Metal, 0.1f), (Wall.WallType.Spike, 0.0f), (Wall.WallType.Chest, 1.0f));
    }

    [Fact]
    public void ScoreScalesWithDistanceAndOnlySetNamesAndScoreKeepsTheNames()
    {
        Engine.Run(Engine.Step);
        logic.distanceCovered = 0;
        logic.increaseScore(10);
        Assert.Equal(10, logic.getScore());
        logic.distanceCovered = 12.7f;
        logic.increaseScore(10);
        // At distance 12.7, ten points are expected to add 130, while the spawner reports the
        // distance as 12.
        Assert.Equal(10 + 130, logic.getScore());
        Assert.Equal(12, spawner.getdistanceCovered());

        logic.setNamesAndScore("ANN", "BOB");
        var built = logic.getNamesAndScore("X", "Y");
        Assert.Equal(("X", "Y", 140L), (built.name_player1, built.name_player2, built.score));
        var kept = logic.getNamesAndScore();
        Assert.Equal(("ANN", "BOB", 140L), (kept.name_player1, kept.name_player2, kept.score));
    }

    [Fact]
    public void TaggedObjectsAtOrBelowTheBottomAreRemovedAfterAStep()
    {
        GameObject At(float screenY, string tag)
        {
            var g = new GameObject(tag) { tag = tag };
            // At 192 pixels per unit, screen y 0 is world y -5 and screen y 10 is about -4.95.
            g.transform.position = camera.ScreenToWorldPoint(new Vector3(500, screenY, 1));
            return g;
        }
        Engine.Run(Engine.Step);
        var gone = new[] { At(0, "Opponent"), At(-50, "Opponent"), At(0, "Pedo"), At(-50, "Pedo") };
        var stay = new[] { At(10, "Opponent"), At(10, "Pedo"), At(-50, "Untagged") };
        Engine.Run(Engine.Step);
        var live = Object.FindObjectsOfType<GameObject>();
        Assert.All(gone, g => Assert.DoesNotContain(g, live));
        Assert.All(stay, g => Assert.Contains(g, live));
    }

    [Fact]
    public void SpawnPedoStopsTheMusicAndSpawnsAPedoAtTheTopEdge()
    {
        var music = new GameObject("Game Music").AddComponent<StudioEventEmitter>();
        music.Play();
        spawner.audioSource = music.gameObject;
        Engine.Run(Engine.Step);
        // The template is not live, so the single Pedo-tagged object found below is the spawned
        // copy.
        spawner.spawnPedo(Prefab<Enemy>("Pedo", "Pedo"));
        Assert.False(music.isPlaying);
        var pedo = Assert.Single(GameObject.FindGameObjectsWithTag("Pedo"));
        Assert.Equal(Enemy.AlienType.Pedo, pedo.GetComponent<Enemy>().alienType);
        AssertAtTopEdge(pedo);
    }
}

using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayTests
{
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
        logic.offset_x = 100;
        spawner = cameraObject.AddComponent<EnemySpawner>();
        spawner.gameLogic = cameraObject;
        spawner.opponentPrefabs = new[] { Prefab<Enemy>("Alien", "Opponent"), Prefab<Wall>("Wall", "Opponent") };
    }

    static GameObject Prefab<T>(string name, string tag) where T : Component, new()
    {
        var prefab = new GameObject(name, true) { tag = tag };
        prefab.AddComponent<T>();
        return prefab;
    }

    GameObject[] Spawned()
    {
        var spawned = GameObject.FindGameObjectsWithTag("Opponent");
        foreach (var s in spawned)
        {
            var screen = camera.WorldToScreenPoint(s.transform.position);
            Assert.Equal(camera.pixelHeight, screen.y, 2);
            Assert.InRange(screen.x, logic.offset_x, camera.pixelWidth - logic.offset_x);
        }
        return spawned;
    }

    [Fact]
    public void SpawnsBasicAliensAndWoodenOrChestWallsUnderDistanceTen()
    {
        logic.gameSpeed = 1;
        spawner.enemiesToSpawnPerSec = 2;
        Engine.Run(Engine.Step);
        Assert.Equal(1 * Engine.Step + Engine.Step / 2, logic.distanceCovered, 5);
        Engine.Run(0.46f);
        Assert.Empty(Spawned());
        Engine.Run(0.04f);
        Assert.Single(Spawned());

        Engine.Run(5.5f);
        Assert.True(logic.distanceCovered < 10);
        var spawned = Spawned();
        Assert.True(spawned.Length > 5);
        Assert.Equal(2 + 0.01f * spawned.Length, spawner.enemiesToSpawnPerSec, 3);
        foreach (var s in spawned)
        {
            var wall = s.GetComponent<Wall>();
            if (wall == null)
                Assert.Equal(Enemy.AlienType.Basic, s.GetComponent<Enemy>().alienType);
            else
                Assert.Contains((wall.wallType, wall.pickupProbability), new[] { (Wall.WallType.Wooden, 0.1f), (Wall.WallType.Chest, 1.0f) });
        }
    }
}

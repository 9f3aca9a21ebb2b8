/*
 * Spawns opponents at the top of the screen, choosing between an alien and a wall on each spawn
 * and picking the kind by how far the run has gone. Start caches the GameLogic component, the
 * camera and its pixel size, and sets the first spawn time. FixedUpdate advances the shared
 * distanceCovered on GameLogic; when the spawn time passes, it shortens the interval, draws from
 * the table for the current 10-unit distance band, and calls spawnAlien or spawnWall. Start must
 * run before FixedUpdate or spawnPedo, because they use the cached manager and camera.
 */
using UnityEngine;
using System;

public class EnemySpawner : MonoBehaviour
{
    /// <summary>
    /// Must be assigned in the inspector and must carry a GameLogic component, because Start reads
    /// it once and every later step goes through that cached reference.
    /// </summary>
    public GameObject gameLogic;
    /// <summary>
    /// Index 0 is used as the alien prefab and index 1 as the wall prefab, so the array needs at
    /// least two entries.
    /// </summary>
    public GameObject[] opponentPrefabs;
    /// <summary>
    /// Spawn rate in spawns per second, and its reciprocal is the wait between spawns. The default
    /// 0.1 gives a 10 second wait before the first spawn, and each spawn raises the rate by 0.01.
    /// </summary>
    public float enemiesToSpawnPerSec = 0.1f;

    private GameLogic manager;
    /// <summary>
    /// Always 1 / enemiesToSpawnPerSec, as of the last time it was recomputed in Start or at a
    /// spawn.
    /// </summary>
    private float timeToSpawn;
    /// <summary>
    /// Absolute Time.time after which the next spawn fires.
    /// </summary>
    private float nextSpawnTime;
    private Camera mainCamera;
    /// <summary>
    /// Screen size in pixels, captured once in Start and used for every spawn position afterwards.
    /// </summary>
    private int gameWindowWidth;
    private int gameWindowHeight;

    public GameObject audioSource;

    /// <summary>
    /// Truncates toward zero through the int cast, so a distance of 12.9 is reported as 12.
    /// </summary>
    public int getdistanceCovered()
    {
        return (int)manager.distanceCovered;
    }

    // Start is called before the first frame update
    void Start()
    {
        // If the object has no GameLogic component, this yields null and the first FixedUpdate
        // fails on manager.
        manager = gameLogic.GetComponent<GameLogic>();
        // A rate of zero would make this infinity, and the comparison in FixedUpdate would then
        // never let a spawn through.
        timeToSpawn = 1f/enemiesToSpawnPerSec;
        nextSpawnTime = Time.time + timeToSpawn;
        mainCamera = Camera.main;
        gameWindowWidth = mainCamera.pixelWidth;
        gameWindowHeight = mainCamera.pixelHeight;
    }

    void FixedUpdate()
    {     
        // Adds half a unit per second of physics time, since deltaTime inside FixedUpdate is the
        // fixed step. GameLogic.FixedUpdate also adds gameSpeed per second, so with its default of
        // 5 the distance grows by 5.5 per second.
        manager.distanceCovered += (Time.deltaTime/2);
        // Checked once per physics tick, so at most one spawn happens per tick even if more than
        // one interval has passed.
        if (Time.time > nextSpawnTime)
        {
            // The rate climbs by 0.01 per spawn only while below 3, so the interval shrinks from
            // 10 s toward about a third of a second. For example, after the first spawn the rate
            // is 0.11, giving 1 / 0.11, about 9.09 s.
            if(enemiesToSpawnPerSec < 3f) {
                enemiesToSpawnPerSec += 0.01f;
            }
            timeToSpawn = 1f/enemiesToSpawnPerSec;
            Debug.Log(timeToSpawn);
            
            // A draw below 0.5 picks an alien from prefab 0, otherwise a wall from prefab 1, so
            // the two are equally likely.
            float second_chance_probability = UnityEngine.Random.Range(0.0f, 1.0f);
            if(second_chance_probability < 0.5f) {
                GameObject obj = opponentPrefabs[0];
                second_chance_probability = UnityEngine.Random.Range(0.0f, 1.0f);

                // SPAWNING ALIENS
                if(manager.distanceCovered < 10f) {
                    spawnAlien(obj,Enemy.AlienType.Basic);
                } else if(manager.distanceCovered >= 10f && manager.distanceCovered < 20f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.6f) {
                        spawnAlien(obj,Enemy.AlienType.Basic);
                    } else {
                        spawnAlien(obj,Enemy.AlienType.Brute);
                    }
                } else if(manager.distanceCovered >= 20f && manager.distanceCovered < 30f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.4f) {
                        spawnAlien(obj,Enemy.AlienType.Basic);
                    } else if(prob >= 0.4f && prob < 0.8f) {
                        spawnAlien(obj,Enemy.AlienType.Brute);
                    } else {
                        spawnAlien(obj,Enemy.AlienType.Kamikaze);
                    }
                } else if(manager.distanceCovered >= 30f && manager.distanceCovered < 40f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.2f) {
                        spawnAlien(obj,Enemy.AlienType.Basic);
                    } else if(prob >= 0.2f && prob < 0.7f) {
                        spawnAlien(obj,Enemy.AlienType.Brute);
                    } else if(prob >= 0.7f && prob < 0.9f) {
                        spawnAlien(obj,Enemy.AlienType.Kamikaze);
                    } else {
                        spawnAlien(obj,Enemy.AlienType.Fighter);
                    }
                } else if(manager.distanceCovered >= 40f && manager.distanceCovered < 50f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.1f) {
                        spawnAlien(obj,Enemy.AlienType.Basic);
                    } else if(prob >= 0.1f && prob < 0.6f) {
                        spawnAlien(obj,Enemy.AlienType.Brute);
                    } else if(prob >= 0.6f && prob < 0.9f) {
                        spawnAlien(obj,Enemy.AlienType.Kamikaze);
                    } else {
                        spawnAlien(obj,Enemy.AlienType.Fighter);
                    }
                } else if(manager.distanceCovered >= 50f && manager.distanceCovered < 60f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.5f) {
                        spawnAlien(obj,Enemy.AlienType.Brute);
                    } else if(prob >= 0.5f && prob < 0.8f) {
                        spawnAlien(obj,Enemy.AlienType.Kamikaze);
                    }else if(prob >= 0.8f && prob < 0.9f) {
                        spawnAlien(obj,Enemy.AlienType.Fighter);
                    } else {
                        spawnAlien(obj,Enemy.AlienType.Mother);
                    }
                } else if(manager.distanceCovered >= 60f && manager.distanceCovered < 70f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.4f) {
                        spawnAlien(obj,Enemy.AlienType.Brute);
                    } else if(prob >= 0.4f && prob < 0.6f) {
                        spawnAlien(obj,Enemy.AlienType.Kamikaze);
                    }else if(prob >= 0.6f && prob < 0.9f) {
                        spawnAlien(obj,Enemy.AlienType.Fighter);
                    } else {
                        spawnAlien(obj,Enemy.AlienType.Mother);
                    }
                } else if(manager.distanceCovered >= 70f && manager.distanceCovered < 80f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.2f) {
                        spawnAlien(obj,Enemy.AlienType.Brute);
                    } else if(prob >= 0.2f && prob < 0.4f) {
                        spawnAlien(obj,Enemy.AlienType.Kamikaze);
                    }else if(prob >= 0.4f && prob < 0.7f) {
                        spawnAlien(obj,Enemy.AlienType.Fighter);
                    } else {
                        spawnAlien(obj,Enemy.AlienType.Mother);
                    }
                } else {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.5f) {
                        spawnAlien(obj,Enemy.AlienType.Fighter);
                    } else {
                        spawnAlien(obj,Enemy.AlienType.Mother);
                    }
                }
    

            } else {
                second_chance_probability = UnityEngine.Random.Range(0.0f, 1.0f);
                GameObject obj = opponentPrefabs[1];

                // WALL SPAWN
                if(manager.distanceCovered < 10f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.9f) {
                        spawnWall(obj,Wall.WallType.Wooden,0.1f);
                    } else {
                        spawnWall(obj,Wall.WallType.Chest,1.0f);
                    }
                } else if(manager.distanceCovered >= 10f && manager.distanceCovered < 20f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.6f) {
                        spawnWall(obj,Wall.WallType.Wooden,0.1f);
                    } else if(prob >= 0.6f && prob < 0.9f) {
                        spawnWall(obj,Wall.WallType.Stone,0.1f);
                    } else {
                        spawnWall(obj,Wall.WallType.Chest,1.0f);
                    }
                } else if(manager.distanceCovered >= 20f && manager.distanceCovered < 30f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.4f) {
                        spawnWall(obj,Wall.WallType.Wooden,0.1f);
                    } else if(prob >= 0.4f && prob < 0.7f) {
                        spawnWall(obj,Wall.WallType.Stone,0.1f);
                    } else if(prob >= 0.7f && prob < 0.9f) {
                        spawnWall(obj,Wall.WallType.Metal,0.1f);
                    } else {
                        spawnWall(obj,Wall.WallType.Chest,1.0f);
                    }
                } else if(manager.distanceCovered >= 30f && manager.distanceCovered < 40f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.2f) {
                        spawnWall(obj,Wall.WallType.Wooden,0.1f);
                    } else if(prob >= 0.2f && prob < 0.6f) {
                        spawnWall(obj,Wall.WallType.Stone,0.1f);
                    } else if(prob >= 0.6f && prob < 0.8f) {
                        spawnWall(obj,Wall.WallType.Metal,0.1f);
                    } else if(prob >= 0.8f && prob < 0.9f) {
                        spawnWall(obj,Wall.WallType.Spike,0.0f);
                    } else {
                        spawnWall(obj,Wall.WallType.Chest,1.0f);
                    }
                } else if(manager.distanceCovered >= 40f && manager.distanceCovered < 50f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.1f) {
                        spawnWall(obj,Wall.WallType.Wooden,0.1f);
                    } else if(prob >= 0.1f && prob < 0.5f) {
                        spawnWall(obj,Wall.WallType.Stone,0.1f);
                    } else if(prob >= 0.5f && prob < 0.8f) {
                        spawnWall(obj,Wall.WallType.Metal,0.1f);
                    } else if(prob >= 0.8f && prob < 0.9f) {
                        spawnWall(obj,Wall.WallType.Spike,0.0f);
                    } else {
                        spawnWall(obj,Wall.WallType.Chest,1.0f);
                    }
                } else if(manager.distanceCovered >= 50f && manager.distanceCovered < 60f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.1f) {
                        spawnWall(obj,Wall.WallType.Wooden,0.1f);
                    } else if(prob >= 0.1f && prob < 0.5f) {
                        spawnWall(obj,Wall.WallType.Stone,0.1f);
                    } else if(prob >= 0.5f && prob < 0.8f) {
                        spawnWall(obj,Wall.WallType.Metal,0.1f);
                    } else if(prob >= 0.8f && prob < 0.9f) {
                        spawnWall(obj,Wall.WallType.Spike,0.0f);
                    } else {
                        spawnWall(obj,Wall.WallType.Chest,1.0f);
                    }
                } else if(manager.distanceCovered >= 60f && manager.distanceCovered < 70f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.3f) {
                        spawnWall(obj,Wall.WallType.Stone,0.1f);
                    } else if(prob >= 0.3f && prob < 0.6f) {
                        spawnWall(obj,Wall.WallType.Metal,0.1f);
                    } else if(prob >= 0.6f && prob < 0.9f) {
                        spawnWall(obj,Wall.WallType.Spike,0.0f);
                    } else {
                        spawnWall(obj,Wall.WallType.Chest,1.0f);
                    }
                } else if(manager.distanceCovered >= 70f && manager.distanceCovered < 80f) {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.1f) {
                        spawnWall(obj,Wall.WallType.Stone,0.1f);
                    } else if(prob >= 0.1f && prob < 0.5f) {
                        spawnWall(obj,Wall.WallType.Metal,0.1f);
                    } else if(prob >= 0.5f && prob < 0.9f) {
                        spawnWall(obj,Wall.WallType.Spike,0.0f);
                    } else {
                        spawnWall(obj,Wall.WallType.Chest,1.0f);
                    }
                } else {
                    float prob = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(prob < 0.4f) {
                        spawnWall(obj,Wall.WallType.Metal,0.1f);
                    } else if(prob >= 0.4f && prob < 0.9f) {
                        spawnWall(obj,Wall.WallType.Spike,0.0f);
                    } else {
                        spawnWall(obj,Wall.WallType.Chest,1.0f);
                    }
                }
            }
            // The next spawn is scheduled from the current time rather than from the old deadline,
            // so time that passed between the deadline and this tick is not made up.
            nextSpawnTime = Time.time + timeToSpawn;
        }
    }

    /// <summary>
    /// Spawns the Pedo type from an object passed in by the caller. Unlike the private spawners, it
    /// first stops the FMOD event emitter, so audioSource must carry a StudioEventEmitter.
    /// </summary>
    public void spawnPedo(GameObject g) {
    	audioSource.GetComponent<FMODUnity.StudioEventEmitter>().Stop();

		// Screen x is a random pixel between offset_x and width minus offset_x, y is the top pixel
		// row, and z is the near clip plane; ScreenToWorldPoint turns this into a world point on
		// the top edge. For example, width 1080 with offset_x 100 gives x in [100, 980].
		Vector3 location = mainCamera.ScreenToWorldPoint(new Vector3(UnityEngine.Random.Range(manager.offset_x, gameWindowWidth-manager.offset_x),gameWindowHeight,mainCamera.nearClipPlane));
		Enemy enemy = g.GetComponent<Enemy>();
        // The type is written onto the object passed in before it is cloned, so it also stays set
        // on that object for later calls.
        enemy.setAlienType(Enemy.AlienType.Pedo);
        Instantiate(g, location, Quaternion.identity);
    }

    /// <summary>
    /// Uses the same top-edge placement as spawnPedo but leaves audio alone; opponentPrefabs[0]
    /// keeps whichever type was last set on it.
    /// </summary>
    private void spawnAlien(GameObject g, Enemy.AlienType alienType) {
		Vector3 location = mainCamera.ScreenToWorldPoint(new Vector3(UnityEngine.Random.Range(manager.offset_x, gameWindowWidth-manager.offset_x),gameWindowHeight,mainCamera.nearClipPlane));
		Enemy enemy = g.GetComponent<Enemy>();
        enemy.setAlienType(alienType);
        Instantiate(g, location, Quaternion.identity);
    }

    /// <summary>
    /// dropPercentage goes to Wall.setPickupProbability on the wall prefab before cloning;
    /// FixedUpdate passes 1.0 for Chest, 0.1 for ordinary walls and 0.0 for Spike.
    /// </summary>
    private void spawnWall(GameObject g, Wall.WallType wallType, float dropPercentage) {
		Vector3 location = mainCamera.ScreenToWorldPoint(new Vector3(UnityEngine.Random.Range(manager.offset_x, gameWindowWidth-manager.offset_x),gameWindowHeight,mainCamera.nearClipPlane));
        Debug.Log("Spawned Wall");
		Wall wall = g.GetComponent<Wall>();
        wall.setWallType(wallType);
        wall.setPickupProbability(dropPercentage);
        Instantiate(g, location, Quaternion.identity);
    }
}

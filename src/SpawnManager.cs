/*
 * Runs spawning for a room-based level. Start scales the enemy count by player count, bakes the
 * navmesh, places random props and turrets, and three seconds later lets Update release enemy
 * waves. Update runs a pickup timer each frame and, while the level is active, a wave timer; each
 * wave sets both how many enemies it schedules and the wait before the next. Every prop, pickup,
 * turret and enemy position comes from CheckHit, which samples random navmesh points on
 * CurrentLevel and rejects those inside the horizontal bounds of obstacle-tagged colliders.
 * SpawnRooms places the next room ahead, makes it CurrentLevel, rebuilds the navmesh and pushes
 * the camera clamp forward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class SpawnManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last SpawnManager to wake is the one other code reaches.
    /// </summary>
    public static SpawnManager instance;

    [Header("Level")]
    public GameObject[] Rooms;
    
    public bool LevelComplete;

    [Header("Pickup")]
    public GameObject PickUp;

    [Header("Enemies")]
    public GameObject[] enemies;
    /// <summary>
    /// Grows across levels, because IncreaseAmountOfEnemiesPerPlayer adds to it on every call
    /// rather than recomputing it.
    /// </summary>
    public int numberOfEnemies;
    /// <summary>
    /// Counts down as heavy enemies (index 3 and above) are spawned, and SetMaxNumberOfHeavy adds
    /// to whatever remains.
    /// </summary>
    public int MaxNrOfHeavy = 1;

    public int numberOfBasicEnemies;
    public int numberOfOtherEnemies;
    [HideInInspector] public int NrOfHeavy;

    [Header("Objects")]
    public GameObject[] objectsToSpawn;
    public int minNrObjects = 3;
    public int maxNrObjects = 6;
    public int MaxNrOfCrates = 4;

    [Header("Turret")]
    public GameObject[] Turrets;
    public int maxNrOfTurrets = 6;

    /// <summary>
    /// Counts enemies not yet scheduled rather than enemies alive: SpawnEnemies lowers it when it
    /// queues a spawn, before the enemy appears.
    /// </summary>
    private int EnemiesLeft;
    private float itemTime;
    /// <summary>
    /// Wait in seconds before the next wave; it starts at 0, so the first wave fires on the first
    /// active frame.
    /// </summary>
    private float randomTime;
    private float EnemyTimer;
    /// <summary>
    /// Exclusive upper bound of the random enemy index; at 0 only enemies[0] can be chosen.
    /// </summary>
    private int maxEnemyType;
    private CameraFollowPlayers cam;

    [Header("CurrentLevel")]
    public GameObject CurrentLevel;
    public GameObject LastLevel;
    public NavMeshSurface NavMeshSurface;
    public GameObject Backdoor;
    public bool LevelIsActive;
    public bool isBackDoorOpen;
    public bool isFrontDoorOpen;

    [Header("Prefabs")]
    public GameObject Grenade;
    public GameObject MiniExplosion;
    public GameObject MuzzleFlash;
    public GameObject UltimateResource;
    IEnumerator coroutine;

    /// <summary>
    /// Seconds between pickup drops; SpawnItem re-rolls it and then shortens it by one per active
    /// player.
    /// </summary>
    float RangeOfSpawn = 10f;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Order matters: the enemy count is set before waves can run, and CurrentLevel must be
        // found before the navmesh bake and the prop and turret spawns, which sample positions
        // around it and parent to it.
        cam = Camera.main.GetComponent<CameraFollowPlayers>();
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.StartRoom);
        SoundManager.instance.PlayDelayedBackgroundMusic();

        IncreaseAmountOfEnemiesPerPlayer();
        CurrentLevel = GameObject.FindGameObjectWithTag("Level");
        BuildNavmesh();
        SpawnObjects();
        SpawnTurrets();
        // Waves stay off for three seconds after Start.
        Invoke(nameof(ActivateCurrentLevelSpawn),3);
    }

    public void ActivateCurrentLevelSpawn() => LevelIsActive = true;


    private void Update()
    {
        if (LevelComplete == false)
        { SpawnItem(); }
        else
        { CompleteLevel(); }


        // The wave timer only advances while scheduled enemies remain and the level is active.
        if (EnemiesLeft > 0 && LevelIsActive == true)
        {
            EnemyTimer += Time.deltaTime;
            if (EnemyTimer >= randomTime)
            {
                SetEnemyWave();
            }
        }
        // Once every enemy has been scheduled, waves stop until LevelIsActive is set again.
        if (EnemiesLeft < 1)
        {
            LevelIsActive = false;
        }
    }

    /// <summary>
    /// Runs on the first Update after LevelComplete is set, then clears the flag. Enemy variety
    /// grows by one type per completion while Level is below 4. Above 8 it opens every index.
    /// Between those levels it is left unchanged.
    /// </summary>
    private void CompleteLevel()
    {
        FindNDestroyPickUp();
        if (GameManager.instance.Level < 4)
        {
            maxEnemyType++;
        }
        if (GameManager.instance.Level > 8)
        {
            maxEnemyType = enemies.Length;
        }
        LevelComplete = false;
    }

    private void FindNDestroyPickUp()
    {
        GameObject[] pickUps = GameObject.FindGameObjectsWithTag("Pickup");
        foreach (var item in pickUps)
        {
            item.GetComponent<PickUp>().Destruction();
        }
    }

    private void SpawnItem()
    {
        itemTime += Time.deltaTime;
        // Example: with two active players and a roll of 8, one pickup spawns and the next
        // interval is 8 - 2 = 6 seconds. Only the first player and any player after the third get
        // a pickup, so four players give two.
        if (itemTime > RangeOfSpawn)
        {
            SetRangeOfSpawn();
            for (int i = 0; i < GameManager.instance.activePlayers.Count; i++)
            {
                if (i == 0 || i > 2)
                {
                    Spawn(PickUp);
                }
                RangeOfSpawn--;
            }
            itemTime = 0f;
        }
    }

    private void SetRangeOfSpawn()
    {
        float min = 6, max = 10;
        if (GameManager.instance.GetGameMode() == GameManager.GameMode.PVP)
        {
            min = 2;
            max = 6;
        }
        // The float overload of Random.Range includes both bounds, so PVP rolls fall in 2 to 6
        // seconds.
        RangeOfSpawn = UnityEngine.Random.Range(min, max);
    }

    public void SpawnObjects()
    {
        int noOfCrates = 0;
        // The int overload excludes the maximum, so the defaults give 3 to 5 objects.
        int nrOfObjects = UnityEngine.Random.Range(minNrObjects, maxNrObjects);

        for (int i = 0; i < nrOfObjects; i++)
        {
            GameObject prefab;
            // Picks tagged Pushable are counted; once MaxNrOfCrates of them have been placed,
            // every further pick is objectsToSpawn[0].
            if (noOfCrates < MaxNrOfCrates)
            { prefab = objectsToSpawn[UnityEngine.Random.Range(0, objectsToSpawn.Length)]; }
            else
            { prefab = objectsToSpawn[0]; }
            
            if (prefab.tag == "Pushable")
            { noOfCrates++; }
            
            GameObject spawned = Spawn(prefab);

            spawned.transform.parent = CurrentLevel.transform;
        }
    }

    public void SpawnTurrets()
    {
        if (GameManager.instance.Level > 2)
        {
            // The bound is re-rolled on each loop check, so the loop ends at the first i that is
            // not below a fresh roll.
            for (int i = 0; i < UnityEngine.Random.Range(0, maxNrOfTurrets); i++)
            {
                GameObject turretPrefab = Turrets[0];
                GameObject turret = Spawn(turretPrefab);
                turret.transform.parent = CurrentLevel.transform;
            }
        }     
    }

    private void IncreaseAmountOfEnemiesPerPlayer()
    {
        // Example: 20 enemies with three players gives 2 extra, times 3, capped at 22, so 6; the
        // total becomes 26. On level 1 all 26 are basic; on later levels integer division gives 13
        // basic and 13 other.
        int extraEnemies = Mathf.Clamp((int)(numberOfEnemies * 0.1f), 1, 20);
        switch (GameManager.instance.players.Count)
        {
            case 2:
                extraEnemies = Mathf.Clamp(extraEnemies * 2, 1, 20);
                break;
            case 3:
                extraEnemies = Mathf.Clamp(extraEnemies * 3, 1, 22);
                break;
            case 4:
                extraEnemies = Mathf.Clamp(extraEnemies * 4, 1, 25);
                break;
        }
        numberOfEnemies += extraEnemies;
        EnemiesLeft = numberOfEnemies;
        if (GameManager.instance.Level == 1)
        {
            numberOfBasicEnemies = EnemiesLeft;
        }
        else
        {
            numberOfBasicEnemies = EnemiesLeft/2;
            numberOfOtherEnemies = EnemiesLeft/2;
        }
    }

    public void SpawnEnemies()
    {
        if (GameManager.instance.GetGameMode() != GameManager.GameMode.PVP)
        {
            int i;
            // Basic enemies (index 0) always come first: they are used while any basic remain, or
            // when no other type is unlocked or left.
            if (maxEnemyType == 0 || numberOfOtherEnemies == 0 || numberOfBasicEnemies != 0)
            {
                i = 0;
            }
            else
            {
                // The exclusive bound limits picks to 1 through maxEnemyType - 1.
                i = UnityEngine.Random.Range(1, maxEnemyType);
            }
            if (i > 0)
            {
                // Indices 3 and up are heavy. Once the heavy allowance is spent, the pick drops by
                // one; for example, 3 becomes enemies[2].
                if (i >= 3)
                {
                    if (MaxNrOfHeavy == 0)
                    { i--; }
                    else
                    { MaxNrOfHeavy -= 1; }
                }
                numberOfOtherEnemies--;
            }
            else
            {
                numberOfBasicEnemies--;
            }
            // The enemy appears two seconds later at a checked point, with particle effect 5 shown
            // meanwhile.
            SpawnDelayedWithParticles(enemies[i], 5, 2);
            EnemiesLeft--;
        }
    }

    public void SetEnemyWave()
    {
        if (GameManager.instance.GetGameMode() != GameManager.GameMode.PVP)
        {
            int noOfEnemies = 0;
            if (EnemiesLeft > 0)
            {
                int random;
                // With more than four left, the roll is 2 or 3. Otherwise it is 1 through
                // EnemiesLeft - 1; with exactly one left, both bounds are 1 and the roll is 1.
                // Example: 3 left gives 1 or 2.
                if (EnemiesLeft > 4) random = UnityEngine.Random.Range(2, 4);
                else random = UnityEngine.Random.Range(1, EnemiesLeft);

                switch (random)
                {
                    case 4:
                        noOfEnemies += 4;
                        randomTime = UnityEngine.Random.Range(3f, 3.5f);
                        break;
                    case 3:
                        noOfEnemies += 3;
                        randomTime = UnityEngine.Random.Range(2f, 3f);
                        break;
                    case 2:
                        noOfEnemies += 2;
                        randomTime = UnityEngine.Random.Range(1.5f, 2.5f);
                        break;
                    case 1:
                        noOfEnemies++;
                        randomTime = UnityEngine.Random.Range(0.3f, 0.5f);
                        break;
                }
            }
            // Reset after every wave, so randomTime from the chosen case is the full wait until
            // the next wave.
            EnemyTimer = 0;
            for (int i = 0; i < noOfEnemies; i++)
            {
                SpawnEnemies();
            }
        }
    }

    public void SpawnRooms(Transform nextRoom)
    {
        int randomRoom = UnityEngine.Random.Range(0, Rooms.Length);
        if (randomRoom > Rooms.Length - 1)
        { randomRoom = Rooms.Length - 1; }
        // The new room keeps the current room's x and y and sits just past nextRoom along z, with
        // nextRoom's rotation.
        GameObject Lvl = Instantiate(Rooms[randomRoom], new Vector3(CurrentLevel.transform.position.x, CurrentLevel.transform.position.y, nextRoom.position.z + 0.96f), nextRoom.rotation);
        LastLevel = CurrentLevel;
        CurrentLevel = Lvl;
        isBackDoorOpen = true;
        isFrontDoorOpen = true;
        // The bake must follow the CurrentLevel switch so later spawns sample the new room's
        // surface.
        BuildNavmesh();
        SetMaxNumberOfHeavy();
        // Each new room extends the camera's forward limit by 50 units.
        cam.ClampPositionMax = new Vector3(cam.ClampPositionMax.x, cam.ClampPositionMax.y, cam.ClampPositionMax.z + 50);
    }
    
    public void BuildNavmesh() => NavMeshSurface.BuildNavMesh();

    /// <summary>
    /// Adds another per-player increment on top of the cumulative total and resets EnemiesLeft to
    /// it.
    /// </summary>
    public void NextLevel()
    {
        IncreaseAmountOfEnemiesPerPlayer();
    }

    public void SetMaxNumberOfHeavy()
    {
        // Example: at Level 16 with two players, 16/8 = 2 plus 2 is added to the remaining heavy
        // allowance.
        NrOfHeavy = 0;
        if (GameManager.instance.Level > 8)
        {
            MaxNrOfHeavy += GameManager.instance.Level/8;
            if (GameManager.instance.players.Count > 1)
            {
                MaxNrOfHeavy += GameManager.instance.players.Count;
            }
        }
    }

    /// <summary>
    /// The first sample is overwritten by the loop. Up to 51 samples within 30 units of a random
    /// level point are tried. The last one is returned even if it still overlaps.
    /// </summary>
    public NavMeshHit CheckHit(LayerMask layerMask, float radius)
    {
        NavMeshHit hit;
        NavMesh.SamplePosition(RandomPosOnLevel(), out hit, 30, layerMask);

        bool positionCheked = false;
        int loopCounter = 0;
        while (!positionCheked)
        {
            NavMesh.SamplePosition(RandomPosOnLevel(), out hit, 30, layerMask);
            positionCheked = PreventSpawnOverlap(hit.position, radius);
            loopCounter++;
            if (positionCheked)
            {
                break;
            }
            else if(loopCounter > 50)
            {
                Debug.Log("Too many attempts to spawn");
                break;
            }
        }
        return hit;
    }

    public GameObject Spawn(GameObject objectToSpawn)
    {
        // Converts the Walkable area index into a single-bit area mask for SamplePosition.
        int layermask = 1 << NavMesh.GetAreaFromName("Walkable");
        float radius = 2;
        // Crates get a wider clearance check than other spawns.
        if(objectToSpawn.tag == "Pushable")
        { radius = 4.5f; }
        
        NavMeshHit hit = CheckHit(layermask, radius);

        if (hit.position.x != Mathf.Infinity)
        {
            GameObject Obj = Instantiate(objectToSpawn, hit.position, new Quaternion(0, 0, 0, 0));
            return Obj;
        }
        else { return null; }

    }

    public GameObject SpawnWithParticles(GameObject objectToSpawn, int particleEffectNumber) 
    {
        int layermask = 1 << NavMesh.GetAreaFromName("Walkable");
        NavMeshHit hit = CheckHit(layermask, 2);

        // The particle effect and the object appear at once at the same checked point.
        ParticleEffectsManager.instance.InstantiateParticleSystem(particleEffectNumber, hit.position, Quaternion.Euler(0, 0, 0));
        GameObject Obj = Instantiate(objectToSpawn, hit.position, new Quaternion(0, 0, 0, 0));
        return Obj;
    }

    public void SpawnDelayedWithParticles(GameObject objectToSpawn, int particleEffectNumber, float delay)
    {
        int layermask = 1 << NavMesh.GetAreaFromName("Walkable");
        NavMeshHit hit = CheckHit(layermask, 2);

        ParticleEffectsManager.instance.InstantiateParticleSystem(particleEffectNumber, hit.position, Quaternion.Euler(-90, 0, 0));
        // The field holds only the most recent coroutine; every call still starts its own.
        coroutine = Spawn(delay, objectToSpawn, hit.position);
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Waits delay seconds, then creates the object at the position chosen when the call was made.
    /// </summary>
    IEnumerator Spawn(float delay, GameObject enemyToSpawn, Vector3 spawnLocation)
    {
        yield return new WaitForSeconds(delay);
        Instantiate(enemyToSpawn, spawnLocation, Quaternion.Euler(0, 0, 0));
    }

    public Vector3 RandomPosOnLevel()
    {
        Vector3 pos = CurrentLevel.transform.position;
        // x is an integer roll of -30 through 29, clamped to within 33 of the level's x; z is the
        // level's z plus 0 through 39. Example: a level at z = 100 gives z from 100 to 139. y
        // stays at the level's height.
        pos.x = Mathf.Clamp(UnityEngine.Random.Range(-30, 30), CurrentLevel.transform.position.x - 33, CurrentLevel.transform.position.x + 33);
        pos.z = Mathf.Clamp(CurrentLevel.transform.position.z + UnityEngine.Random.Range(0, 40), CurrentLevel.transform.position.z, CurrentLevel.transform.position.z + 44);

        return pos;
    }

    /// <summary>
    /// Uses each collider's world-space bounding box, so height is ignored and a point passes
    /// unless it lies within the box's x and z extents.
    /// </summary>
    public bool PreventSpawnOverlap(Vector3 SpawnPosition, float radius)
    {
        bool canSpawn = true;
        // Colliders within radius of the candidate point are tested against it.
        Collider[] thingsAroundSpawn = Physics.OverlapSphere(SpawnPosition, radius);
        for (int i = 0; i < thingsAroundSpawn.Length; i++)
        {
            bool shouldCheck = CheckTag(thingsAroundSpawn[i].tag);
            if (shouldCheck)
            {
                Vector3 center = thingsAroundSpawn[i].bounds.center;
                float widthX = thingsAroundSpawn[i].bounds.extents.x;
                float hightZ = thingsAroundSpawn[i].bounds.extents.z;

                float rightX = center.x + widthX;
                float leftX = center.x - widthX;

                float downZ = center.z - hightZ;
                float topZ = center.z + hightZ;

                // The point is rejected only when both its x and its z lie within the collider.
                if (SpawnPosition.x >= leftX && SpawnPosition.x <= rightX && SpawnPosition.z >= downZ && SpawnPosition.z <= topZ)
                {
                    canSpawn = false;
                    break;
                }
                else
                {
                    canSpawn = true;
                }
            }
        }
        return canSpawn;
    }

    /// <summary>
    /// Colliders with these tags count as spawn obstacles; any other tag is ignored.
    /// </summary>
    public bool CheckTag(string tag)
    {
        bool should = false;
        switch (tag)
        {
            case "Barrel":
                should = true;
                break;
            case "Pushable":
                should = true;
                break;
            case "Player":
                should = true;
                break;
            case "Enemy":
                should = true;
                break;
            case "Pickup":
                should = true;
                break;
            case "Wall":
                should = true;
                break;
            default:
                should = false;
                break;
        }

        return should;
    }
}

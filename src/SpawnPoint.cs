/*
 * Spawns enemies from one point in timed groups. Start loads the enemy prefab list and the level,
 * then waits 3 to 5 seconds. SetEnemySpawn splits a count into basic enemies (nr) and stronger
 * ones (NrOfOtherEnemies). Each time the timer passes randomTime, CheckEnemySpawn calls EnemySpawn
 * once per group member and picks a new delay, where smaller groups come sooner. The heavy count
 * in SpawnManager is shared across points.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public int NrOfOtherEnemies;
    public GameObject[] enemies;
    public Transform spawnPoint;
    public int MaxEnemyLevel;

    int nr = 0;
    float time = 0;
    float randomTime;
    int posibleEnemies = 1;
    void Start()
    {
        randomTime = Random.Range(3f, 5f);
        // This replaces any array set in the Inspector with the list shared by SpawnManager.
        enemies = SpawnManager.instance.enemies;
        MaxEnemyLevel = GameManager.instance.Level;
    }
    void Update()
    {
        time += Time.deltaTime;
        if (time > randomTime)
        {
            CheckEnemySpawn();
        }
    }
    public void SetEnemySpawn(int numberOfEnemies)
    {
        nr = numberOfEnemies;
        if (GameManager.instance.Level > 1)
        {
            // Example: 7 enemies at level 2 gives NrOfOtherEnemies 3 and nr 4. At level 1 the
            // whole count goes to nr, and NrOfOtherEnemies keeps its value.
            NrOfOtherEnemies = nr / 2;
            nr -= NrOfOtherEnemies;
        }
    }
    public void EnemySpawn()
    {
        // The integer Range excludes 3, so roll is 0, 1 or 2 and a strong enemy is tried one time
        // in three.
        int roll = Random.Range(0, 3);
        // On a roll of 0 or 1, or with no stronger enemies left, a basic enemy is spawned instead.
        // If nr is also 0, the call spawns nothing.
        if (NrOfOtherEnemies > 0 && roll > 1)
        {
            CheckMaxLevelEnemy();
            // The upper bound is exclusive, so enemyType runs from 1 to MaxEnemyLevel - 1.
            int enemyType = Random.Range(1, MaxEnemyLevel);
            if (enemyType > enemies.Length-1)
            {
                enemyType= enemies.Length - 1;
            }
            // Type 3 is allowed only from level 7 and while SpawnManager's heavy count is under
            // its cap; otherwise it drops to type 2. Each heavy spawned adds to that count.
            if (enemyType == 3)
            {
                if (GameManager.instance.Level < 7)
                {
                    enemyType--;
                }
                else if (SpawnManager.instance.NrOfHeavy >= SpawnManager.instance.MaxNrOfHeavy)
                {
                    enemyType--;
                }
                else
                {
                    SpawnManager.instance.NrOfHeavy++;
                }
            }
            Spawn(enemies[enemyType]);
            NrOfOtherEnemies--;
        }
        else if (nr > 0)
        {
            Spawn(enemies[0]);
            nr--;
        }
    }
    public void CheckEnemySpawn()
    {
        if (nr > 0 || NrOfOtherEnemies > 0)
        {
            int enemiesLeft = nr + NrOfOtherEnemies;
            int groupSize;
            // More than 4 left gives groups of 2 or 3; otherwise 1 to enemiesLeft - 1.
            if (enemiesLeft > 4)
            {
                groupSize = Random.Range(2, 4);
            }
            else
            {
                groupSize = Random.Range(1, enemiesLeft);
            }
            switch (groupSize)
            {
                case 4:
                    EnemySpawn();
                    EnemySpawn();
                    EnemySpawn();
                    EnemySpawn();
                    randomTime = Random.Range(3f, 3.5f);
                    break;
                case 3:
                    EnemySpawn();
                    EnemySpawn();
                    EnemySpawn();

                    randomTime = Random.Range(2f, 3f);
                    break;
                case 2:
                    EnemySpawn();
                    EnemySpawn();

                    randomTime = Random.Range(1.5f, 2.5f);
                    break;
                case 1:
                    EnemySpawn();

                    randomTime = Random.Range(0.3f, 0.5f);
                    break;
            }
        }
        // The timer restarts even when nothing is left to spawn, so checks keep repeating every
        // randomTime.
        time = 0;
    }
    void Spawn(GameObject Enemy)
    {
        Vector3 newPos;
        float min = -25;
        float max = 25;
        float posX = spawnPoint.position.x;
        float posZ = spawnPoint.position.z;
        // With int arguments, Random.Range returns -3 to 2. Only x is shifted and clamped to ±25,
        // while y and z stay at the point's.
        newPos = new Vector3(Mathf.Clamp(posX += Random.Range(-3, 3), min, max), spawnPoint.position.y, posZ);
        Instantiate(Enemy, newPos, spawnPoint.rotation);
        Instantiate(GameManager.instance.spawnEffect, newPos, Quaternion.Euler(0, 0, 0));
    }
    /// <summary>
    /// Caps the type range; level 4 gives 3, lowered to 2 below level 7, so enemyType is always 1.
    /// </summary>
    public void CheckMaxLevelEnemy()
    {
        // Once MaxEnemyLevel equals the array length, it is no longer recomputed. Example: level 9
        // with 4 prefabs gives 8, capped to 4, so enemyType then runs from 1 to 3.
        if (MaxEnemyLevel != enemies.Length)
        {
            MaxEnemyLevel = GameManager.instance.Level-1;
            if (GameManager.instance.Level < 7 && MaxEnemyLevel >= 3)
            {
                MaxEnemyLevel = 2;
            }
            if (MaxEnemyLevel > enemies.Length)
            {
                MaxEnemyLevel = enemies.Length;
            }
        }
    }
}

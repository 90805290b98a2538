/*
 * Spawns enemies beside the player on a random timer, and stops counting while the EventsManager
 * reports eventPrep. Each Update adds frame time to cooldownTimer. When it reaches a cooldown
 * drawn between cooldownMin and cooldownMax, the spawner tries either one enemy or a wave,
 * depending on isWave. Both paths reset the timer and draw a new cooldown even when the enemy cap
 * blocks the spawn, so a blocked try waits a full new cooldown. The cap, the wave size and the
 * prefab pool all grow with eventsManager.eventsCount, and enemies spawned during an event get the
 * isEvent flag.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] GameObject[] enemyPrefab;
    [SerializeField] int maxEnemies;

    [Header("Spawn Condition")]
    [SerializeField] float cooldownMin = 5f;
    [SerializeField] float cooldownMax = 8f;

    [Header("Spawn Range")]
    [SerializeField] GameObject player; 
    [SerializeField] float spawnRangeX;
    [SerializeField] float spawnRangeZ;
    float cooldownTimer;
    float cooldown;
    int spawnSide;

    [Header("Spawn Wave")]
    [SerializeField] int minEnemies = 3;
    [SerializeField] int enemiesInWave;
    public bool isWave;
    [SerializeField] GameObject[] wavesPrefabs;
    int contador;

    //handle event manager
    [Header("Events Related")]
    [SerializeField] EventsManager eventsManager;

    void Start()
    {
        cooldown = Random.Range(cooldownMin, cooldownMax);
    }

    private void Update()
    {
        // While eventPrep is true the timer is frozen, not reset, so counting resumes where it
        // stopped.
        if (eventsManager.eventPrep == false)
        {
            cooldownTimer += Time.deltaTime;
            if (cooldownTimer >= cooldown)
            {
                if (isWave == false)
                {
                    SpawnEnemies();
                }
                else
                {
                    SpawnWave(enemiesInWave);
                }
            }
        }
    }

    void SpawnEnemies()
    {
        // The cap rises by one per event. For example, with maxEnemies 6 and two events, an enemy
        // spawns only while fewer than 8 BaseEnemy objects exist.
        if (GetEnemiesAmount() < maxEnemies + eventsManager.eventsCount)
        {
            int limit = 3 + eventsManager.eventsCount;
            Mathf.Clamp(limit, 0, enemyPrefab.Length);
            // The upper bound is 3 + eventsCount, kept between 3 and the prefab count. With 4
            // prefabs and 2 events the limit of 5 becomes 4, so any of indices 0 to 3 can be
            // picked.
            int randNum = Random.Range(0, Mathf.Clamp(limit, 3, enemyPrefab.Length));
            // spawnSide is -1 or 1, placing enemies spawnRangeX to the left or right of the player.
            do
            {
                spawnSide = Random.Range(-1, 2);
            } while (spawnSide == 0);
            // The enemy appears at the player's height, spawnRangeX away on the chosen side, with
            // its z offset from the player's by up to spawnRangeZ either way.
            Vector3 spawnPos = new Vector3(player.gameObject.transform.position.x + spawnRangeX * spawnSide, player.gameObject.transform.position.y, player.gameObject.transform.position.z + Random.Range(-spawnRangeZ, spawnRangeZ));
            GameObject newEnemy = Instantiate(enemyPrefab[randNum], spawnPos, Quaternion.identity);

            if (eventsManager.isEventing)
            {
                // Tagging enemies born during an event lets their deaths be reported to the
                // EventsManager as event kills.
                newEnemy.GetComponent<BaseEnemy>().isEvent = true;
            }
        }
        // This runs whether or not an enemy was spawned, so a full scene also waits out a fresh
        // cooldown.
        cooldownTimer = 0;
        cooldown = Random.Range(cooldownMin, cooldownMax);
    }

    /// <summary>
    /// Fires only when enemies are at or below minEnemies. The loop spawns waveSize +
    /// eventsCount enemies, for example 5 when waveSize is 5 and no events have run.
    /// </summary>
    void SpawnWave(int waveSize)
    {
        if(GetEnemiesAmount() <= minEnemies)
        {
            // The counter is reset on each wave, so every wave counts from zero.
            contador = 0;
            while (contador < waveSize + eventsManager.eventsCount)
            {
                do
                {
                    spawnSide = Random.Range(-1, 2);
                } while (spawnSide == 0);

                int limit = 3 + eventsManager.eventsCount;
                Mathf.Clamp(limit, 0, enemyPrefab.Length);
                int randNum = Random.Range(0, Mathf.Clamp(limit, 3, enemyPrefab.Length));
                Vector3 spawnPos = new Vector3(player.gameObject.transform.position.x + spawnRangeX * spawnSide, player.gameObject.transform.position.y, player.gameObject.transform.position.z + Random.Range(-spawnRangeZ, spawnRangeZ));
                GameObject newEnemy = Instantiate(enemyPrefab[randNum], spawnPos, Quaternion.identity);
                if (eventsManager.isEventing)
                {
                    newEnemy.GetComponent<BaseEnemy>().isEvent = true;
                }
                contador++;
            }            
        }
        cooldownTimer = 0;
        cooldown = Random.Range(cooldownMin, cooldownMax);
    }

    public int GetEnemiesAmount()
    {
        // Counts every BaseEnemy that FindObjectsOfType returns, bosses included, by searching the
        // whole scene on each call.
        return FindObjectsOfType<BaseEnemy>().Length;
    }
}

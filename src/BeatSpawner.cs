using UnityEngine;

public class BeatSpawner : MonoBehaviour
{
    public GameObject enemyPrefab; // Prefab for the enemy object
    public float spawnInterval = 1f; // How many beats between spawns
    public float spawnDistance = 10f; // Distance in front of the player
    /// <summary>
    /// The first spawn happens at beat 4.
    /// </summary>
    public float nextBeat = 4;
    private float prevbeat;
    private float beat;
    /// <summary>
    /// Spawns one enemy each time the beat reaches nextBeat, then schedules the next from
    /// GetNextBeat(spawnInterval).
    /// </summary>
    void Update()
    {
        beat = Reactional.Playback.MusicSystem.GetCurrentBeat();
        if (beat >= nextBeat)
        {
            prevbeat = nextBeat;
            SpawnEnemy();
            nextBeat = Reactional.Playback.MusicSystem.GetNextBeat(spawnInterval, 0f);
        }
        // A beat below the last spawn beat means playback jumped back or restarted, so the
        // schedule is rebuilt from there.
        if (beat < prevbeat)
        {
            nextBeat = Reactional.Playback.MusicSystem.GetNextBeat(spawnInterval, 0f);
            prevbeat = 0;
        }
    }

    void SpawnEnemy()
    {
        // Get the player's position and forward direction
        Vector3 spawnPosition = Camera.main.transform.position + Camera.main.transform.forward * spawnDistance;
        // Integer ranges give x and z offsets of -25..24 and a height of 3..14.
        spawnPosition += new Vector3(Random.Range(-25, 25), 0, Random.Range(-25, 25));
        spawnPosition.y = Random.Range(3, 15);
        // Instantiate the enemy object at the calculated position
        Instantiate(enemyPrefab, spawnPosition, Quaternion.identity);
    }
}

using UnityEngine;

public class CloudSpawner : MonoBehaviour
{
    public GameObject objectToSpawn; // Assign the object you want to spawn in the Unity Editor
    public int numberOfObjects = 100; // Number of objects to spawn
    public float spawnRadius = 5f; // Radius within which objects will be spawned
    public Vector3 startPosition;
    public float yPos;
    // Start is called before the first frame update
    void Start()
    {
        Spawn();
    }

    void Spawn()
    {
        // Normalizing puts each object on the sphere's surface, exactly spawnRadius from
        // startPosition before y is replaced.
        for (int i = 0; i < numberOfObjects; i++)
        {
            // Random position within the spawn radius
            Vector3 randomPosition = Random.insideUnitSphere.normalized * spawnRadius;

            // Calculate the position relative to the start position
            Vector3 spawnPosition = startPosition + randomPosition;
            // Replacing y flattens them to height yPos, so horizontal distance ranges from 0 to
            // spawnRadius.
            spawnPosition.y = yPos;

            // Instantiate the object at the random position
            Instantiate(objectToSpawn, spawnPosition, Quaternion.identity, transform);
        }
    }
}

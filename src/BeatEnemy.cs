/*
 * Builds an enemy from a 3x3x3 grid of child boxes and moves it toward the main camera over a span
 * of beats. The normal variant heads for where the camera stood at spawn, while the smaller red
 * homing variant chases the camera as it moves. Damage removes random boxes and plays a stinger.
 * When health reaches zero, Death turns the boxes into physics debris, sets a music control and
 * destroys the object two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeatEnemy : MonoBehaviour
{
    public GameObject boxPrefab;
    public float speed = 1.0f;
    private int health = 10;
    private float startBeat;
    private GameObject player;
    private Vector3 startPosition;
    private Vector3 endPosition;

    /// <summary>
    /// Tracks the boxes still attached, so Damage only picks ones not already removed; Death walks
    /// the transform's children instead.
    /// </summary>
    private List<GameObject> boxes = new List<GameObject>();

    public bool homing;

    public bool dead;
    // Start is called before the first frame update
    void Start()
    {
        // Create the 3x3x3 grid of boxes
        for (int x = -1; x < 2; x++)
        {
            for (int y = -1; y < 2; y++)
            {
                for (int z = -1; z < 2; z++)
                {
                    GameObject box = Instantiate(boxPrefab, transform.position + new Vector3(x, y, z), Quaternion.identity, transform);
                    boxes.Add(box);
                }
            }
        }

        startBeat = Reactional.Playback.MusicSystem.GetCurrentBeat();
        player = Camera.main.gameObject;
        startPosition = transform.position; // Store the start position
        endPosition = player.transform.position; // Store the end position

        // Random.Range with int arguments excludes the upper bound, so this returns 0 or 1 and
        // homing is chosen at even odds.
        homing = Random.Range(0,2) == 0;

        if (homing)
        {
            transform.localScale = new Vector3(.5f,.5f, .5f);
            foreach ( Transform box in transform)
            {
                box.GetComponent<Renderer>().material.color = Color.red;
            }
        speed = 1f;
        health = 5;
            
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Progress along the path as a fraction: at speed 1 the trip spans 8 beats, so 4 beats
        // after spawn gives 0.5. Vector3.Lerp clamps this, so past 1 the enemy stays at the end
        // point.
        float time = (Reactional.Playback.MusicSystem.GetCurrentBeat() - startBeat) / (8f/speed);
        if (homing)
        {
            transform.position = Vector3.Lerp(startPosition, player.transform.position, time); // Pass both start and end positions
            transform.RotateAround(transform.position, transform.up, 360f * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.Lerp(startPosition, endPosition, time); // Pass both start and end positions
        }

        // Check if the enemy has reached the target or if time is out
        if (Vector3.Distance(transform.position, player.transform.position) < 1f || time < 0)
        {
            // time drops below zero when the current beat falls below startBeat, and the enemy is
            // removed then too.
            Destroy(gameObject); // Destroy the enemy object
        }

        if (dead)
        {
            // After Death, the enemy shrinks toward zero every frame until the delayed Destroy
            // runs.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 2f );
        }
    }

    public void Damage(int damage)
    {
        health -= damage;

        if (health <= 0)
        {
            Death();
            return;
        }

        Reactional.Playback.Theme.TriggerStinger("small", 1f/8f);
        
        // Each point of damage removes up to two boxes, so damage 3 removes up to 6; the Count
        // check stops once none are left.
        for (int i = 0; i < damage*2; i++)
        {
            if (boxes.Count > 0)
            {
                int targetDestroy = Random.Range(0, boxes.Count);
                Destroy(boxes[targetDestroy], 0.1f);
                // The box leaves the list at once so it can't be picked twice, even though the
                // object itself goes away only after 0.1 seconds.
                boxes.RemoveAt(targetDestroy);
            }
        }
    }

    public void Death()
    {
        dead = true;
        // Moving to layer 0 and disabling the collider keeps the dying enemy from being hit again.
        gameObject.layer = 0;
        gameObject.GetComponent<Collider>().enabled = false;
        foreach (Transform box in transform)
        {
            Rigidbody boxRb = box.gameObject.AddComponent<Rigidbody>();
            // Random.Range with int arguments returns only -1 or 0 here, so the explosion origin
            // is offset by at most one unit toward the negative axes.
            Vector3 randomDir = transform.position + new Vector3(Random.Range(-1,1), Random.Range(-1,1), Random.Range(-1,1));
            boxRb.AddExplosionForce(1000, randomDir, 5);
        }
        if (homing)
        {
        Reactional.Playback.Theme.SetControl("medium", 1f/8f);
        }
        else
        {
            Reactional.Playback.Theme.SetControl("big", 1f/8f);
        }
        Destroy(gameObject, 2.0f);
    }
}

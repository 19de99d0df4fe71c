/*
 * Predicts a jump arc from the character controller's position and velocity and finds where it
 * lands. It then bends Time.timeScale so that the landing falls on a musical beat. Jump calls
 * UpdateTrajectory2, which steps through the arc, picks a beat division from the flight time, and
 * starts TimeScaler. TimeScaler holds the new scale for a span of real seconds and then restores
 * it. Only the first instance survives scene loads; later copies destroy themselves in Awake.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using Reactional.Playback;

public class SimulateJump : MonoBehaviour
{
    public CharacterController rb;
    public GameObject gO;
    public TextMeshPro textMesh;
    public LineRenderer lineRenderer;
    public bool debugDisplay; 
    public static SimulateJump Instance { get; private set; }
    /// <summary>
    /// Holds the running TimeScaler so that a newer jump can stop it before starting its own.
    /// </summary>
    Coroutine timeScaler;
    void Update()
    {
       
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        gO.SetActive(debugDisplay);
        lineRenderer.gameObject.SetActive(debugDisplay);
    }


    public void Jump()
    {
        UpdateTrajectory2(rb.gameObject.transform.position, rb.velocity);
    }

    void UpdateTrajectory(Vector3 initialPosition, Vector3 initialVelocity)
    {
        int numSteps = 20; // Number of points to calculate
        float timeDelta = 1.0f / initialVelocity.magnitude; // Time between each step

        Vector3 gravity = new Vector3(0, -20, 0); // Adjust gravity to your game's scale
        lineRenderer.positionCount = numSteps;

        Vector3 position = initialPosition;
        Vector3 velocity = initialVelocity;
        for (int i = 0; i < numSteps; ++i)
        {
            lineRenderer.SetPosition(i, position);

            position += velocity * timeDelta + 0.5f * gravity * timeDelta * timeDelta;
            velocity += gravity * timeDelta;
        }
    }

    void UpdateTrajectory2(Vector3 initialPosition, Vector3 initialVelocity)
    {
        int numSteps = 300; // Number of points to calculate
        Vector3 gravity = new Vector3(0, -20, 0); // Adjust gravity to your game's scale


        // Each simulated step advances by the current frame's delta time. timeToLand grows by the
        // same amount per step until a landing is found.
        float step = Time.deltaTime;
        
        lineRenderer.positionCount = 0;
        lineRenderer.positionCount = numSteps;

        Vector3 position = initialPosition;
        Vector3 velocity = initialVelocity;
        var timeToLand = 0.0f;

        var lastpos = new Vector3();
        bool landed = false;
        for (int i = 0; i < numSteps; ++i)
        {
            if (debugDisplay)
            {
                lineRenderer.SetPosition(i, position);
            }
            
            if (!landed)
            {
                timeToLand += Time.deltaTime;
                
                position += velocity * step + 1.0f * gravity * step * step;
                velocity += gravity * step;
                if (debugDisplay)
                {
                    gO.transform.position = position;
                }

            }
            // Casts a line from the previous simulated point to the current one, skipping the
            // first few steps. Hits on the listed layers are ignored, so only colliders on other
            // layers count as ground.
            if (i > 2 && Physics.Linecast(lastpos, position , out RaycastHit hit))
            {
                if (hit.collider.gameObject.layer != LayerMask.NameToLayer("Player")
                    && hit.collider.gameObject.layer != LayerMask.NameToLayer("Checkpoint") &&
                    hit.collider.gameObject.layer != LayerMask.NameToLayer("PostProcessing") &&
                    hit.collider.gameObject.layer != LayerMask.NameToLayer("Effects") &&
                    hit.collider.gameObject.layer != LayerMask.NameToLayer("Default") &&
                    hit.collider.gameObject.layer != LayerMask.NameToLayer("Cameras"))
                {
                    gO.transform.position = hit.point;
                    // Once landed, the position stops advancing, so timeToLand stays fixed for the
                    // remaining steps.
                    landed = true;
                }
            }
            lastpos = position;
        }
         // Shorter flights snap to finer beat divisions: 2 under 0.6 seconds, 1 under 0.4 seconds,
         // otherwise 4.
         var cosmeticBeatDivisor = 4;
        if (timeToLand < 0.6f)
        {
            cosmeticBeatDivisor = 2;
        }
        if (timeToLand < 0.4f)
        {
            cosmeticBeatDivisor = 1;
        }
        
         var secondsToBeat = MusicSystem.BeatsToSeconds(MusicSystem.GetTimeToBeat(cosmeticBeatDivisor, 0f));
         // If the target beat is under 0.1 seconds away, one more beat is added so the jump is not
         // squeezed into almost no time.
         if (secondsToBeat < 0.1f)
         {
                 secondsToBeat = MusicSystem.BeatsToSeconds(MusicSystem.GetTimeToBeat(cosmeticBeatDivisor, 0f) + 1);
         }
         
        // Ratio of the time to the beat over the predicted flight. For example, a 0.5 s flight
        // with the beat 0.75 s away gives 1.5, so TimeScaler sets timeScale to about 0.67 and the
        // landing stretches onto the beat.
        var differenceFromArc = secondsToBeat /timeToLand;

        // A newer jump takes over the time scale, so the older scaler mustn't reset it.
        if (timeScaler != null) StopCoroutine(timeScaler);
        timeScaler = StartCoroutine(TimeScaler(differenceFromArc, secondsToBeat));
        StartCoroutine(TextTimer(secondsToBeat));
    }

    IEnumerator TimeScaler(float scaledDiff, float resetTime)
    {
        var scale = 1f / scaledDiff;
        Time.timeScale = scale;
        // fixedDeltaTime is scaled along with timeScale, so physics keeps 50 steps per real
        // second; both values are restored after the wait.
        Time.fixedDeltaTime = scale * 0.02f;
        // Waits in unscaled seconds, because a scaled wait would stretch along with the slowed
        // jump.
        yield return new WaitForSecondsRealtime(resetTime);
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }

    IEnumerator TextTimer(float resetTime)
    {

        var currentBeat = MusicSystem.GetCurrentBeat();
        var nextBeat = MusicSystem.GetNextBeat(4f);
        yield return new WaitForSecondsRealtime(resetTime - 0.25f);
    }

}

/*
 * Places twelve spheres evenly around a circle and pulses one whenever the engine reports a note
 * on the chosen instrument. The sphere is chosen by the note's pitch class. Each pulse snaps the
 * sphere to a larger scale, then shrinks it back over pulseDuration. A new pulse on the same
 * sphere stops the running one first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Reactional;
using Reactional.Playback;

public class SphereCircle : MonoBehaviour
{
    //note the instrumentindex, not the track.
    public GameObject spherePrefab;
    public float radius = 1.0f;
    public float pulseScale = 1.25f; // Scale up to this value during the pulse
    public float pulseDuration = 0.5f; // Time taken to pulse the sphere

    private List<GameObject> spheres = new List<GameObject>();
    /// <summary>
    /// One slot per sphere, holding its running pulse coroutine or null.
    /// </summary>
    private Coroutine[] pulseCoroutines;
    private ReactionalEngine reactional;
    /// <summary>
    /// Read from the prefab in Start, so every pulse returns a sphere to the prefab's scale.
    /// </summary>
    private Vector3 originalScale;
    public int instrumentIndex;

    void OnEnable()
    {
        if (reactional == null)
        {
            // Falls back to the engine found in the scene when none is assigned.
            reactional = FindObjectOfType<ReactionalEngine>();
        }
        reactional.onNoteOn += RouteNoteOn;

    }
    void Start()
    {
        SpawnSpheres();
        pulseCoroutines = new Coroutine[12];
        originalScale = spherePrefab.transform.localScale;
    }

    void SpawnSpheres()
    {
        for (int i = 0; i < 12; i++)
        {
            // Angles step by 30 degrees, so with radius 1, sphere 3 sits at local (0, 0, 1).
            float angle = i * Mathf.PI * 2 / 12f;
            Vector3 position = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
            GameObject sphere = Instantiate(spherePrefab, Vector3.zero, Quaternion.identity);
            sphere.transform.parent = transform;
            sphere.transform.localPosition = position;
            spheres.Add(sphere);
        }
    }

    public void TriggerPulse(int index)
    {
        if (index < 0 || index >= spheres.Count)
            return;

        // If there's an ongoing pulse, stop it
        if (pulseCoroutines[index] != null)
        {
            StopCoroutine(pulseCoroutines[index]);
        }

        // Start a new pulse
        pulseCoroutines[index] = StartCoroutine(PulseSphere(spheres[index]));
    }
    private IEnumerator PulseSphere(GameObject sphere)
    {
        Vector3 targetScale = originalScale * pulseScale;
        float elapsedTime = 0;

        while (elapsedTime < pulseDuration)
        {
            // Lerps from the enlarged scale back to the original. Halfway through with pulseScale
            // 1.25, the sphere is 1.125 times its original size.
            sphere.transform.localScale = Vector3.Lerp(targetScale, originalScale, elapsedTime / pulseDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        sphere.transform.localScale = originalScale; // Reset to original scale
        // Clears the slot only when a pulse finishes on its own; a stopped pulse never reaches
        // here, and TriggerPulse overwrites its slot.
        int index = spheres.IndexOf(sphere);

        if (index != -1)
        {
            pulseCoroutines[index] = null;
        }
    }

    private void RouteNoteOn(double beat, int sink, int lane, float pitch, float velocity)
    {
        // Notes with a velocity below 0.1 are ignored.
        if (velocity < 0.1f)
            return;
        // Pitch class of the note: pitch 61.7 truncates to 61, which maps to sphere 1.
        int index = (int)pitch % 12;
        // Only notes whose sink matches instrumentIndex cause a pulse.
        if (sink == instrumentIndex)
        {
            TriggerPulse(index);
        }
    }
}

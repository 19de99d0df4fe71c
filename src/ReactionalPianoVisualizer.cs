/*
 * Lights piano key objects when the ReactionalEngine reports note-on events. OnEnable subscribes
 * to the engine's note events, RouteNoteOn turns a pitch into a key index, and Pulse fades that
 * key's material from a color chosen by the note's sink back to the key's starting material. Start
 * copies each key's material, makes one pulse material per key, and can move this object under
 * attachTo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReactionalPianoVisualizer : MonoBehaviour
{
    // This is an example. This is NOT recommended for production.

    int numberOfKeys;
    public int offset = 21;
    public GameObject[] keys;
    public List<Material> StartMaterial = new List<Material>();
    public Material pulseMaterial;
    List<Material> pulseMaterials = new List<Material>();
    public Color[] colors;
    public List<int> instruments;
    public GameObject attachTo;
    ReactionalEngine reactional;
    // --------------------------------------------------

    void Start() {
            
        for(int i = 0; i < keys.Length; i++) {
            StartMaterial.Add(new Material(keys[i].GetComponent<MeshRenderer>().material));
            pulseMaterials.Add(new Material(pulseMaterial)); 
        }

        if (attachTo != null) {
            transform.parent = attachTo.transform;
        }
    }
    // --------------------------------------------------
    private void OnEnable()
    {
        // The subscriptions made here are removed in OnDisable, so a disabled visualizer receives
        // no notes.
        if (reactional == null) reactional = FindObjectOfType<ReactionalEngine>();
        reactional.onNoteOn += RouteNoteOn;
        reactional.onNoteOff += RouteNoteOff;
    }

    // --------------------------------------------------
    private void OnDisable()
    {
        reactional.onNoteOn -= RouteNoteOn;
        reactional.onNoteOff -= RouteNoteOff;
    }

    // --------------------------------------------------
    private void RouteNoteOn(double beat, int sink, int lane, float pitch, float velocity)
    {
        if (velocity<0.1f) {
            return; // little cutoff.
        }

        // For example, pitch 60 with offset 21 lights key 39. Out-of-range keys fold by octaves;
        // a note that no octave of a short keyboard holds is dropped.
        var key =  (int)pitch- offset;

        while (key < 0) key += 12;
        while (key > keys.Length - 1) key -= 12;
        if (key < 0) return;


        StartCoroutine(Pulse(key, sink));
    }

    // --------------------------------------------------
    private void RouteNoteOff(double beat, int sink, int lane, float pitch, float velocity)
    {
    }
    void Update() {

    }
    // --------------------------------------------------
    IEnumerator Pulse(int key, int instrument) {
        float t = 0;
        float time = 0.1f;
        MeshRenderer rend = keys[key].GetComponent<MeshRenderer>();
        // The sink number indexes both pulseMaterials and colors, so a sink at or above either
        // count gives no pulse.
        if (instrument < pulseMaterials.Count && instrument < colors.Length) {
            pulseMaterials[instrument].color = colors[instrument];
            while (t < 1f) {
                // With time 0.1, t reaches 1 after 0.1 seconds: at 60 frames per second it grows
                // about 0.167 per frame, ending on the key's start material after roughly six
                // frames.
                t += Time.deltaTime / time;
                rend.material.Lerp(pulseMaterials[instrument], StartMaterial[key], t);
                yield return null;
            }
        }

    }
}

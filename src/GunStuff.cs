/*
 * Pulses the gun's emission in time with the music and plays a recoil tilt on request. Update sets
 * emission from the position within the current beat; Recoil runs a coroutine that rotates the gun
 * along recoilCurve, then restores the local rotation saved in Start.
 */
using System.Collections;
using UnityEngine;

public class GunStuff : MonoBehaviour {
    public float fireRate = 4f;
    public int damage = 10;
    public float bulletSpeed = 20f;
    public Material originalMaterial;
    public GameObject bullet;
    public Transform firePoint;
    public AudioSource audioSource;
    public float recoilAmount = 10f;
    public AnimationCurve recoilCurve;

    Vector3 originalRotation;

    void Start() {
        originalMaterial = new Material(GetComponent<Renderer>().material);
        audioSource = GetComponent<AudioSource>();
        originalRotation = transform.localRotation.eulerAngles;
    }

    void Update() {
        // Intensity falls from 1 to 0 across each beat: at beat 5.25 with fireRate 4, beat is 1.25
        // and intensity is 1 - 0.25 = 0.75, giving green and blue of 0.1875.
        float beat = Reactional.Playback.MusicSystem.GetCurrentBeat() % fireRate;
        ChangeEmissionIntensityOfMaterial(GetComponent<Renderer>().material
                                            , 1.0f - beat % 1.0f);
    }
    void ChangeEmissionIntensityOfMaterial(Material mat, float intensity)
    {
        
        Color emissionColor = mat.GetColor("_EmissionColor");

        emissionColor.g = intensity/4f;
        emissionColor.b = intensity/4f;
        mat.SetColor("_EmissionColor", emissionColor);
    }

    public void Recoil() {
        StartCoroutine(Recoiling());
    }

    private IEnumerator Recoiling() {
        float time = 0f;
        
        // Runs until the last key's time, so the curve needs at least one key; rotations add up
        // frame by frame and are undone only by ResetPosition.
        while (time < recoilCurve.keys[recoilCurve.length-1].time) {
            float recoilAngle = recoilCurve.Evaluate(time)*recoilAmount/2f; // turn animator curve values into degrees of recoil

            transform.RotateAround(transform.position, transform.parent.transform.right, -recoilAngle);
            time += Time.deltaTime/fireRate;
            yield return null;
        }

        ResetPosition(); 
    }

    public void ResetPosition() {
        transform.localRotation = Quaternion.Euler(originalRotation);
    }
}

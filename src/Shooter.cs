/*
 * Fires the active gun in step with the music and cycles through a list of guns. Update reads the
 * player's input each frame. Shoot fires only when the beat returned for the gun's fireRate is
 * just ahead. ShootBullet spawns a bullet, schedules the gun's sound for that beat, triggers
 * recoil and raycasts from the camera to damage a BeatEnemy. gunStuff must belong to activeGun,
 * and SwitchGuns keeps the two together.
 */
using System.Collections.Generic;
using UnityEngine;
using Reactional.Playback;
using StarterAssets;

public class Shooter : MonoBehaviour {
    public Camera cam;
    StarterAssetsInputs _input;
    public GameObject player;
    public GameObject gunRoot;
    public GameObject attachTo;

    public List<GameObject> guns = new List<GameObject>();
    public GameObject activeGun;

    float nextBeat;
    float prevquant;
    public LayerMask targetLayer;
    GunStuff gunStuff;


    void Start() {
        _input = player.GetComponent<StarterAssetsInputs>();
        gunStuff = activeGun.GetComponent<GunStuff>();
        if (attachTo != null && gunRoot != null) {
            gunRoot.transform.parent = attachTo.transform;
        }
    }
    // Update is called once per frame
    void Update() {
        float currentBeat = MusicSystem.GetCurrentBeat();

        if (_input.shoot) {
            Shoot(currentBeat);
        }

        if(_input.switchgun) {
            SwitchGuns();
        }
    }

    void Shoot(float currentBeat) {
        nextBeat = MusicSystem.GetNextBeat(gunStuff.fireRate,0,changeImmediately:true);
        // prevquant holds the last beat fired on, so holding shoot gives at most one shot per beat
        // across all frames of the window.
        if (nextBeat < currentBeat +.125f && prevquant != nextBeat) { // small window. this misbehaves if your machine has lag spikes.
            prevquant = nextBeat;
            
            ShootBullet(gunStuff.bullet, gunStuff.bulletSpeed, gunStuff.firePoint, currentBeat, nextBeat);
        }
    }

    public void ShootBullet(GameObject bulletPrefab, float bulletSpeed, Transform bulletSpawnPoint, float currentBeat, float nextbeat) {
        GameObject bullet = Instantiate(bulletPrefab, bulletSpawnPoint.position, cam.transform.rotation);
        bullet.transform.parent = gunRoot.transform;
        bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.forward * bulletSpeed, ForceMode.Impulse);
        // Converts beats to seconds: 0.1 beats ahead at 120 BPM gives 0.1 × 0.5 = 0.05 s, so the
        // sound lands on the beat instead of at the key press.
        float delay = (nextbeat - currentBeat) * (60f / MusicSystem.GetTempoBpm());

        gunStuff.audioSource.PlayScheduled(AudioSettings.dspTime + delay);
        gunStuff.Recoil();

        if (Physics.Raycast(cam.transform.position + cam.transform.forward * .5f, cam.transform.forward, out RaycastHit hit, Mathf.Infinity, targetLayer)) {
            BeatEnemy enemy = hit.transform.GetComponent<BeatEnemy>();
            if (enemy != null) {
                enemy.Damage(gunStuff.damage);
            }
        }
        Destroy(bullet, 1);
    }

    void SwitchGuns() {
        for (int i = 0; i < guns.Count; i++) {
            if (guns[i].activeSelf) {
                guns[i].SetActive(false);
                // This cleanup runs on the outgoing gun before gunStuff is reassigned, stopping
                // any recoil partway and putting the gun back to its saved rotation.
                gunStuff.StopAllCoroutines();
                gunStuff.ResetPosition();
                gunStuff.audioSource.Stop();
                if (i + 1 < guns.Count) {
                    guns[i + 1].SetActive(true);
                    activeGun = guns[i + 1];
                }
                else {
                    guns[0].SetActive(true);
                    activeGun = guns[0];
                }
                gunStuff = activeGun.GetComponent<GunStuff>();
                break;
            }
        }
        // Clearing the flag makes one press switch guns once; if no gun is active, nothing
        // changes.
        _input.switchgun = false;
    }
}

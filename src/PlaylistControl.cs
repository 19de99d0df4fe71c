/*
 * Steps the playlist forward or back, depending on next, when a Player-tagged collider enters this
 * trigger, and gives this object's mesh a random color on every beat while playback is playing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using UnityEngine;
using Reactional.Playback;

public class PlaylistControl : MonoBehaviour
{
    public bool next;
    public void NextTrack() {
        Playlist.Next();
    }

    public void PreviousTrack() {
        Playlist.Prev();
    }

        void OnTriggerEnter(Collider other) {
            if(other.CompareTag("Player")) {
                if(next) NextTrack();
                else PreviousTrack();
            }
        }

    private void Start()
    {
        StartCoroutine(RecolorOnBeat());
    }

    private IEnumerator RecolorOnBeat() {
        while (true) {
            // Waiting first makes the loop run once per beat; it ends only when the coroutine is
            // stopped.
            yield return new MusicSystem.WaitForNextBeat();
            if (Playlist.GetState() == MusicSystem.PlaybackState.Playing) {
				MeshRenderer mesh = GetComponent<MeshRenderer>();
				var rgb = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
                mesh.material.color = rgb;
            }
        }
    }
}

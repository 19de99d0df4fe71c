/*
 * When the player enters the trigger, starts the theme. With theme turned off, it starts the
 * playlist instead, but only if the playlist is stopped.
 */
using UnityEngine;
using Reactional.Playback;

public class ThemeTrackStartTrigger : MonoBehaviour
{
    public bool theme = true;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (theme == true)
            {
                Theme.Play();
            }
            else
            {
                if (Playlist.GetState() == MusicSystem.PlaybackState.Stopped)
                {
                    Playlist.Play();
                }
            }
        }
    }
}

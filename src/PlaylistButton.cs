using UnityEngine;
using UnityEngine.UI;
using Reactional.Playback;

public class PlaylistButton : MonoBehaviour
{
    public Text text;

    public string playlistAction;
    [HideInInspector]
    public AnimButton animButton;  // Reference to the AnimButton script
    private Renderer buttonRenderer;  // Reference to the Renderer component
    private bool isYellow = false;  // Flag to track the button's color state

    private void Start()
    {
        buttonRenderer = GetComponent<Renderer>();

        animButton = GetComponent<AnimButton>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Check if the colliding object is the specific trigger you want to respond to
        // For example, you can check tags or layers
        if (other.gameObject.CompareTag("Player"))
        {
            // The button is yellow while the player stands on it and white after exit.
            isYellow = true;
            buttonRenderer.material.color = isYellow ? Color.yellow : Color.white;

            // Unlike ButtonTrigger, the animation starts immediately, phase-aligned by AnimButton
            // instead of waiting for a beat.
            animButton.AnimateButton();


            // Matching is exact and case-sensitive; any other value only animates the button.
            switch (playlistAction)
            {
                case "Play":
                    Playlist.Play();
                    break;
                case "Stop":
                    Playlist.Stop();
                    break;
                case "Next":
                    Playlist.Next();
                    break;
                case "Random":
                    Playlist.Random();
                    break;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Check if the colliding object is the specific trigger you want to respond to
        // For example, you can check tags or layers
        if (other.gameObject.CompareTag("Player"))
        {
            isYellow = false;
            buttonRenderer.material.color = isYellow ? Color.yellow : Color.white;
        }
    }
}

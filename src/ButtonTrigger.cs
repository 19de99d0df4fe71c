using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Reactional.Playback;

/// <summary>
/// Walk-in button that sets a theme control at once and animates on the following beat.
/// </summary>
public class ButtonTrigger : MonoBehaviour
{
    [HideInInspector]
    public AnimButton animButton;  // Reference to the AnimButton script
    private Renderer buttonRenderer;  // Reference to the Renderer component
    private bool isYellow = false;  // Flag to track the button's color state

    public string ControlName;

    public Text text;
    private void Start()
    {
        buttonRenderer = GetComponent<Renderer>();

        // AnimButton must sit on the same GameObject; it is fetched here rather than assigned in
        // the Inspector.
        animButton = GetComponent<AnimButton>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Called when a collider enters the trigger collider attached to the button
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.tag);
        if (other.gameObject.CompareTag("Player"))
        {
            // Change the emission color to the pressed color
            animButton.emissiveMaterial.material.SetColor("_Base_Color", animButton.pressedButtonColor);
            // The control is set as soon as the player enters; only the visual waits for the beat.
            Theme.SetControl(ControlName, 1f, true);

            StartCoroutine(ScheduleAnimation());
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Change the emission color back to the neutral color
            animButton.emissiveMaterial.material.SetColor("_Base_Color", animButton.neutralButtonColor);
        }
    }

    /// <summary>
    /// Waits for the beat boundary given by WaitForNextBeat(4) so the animation lands in time with
    /// the music.
    /// </summary>
    IEnumerator ScheduleAnimation()
    {
        // Wait for the next beat

        yield return new MusicSystem.WaitForNextBeat(4);
        Debug.Log("Inside IENumerator on impact and after waitfornextbeat");
        // Animate the button (use the appropriate method from your AnimButton script)
        animButton.AnimateButton();

        // Set button color
        buttonRenderer.material.color = isYellow ? Color.yellow : Color.blue;
    }

}

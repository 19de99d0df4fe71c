using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the button animation phase-locked to the music and flashes its emissive intensity.
/// </summary>
public class AnimButton : MonoBehaviour
{
    // Reference to the Animator component
    public Animator animator;

    // Colors for pressed and neutral button states
    public Color pressedButtonColor;
    public Color neutralButtonColor;

    // Emissive material component
    public Renderer emissiveMaterial;

    // Maximum emissive intensity
    public float maxIntensity = 5f;

    /// <summary>
    /// Accessing .material gives this renderer its own material instance, so colour changes don't
    /// leak to other buttons.
    /// </summary>
    private void Start()
    {
        // Set initial color for the emissive material component
        emissiveMaterial.material.SetColor("_Base_Color", neutralButtonColor);
    }

    // Function to refetch and play the animation
    public void AnimateButton()
    {
        float currentBeat = Reactional.Playback.MusicSystem.GetCurrentBeat();

        // Starts the clip at the position within a two-beat cycle, e.g. beat 5.5 gives 2.75 % 1 =
        // 0.75.
        float animationTime = (currentBeat / 2) % 1;

        animator.Play(0, 0, animationTime);
        // Updating by zero time applies the new normalized time now rather than next frame.
        animator.Update(0f);

        // Change intensity of the button
        StartCoroutine(ChangeEmissiveIntensity());
    }

    // Coroutine to smoothly change the emissive intensity of the button
    private IEnumerator ChangeEmissiveIntensity()
    {
        float elapsedTime = 0f;
        float duration = 0.5f;
        float secondduration = 0.2f;
        float timeLength = animator.GetCurrentAnimatorStateInfo(0).length;

        // Ramps up over 0.5 s, then down over 0.2 s, in scaled time, so slowed game time stretches
        // the flash.
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float newIntensity = Mathf.Lerp(0f, maxIntensity, elapsedTime / duration);

            // Update the emissive intensity
            emissiveMaterial.material.SetFloat("_Intensity", newIntensity);

            yield return null;
        }

        elapsedTime = 0;

        while (elapsedTime < secondduration)
        {
            elapsedTime += Time.deltaTime;
            float newIntensity = Mathf.Lerp(maxIntensity, 0f, elapsedTime / secondduration);

            // Update the emissive intensity
            emissiveMaterial.material.SetFloat("_Intensity", newIntensity);

            yield return null;
        }

        // Ensure the emissive intensity is set to zero at the end
        emissiveMaterial.material.SetFloat("_Intensity", 0f);
    }

}

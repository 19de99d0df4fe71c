using UnityEngine;
using UnityEngine.UI;

public class WorldSpaceSliderController : MonoBehaviour
{
    public Camera playerCamera;
    public Slider worldSpaceSlider;
    public float maxDistance = 5f;

    void Update()
    {
        HandleSliderMovement();
    }

    /// <summary>
    /// Replaces any Inspector-assigned camera with Camera.main.
    /// </summary>
    void Start()
    {
        // Get the main camera of the player
        playerCamera = Camera.main;
    }

    void HandleSliderMovement()
    {
        // Check if the player is trying to move the slider
        if (Input.GetMouseButton(0))
        {
            Ray ray = playerCamera.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction * maxDistance, Color.red);

            RaycastHit hit;
            // Only hits within maxDistance count, and the hit must be on the slider's own
            // transform.
            if (Physics.Raycast(ray, out hit, maxDistance))
            {
                // The mapping assumes a BoxCollider centred on the pivot, e.g. size 2 and local x
                // 0.5 give 0.5 / 2 + 0.5 = 0.75. The 0–1 result matches value only if the Slider's
                // range is 0–1.
                if (hit.transform == worldSpaceSlider.transform)
                {
                    // Get the exact collision point
                    Vector3 collisionPoint = hit.point;

                    // Convert the collision point to the local space of the slider
                    Vector3 localPoint = worldSpaceSlider.transform.InverseTransformPoint(collisionPoint);

                    // Get the size of the BoxCollider on the slider
                    float colliderSize = worldSpaceSlider.GetComponent<BoxCollider>().size.x;

                    // Calculate the normalized value based on the local point within the collider
                    // and the size of the collider
                    float normalizedValue = (localPoint.x / colliderSize) + 0.5f; // Map from [-0.5, 0.5] to [0, 1]

                    // Clamp the normalized value to ensure it's within the valid range [0, 1]
                    normalizedValue = Mathf.Clamp01(normalizedValue);

                    // Set the value directly
                    worldSpaceSlider.value = normalizedValue;
                }
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using Reactional.Playback;

public class InstrumentOverrideArea : MonoBehaviour
{
    public Transform quad;      // Reference to the quad
    public Transform cursor;    // Reference to the cursor
    public float smoothingSpeed = 5.0f;

    private Renderer quadRenderer;

    private Vector3 quadMin;
    private Vector3 quadMax;

    void Start()
    {
        // Check if the quad and cursor are assigned
        if (quad == null || cursor == null)
        {
            Debug.LogError("Quad or Cursor not assigned.");
            return;
        }

        // Get the renderer component of the quad
        quadRenderer = quad.GetComponent<Renderer>();


        // Get quad's dimensions
        Vector3 quadSize = quadRenderer.bounds.size;

        quadMin = quadRenderer.bounds.min;
        quadMax = quadRenderer.bounds.max;
    }

    void Update()
    {
         if (Input.GetMouseButton(0) && Reactional.Setup.AllowPlay)
         {
             MoveCursor();
         }
    }

    void MoveCursor()
    {
        // Cast a ray from the camera to the object
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            List<string> overridables = Theme.GetOverridableInstruments();
            if (overridables.Count == 0)
                return;
            // Hitting the quad steers the instrument. Any other hit releases the override at
            // centre with weight 0. A ray that hits nothing leaves the last override in place.
            if (hit.transform == quad)
            {
                // The cursor is hitting the quad, update cursor position
                Vector3 targetPosition = hit.point;
                // The cursor eases toward the hit point, but the override below uses the raw hit
                // point.
                // Smoothly move the cursor to the new position
                cursor.position = Vector3.Lerp(cursor.position, targetPosition, Time.deltaTime * smoothingSpeed);

                // Calculate normalized position on the quad
                float normalizedX = Mathf.InverseLerp(quadMax.z, quadMin.z, targetPosition.z);
                // X comes from world z, reversed: quadMax.z gives 0 and quadMin.z gives 1.
                // InverseLerp clamps to 0–1, and bounds are captured once at Start.
                float normalizedY = Mathf.InverseLerp(quadMin.y, quadMax.y, targetPosition.y);

                Theme.InstrumentOverride(overridables[0], normalizedX, normalizedY, 1.0f);
            }
            else
            {
                // The cursor is not hitting the quad, update cursor alpha to 0
                Theme.InstrumentOverride(overridables[0], .5f, .5f, 0, false);
            }
        }
    }
}

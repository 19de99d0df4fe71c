using UnityEngine;

/// <summary>
/// OnControllerColliderHit only fires for a CharacterController on this object.
/// </summary>
public class BasicRigidBodyPush : MonoBehaviour
{
    public LayerMask pushLayers;
    public bool canPush;
    [Range(0.5f, 5f)] public float strength = 1.1f;

    // OnControllerColliderHit allows the controller to interact with things it hits
    private void OnControllerColliderHit(ControllerColliderHit hit)
    { 

        if (canPush) PushRigidBodies(hit);
    }

    void PushRigidBodies(ControllerColliderHit hit)
    {
        // https://docs.unity3d.com/ScriptReference/CharacterController.OnControllerColliderHit.html

        // make sure we hit a non kinematic rigidbody
        Rigidbody body = hit.collider.attachedRigidbody;
        if (body == null || body.isKinematic) return;

        // make sure we only push desired layer(s)
        var bodyLayerMask = 1 << body.gameObject.layer;
        // Turns the layer into a bit, e.g. layer 3 becomes 8. Zero means the layer is not in
        // pushLayers.
        if ((bodyLayerMask & pushLayers.value) == 0) return;

        // We dont want to push objects below us
        if (hit.moveDirection.y < -0.3f) return;

        // Calculate push direction from move direction, horizontal motion only
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0.0f, hit.moveDirection.z);

        // Apply the push to the rigidbody
        body.AddForce(pushDir * strength, ForceMode.Impulse); 

    }
}

// Stand-in for the Unity engine (UnityEngine), not the engine itself: the built-in components the
// scripts use, and box-collider physics. Nothing is drawn and no sound is played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { }

        public Material(Material source)
        {
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Color GetColor(string name) => colors.GetValueOrDefault(name);
        public void SetColor(string name, Color value) => colors[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetFloat(string name, float value) => floats[name] = value;

        public void Lerp(Material start, Material end, float t)
        {
            foreach (var name in start.colors.Keys.Union(end.colors.Keys)) SetColor(name, Color.Lerp(start.GetColor(name), end.GetColor(name), t));
            foreach (var name in start.floats.Keys.Union(end.floats.Keys)) SetFloat(name, Mathf.Lerp(start.GetFloat(name), end.GetFloat(name), t));
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        [System.NonSerialized] bool ownMaterial;

        /// <summary>The first access gives this renderer its own copy.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) sharedMaterial = new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
        }

        /// <summary>A unit cube's, by position and scale.</summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Animator : Behaviour
    {
        /// <summary>The clip's length in seconds, and where it is: not Unity members.</summary>
        public float length = 1f, normalizedTime;

        /// <summary>
        /// Only sets the time: the state hash and the layer are ignored, whereas Unity's
        /// Animator.Play switches that layer to the named state.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) => this.normalizedTime = normalizedTime;
        public void Update(float deltaTime) => normalizedTime += deltaTime / length;
        /// <summary>
        /// The layer index is ignored and only the length is filled in, whereas Unity's state info
        /// belongs to that layer and carries more fields.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = length };
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
        internal virtual Bounds box => new Bounds(transform.position, transform.lossyScale);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
        internal override Bounds box => new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size));
    }

    public enum ForceMode { Force, Impulse }

    /// <summary>A body of mass 1 without gravity; the frame loop moves it by its velocity.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            AddForce(away.normalized * explosionForce * (1f - Mathf.Clamp01(away.magnitude / explosionRadius)));
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    /// <summary>Moves without being stopped, and reports the colliders it then touches.</summary>
    public class CharacterController : Collider
    {
        public Vector3 velocity;

        public void Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = motion / Time.deltaTime;
            foreach (var other in Host.Live<Collider>().ToList())
                if (other != this && other.enabled && !other.isTrigger && other.box.Intersects(box))
                    Host.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = other, moveDirection = motion.normalized });
        }
    }

    /// <summary>A pinhole camera over a fixed pixel size, looking along its forward.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed pixel size here; in Unity, pixelWidth and pixelHeight are read-only and follow
        /// the screen or target texture.
        /// </summary>
        public int pixelWidth = 800, pixelHeight = 600;
        public float fieldOfView = 60f;

        public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float focal = pixelHeight / 2f / System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            // The ray starts at the camera's position, whereas Unity's ScreenPointToRay starts it
            // on the near clip plane.
            return new Ray(transform.position, transform.rotation * new Vector3(pos.x - pixelWidth / 2f, pos.y - pixelHeight / 2f, focal));
        }
    }

    /// <summary>Plays nothing: it keeps the time a sound is due.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>The dsp time the last scheduled sound is due: not a Unity member.</summary>
        public double scheduledTime;

        public void PlayScheduled(double time) => scheduledTime = time;
        /// <summary>
        /// Empty here, whereas Unity's AudioSource.Stop stops the clip that is playing.
        /// </summary>
        public void Stop() { }
    }

    /// <summary>Rays hit the nearest enabled collider in range and mask, not one they start inside.</summary>
    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) =>
            Raycast(start, end - start, out hit, (end - start).magnitude, DefaultRaycastLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            var ray = new Ray(origin, direction);
            foreach (var c in Host.Live<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && !c.box.Contains(origin)
                    && c.box.IntersectRay(ray, out float distance) && distance <= maxDistance)
                {
                    hit = new RaycastHit { point = origin + ray.direction * distance, collider = c };
                    maxDistance = distance;
                }
            return hit.collider != null;
        }
    }
}

// Stand-in for Unity (UnityEngine): the built-in components the scripts touch. Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
    public class MeshRenderer : Renderer { }
    public sealed class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public sealed class AudioClip : Object { }

    /// <summary>An orthographic camera with one world unit to one screen unit.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity takes the first enabled camera tagged MainCamera; this stub ignores tags.
        /// </summary>
        public static Camera main => Engine.SceneObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Vector3 WorldToScreenPoint(Vector3 p) => p - transform.position + new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public Vector3 ScreenToWorldPoint(Vector3 p) => p + transform.position - new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        /// <summary>Reports a contact to the scripts of both objects once, when two enabled colliders first overlap.</summary>
        internal static void CheckContacts()
        {
            var all = Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
            foreach (var a in all.Where(c => c.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod("OnCollisionEnter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public) != null)))
                foreach (var b in all)
                {
                    if (a == b || a.gameObject == b.gameObject) continue;
                    var d = a.transform.position - b.transform.position;
                    // Unity needs a non-kinematic Rigidbody on one of the pair before it sends
                    // collision messages; here an overlap in x and y alone counts.
                    bool touching = Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y;
                    var key = (a, b);
                    if (!touching) { contacts.Remove(key); continue; }
                    if (contacts.Add(key)) a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                }
        }
        static readonly System.Collections.Generic.HashSet<(Collider, Collider)> contacts = new System.Collections.Generic.HashSet<(Collider, Collider)>();
        static Collider() { Engine.OnFrame += CheckContacts; }
    }
    public sealed class BoxCollider : Collider { }
    public sealed class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    /// <summary>Particles as a count over time: Play emits for the duration (or while looping), Stop ends emission, particles live startLifetime.</summary>
    public sealed class ParticleSystem : Component
    {
        public bool playOnAwake = true, loop;
        public float duration = 1, startLifetime = 1;
        float playedAt = -1, stoppedAt = -1;
        public bool isPlaying => playedAt >= 0 && stoppedAt < 0 && (loop || Time.time - playedAt < duration);
        public void Play(bool withChildren = true) { playedAt = Time.time; stoppedAt = -1; }
        public void Stop(bool withChildren = true) { if (playedAt >= 0 && stoppedAt < 0) stoppedAt = Time.time; }
        public int particleCount
        {
            get
            {
                if (playedAt < 0) return 0;
                float end = stoppedAt >= 0 ? stoppedAt : loop ? Time.time : Math.Min(Time.time, playedAt + duration);
                float emitting = isPlaying ? 1 : Math.Max(0, 1 - (Time.time - end) / startLifetime);
                // The count is a fixed 20 while emitting and fades linearly over startLifetime
                // afterwards, where Unity counts the particles actually emitted.
                return (int)Math.Ceiling(20 * emitting);
            }
        }
        public bool IsAlive(bool withChildren = true) => particleCount > 0;
    }
}

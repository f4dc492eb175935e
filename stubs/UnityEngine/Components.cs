// Stand-in for the Unity engine, the host, which is not on these machines and is not rebuilt: the
// built-in components the scripts use (camera, physics, particles, rendering, GUI and audio).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60f;
        [field: SerializeField] public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // Perspective projection into this camera's part of the screen, in pixels; z is the depth.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float width = rect.width * Screen.width, height = rect.height * Screen.height;
            float focal = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float nx = p.x / p.z * focal * height / width;
            float ny = p.y / p.z * focal;
            return new Vector3(rect.x * Screen.width + (nx + 1f) / 2f * width, rect.y * Screen.height + (ny + 1f) / 2f * height, p.z);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        internal Collision(Collider collider) { this.collider = collider; }
    }

    static class Physics
    {
        // Pairs that begin to overlap, one of them at least with a Rigidbody on itself or above,
        // get OnCollisionEnter, or OnTriggerEnter where either is a trigger; a trigger pair still
        // overlapping gets OnTriggerStay.
        internal static void Simulate()
        {
            List<SphereCollider> colliders = new List<SphereCollider>();
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is SphereCollider s)
                            colliders.Add(s);
            int n = colliders.Count;
            Vector3[] centers = new Vector3[n];
            bool[] moving = new bool[n];
            for (int i = 0; i < n; i++)
            {
                centers[i] = colliders[i].transform.position;
                for (Transform t = colliders[i].transform; t != null && !moving[i]; t = t.parent)
                    moving[i] = t.GetComponent<Rigidbody>() != null;
            }
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    if (!moving[i] && !moving[j])
                        continue;
                    SphereCollider a = colliders[i], b = colliders[j];
                    float reach = a.radius + b.radius;
                    if ((centers[i] - centers[j]).sqrMagnitude > reach * reach)
                        continue;
                    (int, int) key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!Engine.contacts.Contains(key))
                    {
                        Engine.SendToObject(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)b : new Collision(b));
                        Engine.SendToObject(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)a : new Collision(a));
                    }
                    else if (trigger)
                    {
                        Engine.SendToObject(a.gameObject, "OnTriggerStay", b);
                        Engine.SendToObject(b.gameObject, "OnTriggerStay", a);
                    }
                }
            Engine.contacts = now;
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] bool emitting = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        // A view on the system: setting enabled writes through to it.
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class MeshRenderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] Material[] own;

        // The renderer's own copies, made on first use, so a change touches this renderer alone.
        public Material[] materials
        {
            get { return own ?? (own = Array.ConvertAll(sharedMaterials, m => new Material(m))); }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        internal static MonoBehaviour drawing;

        public static Color color { get; set; } = Color.white;

        // Nothing is rendered: each draw of the frame is kept for the host to read.
        public static void DrawTexture(Rect position, Texture image)
        {
            Engine.draws.Add(new Draw { owner = drawing, rect = position, texture = image, color = color });
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays nothing: it keeps the time, so that a clip that does not loop stops after its length.
    public class AudioSource : Behaviour
    {
        AudioClip clipValue;
        bool loopValue, playing;
        double startedAt;

        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;

        public AudioClip clip { get { Settle(); return clipValue; } set { Settle(); clipValue = value; } }

        public bool loop
        {
            get { return loopValue; }
            set
            {
                Settle();
                // A clip that stops looping plays out its current round.
                if (playing && loopValue && !value && clipValue != null && clipValue.length > 0f)
                    startedAt += Math.Floor((Engine.Now - startedAt) / clipValue.length) * clipValue.length;
                loopValue = value;
            }
        }

        public bool isPlaying { get { Settle(); return playing; } }

        public void Play()
        {
            playing = clipValue != null;
            startedAt = Engine.Now;
        }

        public void Stop() { playing = false; }

        void Awake()
        {
            if (playOnAwake)
                Play();
        }

        void Settle()
        {
            if (playing && !loopValue && Engine.Now - startedAt >= clipValue.length - 1e-4)
                playing = false;
        }
    }
}

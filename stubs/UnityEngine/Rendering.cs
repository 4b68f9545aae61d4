// Stand-in for the game engine: look without rendering (camera, sprites, materials, trails, particles, UI image/button, events, video).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Stores the values set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { name = "Material"; }
        public Material(Material source)
        {
            name = source.name;
            vectors = new Dictionary<string, Vector4>(source.vectors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetVector(string property, Vector4 value) { vectors[property] = value; }
        public Vector4 GetVector(string property) { return vectors.TryGetValue(property, out Vector4 v) ? v : Vector4.zero; }
        public void SetColor(string property, Color value) { vectors[property] = value; }
        public Color GetColor(string property) { return GetVector(property); }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float f) ? f : 0f; }
        public void SetInt(string property, int value) { floats[property] = value; }
        public int GetInt(string property) { return (int)GetFloat(property); }
    }

    /// <summary>Stand-in: a sprite is a name and a size in world units.</summary>
    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public static Sprite Create(string name, Vector2 size)
        {
            return new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f)) };
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] bool ownsMaterial;

        /// <summary>This renderer's own material (made from the shared one on first use).</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    sharedMaterial = sharedMaterial is null ? new Material() : new Material(sharedMaterial);
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownsMaterial = true; }
        }

        /// <summary>
        /// This gives a zero-size box at the object's position, whereas the engine's bounds enclose
        /// what the renderer draws.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>Centred on the object; extents from the sprite's size times the object's scale.</summary>
        public override Bounds bounds
        {
            // This ignores the object's rotation and the sprite's pivot and has no depth, while
            // the engine's bounds are a world-space box around the drawn, rotated sprite.
            get
            {
                Vector3 size = sprite is null ? Vector3.zero : sprite.bounds.size;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float widthMultiplier = 1f;
    }

    /// <summary>A burst of particles when it plays (on enable by default); they move by their velocity and die when their lifetime runs out.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
        }

        /// <summary>Writes through to its system, like the engine's module structs.</summary>
        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public float radius { get { return system.shapeRadius; } set { system.shapeRadius = value; } }
        }

        public bool playOnAwake = true;
        public int burstCount = 10;
        public float startLifetime = 5f;
        public float startSpeed = 1f;
        internal float shapeRadius = 1f;
        [NonSerialized] List<Particle> particles = new List<Particle>();
        [NonSerialized] bool playing;

        public ShapeModule shape { get { return new ShapeModule(this); } }
        public int particleCount { get { return particles.Count; } }
        public bool isPlaying { get { return playing; } }

        /// <summary>Emits the burst: burstCount particles inside the shape's radius, moving outwards at startSpeed.</summary>
        public void Play()
        {
            playing = true;
            for (int i = 0; i < burstCount; i++)
            {
                Vector2 dir = Random.insideUnitCircle;
                particles.Add(new Particle
                {
                    position = transform.position + (Vector3)(dir * shapeRadius),
                    velocity = (Vector3)(dir.normalized * startSpeed),
                    startLifetime = startLifetime,
                    remainingLifetime = startLifetime,
                });
            }
        }

        public void Stop() { playing = false; }

        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, n);
            return n;
        }

        public void SetParticles(Particle[] from, int size)
        {
            particles.Clear();
            for (int i = 0; i < size && i < from.Length; i++) particles.Add(from[i]);
        }

        internal override void EngineEnable() { if (playOnAwake) Play(); }

        internal static void TickAll(float dt)
        {
            foreach (Component c in Engine.components.ToArray())
                if (c is ParticleSystem ps && !ps.destroyed && ps.gameObject.InScene && ps.gameObject.activeInHierarchy) ps.Tick(dt);
        }

        void Tick(float dt)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) { particles.RemoveAt(i); continue; }
                p.position += p.velocity * dt;
                particles[i] = p;
            }
            if (particles.Count == 0) playing = false;
        }
    }

    /// <summary>Orthographic camera over a 1080x1920 screen; size 5 gives world x -2.8125..2.8125, y -5..5 around its position.</summary>
    public class Camera : Behaviour
    {
        internal static Camera defaultCamera;
        public float orthographicSize = 5f;

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        /// <summary>The scene's camera (tagged MainCamera first), else a default one at (0, 0, -10).</summary>
        public static Camera main
        {
            // This falls back to any active camera and then builds one, where the engine returns
            // null when no enabled camera is tagged MainCamera.
            get
            {
                Camera any = null;
                foreach (Component c in Engine.components)
                    if (c is Camera cam && cam.enabled && !cam.destroyed && cam.gameObject.InScene && cam.gameObject.activeInHierarchy)
                    {
                        if (cam.CompareTag("MainCamera")) return cam;
                        if (any is null) any = cam;
                    }
                if (!(any is null)) return any;
                if (defaultCamera is null || defaultCamera.destroyed)
                {
                    GameObject g = EngineLoop.Prefab("Main Camera");
                    g.tag = "MainCamera";
                    g.transform.position = new Vector3(0f, 0f, -10f);
                    defaultCamera = g.AddComponent<Camera>();
                }
                return defaultCamera;
            }
        }

        /// <summary>
        /// This assumes an orthographic camera facing +z with no rotation; the engine also handles
        /// perspective and rotated cameras.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>Stand-in extra: the listeners, in the order added.</summary>
        public UnityAction[] GetListeners() { return listeners.ToArray(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try { call(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Material mat;

        /// <summary>The graphic's material (a plain one is made on first use).</summary>
        public virtual Material material
        {
            get { if (mat is null) mat = new Material(); return mat; }
            set { mat = value; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }

        /// <summary>
        /// Nothing in this stub invokes onClick or reads interactable; in the engine a click
        /// invokes it only on an active, interactable button.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake = true;
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        internal override void EngineEnable() { if (playOnAwake) Play(); }
        internal override void EngineDisable() { playing = false; }
    }
}

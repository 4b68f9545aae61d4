// Scene building blocks for the builders: objects, UI pieces, buttons, prefabs and the placeholder
// art a scene file would point at (sprites, sounds, skeletons, particles). Everything made through
// here is handed to the Filler when the builder finishes.
using System.Collections.Generic;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        private static readonly List<GameObject> made = new List<GameObject>();

        /// <summary>How many scenes have been built so far (Commands runs a new scene's first frame).</summary>
        public static int Loads { get; private set; }

        /// <summary>Runs a builder, then fills what its scene file would leave to the serializer.</summary>
        public static void Scene(System.Action builder)
        {
            made.Clear();
            Loads++;
            try
            {
                builder();
                Filler.Fill(made);
            }
            finally
            {
                made.Clear();
            }
        }

        /// <summary>A plain object, child of parent; hidden when active is false.</summary>
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (!active)
                go.SetActive(false);
            made.Add(go);
            return go;
        }

        public static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            return Obj(name, parent != null ? parent.transform : null, active);
        }

        /// <summary>A prefab: not in the scene, no messages; its children are prefab too.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = EngineLoop.Prefab(name);
            made.Add(go);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        /// <summary>A UI rect (RectTransform) without graphics.</summary>
        public static GameObject Rect(string name, Transform parent, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            go.AddComponent<RectTransform>();
            return go;
        }

        public static GameObject Rect(string name, GameObject parent, bool active = true)
        {
            return Rect(name, parent != null ? parent.transform : null, active);
        }

        /// <summary>A UI text; the text is a label the scene file bakes in (empty: the scripts write it).</summary>
        public static GameObject Ui(string name, Transform parent, string text = null, bool active = true)
        {
            GameObject go = Rect(name, parent, active);
            go.AddComponent<TextMeshProUGUI>().text = text ?? "";
            return go;
        }

        public static GameObject Ui(string name, GameObject parent, string text = null, bool active = true)
        {
            return Ui(name, parent != null ? parent.transform : null, text, active);
        }

        public static TextMeshProUGUI Text(string name, GameObject parent, string text = null, bool active = true)
        {
            return Ui(name, parent, text, active).GetComponent<TextMeshProUGUI>();
        }

        /// <summary>A UI panel with a background image.</summary>
        public static GameObject Panel(string name, GameObject parent, bool active = true)
        {
            GameObject go = Rect(name, parent, active);
            go.AddComponent<Image>();
            return go;
        }

        public static Image Picture(string name, GameObject parent, bool active = true)
        {
            return Panel(name, parent, active).GetComponent<Image>();
        }

        /// <summary>A button wired to a handler, with a baked label when given.</summary>
        public static Button Button(string name, GameObject parent, UnityAction onClick, string label = null, bool active = true)
        {
            GameObject go = Panel(name, parent, active);
            Button button = go.AddComponent<Button>();
            if (onClick != null)
                button.onClick.AddListener(onClick);
            if (label != null)
                go.AddComponent<TextMeshProUGUI>().text = label;
            return button;
        }

        // ---- placeholder art ----

        public static Sprite Sprite(string name, float width = 1f, float height = 1f)
        {
            return UnityEngine.Sprite.Create(name, new Vector2(width, height));
        }

        public static SpriteRenderer SpriteObject(GameObject go, string sprite, float width = 1f, float height = 1f)
        {
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = Sprite(sprite, width, height);
            return renderer;
        }

        /// <summary>One second of silence at 44.1 kHz.</summary>
        public static AudioClip Clip(string name)
        {
            return AudioClip.Create(name, 44100, 1, 44100, false);
        }

        public static SkeletonDataAsset Skeleton(string name, string[] animations, string[] skins = null)
        {
            return SkeletonDataAsset.Create(name, animations, skins);
        }

        /// <summary>A burst of particles that plays when it appears.</summary>
        public static ParticleSystem Particles(GameObject go, int count, float lifetime, float speed, float radius)
        {
            ParticleSystem particles = go.AddComponent<ParticleSystem>();
            particles.burstCount = count;
            particles.startLifetime = lifetime;
            particles.startSpeed = speed;
            ParticleSystem.ShapeModule shape = particles.shape;
            shape.radius = radius;
            return particles;
        }
    }
}

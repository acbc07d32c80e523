// Stand-in for the Unity engine: rendering, animation, sound and 2D physics components, as plain
// state. Nothing is drawn or heard. It is not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder: it has no pixels, so it adds nothing to a renderer's bounds.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Bounds bounds => new Bounds { center = transform.position };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Material material = new Material();

        internal override Component Clone()
        {
            var clone = (SpriteRenderer)base.Clone();
            clone.material = new Material { color = material.color };
            return clone;
        }
    }

    /// <summary>
    /// Keeps the parameters set on it; a trigger reads as 1 once set.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, int> parameters = new Dictionary<string, int>();

        public void SetTrigger(string name) => parameters[name] = 1;

        public void SetInteger(string name, int value) => parameters[name] = value;

        public int GetInteger(string name) => parameters.GetValueOrDefault(name);

        internal override Component Clone()
        {
            var clone = (Animator)base.Clone();
            clone.parameters = new Dictionary<string, int>(parameters);
            return clone;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>
    /// Plays in game time: a clip stops after its length unless loop is set.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        double startedAt;

        public bool isPlaying => playing && clip is not null && (loop || EngineHost.time < startedAt + clip.length);

        public void Play()
        {
            playing = true;
            startedAt = EngineHost.time;
        }

        public void Stop() => playing = false;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal virtual Vector2 extent => default;

        internal bool Overlaps(Collider2D other)
        {
            Vector2 distance = (Vector2)transform.position + offset - ((Vector2)other.transform.position + other.offset);
            return Math.Abs(distance.x) * 2 < extent.x + other.extent.x && Math.Abs(distance.y) * 2 < extent.y + other.extent.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 extent => size;
    }

    /// <summary>
    /// Velocity moves the body every frame and drag slows it; there are no collisions.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;

        /// <summary>
        /// A force acts for one physics step.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force * (EngineHost.FrameLength / mass);

        internal void Step(float deltaTime)
        {
            transform.position += (Vector3)(velocity * deltaTime);
            velocity *= 1f / (1f + drag * deltaTime);
        }
    }
}

// Stand-in for the Unity engine, which these machines lack: the built-in components, assets and
// services that the game's scripts call. Nothing is drawn or heard: sprites and clips are blank
// placeholders, and an audio source only keeps what it was told to play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The value the host holds the axis at.</summary>
        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Debug
    {
        public static void LogError(object message, Object context)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;

        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    /// <summary>A blank placeholder.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>A blank placeholder with a length in seconds.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>A stand-in device: it keeps its clip, volume and loop, and every one-shot it played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public readonly List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip clip, float volume)>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            oneShots.Add((clip, volume * volumeScale));
        }
    }

    public class CircleCollider2D : Behaviour
    {
        public float radius = 0.5f;

        internal bool Touches(CircleCollider2D other)
        {
            return ((Vector2)transform.position - (Vector2)other.transform.position).magnitude <= radius + other.radius;
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        public CircleCollider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>The first collider on a layer in the mask that the segment touches.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 unit = direction * (1f / direction.magnitude);
            foreach (CircleCollider2D collider in Host.Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector2 centre = collider.transform.position;
                float along = Mathf.Clamp(Vector2.Dot(centre - origin, unit), 0f, distance);
                if ((origin + unit * along - centre).magnitude <= collider.radius)
                {
                    return new RaycastHit2D { collider = collider };
                }
            }
            return new RaycastHit2D();
        }
    }
}

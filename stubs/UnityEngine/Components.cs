// A stand-in of the Unity engine, not Unity itself: the built-in components and assets that the scripts use.
// Nothing is drawn or played: each keeps the state that the scripts and the host read.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        internal bool seen;
        /// <summary>Around its object: a sprite's size, or a point.</summary>
        public virtual Bounds bounds => new Bounds { center = transform.position };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public int sortingOrder;
        public override Bounds bounds => new Bounds { center = transform.position, size = sprite == null ? default : new Vector3(sprite.size.x, sprite.size.y, 0) };
    }

    /// <summary>An image; its size is in units, a hundred pixels each.</summary>
    public class Sprite : Object
    {
        public Vector2 size;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;
        public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault();
    }

    /// <summary>Plays no clip: it keeps the state last played and the time it began, for the host to read.</summary>
    public class Animator : Behaviour
    {
        public string state;
        public float stateTime;

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = Time.time;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>There is no sound device: it keeps whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}

// Stand-in for the engine's camera, renderers and devices (Camera, Renderer, SpriteRenderer, Sprite,
// Bounds, LineRenderer, Animator, AudioSource, AudioClip, ParticleSystem): they keep their state;
// nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Starts orthographic in this stub, while a camera that Unity adds starts with
        /// perspective.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        private Vector2 ViewSize { get { return new Vector2(orthographicSize * 2f * Screen.width / Screen.height, orthographicSize * 2f); } }

        /// <summary>
        /// Maps by orthographic math alone and ignores orthographic and the camera's rotation;
        /// Unity projects through the full camera, with perspective when orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width - 0.5f) * ViewSize.x, c.y + (position.y / Screen.height - 0.5f) * ViewSize.y, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / ViewSize.x + 0.5f) * Screen.width, ((position.y - c.y) / ViewSize.y + 0.5f) * Screen.height, position.z - c.z);
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class Sprite : Object
    {
        // Size in world units at scale 1.
        internal Vector2 size = Vector2.one;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }

        public override Bounds bounds
        {
            get
            {
                Vector2 size = sprite == null ? Vector2.zero : sprite.size;
                return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();

        internal override void Cloned() { positions = (Vector3[])positions.Clone(); }

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal List<string> triggers = new List<string>();

        internal override void Cloned()
        {
            bools = new Dictionary<string, bool>(bools);
            triggers = new List<string>(triggers);
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        internal List<string> played = new List<string>();

        internal override void Cloned() { played = new List<string>(); }

        public AudioClip clip { get; set; }

        public void Play() { played.Add(clip == null ? "" : clip.name); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip.name); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Nothing here sets isPlaying back to false; Unity's turns false once a non-looping system
        /// has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
    }
}

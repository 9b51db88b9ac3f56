// Stands in for the Unity engine's camera, rendering, light, sound, animation and UI: nothing is
// drawn or played, and what the scripts set is recorded for them and the host to read back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800, pixelHeight = 600;

        /// <summary>
        /// Takes any enabled camera on an active object, whereas Unity's Camera.main only returns a
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.all.OfType<Camera>().FirstOrDefault(c => c.live);

        float UnitsPerPixel => 2 * orthographicSize / pixelHeight;

        /// <summary>
        /// Treats the camera as orthographic and unrotated, while Unity also applies the camera's
        /// rotation and handles perspective projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - pixelWidth / 2f) * UnitsPerPixel, (p.y - pixelHeight / 2f) * UnitsPerPixel, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / UnitsPerPixel + pixelWidth / 2f, d.y / UnitsPerPixel + pixelHeight / 2f, d.z);
        }
    }

    // A named blank placeholder for art, width by height world units.
    public class Sprite : Object
    {
        public Vector2 size;

        public Sprite(string name, float width = 1, float height = 1)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class Material
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;

        internal Material Copy() => (Material)MemberwiseClone();
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial = new Material();
        bool ownMaterial;

        // The renderer's own copy of its shared material, made on first use.
        public Material material
        {
            get
            {
                if(!ownMaterial) sharedMaterial = sharedMaterial.Copy();
                ownMaterial = true;
                return sharedMaterial;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipY;

        public Bounds bounds
        {
            get
            {
                Vector2 e = sprite == null ? Vector2.zero : sprite.size / 2;
                return Bounds.Around(new[] { -e, e, new Vector2(e.x, -e.y), new Vector2(-e.x, e.y) }.Select(p => (Vector2)transform.TransformPoint(p)));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        internal override void Cloned() => positions = (Vector3[])positions.Clone();
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => played.Add(clip);

        internal override void Cloned() => played = new List<AudioClip>();
    }

    // Parameters as set (a trigger counts how often it was set). An animation event is scene data:
    // setting its trigger calls the method on the object's behaviours after the delay.
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public Dictionary<string, (string method, float delay)> events = new Dictionary<string, (string, float)>();

        public void SetTrigger(string name)
        {
            parameters[name] = parameters.TryGetValue(name, out object n) ? (int)n + 1 : 1;
            if(events.TryGetValue(name, out var e)) Engine.Run(this, Engine.After(e.delay, () => Engine.SendToObject(gameObject, e.method)));
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;

        internal override void Cloned() => parameters = new Dictionary<string, object>(parameters);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();

        internal override void Cloned() => onClick = onClick.Copy();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(c => c());

        internal UnityEvent Copy() => new UnityEvent { calls = calls.ToList() };
    }
}

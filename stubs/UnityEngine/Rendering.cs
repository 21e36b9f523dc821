// Stand-in for the Unity engine's cameras, renderers, textures, particles, animation, gizmos and 2D physics components (nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            // Any Camera tagged MainCamera on an active object qualifies, even if the component is
            // disabled. Unity returns the first enabled camera with that tag.
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public float aspect
        {
            get { return pixelRect.width / pixelRect.height; }
        }

        /// <summary>
        /// Nothing is rendered here, unlike Unity, which renders the camera's view.
        /// </summary>
        public void Render()
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public enum TextureFormat
    {
        ARGB32 = 5,
        RGBA32 = 4
    }

    public class Texture2D : Object
    {
        private readonly Color[] _pixels;

        public int width { get; }
        public int height { get; }

        /// <summary>
        /// The format and mipChain arguments are ignored; every pixel is stored as a Color whatever
        /// format is asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // The source rectangle's x and y are ignored and the covered pixels become transparent
            // black. Unity copies real pixels from the active render target.
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
            {
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                {
                    _pixels[y * width + x] = new Color(0f, 0f, 0f, 0f);
                }
            }
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = _pixels[y * width + x];
                    raw.Write(new[] { c.r, c.g, c.b, c.a }.Select(v => (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f)).ToArray());
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.WriteTo(zlib);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            png.Write(BigEndian(data.Length));
            png.Write(body);
            png.Write(BigEndian((int)~crc));
        }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;

        public int width;
        public int height;
    }

    public class ParticleSystem : Component
    {
        private Color _startColor = Color.white;
        private float _duration = 1f;
        private float _startLifetime = 1f;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>
        /// Does nothing; no particles are emitted, unlike Unity.
        /// </summary>
        public void Play()
        {
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public Color startColor
            {
                get { return _system._startColor; }
                set { _system._startColor = value; }
            }

            public float duration
            {
                get { return _system._duration; }
                set { _system._duration = value; }
            }

            public float startLifetimeMultiplier
            {
                get { return _system._startLifetime; }
                set { _system._startLifetime = value; }
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public float time;
        public float speed = 1f;
        public float length;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get { return _states.TryGetValue(name, out AnimationState state) ? state : null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            _states[newName] = new AnimationState { length = clip.length };
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, KeyValuePair<float, string>> _states = new Dictionary<string, KeyValuePair<float, string>>();
        private string _playing;
        private float _elapsed;

        public void AddState(string state, float length, string endEvent)
        {
            _states[state] = new KeyValuePair<float, string>(length, endEvent);
        }

        public void Play(string stateName)
        {
            _playing = _states.ContainsKey(stateName) ? stateName : null;
            _elapsed = 0f;
        }

        public void Rebind()
        {
            _playing = null;
        }

        internal override void Tick()
        {
            if (_playing == null)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            KeyValuePair<float, string> state = _states[_playing];
            if (_elapsed >= state.Key)
            {
                _playing = null;
                gameObject.SendMessage(state.Value);
            }
        }
    }

    public static class Gizmos
    {
        public static readonly List<KeyValuePair<Color, Vector3>> Drawn = new List<KeyValuePair<Color, Vector3>>();

        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
            // Nothing is drawn. The call records the color with the center's x and y and stores
            // the radius in the z slot, so center.z is lost.
            Drawn.Add(new KeyValuePair<Color, Vector3>(color, new Vector3(center.x, center.y, radius)));
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal virtual Vector2 Extent
        {
            get { return Vector2.zero; }
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position + (Vector3)offset;
            Vector3 b = other.transform.position + (Vector3)other.offset;
            return Math.Abs(a.x - b.x) * 2f < Extent.x + other.Extent.x && Math.Abs(a.y - b.y) * 2f < Extent.y + other.Extent.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Extent
        {
            get { return size; }
        }
    }

    public class Rigidbody2D : Component
    {
    }
}

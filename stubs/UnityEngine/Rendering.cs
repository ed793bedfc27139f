// Stands in for the rendering types; nothing is drawn: renderers, cameras and particles keep what is set, textures are blank pixels and encode to a valid PNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; }
    }

    public class Renderer : Component
    {
        Material m_material;

        public bool enabled { get; set; }

        public Renderer()
        {
            enabled = true;
        }

        // Each renderer gets its own material instance, as in the engine.
        public Material material
        {
            get
            {
                if (m_material == null) m_material = new Material { color = Color.white };
                return m_material;
            }
            set { m_material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_positions[index] = position;
        }
    }

    public sealed class Camera : Behaviour
    {
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipmap arguments are ignored: Unity keeps them on the texture, but here
        /// every texture encodes as 8-bit RGBA.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            return true;
        }

        // There is no renderer, so the pixels read stay blank.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        /// <summary>
        /// Uploads nothing; in Unity, Apply sends pixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;  // bit depth
            header[9] = 6;  // RGBA
            WriteChunk(png, "IHDR", header);

            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                // Rows are all zero bytes, a filter byte plus four per pixel (width 3 gives 13),
                // so the PNG is fully transparent black, where Unity would encode the texture's
                // real pixels.
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            png.Write(length, 0, 4);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            png.Write(typeBytes, 0, 4);
            png.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc);
            png.Write(crcBytes, 0, 4);
        }

        static uint Crc(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : null };
        }
    }

    public sealed class ParticleSystem : Component
    {
        float m_playStart;
        bool m_playing;

        /// <summary>Seconds a play lasts; the engine reads it from the system's main module.</summary>
        public float duration { get; set; }

        public ParticleSystem()
        {
            duration = 1f;
        }

        public bool isPlaying
        {
            // A play here ends after duration seconds of scaled time, even where Unity's looping
            // system would keep playing.
            get { return m_playing && gameObject.activeInHierarchy && Time.time - m_playStart < duration; }
        }

        /// <summary>
        /// Always zero; GetParticles reads none and SetParticles ignores its input, where Unity
        /// reports and changes live particles.
        /// </summary>
        public int particleCount { get { return 0; } }

        public void Play()
        {
            m_playing = true;
            m_playStart = Time.time;
        }

        public void Stop()
        {
            m_playing = false;
        }

        public int GetParticles(Particle[] particles) { return 0; }

        public void SetParticles(Particle[] particles, int size) { }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startSize { get; set; }
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[] { new GradientColorKey(Color.white, 0f) };

        public Color Evaluate(float time)
        {
            GradientColorKey[] keys = colorKeys;
            if (time <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float span = keys[i].time - keys[i - 1].time;
                    return Color.Lerp(keys[i - 1].color, keys[i].color, span > 0 ? (time - keys[i - 1].time) / span : 1f);
                }
            }
            return keys[keys.Length - 1].color;
        }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

// Stand-in for Unity's asset types: Texture/Texture2D (size only; no pixels), Sprite (a rectangle of a texture with a
// pivot and pixels-per-unit), Material (named properties), AudioClip (length only; no samples), TextAsset (text).
// Each has a public parameterless constructor making a blank asset, as scene placeholders need.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public int width => m_Width;
        public int height => m_Height;
    }

    /// <summary>A blank texture is 100 x 100.</summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D() : this(100, 100) { }
        public Texture2D(int width, int height)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions must not be negative.");
            m_Width = width;
            m_Height = height;
        }

        /// <summary>Takes the size of a PNG or JPEG image; other data fails and leaves Unity's 8 x 8 error texture.</summary>
        public bool LoadImage(byte[] data)
        {
            if (TryReadSize(data, out int w, out int h)) { m_Width = w; m_Height = h; return true; }
            m_Width = m_Height = 8;
            return false;
        }

        static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            // PNG: signature, then the IHDR chunk with big-endian width and height
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return w > 0 && h > 0;
            }
            // JPEG: walk the segments up to a start-of-frame marker (C0..CF except C4, C8, CC)
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) return false;
                    byte marker = d[i + 1];
                    int len = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = d[i + 5] << 8 | d[i + 6];
                        w = d[i + 7] << 8 | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    /// <summary>A blank sprite is a whole blank 100 x 100 texture at 100 pixels per unit (1 x 1 unit), pivot in the middle.</summary>
    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
        Vector2 m_Pivot = new Vector2(50f, 50f);       // pixels from the rect's lower left corner
        float m_PixelsPerUnit = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.xMin < 0f || rect.yMin < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException("Could not create sprite: the rect lies outside the texture.");
            return new Sprite
            {
                m_Texture = texture, m_Rect = rect, m_PixelsPerUnit = pixelsPerUnit,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height)
            };
        }

        public Texture2D texture => m_Texture ?? (m_Texture = new Texture2D((int)m_Rect.width, (int)m_Rect.height));
        public Rect rect => m_Rect;
        public Rect textureRect => m_Rect;
        public Vector2 pivot => m_Pivot;
        public float pixelsPerUnit => m_PixelsPerUnit;

        /// <summary>Local bounds in world units, around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = (m_Rect.size * 0.5f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(center, new Vector3(size.x, size.y, 0.2f));
            }
        }
    }

    /// <summary>Named shader properties (textures, floats, colours); "_Color" is color, "_MainTex" mainTexture.</summary>
    public class Material : Object
    {
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Material m_DataOwner;   // a shallow copy (Instantiate) shares the tables until it writes

        public Material() { m_DataOwner = this; }
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            name = source.name;
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_DataOwner = this;
        }

        void Own()
        {
            if (ReferenceEquals(m_DataOwner, this)) return;
            m_Textures = new Dictionary<string, Texture>(m_Textures);
            m_Floats = new Dictionary<string, float>(m_Floats);
            m_Colors = new Dictionary<string, Color>(m_Colors);
            m_DataOwner = this;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public bool HasProperty(string propertyName) =>
            m_Textures.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName) || m_Colors.ContainsKey(propertyName);

        /// <summary>The texture set under the name, or null.</summary>
        public Texture GetTexture(string propertyName) => m_Textures.TryGetValue(propertyName, out var t) ? t : null;
        public void SetTexture(string propertyName, Texture value) { Own(); m_Textures[propertyName] = value; }
        public float GetFloat(string propertyName) => m_Floats.TryGetValue(propertyName, out var f) ? f : 0f;
        public void SetFloat(string propertyName, float value) { Own(); m_Floats[propertyName] = value; }
        public Color GetColor(string propertyName) => m_Colors.TryGetValue(propertyName, out var c) ? c : Color.white;
        public void SetColor(string propertyName, Color value) { Own(); m_Colors[propertyName] = value; }
    }

    /// <summary>A blank clip has no samples (length 0).</summary>
    public sealed class AudioClip : Object
    {
        int m_Samples;
        int m_Frequency = 44100;
        int m_Channels = 1;

        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;
        public int samples => m_Samples;
        public int frequency => m_Frequency;
        public int channels => m_Channels;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("Invalid AudioClip format.");
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
        }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text => m_Text;
        public byte[] bytes => Encoding.UTF8.GetBytes(m_Text);
        public override string ToString() => m_Text;
    }
}

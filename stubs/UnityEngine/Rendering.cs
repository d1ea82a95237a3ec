// Stand-in for the Unity engine (UnityEngine): renderers, materials, textures, audio clips and Resources.
using System;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        /// <summary>
        /// The getter copies the array but hands back the same Material objects, while Unity's
        /// materials gives instantiated copies owned by this renderer.
        /// </summary>
        public Material[] materials { get => (Material[])sharedMaterials.Clone(); set => sharedMaterials = (Material[])value.Clone(); }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Shader shader;
        public int passCount = 1;

        /// <summary>
        /// No shader is compiled from the source, so passCount stays 1 however many passes it
        /// declares, unlike Unity, where the count comes from the shader.
        /// </summary>
        public Material(string contents)
        {
            // The shader's name is the quoted text after "Shader" in its source.
            int a = contents.IndexOf('"'), b = a >= 0 ? contents.IndexOf('"', a + 1) : -1;
            shader = new Shader { name = b > a ? contents.Substring(a + 1, b - a - 1) : contents };
            name = shader.name;
        }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public bool SetPass(int pass)
        {
            GL.material = this;
            return pass >= 0 && pass < passCount;
        }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13 }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        private byte[] rgba;
        public TextureFormat format { get; private set; }
        public bool mipmap { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            this.mipmap = mipmap;
            Resize(width, height);
        }
        public bool Resize(int w, int h)
        {
            width = w;
            height = h;
            rgba = new byte[w * h * 4];
            return true;
        }

        // Decodes PNG or JPG data; on failure the texture becomes an 8x8 placeholder as in the engine.
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                width = img.Width;
                height = img.Height;
                rgba = img.Data;
                format = TextureFormat.RGBA32;
                return true;
            }
            catch (Exception)
            {
                Resize(8, 8);
                return false;
            }
        }

    }

    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

    public class AudioClip : Object
    {
        internal byte[] data;
        public AudioType type { get; internal set; }
        public bool isReadyToPlay => data != null;
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public byte[] bytes => (byte[])data.Clone();
        public string text => WWW.Decode(data);
        public override string ToString() => text;
    }

    public static class Resources
    {
        // Assets are read from the Resources folder beside the running program, by path without extension.
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file), stem = Path.GetFileName(file);
            if (!Directory.Exists(dir)) return null;
            string found = Directory.GetFiles(dir, stem + ".*").OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
            if (found == null) return null;
            byte[] data = File.ReadAllBytes(found);
            if (typeof(Texture).IsAssignableFrom(type))
            {
                var tex = new Texture2D(2, 2) { name = stem };
                return tex.LoadImage(data) ? tex : null;
            }
            // Every type that is not a texture gets a TextAsset, so asking the non-generic Load
            // for an AudioClip still returns one, where Unity gives only an object of the
            // requested type or null.
            return new TextAsset(stem, data);
        }
    }
}

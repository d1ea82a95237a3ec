// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI and GL; nothing is drawn, each call is kept for the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

    public class Event
    {
        public static Event current { get; set; }
        public EventType type;
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        // A fixed metric stands in for the font: 7 pixels a character, 16 a line.
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content?.text ?? "").Split('\n');
            return new Vector2(lines.Max(l => l.Length) * 7f, lines.Length * 16f);
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static readonly List<(Rect rect, string text)> Labels = new List<(Rect, string)>();
        public static readonly List<(Rect rect, Texture texture, ScaleMode scaleMode)> Textures = new List<(Rect, Texture, ScaleMode)>();
        public static GUISkin skin = new GUISkin();
        public static Color contentColor = Color.white;

        public static void Label(Rect position, string text) => Labels.Add((position, text));
        /// <summary>
        /// alphaBlend and imageAspect are accepted but not kept, whereas Unity uses them to blend
        /// the image and to fit it inside the rect.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend = true, float imageAspect = 0) =>
            Textures.Add((position, image, scaleMode));

        internal static void BeginFrame()
        {
            Labels.Clear();
            Textures.Clear();
            GL.Quads.Clear();
        }
        internal static void Reset()
        {
            BeginFrame();
            skin = new GUISkin();
            contentColor = Color.white;
            GL.material = null;
        }
    }

    public static class GL
    {
        public const int QUADS = 7;

        public sealed class Quad
        {
            public Color color;
            public Vector3[] vertices;
            public Material material;
            public Rect rect { get { float x = vertices.Min(v => v.x), y = vertices.Min(v => v.y); return new Rect(x, y, vertices.Max(v => v.x) - x, vertices.Max(v => v.y) - y); } }
        }

        public static readonly List<Quad> Quads = new List<Quad>();
        public static Material material { get; internal set; }
        private static int mode = -1;
        private static Color current = UnityEngine.Color.white;
        private static readonly List<(Vector3, Color)> vertices = new List<(Vector3, Color)>();

        public static void Begin(int drawMode) { mode = drawMode; vertices.Clear(); }
        public static void Color(Color c) => current = c;
        public static void Vertex3(float x, float y, float z) => Vertex(new Vector3(x, y, z));
        public static void Vertex(Vector3 v) { if (mode >= 0) vertices.Add((v, current)); }
        public static void End()
        {
            // Only QUADS vertices become records; vertices drawn in any other mode are dropped at
            // End, whereas Unity draws lines and triangles as well.
            if (mode == QUADS)
                for (int i = 0; i + 3 < vertices.Count; i += 4)
                    Quads.Add(new Quad { color = vertices[i].Item2, vertices = vertices.Skip(i).Take(4).Select(v => v.Item1).ToArray(), material = material });
            mode = -1;
            vertices.Clear();
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI, which records what each frame draws.
using System;

namespace UnityEngine
{
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.Identity;

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image == null) return;
            Record("texture", image.path ?? image.name, position);
        }

        public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, position); }

        // the rect's bounding box after GUI.matrix
        static void Record(string kind, string text, Rect r)
        {
            Matrix4x4 m = matrix;
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            for (int i = 0; i < 4; i++)
            {
                float x = i % 2 == 0 ? r.x : r.x + r.width, y = i < 2 ? r.y : r.y + r.height;
                float tx = m.m00 * x + m.m01 * y + m.m03, ty = m.m10 * x + m.m11 * y + m.m13;
                minX = Math.Min(minX, tx); maxX = Math.Max(maxX, tx);
                minY = Math.Min(minY, ty); maxY = Math.Max(maxY, ty);
            }
            UnityPlayer.Drawn d = new UnityPlayer.Drawn();
            d.Kind = kind;
            d.Text = text;
            d.Rect = new Rect(minX, minY, maxX - minX, maxY - minY);
            UnityPlayer.LastFrame.Add(d);
        }

        // each OnGUI starts from the identity matrix and white
        internal static void BeginCall()
        {
            matrix = Matrix4x4.Identity;
            color = Color.white;
        }
    }

    public static class GUIUtility
    {
        // both act after the current GUI.matrix, around a pivot in screen space
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            double a = angle * Math.PI / 180.0;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            Matrix4x4 r = new Matrix4x4();
            r.m00 = c; r.m01 = -s; r.m10 = s; r.m11 = c;
            r.m03 = pivotPoint.x - (c * pivotPoint.x - s * pivotPoint.y);
            r.m13 = pivotPoint.y - (s * pivotPoint.x + c * pivotPoint.y);
            GUI.matrix = Matrix4x4.Multiply(r, GUI.matrix);
        }

        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            Matrix4x4 m = new Matrix4x4();
            m.m00 = scale.x; m.m11 = scale.y;
            m.m03 = pivotPoint.x - scale.x * pivotPoint.x;
            m.m13 = pivotPoint.y - scale.y * pivotPoint.y;
            GUI.matrix = Matrix4x4.Multiply(m, GUI.matrix);
        }
    }

    // the 2D affine part is all the GUI needs: x' = m00 x + m01 y + m03, y' = m10 x + m11 y + m13
    public struct Matrix4x4
    {
        internal float m00, m01, m03, m10, m11, m13;

        internal static readonly Matrix4x4 Identity = new Matrix4x4 { m00 = 1, m11 = 1 };

        // a applied after b
        internal static Matrix4x4 Multiply(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 r = new Matrix4x4();
            r.m00 = a.m00 * b.m00 + a.m01 * b.m10;
            r.m01 = a.m00 * b.m01 + a.m01 * b.m11;
            r.m03 = a.m00 * b.m03 + a.m01 * b.m13 + a.m03;
            r.m10 = a.m10 * b.m00 + a.m11 * b.m10;
            r.m11 = a.m10 * b.m01 + a.m11 * b.m11;
            r.m13 = a.m10 * b.m03 + a.m11 * b.m13 + a.m13;
            return r;
        }
    }

    public class GUIStyle
    {
        public bool wordWrap { get; set; }
        public Font font { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public RectOffset padding { get; set; } = new RectOffset(0, 0, 0, 0);
        public TextAnchor alignment { get; set; }

        // a width per character from the font size (0 = the font's own size, 40 for the placeholder fonts)
        public Vector2 CalcSize(GUIContent content)
        {
            float size = fontSize == 0 ? 40 : fontSize;
            int n = content.text == null ? 0 : content.text.Length;
            // Ignores the font, padding and word wrap, unlike Unity, which measures the text as
            // the font renders it. For example, "Score" at fontSize 20 measures 20 * 0.45 * 5 = 45
            // wide and 20 * 1.3 = 26 high.
            return new Vector2(size * 0.45f * n, size * 1.3f);
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIContent
    {
        internal string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class RectOffset
    {
        internal int left, right, top, bottom;

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left; this.right = right; this.top = top; this.bottom = bottom;
        }
    }

    /// <summary>
    /// Only six of Unity's nine anchors are defined; the Lower ones are absent.
    /// </summary>
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }

    public sealed class Event
    {
        public EventType type { get; internal set; } = EventType.Repaint;
        /// <summary>
        /// One shared object whose type starts as Repaint, while Unity gives OnGUI a current event
        /// of each kind, including Layout and input events.
        /// </summary>
        public static Event current { get; } = new Event();
    }

    public enum EventType
    {
        Repaint = 7
    }
}

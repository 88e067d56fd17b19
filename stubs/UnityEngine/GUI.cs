// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUIStyle, GUISkin,
// Texture, GUITexture): nothing is drawn; each frame's Box and Label text and each Button (as
// "[texture name]") is written down for the host, and a button the host pressed answers true.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public enum ScaleMode { StretchToFill }

    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        public static GUISkin skin { get; set; }

        internal static bool Button(Texture image)
        {
            drawn.Add("[" + image?.name + "]");
            return pressed.Remove(image?.name ?? "");
        }

        public static bool Button(Rect position, Texture image, GUIStyle style) => Button(image);
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.drawn.Add(text);
        public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(string text, params GUILayoutOption[] options) => GUI.drawn.Add(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.drawn.Add(text);
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) => GUI.Button(image);
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset { get; set; }

        // The inset, moved by the object's position as a fraction of the screen.
        public bool HitTest(Vector2 screenPosition, Camera camera)
        {
            Rect r = pixelInset;
            r.x += transform.position.x * Screen.width;
            r.y += transform.position.y * Screen.height;
            return r.Contains(screenPosition);
        }
    }
}

// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle,
// GUIUtility, Event). Nothing is drawn: each control is recorded on the frame's text screen
// (Engine.screen) and answers the player's click or value. Groups, layout and scroll views have
// no effect.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum ScaleMode { ScaleToFit }

    public class GUIStyle
    {
        public string name;
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.TryGetValue(styleName, out GUIStyle style))
                styles[styleName] = style = new GUIStyle { name = styleName };
            return style;
        }

        public GUIStyle box => GetStyle("box");
    }

    public sealed class GUILayoutOption
    {
    }

    public class Event
    {
        /// <summary>
        /// Created once and shared. Unity instead sets Event.current to each event being processed.
        /// </summary>
        public static Event current = new Event();

        public Vector2 mousePosition;
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Returns the point unchanged, whereas Unity converts it into the current GUI space of the
        /// matrix and groups.
        /// </summary>
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => screenPoint;
    }

    public static class GUI
    {
        public static GUISkin skin;

        public static void DrawTexture(Rect position, Texture image) => Engine.Draw("Texture", image?.name, null, null);

        /// <summary>
        /// The scale mode, and the blending and aspect in the next overload, are ignored here,
        /// though Unity uses them to fit the image.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => DrawTexture(position, image);

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => DrawTexture(position, image);

        public static void Box(Rect position, string text) => Engine.Draw("Box", text, null, null);

        public static void Box(Rect position, string text, GUIStyle style) => Engine.Draw("Box", text, style, null);

        public static void Box(Rect position, Texture image, GUIStyle style) => Engine.Draw("Box", image?.name, style, null);

        public static void Label(Rect position, string text) => Engine.Draw("Label", text, null, null);

        public static void Label(Rect position, string text, GUIStyle style) => Engine.Draw("Label", text, style, null);

        public static bool Button(Rect position, string text) => Button(position, text, null);

        public static bool Button(Rect position, string text, GUIStyle style) => Engine.Draw("Button", text, style, null) != null;

        public static bool Toggle(Rect position, bool value, string text) => Toggle(position, value, text, null);

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            object input = Engine.Draw("Toggle", text, style, value);
            return (bool)Engine.Shows(input == null ? value : input is string given ? bool.Parse(given) : !value);
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (Engine.Draw("Slider", null, null, value) is string given)
                value = Math.Clamp(float.Parse(given, CultureInfo.InvariantCulture), Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
            return (float)Engine.Shows(value);
        }

        public static string TextField(Rect position, string text) => (string)Engine.Shows(Engine.Draw("TextField", null, null, text) as string ?? text);

        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;

        public static void EndScrollView()
        {
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Button(new Rect(), text, style);

        public static void Label(string text, params GUILayoutOption[] options) => GUI.Label(new Rect(), text);

        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;

        public static void EndScrollView()
        {
        }
    }
}

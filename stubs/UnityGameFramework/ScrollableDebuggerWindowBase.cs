// Stand-in for the Game Framework debugger's scrollable window base
// (UnityGameFramework.Runtime.ScrollableDebuggerWindowBase) and for Unity's immediate-mode
// GUILayout calls such a window makes. Nothing is drawn: Draw runs the window's drawing code
// and GUILayout keeps the labels it was given.
using System.Collections.Generic;

namespace UnityGameFramework.Runtime
{
    public abstract class ScrollableDebuggerWindowBase
    {
        /// <summary>Draws the window: runs OnDrawScrollableWindow inside the scroll view.</summary>
        public void Draw()
        {
            OnDrawScrollableWindow();
        }

        protected abstract void OnDrawScrollableWindow();
    }
}

namespace UnityEngine
{
    public static class GUILayout
    {
        /// <summary>Every label drawn, in order (stand-in only).</summary>
        public static readonly List<string> Labels = new List<string>();

        static GUILayout()
        {
            Engine.ResetHooks += () => Labels.Clear();
        }

        public static void Label(string text) { Labels.Add(text); }

        public static void BeginVertical(string style) { }

        public static void EndVertical() { }

        public static void BeginHorizontal() { }

        public static void EndHorizontal() { }
    }
}

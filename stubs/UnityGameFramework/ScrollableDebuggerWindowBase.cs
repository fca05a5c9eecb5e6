// Stand-in for the Game Framework debugger's scrollable window base
// (UnityGameFramework.Runtime.ScrollableDebuggerWindowBase) and for Unity's immediate-mode
// GUILayout calls such a window makes. Nothing is drawn.
namespace UnityGameFramework.Runtime
{
    public abstract class ScrollableDebuggerWindowBase
    {
        protected abstract void OnDrawScrollableWindow();
    }
}

namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Label(string text) { }

        public static void BeginVertical(string style) { }

        public static void EndVertical() { }

        public static void BeginHorizontal() { }

        public static void EndHorizontal() { }
    }
}

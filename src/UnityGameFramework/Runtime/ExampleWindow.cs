/*
 * Adds a debug-console window that, inside the base class's scrollable area, draws a bold
 * "Example" heading over a boxed vertical group holding a single row with one text label.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

namespace UnityGameFramework.Runtime
{
    public class ExampleWindow : ScrollableDebuggerWindowBase
    {
        public ExampleWindow()
        {
        }

        protected override void OnDrawScrollableWindow()
        {
            GUILayout.Label("<b>Example</b>");
            GUILayout.BeginVertical("box");
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("This is an example.");
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();
        }
    }
}

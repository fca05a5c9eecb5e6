/*
 * Sets draw order once at Start. UI objects get their own Canvas, added if missing, that sorts by
 * order; other objects copy order onto every renderer on themselves and their children.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    public int order = 0;
    public bool isUI = true;

    void Start()
    {
        if (isUI)
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }
            // Without overrideSorting a nested canvas keeps its parent's order and sortingOrder
            // has no effect.
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else
        {
            // Includes inactive-free renderers on this object and all its children, each set to
            // the same order.
            var renders = GetComponentsInChildren<Renderer>();
            foreach (var item in renders)
            {
                item.sortingOrder = order;
            }
        }
    }
}

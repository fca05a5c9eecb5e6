/*
 * Small helpers for UI objects: set a label's text, an image's alpha, or the x of a transform
 * (its local x, or a RectTransform's anchored x), leaving the other values as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public static class PluginExtension
{
    /// <summary>
    /// Sets the text of the Text component on go.
    /// </summary>
    public static void SetText(GameObject go, string text)
    {
        go.GetComponent<Text>().SetText(text);
    }

    public static void SetText(this Text label, string text)
    {
        label.text = text;
    }

    public static void SetColorAlpha(this Image image, float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }

    public static void SetLocalX(this Transform transform, float x)
    {
        Vector3 position = transform.localPosition;
        position.x = x;
        transform.localPosition = position;
    }

    public static void SetRectTransformLocalX(this RectTransform rectTransform, float x)
    {
        Vector2 position = rectTransform.anchoredPosition;
        position.x = x;
        rectTransform.anchoredPosition = position;
    }
}

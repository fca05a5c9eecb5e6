/*
 * Replaces the text of the sibling TextMesh with the language-table entry for keyValue when the
 * object wakes, logging an error instead if no key is set.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LocalizedTextMesh : MonoBehaviour
{
    // 设置替换本地化数据表文本
    public string keyValue;

    public void Awake()
    {
        LocalizeTextMesh(keyValue);
    }

    public void LocalizeTextMesh(string keyValue)
    {
        if (keyValue == null)
        {
            BetaLog.Log.Error("Please set the KeyValue that should be used for this TextMesh (" + base.name + ")", false, null);
            return;
        }

        base.gameObject.GetComponent<TextMesh>().text = Language.Get(keyValue);
    }
}

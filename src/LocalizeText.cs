/*
 * On Start, fills the Text with the localized string for languageKey, turning literal \n into line
 * breaks, and formats Value into it unless Value is still -1000.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour {
	public const int invalidateValue = -1000;

	public string languageKey;
	public int Value = invalidateValue;

	void Start () {
		if (Value == invalidateValue) {
			if (languageKey != null) {
				GetComponent<Text> ().text = Language.Get (languageKey).Replace ("\\n", "\n");
			}
		} else {
			if (languageKey != null) {
				GetComponent<Text> ().text = string.Format(Language.Get (languageKey).Replace ("\\n", "\n"),Value);
			}
		}


	}
}

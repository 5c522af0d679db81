/*
 * Sets the TextMeshPro material on this object to the style for its fixed language, if a text
 * component is present.
 */
using UnityEngine;
using TMPro;

public class LanguageButton : MonoBehaviour {

	public DTranslation.TextStyle style = DTranslation.TextStyle.Default;
	public DTranslation.eLanguage language = DTranslation.eLanguage.en;
	// Use this for initialization
	void Awake () {
		TextMeshProUGUI text = gameObject.GetComponent<TextMeshProUGUI>();
		if(null != text)
		text.fontMaterial = DTranslation.getStyle(language, style);
	}
}

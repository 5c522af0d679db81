/*
 * Fills a TextMeshPro label from the DB.COPY entry for id, applying the current font, spacing and
 * an optional style material. SetText can be called again with alt_id to switch to id2.
 */
using UnityEngine;
using TMPro;
using System;

public class Localise : MonoBehaviour
{
	public string id;
	public string id2;
	public bool isNumeric;
	public bool ignoreSystemLanguage;

	public DTranslation.TextStyle style = DTranslation.TextStyle.Default;
	public DTranslation.eLanguage language = DTranslation.eLanguage.en;

        
    // Use this for initialization
    void Awake()
	{
        

        TextMeshProUGUI txt = this.gameObject.GetComponent<TextMeshProUGUI>();

		// Loads English when no text materials exist yet, so the font and material lookups below
		// have data.
		if (DTranslation.textMaterials.Count <= 0)
		{
			DTranslation.SetLanguage (true, DTranslation.eLanguage.en);
		}

		if (null != txt)
		{
			// Numbers can't be translated and the font must not be changed
			if (!isNumeric)
			{
				txt.font = DTranslation.normalFont;
			}

			if (DTranslation.TextStyle.Default != style && DTranslation.textMaterials.ContainsKey(style))
			{
				txt.fontSharedMaterial = DTranslation.textMaterials [style];
            }
            SetText();
		}
    }

    public void SetText(bool alt_id = false)
    {
		string id_to_use = (alt_id)?id2:id;
        if (!string.IsNullOrEmpty(id_to_use))
        {
            TextMeshProUGUI txt = this.gameObject.GetComponent<TextMeshProUGUI>();
            txt.characterSpacing = DTranslation.characterSpacing;
			// Keeps the existing text when no copy entry exists for the ID.
			if (null != DB.COPY [id_to_use])
				txt.text = DB.COPY [id_to_use].copy;
		}
        TextMeshProUGUI txt2 = this.gameObject.GetComponent<TextMeshProUGUI>();
        // Runs even when no ID is set, swapping two specific label strings for fixed replacements.
        if (txt2.text.Equals("不服输"))
        {
            txt2.text = "重新开始";
        }
        if (txt2.text.Equals("级别完整"))
        {
            txt2.text = "关卡完成";
        }
    }
}

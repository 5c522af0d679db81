/*
 * Holds one row of localized copy, with one string field per language, plus static state shared by
 * all rows: the active language, its TextMeshPro font, a material per text style and dialog bubble
 * widths. SetLanguage reads the saved language index from Inventory, sets language, loads the
 * matching font and fills textMaterials. normalFont calls SetLanguage lazily when no font is
 * loaded yet. Every instance accessor (copy, Name, Text, the indexer, Vars, ListVars, ToArray)
 * picks the field for the static language, so one change of language affects every row.
 * lineSpacing, characterSpacing and DefaultBubbleWidth are also keyed by the current language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class DTranslation
{
	public enum TextStyle
	{
		Default,
		TextWhiteGreenOutlineNormal,
		TextGoldHeader,
		TextMainHeader,
		TextRedOutline,
		TextBrownOutline,
		TextBrown,
		TextWhiteOutline,
		TextLoading,
		TextWhite,
		TextBrownLight,
		TextCurrency,
		TextCurrencyWhite,
		TextCurrencyWhiteGreen,
		TextNumberBrown,
		TextBrownOutlineUnselected,
		TextEquipStats,
		TextRedOutlineNumber,
		TextBlack,
		TextYellow,
		TextTavern
	}

	public enum dialogType
	{
		hero,
		enemy,
		barkeep,
		shamus
	}

	public enum eLanguage
	{
		en,
		es,
		zh_CN,
		zh_TW,
		ja,
		ko,
		fr,
		de,
		it,
		pt_PT,
		ru,
		ar
	}

	/// <summary>
	/// Cached font for the current language; only SetLanguage assigns it.
	/// </summary>
	private static TMP_FontAsset _normalFont;

	public int id;

	public string did;

	public string en;

	public string es;

	public string zh_CN;

	public string zh_TW;

	public string ja;

	public string ko;

	public string fr;

	public string de;

	public string it;

	public string pt_PT;

	public string ru;

	public string ar;

	/// <summary>
	/// Built once by SetupDefaultWidths: language, then eCharacter index 0 to 3, mapped to a bubble
	/// width.
	/// </summary>
	private static Dictionary<eLanguage, Dictionary<eCharacter, int>> _default_widths;

	/// <summary>
	/// Empty until SetLanguage runs; afterwards every style except Default has an entry, so
	/// indexing Default throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<TextStyle, Material> textMaterials = new Dictionary<TextStyle, Material>();

	/// <summary>
	/// Static and shared by every row; SetLanguage overwrites it from Inventory.Language.
	/// </summary>
	public static eLanguage language = eLanguage.en;

	public static TMP_FontAsset normalFont
	{
		get
		{
			// The first access with no font runs the whole SetLanguage, which also re-reads
			// language and reloads every material.
			if (_normalFont == null)
			{
				SetLanguage();
			}
			return _normalFont;
		}
	}

	/// <summary>
	/// Returns the field for the current language; ar has no branch, so Arabic falls through to en.
	/// Name and the Text getter use the same lookup.
	/// </summary>
	public string copy
	{
		get
		{
			if (language == eLanguage.en)
			{
				return en;
			}
			if (language == eLanguage.es)
			{
				return es;
			}
			if (language == eLanguage.zh_CN)
			{
				return zh_CN;
			}
			if (language == eLanguage.zh_TW)
			{
				return zh_TW;
			}
			if (language == eLanguage.ja)
			{
				return ja;
			}
			if (language == eLanguage.ko)
			{
				return ko;
			}
			if (language == eLanguage.fr)
			{
				return fr;
			}
			if (language == eLanguage.de)
			{
				return de;
			}
			if (language == eLanguage.it)
			{
				return it;
			}
			if (language == eLanguage.pt_PT)
			{
				return pt_PT;
			}
			if (language == eLanguage.ru)
			{
				return ru;
			}
			return en;
		}
	}

	public string Name
	{
		get
		{
			if (language == eLanguage.en)
			{
				return en;
			}
			if (language == eLanguage.es)
			{
				return es;
			}
			if (language == eLanguage.zh_CN)
			{
				return zh_CN;
			}
			if (language == eLanguage.zh_TW)
			{
				return zh_TW;
			}
			if (language == eLanguage.ja)
			{
				return ja;
			}
			if (language == eLanguage.ko)
			{
				return ko;
			}
			if (language == eLanguage.fr)
			{
				return fr;
			}
			if (language == eLanguage.de)
			{
				return de;
			}
			if (language == eLanguage.it)
			{
				return it;
			}
			if (language == eLanguage.pt_PT)
			{
				return pt_PT;
			}
			if (language == eLanguage.ru)
			{
				return ru;
			}
			return en;
		}
	}

	public string Text
	{
		get
		{
			if (language == eLanguage.en)
			{
				return en;
			}
			if (language == eLanguage.es)
			{
				return es;
			}
			if (language == eLanguage.zh_CN)
			{
				return zh_CN;
			}
			if (language == eLanguage.zh_TW)
			{
				return zh_TW;
			}
			if (language == eLanguage.ja)
			{
				return ja;
			}
			if (language == eLanguage.ko)
			{
				return ko;
			}
			if (language == eLanguage.fr)
			{
				return fr;
			}
			if (language == eLanguage.de)
			{
				return de;
			}
			if (language == eLanguage.it)
			{
				return it;
			}
			if (language == eLanguage.pt_PT)
			{
				return pt_PT;
			}
			if (language == eLanguage.ru)
			{
				return ru;
			}
			return en;
		}
		// Writes into the current language's field; when language is ar no branch matches and the
		// value is dropped.
		set
		{
			if (language == eLanguage.en)
			{
				en = value;
			}
			else if (language == eLanguage.es)
			{
				es = value;
			}
			else if (language == eLanguage.zh_CN)
			{
				zh_CN = value;
			}
			else if (language == eLanguage.zh_TW)
			{
				zh_TW = value;
			}
			else if (language == eLanguage.ja)
			{
				ja = value;
			}
			else if (language == eLanguage.ko)
			{
				ko = value;
			}
			else if (language == eLanguage.fr)
			{
				fr = value;
			}
			else if (language == eLanguage.de)
			{
				de = value;
			}
			else if (language == eLanguage.it)
			{
				it = value;
			}
			else if (language == eLanguage.pt_PT)
			{
				pt_PT = value;
			}
			else if (language == eLanguage.ru)
			{
				ru = value;
			}
		}
	}

	/// <summary>
	/// Per-language line spacing; languages with no case (ko, fr, ar) take the default, so ko gives
	/// -39 while ja gives -55.
	/// </summary>
	public static float lineSpacing
	{
		get
		{
			switch (language)
			{
			case eLanguage.zh_TW:
				return -65f;
			case eLanguage.zh_CN:
				return -65f;
			case eLanguage.ja:
				return -55f;
			case eLanguage.en:
			case eLanguage.es:
			case eLanguage.de:
			case eLanguage.it:
			case eLanguage.pt_PT:
				return -32f;
			case eLanguage.ru:
				return -30f;
			default:
				return -39f;
			}
		}
	}

	/// <summary>
	/// Only the Latin-script group listed and ru get negative spacing; fr, ko, ja, Chinese and ar
	/// all return 0.
	/// </summary>
	public static float characterSpacing
	{
		get
		{
			switch (language)
			{
			case eLanguage.en:
			case eLanguage.es:
			case eLanguage.de:
			case eLanguage.it:
			case eLanguage.pt_PT:
				return -2f;
			case eLanguage.ru:
				return -1f;
			default:
				return 0f;
			}
		}
	}

	/// <summary>
	/// Treats copy as a comma list. For copy "Sword, Shield", [1] returns "Shield" and [5] returns
	/// the whole "Sword, Shield". A negative idx passes the check and throws
	/// IndexOutOfRangeException.
	/// </summary>
	public string this[int idx]
	{
		get
		{
			string[] parts = copy.Split(',');
			if (idx < parts.Length)
			{
				return parts[idx].Trim();
			}
			return copy;
		}
	}

	/// <summary>
	/// Maps to Unity's SystemLanguage; any value with no case falls back to English.
	/// </summary>
	public static SystemLanguage LanguageName(eLanguage language)
	{
		switch (language)
		{
		case eLanguage.ar:
			return SystemLanguage.Arabic;
		case eLanguage.de:
			return SystemLanguage.German;
		case eLanguage.es:
			return SystemLanguage.Spanish;
		case eLanguage.fr:
			return SystemLanguage.French;
		case eLanguage.it:
			return SystemLanguage.Italian;
		case eLanguage.ja:
			return SystemLanguage.Japanese;
		case eLanguage.ko:
			return SystemLanguage.Korean;
		case eLanguage.pt_PT:
			return SystemLanguage.Portuguese;
		case eLanguage.ru:
			return SystemLanguage.Russian;
		case eLanguage.zh_CN:
			return SystemLanguage.ChineseSimplified;
		case eLanguage.zh_TW:
			return SystemLanguage.ChineseTraditional;
		default:
			return SystemLanguage.English;
		}
	}

	/// <summary>
	/// Inverse of LanguageName except that plain Chinese maps to zh_CN and Arabic or anything
	/// unlisted maps to en.
	/// </summary>
	public static eLanguage FromSystemLanguage(SystemLanguage language)
	{
		switch (language)
		{
		case SystemLanguage.German:
			return eLanguage.de;
		case SystemLanguage.Spanish:
			return eLanguage.es;
		case SystemLanguage.French:
			return eLanguage.fr;
		case SystemLanguage.Italian:
			return eLanguage.it;
		case SystemLanguage.Japanese:
			return eLanguage.ja;
		case SystemLanguage.Korean:
			return eLanguage.ko;
		case SystemLanguage.Portuguese:
			return eLanguage.pt_PT;
		case SystemLanguage.Russian:
			return eLanguage.ru;
		case SystemLanguage.ChineseSimplified:
			return eLanguage.zh_CN;
		case SystemLanguage.ChineseTraditional:
			return eLanguage.zh_TW;
		case SystemLanguage.Chinese:
			return eLanguage.zh_CN;
		default:
			return eLanguage.en;
		}
	}

	/// <summary>
	/// The switch first assigns language from Inventory.Language cast to eLanguage, then normalizes
	/// it. Any value with no case, including ar or an out-of-range integer, becomes en.
	/// </summary>
	public static void SetLanguage(bool overrideLanguage = false, eLanguage languageTo = eLanguage.en)
	{
		// True once a language-specific font is loaded; otherwise English SDF is loaded after the
		// switch.
		bool flag = false;
		switch (language = (eLanguage)Inventory.Language)
		{
		case eLanguage.es:
			language = eLanguage.es;
			break;
		case eLanguage.zh_CN:
			language = eLanguage.zh_CN;
			_normalFont = Resources.Load("Fonts/Chinese Simplified SDF", typeof(TMP_FontAsset)) as TMP_FontAsset;
			flag = true;
			break;
		case eLanguage.zh_TW:
			language = eLanguage.zh_TW;
			_normalFont = Resources.Load("Fonts/Chinese Traditional SDF", typeof(TMP_FontAsset)) as TMP_FontAsset;
			flag = true;
			break;
		case eLanguage.ja:
			language = eLanguage.ja;
			_normalFont = Resources.Load("Fonts/Japanese", typeof(TMP_FontAsset)) as TMP_FontAsset;
			flag = true;
			break;
		case eLanguage.ko:
			language = eLanguage.ko;
			_normalFont = Resources.Load("Fonts/Korean", typeof(TMP_FontAsset)) as TMP_FontAsset;
			flag = true;
			break;
		case eLanguage.fr:
			language = eLanguage.fr;
			break;
		case eLanguage.de:
			language = eLanguage.de;
			break;
		case eLanguage.it:
			language = eLanguage.it;
			break;
		case eLanguage.pt_PT:
			language = eLanguage.pt_PT;
			break;
		case eLanguage.ru:
			language = eLanguage.ru;
			_normalFont = Resources.Load("Fonts/Russian SDF", typeof(TMP_FontAsset)) as TMP_FontAsset;
			flag = true;
			break;
		default:
			language = eLanguage.en;
			break;
		case eLanguage.en:
			break;
		}
		if (!flag)
		{
			_normalFont = Resources.Load("Fonts/English SDF", typeof(TMP_FontAsset)) as TMP_FontAsset;
		}
		// Resource folder prefix for style materials; only zh_TW, zh_CN, ja, ko and ru have their
		// own folder, and every other language uses Styles_English.
		string text = "Fonts/Styles_";
		switch (language)
		{
		case eLanguage.zh_TW:
			text += "ChineseTraditional";
			break;
		case eLanguage.zh_CN:
			text += "ChineseSimplified";
			break;
		case eLanguage.ja:
			text += "Japanese";
			break;
		case eLanguage.ko:
			text += "Korean";
			break;
		case eLanguage.ru:
			text += "Russian";
			break;
		default:
			text += "English";
			break;
		}
		textMaterials[TextStyle.TextWhiteGreenOutlineNormal] = Resources.Load(text + "/TextWhiteGreenOutlineNormal", typeof(Material)) as Material;
		textMaterials[TextStyle.TextGoldHeader] = Resources.Load(text + "/TextGoldHeader", typeof(Material)) as Material;
		textMaterials[TextStyle.TextRedOutline] = Resources.Load(text + "/TextRedOutline", typeof(Material)) as Material;
		textMaterials[TextStyle.TextMainHeader] = Resources.Load(text + "/TextMainHeader", typeof(Material)) as Material;
		textMaterials[TextStyle.TextBrownOutline] = Resources.Load(text + "/TextBrownOutline", typeof(Material)) as Material;
		textMaterials[TextStyle.TextBrown] = Resources.Load(text + "/TextBrown", typeof(Material)) as Material;
		textMaterials[TextStyle.TextWhiteOutline] = Resources.Load(text + "/TextWhiteOutline", typeof(Material)) as Material;
		textMaterials[TextStyle.TextLoading] = Resources.Load(text + "/TextLoading", typeof(Material)) as Material;
		textMaterials[TextStyle.TextWhite] = Resources.Load(text + "/TextWhite", typeof(Material)) as Material;
		textMaterials[TextStyle.TextBrownLight] = Resources.Load(text + "/TextBrownLight", typeof(Material)) as Material;
		// Currency, number, equip-stat and red-number styles always load from the English folder
		// whatever the language. TextCurrencyWhite reuses the TextWhite material, and
		// TextRedOutlineNumber reuses TextRedOutline.
		textMaterials[TextStyle.TextCurrency] = Resources.Load("Fonts/Styles_English/TextCurrency", typeof(Material)) as Material;
		textMaterials[TextStyle.TextCurrencyWhite] = Resources.Load("Fonts/Styles_English/TextWhite", typeof(Material)) as Material;
		textMaterials[TextStyle.TextCurrencyWhiteGreen] = Resources.Load("Fonts/Styles_English/TextCurrencyWhiteGreen", typeof(Material)) as Material;
		textMaterials[TextStyle.TextNumberBrown] = Resources.Load("Fonts/Styles_English/TextNumberBrown", typeof(Material)) as Material;
		textMaterials[TextStyle.TextBrownOutlineUnselected] = Resources.Load(text + "/TextBrownOutlineUnselected", typeof(Material)) as Material;
		textMaterials[TextStyle.TextEquipStats] = Resources.Load("Fonts/Styles_English/TextEquipStats", typeof(Material)) as Material;
		textMaterials[TextStyle.TextRedOutlineNumber] = Resources.Load("Fonts/Styles_English/TextRedOutline", typeof(Material)) as Material;
		textMaterials[TextStyle.TextYellow] = Resources.Load(text + "/TextYellow", typeof(Material)) as Material;
		textMaterials[TextStyle.TextBlack] = Resources.Load(text + "/TextBlack", typeof(Material)) as Material;
		textMaterials[TextStyle.TextTavern] = Resources.Load(text + "/TextTavern", typeof(Material)) as Material;
	}

	/// <summary>
	/// Loads from Resources on every call and neither reads nor updates textMaterials. For example,
	/// ja with TextGoldHeader loads "Fonts/Styles_Japanese/TextGoldHeader", while fr falls to the
	/// English folder.
	/// </summary>
	public static Material getStyle(eLanguage a_language, TextStyle style)
	{
		string arg;
		switch (a_language)
		{
		default:
			arg = "English";
			break;
		case eLanguage.zh_CN:
			arg = "ChineseSimplified";
			break;
		case eLanguage.zh_TW:
			arg = "ChineseTraditional";
			break;
		case eLanguage.ja:
			arg = "Japanese";
			break;
		case eLanguage.ko:
			arg = "Korean";
			break;
		case eLanguage.ru:
			arg = "Russian";
			break;
		}
		Debug.Log($"Loading Material Fonts/Styles_{arg}/{style}");
		return Resources.Load($"Fonts/Styles_{arg}/{style}", typeof(Material)) as Material;
	}

	/// <summary>
	/// Runs at most once. Each array lists widths for eCharacter 0 to 3 in order; both Chinese
	/// variants use narrower values for the first three.
	/// </summary>
	private static void SetupDefaultWidths()
	{
		if (_default_widths != null)
		{
			return;
		}
		_default_widths = new Dictionary<eLanguage, Dictionary<eCharacter, int>>();
		AddDefaultWidths(eLanguage.de, new int[4] { 460, 520, 430, 375 });
		AddDefaultWidths(eLanguage.es, new int[4] { 460, 450, 430, 375 });
		AddDefaultWidths(eLanguage.fr, new int[4] { 460, 520, 430, 375 });
		AddDefaultWidths(eLanguage.it, new int[4] { 460, 450, 430, 375 });
		AddDefaultWidths(eLanguage.ja, new int[4] { 460, 450, 430, 375 });
		AddDefaultWidths(eLanguage.ko, new int[4] { 460, 450, 430, 375 });
		AddDefaultWidths(eLanguage.pt_PT, new int[4] { 460, 450, 430, 375 });
		AddDefaultWidths(eLanguage.ru, new int[4] { 460, 520, 430, 375 });
		AddDefaultWidths(eLanguage.zh_CN, new int[4] { 220, 250, 230, 375 });
		AddDefaultWidths(eLanguage.zh_TW, new int[4] { 220, 250, 230, 375 });
		AddDefaultWidths(eLanguage.en, new int[4] { 460, 450, 430, 375 });
	}

	/// <summary>
	/// values[i] is stored under (eCharacter)i, so the array needs at least four entries; for de,
	/// index 1 gives 520. Adding the same language twice throws ArgumentException.
	/// </summary>
	private static void AddDefaultWidths(eLanguage language, int[] values)
	{
		Dictionary<eCharacter, int> widths = new Dictionary<eCharacter, int>();
		widths.Add((eCharacter)3, values[3]);
		widths.Add((eCharacter)2, values[2]);
		widths.Add((eCharacter)1, values[1]);
		widths.Add((eCharacter)0, values[0]);
		_default_widths.Add(language, widths);
	}

	/// <summary>
	/// Builds the table on first use. Only eleven languages have rows and ar is not among them, so
	/// the lookup throws KeyNotFoundException when language is ar.
	/// </summary>
	public static int DefaultBubbleWidth(eCharacter who)
	{
		if (_default_widths == null)
		{
			SetupDefaultWidths();
		}
		return _default_widths[language][who];
	}

	/// <summary>
	/// With no args the copy is returned unformatted, so literal braces survive. Otherwise
	/// placeholders are filled: copy "Level {0}" with 3 gives "Level 3". A placeholder index beyond
	/// args throws FormatException.
	/// </summary>
	public string Vars(params object[] args)
	{
		if (args == null || args.Length == 0)
		{
			return copy;
		}
		return string.Format(copy, args);
	}

	/// <summary>
	/// Same as Vars, taking the format arguments from a list of strings.
	/// </summary>
	public string ListVars(List<string> args)
	{
		if (args == null || args.Count == 0)
		{
			return copy;
		}
		return string.Format(copy, args.ToArray());
	}

	/// <summary>
	/// Splits copy on commas and trims every piece: "a, b" gives ["a", "b"], and copy with no comma
	/// gives a single element.
	/// </summary>
	public string[] ToArray()
	{
		return copy.Split(',').Select(p => p.Trim()).ToList().ToArray();
	}
}

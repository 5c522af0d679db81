/*
 * Holds one power-up record as plain public fields; the translated text fields en, es, zh_CN and
 * the other language codes are not declared here and come from the base DTranslation. The full
 * constructor only copies each argument into the field of the same name, with no checks or
 * defaults.
 */
namespace DBTypes
{
	public class POWERUPS : DTranslation
	{
		public string ID;
		public string Description;
		public int cost;
		public int DialogueText;
		public int TutorialText;
		public enum eElement { FIRE,LIGHTNING,ICE,POISON}
		public eElement Element;
		public int LevelRequired;
		/// <summary>
		/// These arrays are kept by reference as passed, so the constructor neither copies them nor
		/// checks that their lengths agree.
		/// </summary>
		public float[] AttackDamage;
		public int[] Duration;
		public string[] EffectName;
		public string[] EffectSound;
		public int LoopBeforeDestroy;
		public bool AttackAll;
		public bool BecomeChild;
		public string AttackFrames;
		public float[] TintColor;
		public int TintFrame;
		public bool PauseIdle;

		/// <summary>
		/// Leaves every field at its default: arrays and strings null, numbers zero, flags false,
		/// and Element at FIRE because it is the enum's zero value.
		/// </summary>
		public POWERUPS() {}
		/// <summary>
		/// Arguments are positional: en sits second, right after ID, while the other languages
		/// trail after PauseIdle, so callers must follow this exact order.
		/// </summary>
		public POWERUPS(string ID, string en, string Description, int cost, int DialogueText, int TutorialText, eElement Element, int LevelRequired, float[] AttackDamage, int[] Duration, string[] EffectName, string[] EffectSound, int LoopBeforeDestroy, bool AttackAll, bool BecomeChild, string AttackFrames, float[] TintColor, int TintFrame, bool PauseIdle, string es, string zh_CN, string ja, string ko, string fr, string de, string it, string pt_PT, string ru, string zh_TW)
		{
			this.ID = ID;
			this.en = en;
			this.Description = Description;
			this.cost = cost;
			this.DialogueText = DialogueText;
			this.TutorialText = TutorialText;
			this.Element = Element;
			this.LevelRequired = LevelRequired;
			this.AttackDamage = AttackDamage;
			this.Duration = Duration;
			this.EffectName = EffectName;
			this.EffectSound = EffectSound;
			this.LoopBeforeDestroy = LoopBeforeDestroy;
			this.AttackAll = AttackAll;
			this.BecomeChild = BecomeChild;
			this.AttackFrames = AttackFrames;
			this.TintColor = TintColor;
			this.TintFrame = TintFrame;
			this.PauseIdle = PauseIdle;
			this.es = es;
			this.zh_CN = zh_CN;
			this.ja = ja;
			this.ko = ko;
			this.fr = fr;
			this.de = de;
			this.it = it;
			this.pt_PT = pt_PT;
			this.ru = ru;
			this.zh_TW = zh_TW;
		}
	}
}

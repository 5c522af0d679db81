/*
 * Holds one dialogue record as public fields for the speaker, an int array of next values,
 * requirement and key strings, bubble size and position, and arrow placement, alongside the
 * inherited id and per-language text fields that the full constructor sets.
 */
namespace DBTypes
{
	public class DIALOGUE : DTranslation
	{
		/// <summary>
		/// Values are explicit and NONE sits between bottom_right and left, so reordering members
		/// would change which anchor each number maps to.
		/// </summary>
		public enum eArrowAnchor{
			right = 0,
			right_bottom = 1,
			bottom_left = 2,
			bottom_right = 3,
			NONE = 4,
			left = 5,
		}

		public string	Who;                  
		public int[]	Next;                 
		public string	Require;              
		public string	Keys;                 
		public float[]	BubbleSize;           
		public float[]	BubblePosition;       
		public eArrowAnchor	ArrowAnchor;          
		public float	ArrowOffset;          

		/// <summary>
		/// contructor function
		/// </summary>
		public DIALOGUE()
		{
		}

		/// <summary>
		/// contructor funtion
		/// </summary>
		public DIALOGUE(int id,
						string Who,
						string en,
						int[] Next,
						string Require,
						string Keys,
						float[] BubbleSize,
						float[] BubblePosition,
						eArrowAnchor ArrowAnchor,
						float ArrowOffset,
						string es,
						string zh_CN,
						string ja,
						string ko,
						string fr,
						string de,
						string it,
						string pt_PT,
						string ru,
						string zh_TW
		)
		{
			// Parameters share the field names, so this is needed; id, en and the language fields
			// come from DTranslation.
			this.id = id;
			this.Who = Who;
			this.en = en;
			// Arrays are assigned by reference, so later changes to the caller's array also show
			// up here.
			this.Next = Next;
			this.Require = Require;
			this.Keys = Keys;
			this.BubbleSize = BubbleSize;
			this.BubblePosition = BubblePosition;
			this.ArrowAnchor = ArrowAnchor;
			this.ArrowOffset = ArrowOffset;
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

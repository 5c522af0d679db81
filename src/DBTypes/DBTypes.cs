/*
 * Holds typed row classes for tabular game data and sheet classes that each wrap a fixed array of
 * those rows. Each sheet exposes its rows through a Length count, an integer indexer, ToArray and
 * a nested non-generic enumerator that walks the sheet's own array with a private position. The
 * weapons sheet builds its 35 rows in a field initializer. It adds lookup by ID string and one
 * named property per row at a fixed position, and its rows fill localized text fields named by
 * language codes on the DTranslation base. The dialogue sheet is partial and relies on its other
 * part to fill its array, while hero level rows are plain records with no sheet here.
 */
namespace DBTypes {
/// <summary>
/// Read-only view over an array of dialogue rows with index access and foreach support. _rows is
/// set by the constructor in the class's other part, which holds the dialogue lines.
/// </summary>
public partial class SheetDIALOGUE : System.Collections.IEnumerable {
	/// <summary>
	/// Length, both indexers, ToArray and the enumerator all dereference _rows directly, so it must
	/// be assigned before any of them is used.
	/// </summary>
	private DIALOGUE[] _rows;
	/// <summary>
	/// Each call returns a new enumerator with its own position, so two foreach loops over the same
	/// sheet, even nested ones, do not disturb each other.
	/// </summary>
	public System.Collections.IEnumerator GetEnumerator() {
		return new SheetEnumerator(this);
	}

	/// <summary>
	/// Reports the backing array's size, which is also the number of rows a foreach over the sheet
	/// visits.
	/// </summary>
	public int Length {
		get {
			return _rows.Length;
		}
	}

	/// <summary>
	/// No range check of its own: idx must lie in 0..Length-1, otherwise the array access throws
	/// IndexOutOfRangeException.
	/// </summary>
	public DIALOGUE this[int idx] {
		get {
			return _rows[idx];
		}
	}

	/// <summary>
	/// Returns the backing array itself rather than a copy, so writing into the returned array
	/// changes what the indexer and enumerator return afterwards.
	/// </summary>
	public DIALOGUE[] ToArray() {
		return _rows;
	}

	/// <summary>
	/// Holds a reference to the sheet, not a snapshot of its rows, and moves idx from -1 up to
	/// Length-1.
	/// </summary>
	private class SheetEnumerator : System.Collections.IEnumerator {
		private SheetDIALOGUE t;
		private int idx = -1;
		public SheetEnumerator(SheetDIALOGUE t) {
			this.t = t;
		}

		/// <summary>
		/// Advances only while idx is below the last index. With three rows, the calls return true,
		/// true, true (idx 0, 1, 2) and then false with idx left at 2. With zero rows the test is
		/// -1 &lt; -1, so the first call returns false.
		/// </summary>
		public bool MoveNext() {
			if (idx < t._rows.Length - 1) {
				idx++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Puts the cursor back before the first row so the next MoveNext yields row 0 again.
		/// </summary>
		public void Reset() {
			idx = -1;
		}

		/// <summary>
		/// Reads straight from the array at idx. Before the first MoveNext idx is -1 and the read
		/// throws; after MoveNext has returned false idx still points at the last row, which
		/// Current keeps returning.
		/// </summary>
		public object Current {
			get {
				return t._rows[idx];
			}
		}
	}
}

/// <summary>
/// One weapon row. The localized name fields en, es, zh_CN and the rest are not declared in this
/// class; the constructor assigns them on the DTranslation base.
/// </summary>
public class WEAPONS : DTranslation {
	public string ID;
	public int LevelNeeded;
	public bool Buyable;
	public int cost;
	public int sell;
	public float bonus;
	public string enemyID;
	public int WeaponClipId;
	public bool ShowEffects;
	public int MaxLevel;
	public int[] upgradeCostAmount;
	public int[] Defense;
	public int[] Attack;
	public int[] Health;

	/// <summary>
	/// Leaves every field at its default: null strings and arrays, zero numbers and false flags.
	/// </summary>
	public WEAPONS() {
	}

	/// <summary>
	/// Takes its arguments in the same order as SheetWEAPONS.labels: ID and the English name first,
	/// then the stats, then the other nine language strings. The four int arrays are stored by
	/// reference, not copied, so a row shares whatever array the caller passed.
	/// </summary>
	public WEAPONS(string ID, string en, int LevelNeeded, bool Buyable, int cost, int sell, float bonus, string enemyID, int WeaponClipId, bool ShowEffects, int MaxLevel, int[] upgradeCostAmount, int[] Defense, int[] Attack, int[] Health, string es, string zh_CN, string ja, string ko, string fr, string de, string it, string pt_PT, string ru, string zh_TW) {
		this.ID = ID;
		this.en = en;
		this.LevelNeeded = LevelNeeded;
		this.Buyable = Buyable;
		this.cost = cost;
		this.sell = sell;
		this.bonus = bonus;
		this.enemyID = enemyID;
		this.WeaponClipId = WeaponClipId;
		this.ShowEffects = ShowEffects;
		this.MaxLevel = MaxLevel;
		this.upgradeCostAmount = upgradeCostAmount;
		this.Defense = Defense;
		this.Attack = Attack;
		this.Health = Health;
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

/// <summary>
/// Owns the full weapon table as a private array created with the sheet, and offers positional,
/// ID-based and named access to the same row objects.
/// </summary>
public class SheetWEAPONS : System.Collections.IEnumerable {
	public System.DateTime updated = new System.DateTime(2016,6,1,8,44,19);
	/// <summary>
	/// Holds one "type name" entry per WEAPONS constructor parameter, 25 in all and in the same
	/// order. A new column needs both an entry here and a matching argument position in the
	/// constructor.
	/// </summary>
	public string[] labels = new string[] { "string ID", "string en", "int LevelNeeded", "bool Buyable", "int cost", "int sell", "float bonus", "string enemyID", "int WeaponClipId", "bool ShowEffects", "int MaxLevel", "int[] upgradeCostAmount", "int[] Defense", "int[] Attack", "int[] Health", "string es", "string zh_CN", "string ja", "string ko", "string fr", "string de", "string it", "string pt_PT", "string ru", "string zh_TW" };
	/// <summary>
	/// Row order fixes both the integer index and the named properties below. Every row except
	/// FISTS has MaxLevel 5, and upgradeCostAmount, Defense, Attack and Health hold five values
	/// each. FISTS has MaxLevel 0 and four one-element arrays holding zero. All 35 IDs are
	/// distinct, so an ID lookup can match at most one row.
	/// </summary>
	private WEAPONS[] _rows = new WEAPONS[] {
		new WEAPONS("FISTS", "Bare Hands", 1, false, 0, 0, 1, "NONE", 0, false, 0, new int[1], new int[1], new int[1], new int[1], "Manos desnudas", "赤手", "素手", "맨손", "Mains Nues", "Bloße Hände", "Mani Nude", "Mãos Vazias", "Кулаки", "赤手"),
		new WEAPONS("RUSTYSWORD", "Rusty Sword", 2, false, 0, 500, 2, "GREENBEHOLDER", 1, true, 5, new int[] { 2300, 4600, 6850, 9150, 11450 }, new int[] { 0, 1, 2, 3, 4 }, new int[] { 1, 2, 3, 4, 5 }, new int[] { 5, 7, 8, 10, 12 }, "Espada oxidada", "生锈剑", "ラスティーソード", "녹슨검", "Epée Rouillée", "Rostiges Schwert", "Spada Arrugginita", "Espada Enferrujada", "Ржавый меч", "生銹劍"),
		new WEAPONS("MACE", "Mace", 3, true, 7500, 1000, 4, "ROCKGOLEM", 4, true, 5, new int[] { 2350, 4700, 7050, 9400, 11700 }, new int[] { 1, 2, 3, 4, 5 }, new int[] { 5, 6, 8, 10, 12 }, new int[] { 4, 5, 6, 8, 10 }, "Maza", "锤", "メイス", "메이스", "Masse", "Keule", "Mazza", "Bastão", "Булава", "錘"),
		new WEAPONS("CLEAVER", "Cleaver", 3, false, 0, 1500, 1, "NONE", 2, true, 5, new int[] { 2400, 4850, 7250, 9700, 12100 }, new int[] { 1, 2, 3, 4, 5 }, new int[] { 4, 6, 7, 9, 11 }, new int[] { 5, 7, 8, 10, 12 }, "Cuchilla de carnicero", "利斧", "クリーバー", "손도끼", "Couperet", "Hackbeil", "Mannaia", "Cutelo", "Тесак", "利斧"),
		new WEAPONS("CLUB", "Wooden Club", 4, false, 0, 2000, 3, "KNIGHTBOSS", 3, true, 5, new int[] { 2500, 5050, 7550, 10050, 12550 }, new int[] { 1, 2, 3, 4, 5 }, new int[] { 9, 10, 12, 15, 17 }, new int[] { 9, 10, 12, 15, 17 }, "Garrote de madera", "棒槌", "木製クラブ", "나무곤봉", "Club de Bois", "Holzklub", "Club Di Legno", "Clube de madeira", "Деревянная дубина", "棒槌"),
		new WEAPONS("BONEAXE", "Boney Axe", 10, true, 10000, 3000, 1, "NONE", 14, true, 5, new int[] { 2650, 5250, 7900, 10500, 13150 }, new int[] { 1, 2, 3, 4, 5 }, new int[] { 11, 13, 15, 18, 21 }, new int[] { 11, 13, 15, 18, 21 }, "Hacha huesuda", "骨多斧", "ボニーアックス", "뼈도끼", "Boney Axe", "Knochige Axt", "Ascia Di Osso", "Machado de Osso", "Костяной топор", "骨多斧"),
		new WEAPONS("BATTLESTAFF", "Battle Staff", 7, false, 0, 3000, 1, "NONE", 20, true, 5, new int[] { 2750, 5500, 8300, 11050, 13800 }, new int[] { 1, 2, 3, 4, 6 }, new int[] { 11, 13, 15, 18, 21 }, new int[] { 8, 10, 12, 14, 17 }, "Bastón de batalla", "战斗法杖", "バトルスタッフ", "전투참모", "Bâton d'armes", "Kampfstab", "Battaglia Personale", "Bastão de Batalha", "Боевой посох", "戰鬥法杖"),
		new WEAPONS("SWORD", "Knightly Sword", 15, true, 15000, 5000, 1, "NONE", 5, true, 5, new int[] { 2900, 5800, 8750, 11650, 14550 }, new int[] { 1, 3, 4, 5, 6 }, new int[] { 18, 21, 24, 28, 33 }, new int[] { 10, 12, 14, 17, 20 }, "Espada caballerosa", "骑士剑", "ナイトソード", "기사의검", "Knightly Epée", "Ritterliches Schwert", "Spada Del Cavaliere", "Espada Cavaleiro", "Романский меч", "騎士劍"),
		new WEAPONS("ICESWORD", "Ice Sword", 15, false, 0, 5000, 1, "NONE", 8, true, 5, new int[] { 3100, 6150, 9250, 12300, 15400 }, new int[] { 2, 3, 5, 6, 7 }, new int[] { 29, 33, 38, 43, 50 }, new int[] { 17, 19, 22, 26, 30 }, "Espada de hielo", "寒冰之剑", "アイスソード", "얼음검", "Glaive de glace", "Eisschwert", "Spada Di Ghiaccio", "Espada de Gelo", "Ледяной клинок", "寒冰之劍"),
		new WEAPONS("ONYXMACE", "Onyx Mace", 20, true, 25000, 8000, 1.5f, "LAVAGOLEM", 28, true, 5, new int[] { 3250, 6550, 9800, 13050, 16350 }, new int[] { 4, 5, 7, 8, 10 }, new int[] { 37, 41, 47, 53, 62 }, new int[] { 26, 30, 34, 39, 45 }, "Maza de ónix", "玛瑙锤", "オニックスメイス", "오닉스메이스", "Masse Onyx", "Onyxkeule", "Mazza Di Onice", "Bastão de Onix", "Ониксовая булава", "瑪瑙錘"),
		new WEAPONS("FIRESWORD", "Fire Blade", 25, true, 40000, 10000, 1.5f, "ICEGOLEM", 7, true, 5, new int[] { 3450, 6950, 10400, 13900, 17350 }, new int[] { 6, 8, 10, 12, 14 }, new int[] { 59, 66, 74, 84, 97 }, new int[] { 50, 56, 63, 72, 83 }, "Cuchilla de fuego", "火刃", "ファイアーブレード", "불검", "Lame de Feu", "Feuerklinge", "Spada Di Fuoco", "Bastão de Fogo", "Огненный клинок", "火刃"),
		new WEAPONS("GOLDENAXE", "Golden Axe", 35, true, 50000, 12000, 2, "CRYSTALGOLEM", 17, true, 5, new int[] { 3700, 7400, 11100, 14800, 18500 }, new int[] { 7, 9, 10, 12, 15 }, new int[] { 68, 76, 85, 96, 111 }, new int[] { 68, 76, 85, 96, 111 }, "Hacha dorada", "金斧", "ゴールデンアックス", "황금도끼", "Golden Axe", "Goldene Axt", "Mazza Dorata", "Machado Dourado", "Золотой топор", "金斧"),
		new WEAPONS("GOBLET", "Kings Goblet", 10, false, 0, 8000, 1, "NONE", 29, false, 5, new int[] { 3950, 7900, 11850, 15750, 19700 }, new int[] { 0, 1, 2, 4, 5 }, new int[] { 5, 7, 8, 10, 12 }, new int[] { 5, 7, 8, 10, 12 }, "Copa del rey", "国王高脚杯", "キングスゴブレット", "왕의고블릿", "Cristal Epée", "Königskelch", "Spada Di Cristallo", "Cálice dos Reis", "Кубок короля", "國王高腳杯"),
		new WEAPONS("FIREAXE", "Fire Axe", 28, false, 0, 6000, 2, "LICH", 15, true, 5, new int[] { 4200, 8400, 12600, 16800, 21000 }, new int[] { 6, 7, 9, 11, 13 }, new int[] { 58, 64, 72, 82, 95 }, new int[] { 29, 33, 37, 42, 49 }, "Hacha de fuego", "火斧", "ファイアーアックス", "불도끼", "Axe d'incendie", "Feueraxt", "Ascia Di Fuoco", "Machado de Fogo", "Пожарный топор", "火斧"),
		new WEAPONS("ICEAXE", "Ice Axe", 45, true, 70000, 22000, 1, "NONE", 16, true, 5, new int[] { 4500, 8950, 13450, 17950, 22450 }, new int[] { 7, 9, 11, 13, 16 }, new int[] { 81, 90, 100, 113, 131 }, new int[] { 74, 82, 91, 103, 119 }, "Hacha de hielo", "冰镐", "アイスアックス", "얼음도끼", "Piolet", "Eisaxt", "Picozza Da Ghiaccio", "Machado de Gelo", "Ледоруб", "冰鎬"),
		new WEAPONS("LONGSWORD", "Long Sword", 30, false, 0, 8000, 1, "NONE", 6, true, 5, new int[] { 4800, 9550, 14350, 19150, 23950 }, new int[] { 8, 9, 11, 13, 16 }, new int[] { 72, 80, 89, 101, 117 }, new int[] { 74, 82, 91, 103, 120 }, "Espada larga", "长剑", "太刀", "장검", "Epée longue", "Langschwert", "Spada Lunga", "Espada Longa", "Длинный меч", "長劍"),
		new WEAPONS("HAMMER", "Bass Hammer", 10, false, 0, 8500, 1.5f, "MECHABOSS", 13, true, 5, new int[] { 5100, 10200, 15300, 20400, 25550 }, new int[] { 5, 7, 8, 10, 12 }, new int[] { 84, 93, 104, 117, 136 }, new int[] { 42, 47, 53, 60, 70 }, "Martillo musical", "低音锤", "バスハンマー", "베이스해머", "Marteau", "Basthammer", "Martello", "Martelo", "Бас Hammer", "低音錘"),
		new WEAPONS("BONESTAFF", "Bone Staff", 23, false, 0, 9000, 1, "NONE", 21, true, 5, new int[] { 5450, 10900, 16350, 21750, 27200 }, new int[] { 6, 8, 9, 11, 14 }, new int[] { 81, 90, 100, 113, 131 }, new int[] { 81, 90, 100, 113, 131 }, "Bastón de hueso", "骨员工", "ボーンスタッフ", "뼈참모", "Le personnel Os", "Knochenstab", "Staff Di Ossa", "Bastão de Osso", "Костяной посох", "骨員工"),
		new WEAPONS("SHAMANSTAFF", "Shaman Staff", 50, true, 75000, 25000, 1, "NONE", 23, true, 5, new int[] { 5800, 11600, 17400, 23200, 29000 }, new int[] { 11, 13, 16, 18, 22 }, new int[] { 81, 90, 100, 113, 131 }, new int[] { 89, 99, 110, 124, 144 }, "Bastón de chamán", "萨满员工", "シャーマンスタッフ", "주술사참모", "Shaman Personnel", "Schamanenstab", "Staff Di Shaman", "Bastão Curandeiro", "Посох шамана", "薩滿員工"),
		new WEAPONS("ICESTAFF", "Ice Staff", 26, false, 0, 10000, 2, "FADER", 24, true, 5, new int[] { 6200, 12350, 18550, 24700, 30900 }, new int[] { 10, 12, 14, 16, 19 }, new int[] { 68, 76, 85, 96, 111 }, new int[] { 98, 108, 120, 136, 157 }, "Bastón de hielo", "冰员工", "アイススタッフ", "얼음참모", "Le personnel de la Glace", "Eisstab", "Staff Di Ghiaccio", "Bastão de Gelo", "Ледяной посох", "冰員工"),
		new WEAPONS("FATSWORD", "Fat Sword", 60, true, 80000, 26000, 1, "NONE", 40, true, 5, new int[] { 6550, 13150, 19700, 26300, 32850 }, new int[] { 11, 13, 15, 18, 21 }, new int[] { 86, 95, 106, 120, 139 }, new int[] { 107, 118, 132, 149, 172 }, "el Sceptre", "胖剑", "ファットソード", "두꺼운검", "le Sceptre", "Fettes Schwert", "Scettro", "Espada Gorda", "Толстый меч", "胖劍"),
		new WEAPONS("CRYSTALSWORD", "Crystal Sword", 28, false, 0, 11000, 1, "NONE", 31, true, 5, new int[] { 7000, 13950, 20950, 27950, 34900 }, new int[] { 9, 11, 13, 15, 18 }, new int[] { 71, 78, 87, 99, 115 }, new int[] { 94, 104, 116, 131, 152 }, "Espada de cristal", "水晶剑", "クリスタルソード", "크리스탈검", "Cristal Epée", "Kristallschwert", "Spada Di Cristallo", "Espada de Cristal", "Хрустальный меч", "水晶劍"),
		new WEAPONS("PORK", "Ham of Destiny", 29, false, 0, 12500, 2, "FIREBEHOLDER", 32, false, 5, new int[] { 7400, 14850, 22250, 29650, 37050 }, new int[] { 12, 14, 16, 19, 23 }, new int[] { 101, 111, 124, 140, 162 }, new int[] { 134, 148, 165, 186, 215 }, "Jamón del destino", "火腿之命", "ハム・オブ・デスティニー", "운명의햄", "Ham of Destiny", "Schinken des Schicksals", "Prosciutto Del Destino", "Presunto do Destino", "Окорок судьбы", "火腿之命"),
		new WEAPONS("VEGGIE", "Broccoli", 30, false, 0, 100, 3, "ALIENQUEEN", 33, false, 5, new int[] { 7850, 15750, 23600, 31450, 39300 }, new int[] { 7, 8, 10, 12, 14 }, new int[] { 84, 93, 104, 117, 136 }, new int[] { 59, 65, 73, 83, 96 }, "Brócoli", "西兰花", "ブロッコリー", "브로콜리", "Veggie", "Brokkoli", "Broccoli", "Brócolos", "Брокколи", "西蘭花"),
		new WEAPONS("HARPYSWORD", "Xeno Sword", 31, false, 0, 15000, 1, "NONE", 41, true, 5, new int[] { 8350, 16650, 25000, 33350, 41650 }, new int[] { 16, 18, 21, 25, 29 }, new int[] { 126, 139, 155, 175, 202 }, new int[] { 160, 176, 195, 220, 255 }, "Espada Xeno", "哈比剑", "ハーピーソード", "하르퓌아검", "Harpie Epée", "Xenoschwert", "Spada Di Xeno", "Espada Xeno", "Меч гарпии", "哈比劍"),
		new WEAPONS("DRAGONSWORD", "Dragon Sword", 32, false, 0, 17500, 2, "TENTACLEBEHOLDER", 34, true, 5, new int[] { 8800, 17650, 26450, 35300, 44100 }, new int[] { 11, 13, 16, 18, 22 }, new int[] { 135, 149, 166, 187, 217 }, new int[] { 172, 189, 210, 237, 274 }, "Espada de dragón", "降龙之剑", "ドラゴンソード", "드래곤검", "Dragon Sword", "Drachenschwert", "Spada Del Drago", "Espada Dragão", "Мек дракона", "降龍之劍"),
		new WEAPONS("SQUIDBLADE", "Squid Blade", 33, false, 0, 20000, 1, "NONE", 42, true, 5, new int[] { 9350, 18650, 28000, 37300, 46650 }, new int[] { 12, 14, 17, 20, 23 }, new int[] { 146, 161, 179, 202, 234 }, new int[] { 185, 204, 226, 255, 295 }, "Cuchilla de calamar", "鱿鱼刀片", "イカ・ブレイド", "스퀴드블레이드", "Squid lame", "Squidklinge", "Lama Del Calamaro", "Lâmina Lula", "Клинок кальмара", "魷魚刀片"),
		new WEAPONS("GOLDENSWORD", "Golden Sword", 70, true, 100000, 33000, 1, "NONE", 35, true, 5, new int[] { 9850, 19700, 29550, 39400, 49250 }, new int[] { 17, 19, 22, 26, 30 }, new int[] { 184, 203, 226, 254, 294 }, new int[] { 184, 203, 226, 254, 294 }, "Espada de oro", "金刀", "ゴールデンソード", "황금검", "L'épée dorée", "Goldenes Schwert", "Spada D'oro", "Espada Dourada", "Золотой меч", "金刀"),
		new WEAPONS("POISONBLADE", "Poison Blade", 80, true, 120000, 40000, 1, "NONE", 38, false, 5, new int[] { 10400, 20800, 31200, 41600, 52000 }, new int[] { 18, 21, 24, 27, 32 }, new int[] { 200, 220, 244, 275, 318 }, new int[] { 188, 207, 230, 260, 300 }, "Cuchilla venenosa", "毒刃", "ポイズンブレイド", "독블레이드", "Lame de Poison", "Giftklinge", "Lama Velenosa", "Lâmina Venenosa", "Отравленный клинок", "毒刃"),
		new WEAPONS("SAPPHIRESWORD", "Sapphire Sword", 37, false, 0, 21000, 1, "NONE", 39, true, 5, new int[] { 10950, 21900, 32900, 43850, 54800 }, new int[] { 26, 29, 33, 38, 44 }, new int[] { 211, 232, 257, 290, 335 }, new int[] { 186, 205, 227, 256, 296 }, "Espada de zafiro", "蓝宝石剑", "サファイアソード", "사파이어검", "Sapphire Epée", "Saphirschwert", "Spada Di Zaffiro", "Espada de Safira", "Сапфировый меч", "藍寶石劍"),
		new WEAPONS("MASTERSWORD", "Master Sword", 38, false, 0, 22000, 1, "NONE", 9, true, 5, new int[] { 11550, 23100, 34650, 46150, 57700 }, new int[] { 41, 46, 52, 59, 69 }, new int[] { 299, 329, 365, 410, 474 }, new int[] { 299, 329, 365, 410, 474 }, "Espada maestra", "法师之剑", "マスターソード", "마스터검", "Sword master", "Meisterschwer", "Maestro Della Spada", "Espada Mestre", "Меч мастера", "法師之劍"),
		new WEAPONS("THEFORCE", "Glow Stick", 40, false, 0, 25000, 1, "NONE", 37, false, 5, new int[] { 12150, 24300, 36450, 48550, 60700 }, new int[] { 42, 47, 53, 60, 70 }, new int[] { 302, 332, 368, 415, 479 }, new int[] { 282, 310, 344, 387, 447 }, "Barra luminosa", "发光棒", "グロウスティック", "글로우스틱", "La force", "Glühstab", "Barra Fluorescente", "Bastão Fluorescente", "Светящаяся палочка", "發光棒"),
		new WEAPONS("ROYALSCEPTRE", "Dragon Scepter", 60, false, 0, 40000, 2.5f, "DRAGON", 25, true, 5, new int[] { 12750, 25500, 38300, 51050, 63800 }, new int[] { 32, 36, 40, 46, 54 }, new int[] { 252, 277, 307, 346, 400 }, new int[] { 315, 346, 384, 432, 499 }, "Cetro de dragón", "龙权杖", "ドラゴンセプター", "드래곤세프터", "Le Sceptre", "Drachenszepter", "Scettro Del Drago", "Cetro do Dragão", "Скипетр дракона", "龍權杖"),
		new WEAPONS("LIGHTSABRE", "Sword of Destiny", 90, true, 140000, 45000, 1, "NONE", 36, false, 5, new int[] { 13400, 26800, 40200, 53600, 67000 }, new int[] { 42, 47, 53, 60, 70 }, new int[] { 353, 387, 429, 483, 558 }, new int[] { 353, 387, 429, 483, 558 }, "Espada del destino", "命运之剑", "デスティニーソード", "운명의검", "Lumière Sabre", "Schwert des Schicksals", "Spada Del Destino", "Espada do Destino", "Меч судьбы", "命運之劍"),
		new WEAPONS("RELICSWORD", "Legendary Sword", 100, true, 180000, 60000, 1, "NONE", 10, true, 5, new int[] { 14050, 28100, 42150, 56250, 70300 }, new int[] { 44, 49, 55, 62, 72 }, new int[] { 368, 404, 447, 503, 581 }, new int[] { 368, 404, 447, 503, 581 }, "Espada legendaria", "传奇剑", "レジェンドソード", "전설의검", "épée légendaire", "Legendäres Schwert", "Spada Leggendaria", "Espada Lendária", "Легендарный меч", "傳奇劍")
	};

	/// <summary>
	/// Returns a fresh enumerator per call, as in the dialogue sheet, so iterations stay
	/// independent.
	/// </summary>
	public System.Collections.IEnumerator GetEnumerator() {
		return new SheetEnumerator(this);
	}

	/// <summary>
	/// Returns 35 for the table as built, one per named property below.
	/// </summary>
	public int Length {
		get {
			return _rows.Length;
		}
	}

	/// <summary>
	/// Bounds come only from the array: idx outside 0..34 throws IndexOutOfRangeException.
	/// </summary>
	public WEAPONS this[int idx] {
		get {
			return _rows[idx];
		}
	}

	/// <summary>
	/// Scans the rows in order with case-sensitive ordinal string equality and returns the first
	/// hit. "MACE" matches on the third comparison and returns _rows[2]. "mace", an unknown ID or
	/// null all fall through the loop and return null instead of throwing, so callers must check
	/// the result.
	/// </summary>
	public WEAPONS this[string id] {
		get {
			for(int idx = 0; idx < _rows.Length; idx++) {
				if(_rows[idx].ID == id) {
					return _rows[idx];
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Returns the sheet's own array, so callers share it with the indexers and properties.
	/// </summary>
	public WEAPONS[] ToArray() {
		return _rows;
	}

	/// <summary>
	/// Each named property returns a hard-coded position rather than searching by ID: FISTS is 0
	/// and RELICSWORD is 34, the last of the 35 rows. Inserting, removing or reordering rows in
	/// _rows without renumbering these getters makes them return the wrong weapon.
	/// </summary>
	public WEAPONS FISTS {
		get {
			return _rows[0];
		}
	}
	public WEAPONS RUSTYSWORD {
		get {
			return _rows[1];
		}
	}
	public WEAPONS MACE {
		get {
			return _rows[2];
		}
	}
	public WEAPONS CLEAVER {
		get {
			return _rows[3];
		}
	}
	public WEAPONS CLUB {
		get {
			return _rows[4];
		}
	}
	public WEAPONS BONEAXE {
		get {
			return _rows[5];
		}
	}
	public WEAPONS BATTLESTAFF {
		get {
			return _rows[6];
		}
	}
	public WEAPONS SWORD {
		get {
			return _rows[7];
		}
	}
	public WEAPONS ICESWORD {
		get {
			return _rows[8];
		}
	}
	public WEAPONS ONYXMACE {
		get {
			return _rows[9];
		}
	}
	/// <summary>
	/// FIRESWORD sits at index 10 even though it is the eleventh row, because the positions count
	/// from zero.
	/// </summary>
	public WEAPONS FIRESWORD {
		get {
			return _rows[10];
		}
	}
	public WEAPONS GOLDENAXE {
		get {
			return _rows[11];
		}
	}
	public WEAPONS GOBLET {
		get {
			return _rows[12];
		}
	}
	public WEAPONS FIREAXE {
		get {
			return _rows[13];
		}
	}
	public WEAPONS ICEAXE {
		get {
			return _rows[14];
		}
	}
	public WEAPONS LONGSWORD {
		get {
			return _rows[15];
		}
	}
	public WEAPONS HAMMER {
		get {
			return _rows[16];
		}
	}
	public WEAPONS BONESTAFF {
		get {
			return _rows[17];
		}
	}
	public WEAPONS SHAMANSTAFF {
		get {
			return _rows[18];
		}
	}
	public WEAPONS ICESTAFF {
		get {
			return _rows[19];
		}
	}
	public WEAPONS FATSWORD {
		get {
			return _rows[20];
		}
	}
	public WEAPONS CRYSTALSWORD {
		get {
			return _rows[21];
		}
	}
	public WEAPONS PORK {
		get {
			return _rows[22];
		}
	}
	public WEAPONS VEGGIE {
		get {
			return _rows[23];
		}
	}
	public WEAPONS HARPYSWORD {
		get {
			return _rows[24];
		}
	}
	public WEAPONS DRAGONSWORD {
		get {
			return _rows[25];
		}
	}
	public WEAPONS SQUIDBLADE {
		get {
			return _rows[26];
		}
	}
	public WEAPONS GOLDENSWORD {
		get {
			return _rows[27];
		}
	}
	public WEAPONS POISONBLADE {
		get {
			return _rows[28];
		}
	}
	public WEAPONS SAPPHIRESWORD {
		get {
			return _rows[29];
		}
	}
	public WEAPONS MASTERSWORD {
		get {
			return _rows[30];
		}
	}
	public WEAPONS THEFORCE {
		get {
			return _rows[31];
		}
	}
	public WEAPONS ROYALSCEPTRE {
		get {
			return _rows[32];
		}
	}
	public WEAPONS LIGHTSABRE {
		get {
			return _rows[33];
		}
	}
	/// <summary>
	/// Index 34 is the final slot. If _rows held fewer than 35 rows, this getter would throw
	/// instead of returning null.
	/// </summary>
	public WEAPONS RELICSWORD {
		get {
			return _rows[34];
		}
	}

	/// <summary>
	/// Works like the dialogue enumerator: idx starts at -1, MoveNext stops at Length-1 and leaves
	/// idx there, and Current reads _rows[idx] without checking, so reading it before the first
	/// MoveNext throws.
	/// </summary>
	private class SheetEnumerator : System.Collections.IEnumerator {
		private SheetWEAPONS t;
		private int idx = -1;
		public SheetEnumerator(SheetWEAPONS t) {
			this.t = t;
		}

		/// <summary>
		/// With 35 rows, the 35th call moves idx to 34 and returns true, and every later call
		/// returns false until Reset.
		/// </summary>
		public bool MoveNext() {
			if (idx < t._rows.Length - 1) {
				idx++;
				return true;
			}
			return false;
		}

		public void Reset() {
			idx = -1;
		}

		public object Current {
			get {
				return t._rows[idx];
			}
		}
	}
}

/// <summary>
/// One row of hero level data with six public fields and no localized text. Unlike WEAPONS it does
/// not derive from DTranslation, and this code gives it no sheet, index or lookup.
/// </summary>
public class HERO_LEVELS {
	public int HeroLevel;
	public float inc;
	public int Attack;
	public int Shield;
	public int Health;
	public float XP;

	/// <summary>
	/// Leaves all six fields at zero.
	/// </summary>
	public HERO_LEVELS() {
	}

	/// <summary>
	/// Stores the six values in parameter order as given; nothing is validated, clamped or derived.
	/// </summary>
	public HERO_LEVELS(int HeroLevel, float inc, int Attack, int Shield, int Health, float XP) {
		this.HeroLevel = HeroLevel;
		this.inc = inc;
		this.Attack = Attack;
		this.Shield = Shield;
		this.Health = Health;
		this.XP = XP;
	}
}
}

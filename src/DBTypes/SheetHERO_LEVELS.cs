/*
 * Keeps a fixed table of hero level rows in memory and hands them out by position, as the whole
 * array, or through a non-generic enumerator. The rows are built by an instance field initializer,
 * so each new sheet allocates its own 205 HERO_LEVELS objects. The indexer, ToArray and the nested
 * enumerator all read that one array without copying it, and nothing in this class changes it
 * after construction. Rows run from HeroLevel 1 at index 0 up to 205 at index 204, so a level's
 * row sits at index level minus one.
 */
using System;
using System.Collections;


namespace DBTypes
{
	/// <summary>
	/// Implements only the non-generic IEnumerable, so foreach items arrive as object and are cast
	/// to the loop variable's type at run time.
	/// </summary>
	public class SheetHERO_LEVELS : IEnumerable
	{
		/// <summary>
		/// Fixed timestamp written into the class; it is identical for every instance and does not
		/// reflect when a sheet was created or loaded.
		/// </summary>
		public DateTime updated = new System.DateTime(2016, 6,1, 8, 44, 19);

		/// <summary>
		/// Column descriptions as "type name" strings, six of them to match the six values each row
		/// below passes; nothing in this class reads them.
		/// </summary>
		public string[] labels = { "int HeroLevel","inc","int Attack","int Shield","int Health","float XP"};

		/// <summary>
		/// Each row lists its level first, and levels climb by one per row with no gaps, which
		/// gives the rule index equals level minus one, for example level 10 at index 9. Inserting
		/// or removing a row shifts every later index and breaks that rule.
		/// </summary>
		HERO_LEVELS[] _rows = {
    new HERO_LEVELS(1,0f,4,1,10,0f)
    ,
    new HERO_LEVELS(2,0.02f,5,2,11,2000f)
    ,
    new HERO_LEVELS(3,0.03f,6,2,12,4108f)
    ,
    new HERO_LEVELS(4,0.04f,7,3,13,7840f)
    ,
    new HERO_LEVELS(5,0.05f,8,4,14,13223f)
    ,
    new HERO_LEVELS(6,0.06f,9,5,15,20288f)
    ,
    new HERO_LEVELS(7,0.07f,10,6,16,29076f)
    ,
    new HERO_LEVELS(8,0.08f,11,7,17,39635f)
    ,
    new HERO_LEVELS(9,0.09f,13,8,19,52020f)
    ,
    new HERO_LEVELS(10,0.1f,15,10,21,66296f)
    ,
    new HERO_LEVELS(11,0.11f,17,12,23,82532f)
    ,
    new HERO_LEVELS(12,0.12f,19,14,25,100808f)
    ,
    new HERO_LEVELS(13,0.13f,21,16,27,121210f)
    ,
    new HERO_LEVELS(14,0.14f,24,18,30,143832f)
    ,
    new HERO_LEVELS(15,0.15f,27,20,33,168776f)
    ,
    new HERO_LEVELS(16,0.16f,30,23,36,196152f)
    ,
    new HERO_LEVELS(17,0.17f,33,26,39,226076f)
    ,
    new HERO_LEVELS(18,0.18f,36,29,42,258673f)
    ,
    new HERO_LEVELS(19,0.19f,39,32,45,294076f)
    ,
    new HERO_LEVELS(20,0.2f,43,35,49,332425f)
    ,
    new HERO_LEVELS(21,0.21f,47,38,53,373868f)
    ,
    new HERO_LEVELS(22,0.22f,51,42,57,418560f)
    ,
    new HERO_LEVELS(23,0.23f,55,46,61,466664f)
    ,
    new HERO_LEVELS(24,0.24f,59,50,65,518352f)
    ,
    new HERO_LEVELS(25,0.25f,64,54,70,573802f)
    ,
    new HERO_LEVELS(26,0.26f,69,58,75,633200f)
    ,
    new HERO_LEVELS(27,0.27f,74,62,80,696740f)
    ,
    new HERO_LEVELS(28,0.28f,79,66,85,764624f)
    ,
    new HERO_LEVELS(29,0.29f,84,71,90,837060f)
    ,
    new HERO_LEVELS(30,0.3f,89,76,95,914267f)
    ,
    new HERO_LEVELS(31,0.31f,95,81,101,996468f)
    ,
    new HERO_LEVELS(32,0.32f,101,86,107,1083896f)
    ,
    new HERO_LEVELS(33,0.33f,107,91,113,1176791f)
    ,
    new HERO_LEVELS(34,0.34f,113,96,119,1275400f)
    ,
    new HERO_LEVELS(35,0.35f,119,102,125,1379980f)
    ,
    new HERO_LEVELS(36,0.36f,125,108,131,1490792f)
    ,
    new HERO_LEVELS(37,0.37f,132,114,138,1608108f)
    ,
    new HERO_LEVELS(38,0.38f,139,120,145,1732206f)
    ,
    new HERO_LEVELS(39,0.39f,146,126,152,1863372f)
    ,
    new HERO_LEVELS(40,0.4f,153,132,159,2001900f)
    ,
    new HERO_LEVELS(41,0.41f,160,139,166,2148092f)
    ,
    new HERO_LEVELS(42,0.42f,168,146,174,2302256f)
    ,
    new HERO_LEVELS(43,0.43f,176,153,182,2464709f)
    ,
    new HERO_LEVELS(44,0.44f,184,160,190,2635776f)
    ,
    new HERO_LEVELS(45,0.45f,192,167,198,2815789f)
    ,
    new HERO_LEVELS(46,0.46f,200,174,206,3005088f)
    ,
    new HERO_LEVELS(47,0.47f,208,182,214,3204020f)
    ,
    new HERO_LEVELS(48,0.48f,217,190,223,3412940f)
    ,
    new HERO_LEVELS(49,0.49f,226,198,232,3632212f)
    ,
    new HERO_LEVELS(50,0.5f,235,206,241,3862206f)
    ,
    new HERO_LEVELS(51,0.51f,244,214,250,4103300f)
    ,
    new HERO_LEVELS(52,0.52f,253,222,259,4355880f)
    ,
    new HERO_LEVELS(53,0.53f,263,230,269,4620340f)
    ,
    new HERO_LEVELS(54,0.54f,273,239,279,4897080f)
    ,
    new HERO_LEVELS(55,0.55f,283,248,289,5186511f)
    ,
    new HERO_LEVELS(56,0.56f,293,257,299,5489048f)
    ,
    new HERO_LEVELS(57,0.57f,303,266,309,5805116f)
    ,
    new HERO_LEVELS(58,0.58f,313,275,319,6135147f)
    ,
    new HERO_LEVELS(59,0.59f,324,284,330,6479580f)
    ,
    new HERO_LEVELS(60,0.6f,335,294,341,6838864f)
    ,
    new HERO_LEVELS(61,0.61f,346,304,352,7213452f)
    ,
    new HERO_LEVELS(62,0.62f,357,314,363,7603808f)
    ,
    new HERO_LEVELS(63,0.63f,368,324,374,8010402f)
    ,
    new HERO_LEVELS(64,0.64f,380,334,386,8433712f)
    ,
    new HERO_LEVELS(65,0.65f,392,344,398,8874224f)
    ,
    new HERO_LEVELS(66,0.66f,404,355,410,9332432f)
    ,
    new HERO_LEVELS(67,0.67f,416,366,422,9808836f)
    ,
    new HERO_LEVELS(68,0.68f,428,377,434,10303950f)
    ,
    new HERO_LEVELS(69,0.69f,440,388,446,10818280f)
    ,
    new HERO_LEVELS(70,0.7f,453,399,459,11352350f)
    ,
    new HERO_LEVELS(71,0.71f,466,410,472,11906710f)
    ,
    new HERO_LEVELS(72,0.72f,479,422,485,12481880f)
    ,
    new HERO_LEVELS(73,0.73f,492,434,498,13078421f)
    ,
    new HERO_LEVELS(74,0.74f,505,446,511,13696870f)
    ,
    new HERO_LEVELS(75,0.75f,519,458,525,14337810f)
    ,
    new HERO_LEVELS(76,0.76f,533,470,539,15001799f)
    ,
    new HERO_LEVELS(77,0.77f,547,482,553,15689420f)
    ,
    new HERO_LEVELS(78,0.78f,561,494,567,16401260f)
    ,
    new HERO_LEVELS(79,0.79f,575,507,581,17137920f)
    ,
    new HERO_LEVELS(80,0.8f,589,520,595,17899960f)
    ,
    new HERO_LEVELS(81,0.81f,604,533,610,18688030f)
    ,
    new HERO_LEVELS(82,0.82f,619,546,625,19502740f)
    ,
    new HERO_LEVELS(83,0.83f,634,559,640,20344700f)
    ,
    new HERO_LEVELS(84,0.84f,649,572,655,21214560f)
    ,
    new HERO_LEVELS(85,0.85f,664,586,670,22112950f)
    ,
    new HERO_LEVELS(86,0.86f,679,600,685,23040510f)
    ,
    new HERO_LEVELS(87,0.87f,695,614,701,23997910f)
    ,
    new HERO_LEVELS(88,0.88f,711,628,717,24985800f)
    ,
    new HERO_LEVELS(89,0.89f,727,642,733,26004850f)
    ,
    new HERO_LEVELS(90,0.9f,743,656,749,27055750f)
    ,
    new HERO_LEVELS(91,0.91f,759,671,765,28139170f)
    ,
    new HERO_LEVELS(92,0.92f,776,686,782,29255820f)
    ,
    new HERO_LEVELS(93,0.93f,793,701,799,30406380f)
    ,
    new HERO_LEVELS(94,0.94f,810,716,816,31591580f)
    ,
    new HERO_LEVELS(95,0.95f,827,731,833,32812120f)
    ,
    new HERO_LEVELS(96,0.96f,844,746,850,34068730f)
    ,
    new HERO_LEVELS(97,0.97f,861,762,867,35362140f)
    ,
    new HERO_LEVELS(98,0.98f,879,778,885,36693090f)
    ,
    new HERO_LEVELS(99,0.99f,897,794,903,38062330f)
    ,
    new HERO_LEVELS(100,1f,915,810,921,39470620f)
    ,
    new HERO_LEVELS(101,1.01f,933,826,939,40918700f)
    ,
    new HERO_LEVELS(102,1.02f,951,842,957,42407360f)
    ,
    new HERO_LEVELS(103,1.03f,970,858,976,43937370f)
    ,
    new HERO_LEVELS(104,1.04f,989,875,995,45509520f)
    ,
    new HERO_LEVELS(105,1.05f,1008,892,1014,47124600f)
    ,
    new HERO_LEVELS(106,1.06f,1027,909,1033,48783410f)
    ,
    new HERO_LEVELS(107,1.07f,1046,926,1052,50486760f)
    ,
    new HERO_LEVELS(108,1.08f,1065,943,1071,52235460f)
    ,
    new HERO_LEVELS(109,1.09f,1085,960,1091,54030340f)
    ,
    new HERO_LEVELS(110,1.1f,1105,978,1111,55872230f)
    ,
    new HERO_LEVELS(111,1.11f,1125,996,1131,57761970f)
    ,
    new HERO_LEVELS(112,1.12f,1145,1014,1151,59700410f)
    ,
    new HERO_LEVELS(113,1.13f,1165,1032,1171,61688390f)
    ,
    new HERO_LEVELS(114,1.14f,1186,1050,1192,63726790f)
    ,
    new HERO_LEVELS(115,1.15f,1207,1068,1213,65816470f)
    ,
    new HERO_LEVELS(116,1.16f,1228,1087,1234,67958310f)
    ,
    new HERO_LEVELS(117,1.17f,1249,1106,1255,70153200f)
    ,
    new HERO_LEVELS(118,1.18f,1270,1125,1276,72402020f)
    ,
    new HERO_LEVELS(119,1.19f,1291,1144,1297,74705680f)
    ,
    new HERO_LEVELS(120,1.2f,1313,1163,1319,77065080f)
    ,
    new HERO_LEVELS(121,1.21f,1335,1182,1341,79481150f)
    ,
    new HERO_LEVELS(122,1.22f,1357,1202,1363,81954800f)
    ,
    new HERO_LEVELS(123,1.23f,1379,1222,1385,84486970f)
    ,
    new HERO_LEVELS(124,1.24f,1401,1242,1407,87078590f)
    ,
    new HERO_LEVELS(125,1.25f,1424,1262,1430,89730620f)
    ,
    new HERO_LEVELS(126,1.26f,1447,1282,1453,92444000f)
    ,
    new HERO_LEVELS(127,1.27f,1470,1302,1476,95219700f)
    ,
    new HERO_LEVELS(128,1.28f,1493,1322,1499,98058690f)
    ,
    new HERO_LEVELS(129,1.29f,1516,1343,1522,100961900f)
    ,
    new HERO_LEVELS(130,1.3f,1539,1364,1545,103930400f)
    ,
    new HERO_LEVELS(131,1.31f,1563,1385,1569,106965200f)
    ,
    new HERO_LEVELS(132,1.32f,1587,1406,1593,110067200f)
    ,
    new HERO_LEVELS(133,1.33f,1611,1427,1617,113237400f)
    ,
    new HERO_LEVELS(134,1.34f,1635,1448,1641,116476900f)
    ,
    new HERO_LEVELS(135,1.35f,1659,1470,1665,119786700f)
    ,
    new HERO_LEVELS(136,1.36f,1683,1492,1689,123167800f)
    ,
    new HERO_LEVELS(137,1.37f,1708,1514,1714,126621300f)
    ,
    new HERO_LEVELS(138,1.38f,1733,1536,1739,130148200f)
    ,
    new HERO_LEVELS(139,1.39f,1758,1558,1764,133749500f)
    ,
    new HERO_LEVELS(140,1.4f,1783,1580,1789,137426400f)
    ,
    new HERO_LEVELS(141,1.41f,1808,1603,1814,141179900f)
    ,
    new HERO_LEVELS(142,1.42f,1834,1626,1840,145011000f)
    ,
    new HERO_LEVELS(143,1.43f,1860,1649,1866,148920800f)
    ,
    new HERO_LEVELS(144,1.44f,1886,1672,1892,152910600f)
    ,
    new HERO_LEVELS(145,1.45f,1912,1695,1918,156981200f)
    ,
    new HERO_LEVELS(146,1.46f,1938,1718,1944,161134000f)
    ,
    new HERO_LEVELS(147,1.47f,1964,1742,1970,165369900f)
    ,
    new HERO_LEVELS(148,1.48f,1991,1766,1997,169690000f)
    ,
    new HERO_LEVELS(149,1.49f,2018,1790,2024,174095600f)
    ,
    new HERO_LEVELS(150,1.5f,2045,1814,2051,178587800f)
    ,
    new HERO_LEVELS(151,1.51f,2072,1838,2078,183167700f)
    ,
    new HERO_LEVELS(152,1.52f,2099,1862,2105,187836400f)
    ,
    new HERO_LEVELS(153,1.53f,2127,1886,2133,192595200f)
    ,
    new HERO_LEVELS(154,1.54f,2155,1911,2161,197445200f)
    ,
    new HERO_LEVELS(155,1.55f,2183,1936,2189,202387500f)
    ,
    new HERO_LEVELS(156,1.56f,2211,1961,2217,207423400f)
    ,
    new HERO_LEVELS(157,1.57f,2239,1986,2245,212554000f)
    ,
    new HERO_LEVELS(158,1.58f,2267,2011,2273,217780600f)
    ,
    new HERO_LEVELS(159,1.59f,2296,2036,2302,223104300f)
    ,
    new HERO_LEVELS(160,1.6f,2325,2062,2331,228526400f)
    ,
    new HERO_LEVELS(161,1.61f,2354,2088,2360,234048100f)
    ,
    new HERO_LEVELS(162,1.62f,2383,2114,2389,239670600f)
    ,
    new HERO_LEVELS(163,1.63f,2412,2140,2418,245395200f)
    ,
    new HERO_LEVELS(164,1.64f,2442,2166,2448,251223100f)
    ,
    new HERO_LEVELS(165,1.65f,2472,2192,2478,257155500f)
    ,
    new HERO_LEVELS(166,1.66f,2502,2219,2508,263193800f)
    ,
    new HERO_LEVELS(167,1.67f,2532,2246,2538,269339200f)
    ,
    new HERO_LEVELS(168,1.68f,2562,2273,2568,275592900f)
    ,
    new HERO_LEVELS(169,1.69f,2592,2300,2598,281956300f)
    ,
    new HERO_LEVELS(170,1.7f,2623,2327,2629,288430600f)
    ,
    new HERO_LEVELS(171,1.71f,2654,2354,2660,295017200f)
    ,
    new HERO_LEVELS(172,1.72f,2685,2382,2691,301717300f)
    ,
    new HERO_LEVELS(173,1.73f,2716,2410,2722,308532300f)
    ,
    new HERO_LEVELS(174,1.74f,2747,2438,2753,315463500f)
    ,
    new HERO_LEVELS(175,1.75f,2779,2466,2785,322512200f)
    ,
    new HERO_LEVELS(176,1.76f,2811,2494,2817,329679800f)
    ,
    new HERO_LEVELS(177,1.77f,2843,2522,2849,336967600f)
    ,
    new HERO_LEVELS(178,1.78f,2875,2550,2881,344376900f)
    ,
    new HERO_LEVELS(179,1.79f,2907,2579,2913,351909200f)
    ,
    new HERO_LEVELS(180,1.8f,2939,2608,2945,359565700f)
    ,
    new HERO_LEVELS(181,1.81f,2972,2637,2978,367347900f)
    ,
    new HERO_LEVELS(182,1.82f,3005,2666,3011,375257200f)
    ,
    new HERO_LEVELS(183,1.83f,3038,2695,3044,383294900f)
    ,
    new HERO_LEVELS(184,1.84f,3071,2724,3077,391462500f)
    ,
    new HERO_LEVELS(185,1.85f,3104,2754,3110,399761300f)
    ,
    new HERO_LEVELS(186,1.86f,3137,2784,3143,408192800f)
    ,
    new HERO_LEVELS(187,1.87f,3171,2814,3177,416758300f)
    ,
    new HERO_LEVELS(188,1.88f,3205,2844,3211,425459400f)
    ,
    new HERO_LEVELS(189,1.89f,3239,2874,3245,434297400f)
    ,
    new HERO_LEVELS(190,1.9f,3273,2904,3279,443273900f)
    ,
    new HERO_LEVELS(191,1.91f,3307,2935,3313,452390100f)
    ,
    new HERO_LEVELS(192,1.92f,3342,2966,3348,461647700f)
    ,
    new HERO_LEVELS(193,1.93f,3377,2997,3383,471048100f)
    ,
    new HERO_LEVELS(194,1.94f,3412,3028,3418,480592800f)
    ,
    new HERO_LEVELS(195,1.95f,3447,3059,3453,490283200f)
    ,
    new HERO_LEVELS(196,1.96f,3482,3090,3488,500120800f)
    ,
    new HERO_LEVELS(197,1.97f,3517,3122,3523,510107200f)
    ,
    new HERO_LEVELS(198,1.98f,3553,3154,3559,520243800f)
    ,
    new HERO_LEVELS(199,1.99f,3589,3186,3595,530532200f)
    ,
    new HERO_LEVELS(200,2f,3625,3218,3631,540973800f)
    ,
    new HERO_LEVELS(201,2.01f,3661,3250,3667,551570300f)
    ,
    new HERO_LEVELS(202,2.02f,3697,3282,3703,562323100f)
    ,
    new HERO_LEVELS(203,2.03f,3734,3314,3740,573233900f)
    ,
    new HERO_LEVELS(204,2.04f,3771,3347,3777,584304000f)
    ,
    new HERO_LEVELS(205,2.05f,3808,3380,3814,595698400f)
    };
		
		/// <summary>
		/// Returns a fresh enumerator on each call, so separate loops over the same sheet keep
		/// independent positions.
		/// </summary>
		public IEnumerator GetEnumerator() { return new SheetEnumerator(this);}
		/// <summary>
		/// Gives 205 for the rows above; the highest valid index is Length minus one, here 204.
		/// </summary>
		public int Length { get { return _rows.Length; } }
		/// <summary>
		/// Plain array access with no lookup by level value, so level 1 is this[0]; an index below
		/// 0 or at Length or above throws IndexOutOfRangeException.
		/// </summary>
		public HERO_LEVELS this[int idx] { get { return _rows[idx]; } }

		/// <summary>
		/// Returns the internal array itself, not a copy, so writing an element through it replaces
		/// that row for every later indexer call and enumeration on this sheet.
		/// </summary>
		public HERO_LEVELS[] ToArray() { return _rows; }

		/// <summary>
		/// Walks the outer sheet's row array by position; it holds a reference to the sheet rather
		/// than a snapshot, so it reads whatever _rows holds at each step.
		/// </summary>
		private class SheetEnumerator : IEnumerator 
		{
			/// <summary>
			/// Sheet whose rows are walked; set once by the constructor and never reassigned.
			/// </summary>
			SheetHERO_LEVELS t;
			/// <summary>
			/// Starts one before the first row so the first MoveNext lands on index 0; Reset puts
			/// it back here.
			/// </summary>
			int idx = -1;
			public SheetEnumerator(SheetHERO_LEVELS t) { this.t = t; }
			public bool MoveNext()
			{
				// Advances only while a next row exists: with 205 rows idx goes 0 through 204 over
				// the first 205 calls, and the 206th call returns false. For an empty array Length
				// minus one is -1, so the very first call already returns false.
				if(idx < t._rows.Length-1) {idx++; return true;}
				// idx is left on the last row, so any further calls keep returning false until
				// Reset.
				return false;
			}
			/// <summary>
			/// Moves the position back before the first row so the same enumerator can walk the
			/// sheet again from index 0.
			/// </summary>
			public void Reset(){idx = -1;}
			/// <summary>
			/// Reads the row at the current position; before the first MoveNext idx is -1 and the
			/// array access throws IndexOutOfRangeException, while after the walk ends idx stays on
			/// the final row.
			/// </summary>
			public Object Current { get { return t._rows[idx]; } }
		}
	}
}

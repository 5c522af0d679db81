/*
 * Defines a tileset record of integer counts named Health through Veggies plus Frequency and
 * Total, and a sheet holding eleven fixed tilesets. The sheet hands rows out by position, by ID
 * string, by named property, as its internal array or through a non-generic enumerator, all
 * reading one shared array built per instance.
 */
using System;
using System.Collections;


namespace DBTypes
{
	public class TILESETS
	{
		public string ID;
		public int Health;
		public int Shield;
		public int Lightning;
		public int Poison;
		public int Fire;
		public int Ice;
		public int Gem;
		public int Drink;
		public int Meat;
		public int Key;
		public int Veggies;
		public int Frequency;
		/// <summary>
		/// Stored as passed, not computed; in every row below it equals the sum of Health through
		/// Veggies, e.g. DEFAULT gives 1+1+2+2+2+2 = 10, and Gem through Veggies are 0 in each row.
		/// </summary>
		public float Total;

		public TILESETS() {}
		public TILESETS(string ID, int Health, int Shield, int Lightning, int Poison, int Fire, int Ice, int Gem, int Drink, int Meat, int Key, int Veggies, int Frequency, float Total)
		{
			this.ID = ID;
			this.Health = Health;
			this.Shield = Shield;
			this.Lightning = Lightning;
			this.Poison = Poison;
			this.Fire = Fire;
			this.Ice = Ice;
			this.Gem = Gem;
			this.Drink = Drink;
			this.Meat = Meat;
			this.Key = Key;
			this.Veggies = Veggies;
			this.Frequency = Frequency;
			this.Total = Total;
		}
	}


	public class SheetTILESETS : IEnumerable
	{
		public DateTime updated = new System.DateTime(2016, 6,1, 8, 44, 19);

		public string[] labels = { "string ID","int Health","int Shield","int Lightning","int Poison","int Fire","int Ice","int Gem","int Drink","int Meat","int Key","int Veggies","int Frequency","float Total"};

		TILESETS[] _rows = {
    new TILESETS("DEFAULT",1,1,2,2,2,2,0,0,0,0,0,1,10f)
    ,
    new TILESETS("NO_MANA",0,1,1,1,1,1,0,0,0,0,0,2,5f)
    ,
    new TILESETS("MORE_WEAPONS",1,1,3,3,3,3,0,0,0,0,0,2,14f)
    ,
    new TILESETS("NO_HEARTS",0,1,1,1,1,1,0,0,0,0,0,5,5f)
    ,
    new TILESETS("NO_SHIELDS",1,0,1,1,1,1,0,0,0,0,0,5,5f)
    ,
    new TILESETS("COLLECT_KEYS",1,0,1,0,1,1,0,0,0,0,0,5,4f)
    ,
    new TILESETS("COLLECT_DRINKS",1,1,0,1,1,1,0,0,0,0,0,5,5f)
    ,
    new TILESETS("COLLECT_MEAT",1,1,0,1,1,1,0,0,0,0,0,5,5f)
    ,
    new TILESETS("COLLECT_VEGGIES",1,1,0,1,0,1,0,0,0,0,0,5,4f)
    ,
    new TILESETS("NO_HEARTSSHIELDS",0,0,1,1,1,1,0,0,0,0,0,5,4f)
    ,
    new TILESETS("LOW_SHIELDS",1,1,4,4,4,4,0,0,0,0,0,2,18f)
    };
		
		public IEnumerator GetEnumerator() { return new SheetEnumerator(this);}
		public int Length { get { return _rows.Length; } }
		public TILESETS this[int idx] { get { return _rows[idx]; } }

		/// <summary>
		/// Linear scan with ordinal, case-sensitive string equality; returns the first row whose ID
		/// matches and null when none does, so "default" finds nothing.
		/// </summary>
		public TILESETS this[string id]
		{
			get
			{
				for(int i=0;i<_rows.Length;i++) if(_rows[i].ID == id) return _rows[i];
				return null;
			}
		}

		public TILESETS[] ToArray() { return _rows; }

		/// <summary>
		/// Each named property reads a fixed index matching the row order above, so reordering rows
		/// makes these return the wrong tileset.
		/// </summary>
		public TILESETS DEFAULT { get{return _rows[0];} }
		public TILESETS NO_MANA { get{return _rows[1];} }
		public TILESETS MORE_WEAPONS { get{return _rows[2];} }
		public TILESETS NO_HEARTS { get{return _rows[3];} }
		public TILESETS NO_SHIELDS { get{return _rows[4];} }
		public TILESETS COLLECT_KEYS { get{return _rows[5];} }
		public TILESETS COLLECT_DRINKS { get{return _rows[6];} }
		public TILESETS COLLECT_MEAT { get{return _rows[7];} }
		public TILESETS COLLECT_VEGGIES { get{return _rows[8];} }
		public TILESETS NO_HEARTSSHIELDS { get{return _rows[9];} }
		public TILESETS LOW_SHIELDS { get{return _rows[10];} }

		/// <summary>
		/// Same walk as the hero level sheet: starts at -1, steps up to Length minus one, index 10
		/// here, then returns false.
		/// </summary>
		private class SheetEnumerator : IEnumerator 
		{
			SheetTILESETS t;
			int idx = -1;
			public SheetEnumerator(SheetTILESETS t) { this.t = t; }
			public bool MoveNext()
			{
				if(idx < t._rows.Length-1) {idx++; return true;}
				return false;
			}
			public void Reset(){idx = -1;}
			public Object Current { get { return t._rows[idx]; } }
		}
	}
}

/*
 * Defines power tile rows, each with an ID, a required tile count and a tile type string, plus a
 * sheet of four rows read by position, by ID or through a named property per row. The named
 * properties use fixed indices, so the initializer order must stay as it is. The nested enumerator
 * walks the same array in that order and returns each row as object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DBTypes
{
	public class POWERTILES
	{
		
		public string
			ID;
		
		public int
			TilesRequired;
		
		public string
			TileType;
		
		public POWERTILES() {}
		
		public POWERTILES(string ID, int TilesRequired, string TileType)
		{
			this.ID = ID;
			this.TilesRequired = TilesRequired;
			this.TileType = TileType;
		}
	}
}

namespace DBTypes
{
    public class SheetPOWERTILES : System.Collections.IEnumerable
	{

		public System.DateTime 
			updated = new System.DateTime(2016, 6, 1, 8, 44, 19);
		
		public string[] labels = new string[]{"string ID", "int TilesRequired", "string TileType"};
		
	
	/// <summary>
	/// The IDs match the four SPECIAL rows of the tiles sheet, but they appear in a different
	/// order, so the two sheets cannot share positions. ROW_COL_BLAST needs 7 tiles, while the
	/// other three need 50.
	/// </summary>
	private POWERTILES[] _rows = new POWERTILES[]{
			new POWERTILES("AREA_BLAST", 50, "ANY"),
			new POWERTILES("ROW_COL_BLAST", 7, "ANY"),
			new POWERTILES("ROW_BLAST", 50, "ANY"),
			new POWERTILES("COL_BLAST", 50, "ANY")
		};
		
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new SheetEnumerator(this);
		}
		
		public int Length
		{
			get
			{
				return _rows.Length;
			}
		}
		
		public POWERTILES this[int idx] 
		{
			get
			{
				return _rows[idx];
			}
		}
		
		/// <summary>
		/// Exact, case-sensitive linear search that returns the first matching row, or null when no
		/// ID matches.
		/// </summary>
		public POWERTILES this[string id]
		{
			get
			{
				for(int a = 0; a < _rows.Length; a++)
				{
					if(_rows[a].ID == id)
					{
						return _rows[a];
					}
				}
				return null;
			}
		}
		
		/// <summary>
		/// Returns the backing array itself, so writes through it affect every accessor.
		/// </summary>
		public POWERTILES[] ToArray()
		{
			return _rows;
		}
		
		// Direct access using row names
		
		public POWERTILES AREA_BLAST
		{
			get
			{
				return _rows[0];	// AREA_BLAST
			}
		}
		
		
		public POWERTILES ROW_COL_BLAST
		{
			get
			{
				return _rows[1];	// ROW_COL_BLAST
			}
		}
		
		
		public POWERTILES ROW_BLAST
		{
			get
			{
				return _rows[2];	// ROW_BLAST
			}
		}
		
		
		public POWERTILES COL_BLAST
		{
			get
			{
				return _rows[3];	// COL_BLAST
			}
		}
		
		
	class SheetEnumerator : System.Collections.IEnumerator
	{
		private SheetPOWERTILES t;
		private int idx = -1;
		public SheetEnumerator(SheetPOWERTILES t)
		{
			this.t = t;
		}

		public bool MoveNext()
		{
			if(idx < t._rows.Length - 1)
			{
				idx++;
				return true;
			}
			return false;
		}
		
		public void Reset()
		{
			idx = -1;
		}

		public object Current
		{
			get
			{
				return t._rows[idx];
			}
		}
	}
	}
}

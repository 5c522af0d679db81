/*
 * Defines tile rows, each with an ID, a DestroyIn count and a category from eTileType, plus a
 * sheet of 20 rows read by position, by ID or through one named property per row. The sheet builds
 * its rows once in a field initializer, and every row accessor reads that array, including the
 * nested enumerator, which walks it in initializer order. The named properties return hard-coded
 * indices, so reordering the rows moves every later property onto a different tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DBTypes
{
	public class TILES
	{
		/// <summary>
		/// The members take default ordinals from 0 (EMPTY) to 5 (COLLECTABLE), so inserting a
		/// member before an existing one renumbers it for any code that stores the number.
		/// </summary>
		public enum eTileType {
			EMPTY, OBSTACTLE, TIMED, NORMAL, SPECIAL, COLLECTABLE	
		}
		public string
			ID;
		
		/// <summary>
		/// In the table, -1 appears on EMPTY, SOLID, NUKE and every COLLECTABLE row, 4 on SOFTROCK,
		/// and 1 on every NORMAL and SPECIAL row. Code doing arithmetic on this value must handle
		/// the negative case.
		/// </summary>
		public int
			DestroyIn;
		
		public eTileType
			TileType;
		
		public TILES() {}
		
		public TILES(string ID, int DestroyIn, eTileType TileType)
		{
			this.ID = ID;
			this.DestroyIn = DestroyIn;
			this.TileType = TileType;
		}
	}
}

namespace DBTypes
{
    public class SheetTILES : System.Collections.IEnumerable
	{

		public System.DateTime 
			updated = new System.DateTime(2016, 6, 1, 8, 44, 19);
		
		public string[] labels = new string[]{"string ID", "int DestroyIn", "enum TileType"};
		
	
	/// <summary>
	/// Rows are grouped by category. The SPECIAL rows here run AREA, ROW, COL, ROW_COL, which
	/// differs from the order in the power tile sheet.
	/// </summary>
	private TILES[] _rows = new TILES[]{
			new TILES("EMPTY", -1, TILES.eTileType.EMPTY),
			new TILES("SOLID", -1, TILES.eTileType.OBSTACTLE),
			new TILES("SOFTROCK", 4, TILES.eTileType.OBSTACTLE),
			new TILES("NUKE", -1, TILES.eTileType.TIMED),
			new TILES("HEALTH", 1, TILES.eTileType.NORMAL),
			new TILES("SHIELD", 1, TILES.eTileType.NORMAL),
			new TILES("FIRE", 1, TILES.eTileType.NORMAL),
			new TILES("ICE", 1, TILES.eTileType.NORMAL),
			new TILES("LIGHTNING", 1, TILES.eTileType.NORMAL),
			new TILES("POISON", 1, TILES.eTileType.NORMAL),
			new TILES("AREA_BLAST", 1, TILES.eTileType.SPECIAL),
			new TILES("ROW_BLAST", 1, TILES.eTileType.SPECIAL),
			new TILES("COL_BLAST", 1, TILES.eTileType.SPECIAL),
			new TILES("ROW_COL_BLAST", 1, TILES.eTileType.SPECIAL),
			new TILES("GEM", -1, TILES.eTileType.COLLECTABLE),
			new TILES("MEAT", -1, TILES.eTileType.COLLECTABLE),
			new TILES("VEGGIES", -1, TILES.eTileType.COLLECTABLE),
			new TILES("DRINK", -1, TILES.eTileType.COLLECTABLE),
			new TILES("KEY", -1, TILES.eTileType.COLLECTABLE),
			new TILES("FANCYGEM", -1, TILES.eTileType.COLLECTABLE)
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
		
		public TILES this[int idx] 
		{
			get
			{
				return _rows[idx];
			}
		}
		
		/// <summary>
		/// Searches by exact ID and returns the first match, or null; for example, "FIRE" yields
		/// row 6, while "Fire" yields null.
		/// </summary>
		public TILES this[string id]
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
		/// Returns the backing array, not a copy.
		/// </summary>
		public TILES[] ToArray()
		{
			return _rows;
		}
		
		// Direct access using row names
		
		public TILES EMPTY
		{
			get
			{
				return _rows[0];	// EMPTY
			}
		}
		
		
		public TILES SOLID
		{
			get
			{
				return _rows[1];	// SOLID
			}
		}
		
		
		public TILES SOFTROCK
		{
			get
			{
				return _rows[2];	// SOFTROCK
			}
		}
		
		
		public TILES NUKE
		{
			get
			{
				return _rows[3];	// NUKE
			}
		}
		
		
		public TILES HEALTH
		{
			get
			{
				return _rows[4];	// HEALTH
			}
		}
		
		
		public TILES SHIELD
		{
			get
			{
				return _rows[5];	// SHIELD
			}
		}
		
		
		public TILES FIRE
		{
			get
			{
				return _rows[6];	// FIRE
			}
		}
		
		
		public TILES ICE
		{
			get
			{
				return _rows[7];	// ICE
			}
		}
		
		
		public TILES LIGHTNING
		{
			get
			{
				return _rows[8];	// LIGHTNING
			}
		}
		
		
		public TILES POISON
		{
			get
			{
				return _rows[9];	// POISON
			}
		}
		
		
		public TILES AREA_BLAST
		{
			get
			{
				return _rows[10];	// AREA_BLAST
			}
		}
		
		
		public TILES ROW_BLAST
		{
			get
			{
				return _rows[11];	// ROW_BLAST
			}
		}
		
		
		public TILES COL_BLAST
		{
			get
			{
				return _rows[12];	// COL_BLAST
			}
		}
		
		
		public TILES ROW_COL_BLAST
		{
			get
			{
				return _rows[13];	// ROW_COL_BLAST
			}
		}
		
		
		public TILES GEM
		{
			get
			{
				return _rows[14];	// GEM
			}
		}
		
		
		public TILES MEAT
		{
			get
			{
				return _rows[15];	// MEAT
			}
		}
		
		
		public TILES VEGGIES
		{
			get
			{
				return _rows[16];	// VEGGIES
			}
		}
		
		
		public TILES DRINK
		{
			get
			{
				return _rows[17];	// DRINK
			}
		}
		
		
		public TILES KEY
		{
			get
			{
				return _rows[18];	// KEY
			}
		}
		
		
		public TILES FANCYGEM
		{
			get
			{
				return _rows[19];	// FANCYGEM
			}
		}
		
		
	class SheetEnumerator : System.Collections.IEnumerator
	{
		private SheetTILES t;
		private int idx = -1;
		public SheetEnumerator(SheetTILES t)
		{
			this.t = t;
		}

		/// <summary>
		/// With 20 rows, the first 20 calls return true as idx goes from 0 to 19; every later call
		/// returns false until Reset.
		/// </summary>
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

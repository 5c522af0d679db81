/*
 * Defines the actor record and a fixed in-memory table of 64 actors that callers read by position,
 * by ActorID, or through one named property per row. SheetACTORS builds all rows once in its field
 * initializer and never changes them itself. Every row accessor reads that same array: both
 * indexers, ToArray and the nested enumerator. The named properties are bound to hard-coded
 * positions, so the initializer order is part of the contract, and inserting a row shifts every
 * later property onto a different actor. The enumerator walks the rows in initializer order and
 * hands them out as object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DBTypes
{
	/// <summary>
	/// One actor row with four public string fields, in the same order as the sheet's labels.
	/// </summary>
	public class ACTORS
	{
		
		/// <summary>
		/// Key matched by the string indexer; it is uppercase in every row and compared exactly.
		/// </summary>
		public string
			ActorID;
		
		public string
			Name;
		
		/// <summary>
		/// Description usually repeats Name, but differs for rows such as HERO, MRH, SHAMUS and
		/// REDBEARD.
		/// </summary>
		public string
			Description;
		
		/// <summary>
		/// Empty in every row except SHAMUS, which holds a path string, so readers should expect
		/// string.Empty for most actors.
		/// </summary>
		public string
			avatar;
		
		/// <summary>
		/// Leaves every field null, unlike the table rows, whose fields are all non-null.
		/// </summary>
		public ACTORS() {}
		
		/// <summary>
		/// Assigns positionally, so each row in the table must pass its arguments as ActorID, Name,
		/// Description, avatar.
		/// </summary>
		public ACTORS(string ActorID, string Name, string Description, string avatar)
		{
			this.ActorID = ActorID;
			this.Name = Name;
			this.Description = Description;
			this.avatar = avatar;
		}
	}
}

namespace DBTypes
{
    /// <summary>
    /// Implements only the non-generic IEnumerable, so foreach yields object and relies on a typed
    /// loop variable or a cast to get ACTORS.
    /// </summary>
    public class SheetACTORS : System.Collections.IEnumerable
	{

		public System.DateTime 
			updated = new System.DateTime(2016, 6, 1, 8, 44, 19);
		
		/// <summary>
		/// Holds one "type name" entry per ACTORS field, in field order.
		/// </summary>
		public string[] labels = new string[]{"string ActorID", "string Name", "string Description", "string avatar"};
		
	
	/// <summary>
	/// Row order fixes the indices used by the int indexer and the named properties below. ActorIDs
	/// are unique here, while Name repeats (two "Rusty" rows, two "Zombie" rows), so look rows up
	/// by ActorID, not by Name.
	/// </summary>
	private ACTORS[] _rows = new ACTORS[]{
			new ACTORS("ALIENQUEEN", "Alien Queen", "Alien Queen", string.Empty),
			new ACTORS("ANGRYBIRD", "Angry Bird", "Angry Bird", string.Empty),
			new ACTORS("ARM", "Armorer", "Armorer", string.Empty),
			new ACTORS("BALROG", "Balrog", "Balrog", string.Empty),
			new ACTORS("BARK", "Bar Keep", "Bar Keep", string.Empty),
			new ACTORS("SPIDERBOSS", "Big Spider", "Big Spider", string.Empty),
			new ACTORS("BLOB", "Blob", "Blob", string.Empty),
			new ACTORS("CRYSTALGOLEM", "Crystal Golem", "Crystal Golem", string.Empty),
			new ACTORS("DRAGON", "Dragon", "Dragon", string.Empty),
			new ACTORS("DWARF", "Ice Dwarf", "Ice Dwarf", string.Empty),
			new ACTORS("FIREBEAST", "Firebeast", "Firebeast", string.Empty),
			new ACTORS("FIREBEHOLDER", "Fire Beholder", "Fire Beholder", string.Empty),
			new ACTORS("FIREFLY", "Firefly", "Firefly", string.Empty),
			new ACTORS("FIREIMP", "Fire Imp", "Fire Imp", string.Empty),
			new ACTORS("FLYINGBOAR", "Flying Boar", "Flying Boar", string.Empty),
			new ACTORS("GOATWARRIOR", "Goat warrior", "Goat warrior", string.Empty),
			new ACTORS("GOBLIN", "Goblin Potion", "Goblin Potion", string.Empty),
			new ACTORS("GOBLINKING", "Goblin King", "Goblin King", string.Empty),
			new ACTORS("GOBLINWEAPON", "Goblin Weapon", "Goblin Weapon", string.Empty),
			new ACTORS("GREENBEHOLDER", "Green Beholder", "Green Beholder", string.Empty),
			new ACTORS("HERO", "Rusty", "Rusty Ironpant - Hero", string.Empty),
			new ACTORS("ICEBEHOLDER", "Ice Beholder", "Ice Beholder", string.Empty),
			new ACTORS("ICEDRAGON", "Ice Dragon", "Ice Dragon", string.Empty),
			new ACTORS("ICEGOLEM", "Ice Golem", "Ice Golem", string.Empty),
			new ACTORS("ICEWOLF", "Ice Wolf", "Ice Wolf", string.Empty),
			new ACTORS("KING", "King", "King", string.Empty),
			new ACTORS("KNIGHT", "Rusty", "Rusty", string.Empty),
			new ACTORS("BADKNIGHT", "Knights", "Knights", string.Empty),
			new ACTORS("LAVAGOLEM", "Lava Golem", "Lava Golem", string.Empty),
			new ACTORS("LICH", "Lich", "Lich", string.Empty),
			new ACTORS("MANTISSCORPOION", "Mantis Scorpoion", "Mantis Scorpoion", string.Empty),
			new ACTORS("MINOTAUR", "Minotaur", "Minotaur", string.Empty),
			new ACTORS("MRH", "Mr Hammer", "Weaponsmith", string.Empty),
			new ACTORS("MSO", "Magic Shop Owner", "Magic Shop Owner", string.Empty),
			new ACTORS("MTM", "Mythral The Mystic", "Mythral The Mystic", string.Empty),
			new ACTORS("MUMMY", "Mummy", "Mummy", string.Empty),
			new ACTORS("NECROMANCER", "Necromancer", "Necromancer", string.Empty),
			new ACTORS("OGRE", "Ogre", "Ogre", string.Empty),
			new ACTORS("PRINCESS", "Princess", "Princess", string.Empty),
			new ACTORS("REAPER", "Reaper", "Reaper", string.Empty),
			new ACTORS("REDBEARD", "RedBeard The Grouchy", "The Gouchy Smurf in Red", string.Empty),
			new ACTORS("RINCEWIND", "Wizard", "Wizard", string.Empty),
			new ACTORS("ROCKGOLEM", "Rock Golem", "Rock Golem", string.Empty),
			new ACTORS("SCORPION", "Scorpion", "Scorpion", string.Empty),
			new ACTORS("SHAMUS", "Shamus", "Leprechaun of conscience", "Heroes/leprecaun/leprechaun"),
			new ACTORS("SKELETON", "Skeleton", "Skeleton", string.Empty),
			new ACTORS("SKELETONDRAGON", "Skeleton Dragon", "Skeleton Dragon", string.Empty),
			new ACTORS("SLIMER", "Slime Monster", "Slime Monster", string.Empty),
			new ACTORS("SPIDER", "Spider", "Spider", string.Empty),
			new ACTORS("THERAVEN", "Prophet", "Prophet", string.Empty),
			new ACTORS("TICKLER", "Green Lizard", "Green Lizard", string.Empty),
			new ACTORS("TOXICGOLUM", "Toxic Golum", "Toxic Golum", string.Empty),
			new ACTORS("TROLL", "Troll", "Troll", string.Empty),
			new ACTORS("WT", "Weapons Trainer", "Weapons Trainer", string.Empty),
			new ACTORS("XENOMORPH", "Xenomorph", "Xenomorph", string.Empty),
			new ACTORS("YETI", "Yeti", "Yeti", string.Empty),
			new ACTORS("ZOMBIE", "Zombie", "Zombie", string.Empty),
			new ACTORS("ZOMBIEBIG", "Zombie", "Zombie", string.Empty),
			new ACTORS("CHESTSMALL", "Small chest", "Small chest", string.Empty),
			new ACTORS("CHESTMID", "Medium chest", "Medium chest", string.Empty),
			new ACTORS("CHESTLARGE", "Large chest", "Large chest", string.Empty),
			new ACTORS("BARKEEP", "Barkeep", "Barkeep", string.Empty),
			new ACTORS("TROOPER", "Trooper", "Trooper", string.Empty),
			new ACTORS("FADER", "Daft Fader", "Daft Fader", string.Empty)
		};
		
		/// <summary>
		/// Creates a new enumerator on each call, so separate foreach loops over the same sheet
		/// keep independent positions.
		/// </summary>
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
		
		/// <summary>
		/// Passes idx straight to the array, so any value outside 0 to Length - 1 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public ACTORS this[int idx] 
		{
			get
			{
				return _rows[idx];
			}
		}
		
		/// <summary>
		/// Scans rows in order with case-sensitive ordinal string equality and returns the first
		/// match, or null when none matches. For example, "HERO" returns row 20, while "hero"
		/// returns null. A null id also returns null, because no row has a null ActorID. The cost
		/// grows linearly with the row count.
		/// </summary>
		public ACTORS this[string id]
		{
			get
			{
				for(int a = 0; a < _rows.Length; a++)
				{
					if(_rows[a].ActorID == id)
					{
						return _rows[a];
					}
				}
				return null;
			}
		}
		
		/// <summary>
		/// Returns the backing array itself, not a copy, so writing an element through it changes
		/// what the indexers, named properties and enumerator return.
		/// </summary>
		public ACTORS[] ToArray()
		{
			return _rows;
		}
		
		// Direct access using row names
		
		public ACTORS ALIENQUEEN
		{
			// Each named property returns a fixed index and stays correct only while its row keeps
			// that position; ALIENQUEEN depends on being the first row.
			get
			{
				return _rows[0];	// ALIENQUEEN
			}
		}
		
		
		public ACTORS ANGRYBIRD
		{
			get
			{
				return _rows[1];	// ANGRYBIRD
			}
		}
		
		
		public ACTORS ARM
		{
			get
			{
				return _rows[2];	// ARM
			}
		}
		
		
		public ACTORS BALROG
		{
			get
			{
				return _rows[3];	// BALROG
			}
		}
		
		
		public ACTORS BARK
		{
			get
			{
				return _rows[4];	// BARK
			}
		}
		
		
		public ACTORS SPIDERBOSS
		{
			get
			{
				return _rows[5];	// SPIDERBOSS
			}
		}
		
		
		public ACTORS BLOB
		{
			get
			{
				return _rows[6];	// BLOB
			}
		}
		
		
		public ACTORS CRYSTALGOLEM
		{
			get
			{
				return _rows[7];	// CRYSTALGOLEM
			}
		}
		
		
		public ACTORS DRAGON
		{
			get
			{
				return _rows[8];	// DRAGON
			}
		}
		
		
		public ACTORS DWARF
		{
			get
			{
				return _rows[9];	// DWARF
			}
		}
		
		
		public ACTORS FIREBEAST
		{
			get
			{
				return _rows[10];	// FIREBEAST
			}
		}
		
		
		public ACTORS FIREBEHOLDER
		{
			get
			{
				return _rows[11];	// FIREBEHOLDER
			}
		}
		
		
		public ACTORS FIREFLY
		{
			get
			{
				return _rows[12];	// FIREFLY
			}
		}
		
		
		public ACTORS FIREIMP
		{
			get
			{
				return _rows[13];	// FIREIMP
			}
		}
		
		
		public ACTORS FLYINGBOAR
		{
			get
			{
				return _rows[14];	// FLYINGBOAR
			}
		}
		
		
		public ACTORS GOATWARRIOR
		{
			get
			{
				return _rows[15];	// GOATWARRIOR
			}
		}
		
		
		public ACTORS GOBLIN
		{
			get
			{
				return _rows[16];	// GOBLIN
			}
		}
		
		
		public ACTORS GOBLINKING
		{
			get
			{
				return _rows[17];	// GOBLINKING
			}
		}
		
		
		public ACTORS GOBLINWEAPON
		{
			get
			{
				return _rows[18];	// GOBLINWEAPON
			}
		}
		
		
		public ACTORS GREENBEHOLDER
		{
			get
			{
				return _rows[19];	// GREENBEHOLDER
			}
		}
		
		
		/// <summary>
		/// HERO and KNIGHT (index 26) both have the Name "Rusty"; only ActorID and Description tell
		/// them apart.
		/// </summary>
		public ACTORS HERO
		{
			get
			{
				return _rows[20];	// HERO
			}
		}
		
		
		public ACTORS ICEBEHOLDER
		{
			get
			{
				return _rows[21];	// ICEBEHOLDER
			}
		}
		
		
		public ACTORS ICEDRAGON
		{
			get
			{
				return _rows[22];	// ICEDRAGON
			}
		}
		
		
		public ACTORS ICEGOLEM
		{
			get
			{
				return _rows[23];	// ICEGOLEM
			}
		}
		
		
		public ACTORS ICEWOLF
		{
			get
			{
				return _rows[24];	// ICEWOLF
			}
		}
		
		
		public ACTORS KING
		{
			get
			{
				return _rows[25];	// KING
			}
		}
		
		
		public ACTORS KNIGHT
		{
			get
			{
				return _rows[26];	// KNIGHT
			}
		}
		
		
		public ACTORS BADKNIGHT
		{
			get
			{
				return _rows[27];	// BADKNIGHT
			}
		}
		
		
		public ACTORS LAVAGOLEM
		{
			get
			{
				return _rows[28];	// LAVAGOLEM
			}
		}
		
		
		public ACTORS LICH
		{
			get
			{
				return _rows[29];	// LICH
			}
		}
		
		
		public ACTORS MANTISSCORPOION
		{
			get
			{
				return _rows[30];	// MANTISSCORPOION
			}
		}
		
		
		public ACTORS MINOTAUR
		{
			get
			{
				return _rows[31];	// MINOTAUR
			}
		}
		
		
		public ACTORS MRH
		{
			get
			{
				return _rows[32];	// MRH
			}
		}
		
		
		public ACTORS MSO
		{
			get
			{
				return _rows[33];	// MSO
			}
		}
		
		
		public ACTORS MTM
		{
			get
			{
				return _rows[34];	// MTM
			}
		}
		
		
		public ACTORS MUMMY
		{
			get
			{
				return _rows[35];	// MUMMY
			}
		}
		
		
		public ACTORS NECROMANCER
		{
			get
			{
				return _rows[36];	// NECROMANCER
			}
		}
		
		
		public ACTORS OGRE
		{
			get
			{
				return _rows[37];	// OGRE
			}
		}
		
		
		public ACTORS PRINCESS
		{
			get
			{
				return _rows[38];	// PRINCESS
			}
		}
		
		
		public ACTORS REAPER
		{
			get
			{
				return _rows[39];	// REAPER
			}
		}
		
		
		public ACTORS REDBEARD
		{
			get
			{
				return _rows[40];	// REDBEARD
			}
		}
		
		
		public ACTORS RINCEWIND
		{
			get
			{
				return _rows[41];	// RINCEWIND
			}
		}
		
		
		public ACTORS ROCKGOLEM
		{
			get
			{
				return _rows[42];	// ROCKGOLEM
			}
		}
		
		
		public ACTORS SCORPION
		{
			get
			{
				return _rows[43];	// SCORPION
			}
		}
		
		
		public ACTORS SHAMUS
		{
			get
			{
				return _rows[44];	// SHAMUS
			}
		}
		
		
		public ACTORS SKELETON
		{
			get
			{
				return _rows[45];	// SKELETON
			}
		}
		
		
		public ACTORS SKELETONDRAGON
		{
			get
			{
				return _rows[46];	// SKELETONDRAGON
			}
		}
		
		
		public ACTORS SLIMER
		{
			get
			{
				return _rows[47];	// SLIMER
			}
		}
		
		
		public ACTORS SPIDER
		{
			get
			{
				return _rows[48];	// SPIDER
			}
		}
		
		
		public ACTORS THERAVEN
		{
			get
			{
				return _rows[49];	// THERAVEN
			}
		}
		
		
		public ACTORS TICKLER
		{
			get
			{
				return _rows[50];	// TICKLER
			}
		}
		
		
		public ACTORS TOXICGOLUM
		{
			get
			{
				return _rows[51];	// TOXICGOLUM
			}
		}
		
		
		public ACTORS TROLL
		{
			get
			{
				return _rows[52];	// TROLL
			}
		}
		
		
		public ACTORS WT
		{
			get
			{
				return _rows[53];	// WT
			}
		}
		
		
		public ACTORS XENOMORPH
		{
			get
			{
				return _rows[54];	// XENOMORPH
			}
		}
		
		
		public ACTORS YETI
		{
			get
			{
				return _rows[55];	// YETI
			}
		}
		
		
		public ACTORS ZOMBIE
		{
			get
			{
				return _rows[56];	// ZOMBIE
			}
		}
		
		
		/// <summary>
		/// Has the same Name and Description as ZOMBIE at index 56, so display text alone cannot
		/// distinguish the two rows.
		/// </summary>
		public ACTORS ZOMBIEBIG
		{
			get
			{
				return _rows[57];	// ZOMBIEBIG
			}
		}
		
		
		public ACTORS CHESTSMALL
		{
			get
			{
				return _rows[58];	// CHESTSMALL
			}
		}
		
		
		public ACTORS CHESTMID
		{
			get
			{
				return _rows[59];	// CHESTMID
			}
		}
		
		
		public ACTORS CHESTLARGE
		{
			get
			{
				return _rows[60];	// CHESTLARGE
			}
		}
		
		
		public ACTORS BARKEEP
		{
			get
			{
				return _rows[61];	// BARKEEP
			}
		}
		
		
		public ACTORS TROOPER
		{
			get
			{
				return _rows[62];	// TROOPER
			}
		}
		
		
		public ACTORS FADER
		{
			get
			{
				// Index 63 is the last row; any index past it throws.
				return _rows[63];	// FADER
			}
		}
		
		
	/// <summary>
	/// Nested so it can read the sheet's private row array directly; it keeps a reference to the
	/// sheet, not a snapshot of its rows.
	/// </summary>
	class SheetEnumerator : System.Collections.IEnumerator
	{
		private SheetACTORS t;
		/// <summary>
		/// Starts before the first row, so Current is not valid until MoveNext has returned true.
		/// </summary>
		private int idx = -1;
		public SheetEnumerator(SheetACTORS t)
		{
			this.t = t;
		}

		/// <summary>
		/// Advances only while another row remains. With 64 rows, idx climbs from -1 to 63 over 64
		/// true results; the 65th call returns false and leaves idx at 63.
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
			// Puts the cursor back before the first row, so the next MoveNext yields row 0 again.
			idx = -1;
		}

		public object Current
		{
			get
			{
				// Indexes with the raw cursor, so reading Current before the first MoveNext, or
				// after Reset, uses index -1 and throws IndexOutOfRangeException.
				return t._rows[idx];
			}
		}
	}
	}
}

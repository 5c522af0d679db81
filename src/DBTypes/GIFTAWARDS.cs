/*
 * Defines gift award rows, each pairing a gift count with a list of integer probabilities, and a
 * read-only sheet of five rows read by position or by enumeration. Unlike the other sheets, it
 * offers no lookup by ID and no named properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DBTypes
{
	public class GIFTAWARDS
	{
		
		public int
			GiftCount;
		
		public int[]
			Probabilities;
		
		public GIFTAWARDS() {}
		
		public GIFTAWARDS(int GiftCount, int[] Probabilities)
		{
			this.GiftCount = GiftCount;
			this.Probabilities = Probabilities;
		}
	}
}

namespace DBTypes
{
    public class SheetGIFTAWARDS : System.Collections.IEnumerable
	{

		public System.DateTime 
			updated = new System.DateTime(2016, 6, 1, 8, 44, 19);
		
		public string[] labels = new string[]{"int GiftCount", "int[] Probabilities"};
		
	
	/// <summary>
	/// Rows are in ascending GiftCount order (0, 10, 15, 25, 10000), and each Probabilities list
	/// sums to 100; for example, the second row is 90 + 10.
	/// </summary>
	private GIFTAWARDS[] _rows = new GIFTAWARDS[]{
			new GIFTAWARDS(0, new int[]{100,0,0}),
			new GIFTAWARDS(10, new int[]{90,10}),
			new GIFTAWARDS(15, new int[]{85,15}),
			new GIFTAWARDS(25, new int[]{60,40}),
			new GIFTAWARDS(10000, new int[]{50,50})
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
		
		public GIFTAWARDS this[int idx] 
		{
			get
			{
				return _rows[idx];
			}
		}
		
		/// <summary>
		/// Returns the backing array, not a copy, so writing an element changes what the indexer
		/// and the enumerator return.
		/// </summary>
		public GIFTAWARDS[] ToArray()
		{
			return _rows;
		}
		
		
	class SheetEnumerator : System.Collections.IEnumerator
	{
		private SheetGIFTAWARDS t;
		private int idx = -1;
		public SheetEnumerator(SheetGIFTAWARDS t)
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

/*
 * Stores rows as Hashtables in an ArrayList; Results returns the live list, and GetRow casts
 * entries back, throwing for an index out of range.
 */
using System.Collections;

namespace Meldanix.SAPIntegration.Data
{
	public class ResultSet
	{
		private readonly ArrayList _rows = new ArrayList();

		public ResultSet() { }

		public int RowCount
		{
			get
			{
				return _rows.Count;
			}
		}

		public void Clear()
		{
			_rows.Clear();
		}

		public ArrayList Results
		{
			get { return _rows;}
		}
		
		public Hashtable GetRow(int rowIndex)
		{
			 return (Hashtable)_rows[rowIndex];
		}

		public void AddRow(Hashtable row)
		{
			 _rows.Add(row);
		}

	}
}

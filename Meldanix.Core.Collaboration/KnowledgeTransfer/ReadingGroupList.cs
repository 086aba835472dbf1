using System;
using System.Collections;
using System.Collections.Generic;

using System.Data.SqlClient;



namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for ReadingGroupList.
	/// </summary>
	public class ReadingGroupList : Meldanix.Data.Legacy.DataObjectList<ReadingGroup>
	{
		/// <summary>
		/// Add a unique Reading Group to the list.
		/// </summary>
		/// <param name="rg"></param>
		/// <returns></returns>
		public new int Add(ReadingGroup rg)
		{
			// Adds only when no reading group with the same ID is present, so a duplicate is
			// skipped silently. The return value is the new Count, not the index.
			if (this.Find(rg.ID) == null)
			{
				base.Add(rg);
			}
			return Count;
		}

		/// <summary>
		/// Sort Reading Group List based upon name.
		/// </summary>
		public class ReadingGroupNameComparer : IComparer<ReadingGroup>
		{
			/// <summary>
			/// Compare x to y by name to sort the names.
			/// </summary>
			/// <param name="x"></param>
			/// <param name="y"></param>
			/// <returns></returns>
			public int Compare(ReadingGroup x, ReadingGroup y)
			{
				// Ordinal depends on the culture of String.CompareTo. A null Name on x throws a
				// NullReferenceException.
				return x.Name.CompareTo(y.Name);
			}
		}
	}
}

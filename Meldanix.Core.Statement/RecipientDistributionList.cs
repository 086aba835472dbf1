using Meldanix.Data.Legacy;

namespace Meldanix.Core.Statement
{
	/// <summary>
	/// List of distribution rows that GetByRecipientNumber expects to be in ascending recipient
	/// order.
	/// </summary>
	public class RecipientDistributionList : DataObjectList<RecipientDistribution>
	{
		public RecipientDistributionList()
			: base()
		{
		}

		/// <summary>
		/// Get any records that match the specified recipient number from this list
        /// If matching records are found, they are removed from this list.
		/// </summary>
		/// <param name="recipNum">The recipient number to look for.</param>
		/// <returns>A new (empty if no matching records found) 
		/// RecipientDistributionList.</returns>
		public RecipientDistributionList GetByRecipientNumber(long recipNum)
		{
			RecipientDistributionList retVal = new RecipientDistributionList();
			// Walking from the end lets RemoveAt(i) run without shifting the entries still to be
			// visited. The early break relies on ascending order; if the list is unsorted, matches
			// may be missed.
			for (int i = this.Count - 1; i >= 0; i--)
			{
				RecipientDistribution rd = this[i];
				if (rd.ReciepientNum == recipNum)
				{
					retVal.Add(rd);
					this.RemoveAt(i);
				}
                else if (rd.ReciepientNum < recipNum)
                {
                    //This list is sorted numerically, so no more matches can be found.
                    break;
                }
			}

			return retVal;
		}
	}
}

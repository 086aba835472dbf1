/*
 * A plain list of FtPendingItem objects that adds no members of its own.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.FullText
{ 
	public class FtPendingItemList : List<FtPendingItem>
	{
		public FtPendingItemList()
		{
		}

	}
}

/*
 * Gives read-only access to one recipientxdist row, linking a recipient to a distribution process
 * with its keywords, flags, copy count, delivery info, process class and customer ID.
 */
using System.Security;
using Meldanix;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Statement
{
	public class RecipientDistribution : DataObjectContainer<recipientxdist>
	{
		public RecipientDistribution()
				: base()
		{
		}

		/// <summary>
		/// RecipientDistributionList.GetByRecipientNumber matches on this value and compares it to
		/// stop its backward scan early.
		/// </summary>
		public long ReciepientNum
		{
			get { return dataObject.recipientnum; }
		}
		public long DistProcessNum
		{
			get { return dataObject.distprocessnum; }
		}
		public string IDKeywords
		{
			get { return dataObject.idkeywords; }
		}
		public long DistributionFlags
		{
			get { return dataObject.distributionflags; }
		}
		public long NumberCopies
		{
			get { return dataObject.numbercopies; }
		}
		public long StmtDelivInfoNum
		{
			get { return dataObject.stmtdelivinfonum; }
		}
		public long ProcessClassNum
		{
			get { return dataObject.processclassnum; }
		}
		public string CustomerID
		{
			get { return dataObject.customerid; }
		}
	}
}

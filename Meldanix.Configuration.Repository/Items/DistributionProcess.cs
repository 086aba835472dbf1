/*
 * Exposes distprocess rows as repository items of the DistributionProcess type named in the
 * attribute. The base class receives the DISTPROCESSNUM and DISTPROCESSNAME columns with getter
 * and setter delegates for those same fields.
 */
using System;

using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.DistributionProcess)]
	public class DistributionProcess : GenericRepositoryItem<distprocess>
	{
		private static readonly Func<distprocess, long> fnGetID = o => o.distprocessnum;
		private static readonly Action<distprocess, long> fnSetID = (o, v) => o.distprocessnum = v;
		private static readonly Func<distprocess, string> fnGetName = o => o.distprocessname;
		private static readonly Action<distprocess, string> fnSetName = (o, v) => o.distprocessname = v;

		/// <summary>
		/// Each column constant is paired with the delegates for the same field: DISTPROCESSNUM
		/// with distprocessnum, and DISTPROCESSNAME with distprocessname.
		/// </summary>
		public DistributionProcess(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
			: base(repository, repositoryItemType, itemData, distprocess.Columns.DISTPROCESSNUM, distprocess.Columns.DISTPROCESSNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}

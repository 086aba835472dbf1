/*
 * Wraps dtelectronicform rows as EForm items identified only by itemtypenum. No name column or
 * name delegates are supplied, and AllowRetrievalByName returns false.
 */
using System;

using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.EForm)]
	public class EForm : GenericRepositoryItem<dtelectronicform>
	{
		private static readonly Func<dtelectronicform, long> fnGetID = o => o.itemtypenum;
		private static readonly Action<dtelectronicform, long> fnSetID = (o, v) => o.itemtypenum = v;

		public long DocumentTypeId
		{
			// Reads the same field that fnGetID reads, so it always equals the value used as this
			// item's ID.
			get { return this.dataObject.itemtypenum; }
		}

		/// <summary>
		/// Matches the null name column and null name delegates passed to the base constructor.
		/// </summary>
		public override bool AllowRetrievalByName
		{
			get { return false; }
		}

		public EForm(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
			: base(repository, repositoryItemType, itemData, dtelectronicform.Columns.ITEMTYPENUM, null, fnGetID, fnSetID, null, null)
		{
		}
	}
}

/*
 * Maps institutions rows to Institution items. The ID field is named institution itself and the
 * name is institutionname; both go to the base as column constants plus static accessor delegates.
 */
using System;

using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.Institution)]
	public class Institution : GenericRepositoryItem<institutions>
	{
		/// <summary>
		/// Reads the institution field, which serves as this item's numeric ID.
		/// </summary>
		private static readonly Func<institutions, long> fnGetID = o => o.institution;
		private static readonly Action<institutions, long> fnSetID = (o, v) => o.institution = v;
		private static readonly Func<institutions, string> fnGetName = o => o.institutionname;
		private static readonly Action<institutions, string> fnSetName = (o, v) => o.institutionname = v;

		public Institution(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
			: base(repository, repositoryItemType, itemData, institutions.Columns.INSTITUTION, institutions.Columns.INSTITUTIONNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}

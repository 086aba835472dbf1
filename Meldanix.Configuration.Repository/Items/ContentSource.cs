/*
 * Maps contentsource rows to the CtSource repository item type. ctsourcenum serves as the numeric
 * ID and ctsourcename as the name, each reached through the static delegates handed to the base
 * constructor.
 */
using System;

using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.CtSource)]
	public class ContentSource : GenericRepositoryItem<contentsource>
	{
		private static readonly Func<contentsource, long> fnGetID = o => o.ctsourcenum;
		private static readonly Action<contentsource, long> fnSetID = (o, v) => o.ctsourcenum = v;
		private static readonly Func<contentsource, string> fnGetName = o => o.ctsourcename;
		private static readonly Action<contentsource, string> fnSetName = (o, v) => o.ctsourcename = v;

		/// <summary>
		/// The class adds no members beyond this constructor, which passes the column constants and
		/// accessors in matching ID and name pairs.
		/// </summary>
		public ContentSource(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
			: base(repository, repositoryItemType, itemData, contentsource.Columns.CTSOURCENUM, contentsource.Columns.CTSOURCENAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}

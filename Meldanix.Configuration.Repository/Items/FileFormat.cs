/*
 * Maps filetype rows to FileFormat repository items. The numeric ID is filetypenum and the name is
 * filetypestr, both reached through static getter and setter delegates given to the base with
 * their column constants.
 */
using System;

using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.FileFormat)]
	public class FileFormat : GenericRepositoryItem<filetype>
	{
		private static readonly Func<filetype, long> fnGetID = o => o.filetypenum;
		private static readonly Action<filetype, long> fnSetID = (o, v) => o.filetypenum = v;
		private static readonly Func<filetype, string> fnGetName = o => o.filetypestr;
		private static readonly Action<filetype, string> fnSetName = (o, v) => o.filetypestr = v;

		public FileFormat(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
			: base(repository, repositoryItemType, itemData, filetype.Columns.FILETYPENUM, filetype.Columns.FILETYPESTR, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}

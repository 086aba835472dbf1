/*
 * Maps dynfoldtemplate rows to the FolderDynamicFieldTemplate item type, using templatenum as the
 * ID and templatename as the name. The static delegates and their matching column constants are
 * the only things this class supplies to its generic base.
 */
using System;

using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.FolderDynamicFieldTemplate)]
	public class FolderTemplate : GenericRepositoryItem<dynfoldtemplate>
	{
		private static readonly Func<dynfoldtemplate, long> fnGetID = o => o.templatenum;
		private static readonly Action<dynfoldtemplate, long> fnSetID = (o, v) => o.templatenum = v;
		private static readonly Func<dynfoldtemplate, string> fnGetName = o => o.templatename;
		private static readonly Action<dynfoldtemplate, string> fnSetName = (o, v) => o.templatename = v;

		public FolderTemplate(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
			: base(repository, repositoryItemType, itemData, dynfoldtemplate.Columns.TEMPLATENUM, dynfoldtemplate.Columns.TEMPLATENAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}

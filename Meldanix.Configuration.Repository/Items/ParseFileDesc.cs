/*
 * Maps parsefiledesc rows to ParseFileDescription items, using parsefilenum as the ID and
 * parsefilename as the name. It also exposes the row's keysettablenum through KeysetId.
 */
using System;

using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.ParseFileDescription)]
	public class ParseFileDesc : GenericRepositoryItem<parsefiledesc>
	{
		private static readonly Func<parsefiledesc, long> fnGetID = o => o.parsefilenum;
		private static readonly Action<parsefiledesc, long> fnSetID = (o, v) => o.parsefilenum = v;
		private static readonly Func<parsefiledesc, string> fnGetName = o => o.parsefilename;
		private static readonly Action<parsefiledesc, string> fnSetName = (o, v) => o.parsefilename = v;

		public long KeysetId
		{
			// Returns the raw number from the row, with no lookup or check that a matching keyset
			// exists.
			get { return this.dataObject.keysettablenum; }
		}

		public ParseFileDesc(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
			: base(repository, repositoryItemType, itemData, parsefiledesc.Columns.PARSEFILENUM, parsefiledesc.Columns.PARSEFILENAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}

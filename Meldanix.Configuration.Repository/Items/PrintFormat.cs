/*
 * Maps a print format row onto a generic repository item, using printformatnum as the item ID and
 * printformatname as its name. The attribute marks the item type, and the constructor passes the
 * matching column names and four static accessors to the base.
 */
using Schema = FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.PrintFormat)]
    public class PrintFormat : GenericRepositoryItem<printformat>
    {
        /// <summary>
        /// PRINTFORMATNUM goes with fnGetID/fnSetID and PRINTFORMATNAME with fnGetName/fnSetName;
        /// if one side changes, the other has to change with it.
        /// </summary>
        public PrintFormat(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
            : base(repository, repositoryItemType, itemData, printformat.Columns.PRINTFORMATNUM, printformat.Columns.PRINTFORMATNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        #region Functions

        /// <summary>
        /// These are static and have no state, so every PrintFormat instance shares the same four
        /// delegates.
        /// </summary>
        private static readonly System.Func<Schema.printformat, System.Int64> fnGetID = delegate (Schema.printformat o) { return o.printformatnum; };
        private static readonly System.Action<Schema.printformat, System.Int64> fnSetID = delegate (Schema.printformat o, System.Int64 v) { o.printformatnum = v; };

        private static readonly System.Func<Schema.printformat, System.String> fnGetName = delegate (Schema.printformat o) { return o.printformatname; };
        private static readonly System.Action<Schema.printformat, System.String> fnSetName = delegate (Schema.printformat o, System.String v) { o.printformatname = v; };

        #endregion
    }
}

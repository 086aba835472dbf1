/*
 * Maps the agenda text type table row onto a generic repository item, using texttypenum as the
 * item's ID and agendatextdesc as its name. The attribute tags the class with its item type, and
 * the constructor passes both column names and the four static accessors to the base.
 */
using Schema = FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.AgendaTextType)]
    public class AgendaTextType : GenericRepositoryItem<amagendatexttype>
    {
        /// <summary>
        /// Each column name pairs with one delegate pair (TEXTTYPENUM with fnGetID/fnSetID,
        /// AGENDATEXTDESC with fnGetName/fnSetName), so renaming a column means changing its
        /// delegates as well.
        /// </summary>
        public AgendaTextType(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData) : base(repository, repositoryItemType, itemData, amagendatexttype.Columns.TEXTTYPENUM, amagendatexttype.Columns.AGENDATEXTDESC, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        #region Functions

        /// <summary>
        /// Shared by every instance; the base constructor call reads these static fields, which
        /// forces them to be initialized before it uses them.
        /// </summary>
        private static readonly System.Func<Schema.amagendatexttype, System.Int64> fnGetID = delegate (Schema.amagendatexttype o) { return o.texttypenum; };
        private static readonly System.Action<Schema.amagendatexttype, System.Int64> fnSetID = delegate (Schema.amagendatexttype o, System.Int64 v) { o.texttypenum = v; };

        private static readonly System.Func<Schema.amagendatexttype, System.String> fnGetName = delegate (Schema.amagendatexttype o) { return o.agendatextdesc; };
        private static readonly System.Action<Schema.amagendatexttype, System.String> fnSetName = delegate (Schema.amagendatexttype o, System.String v) { o.agendatextdesc = v; };

        #endregion
    }
}

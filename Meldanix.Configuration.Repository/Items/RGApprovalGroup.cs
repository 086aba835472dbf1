/*
 * Exposes an approval group row as a repository item whose ID is approvalgroupnum and whose name
 * is approvalgroupname. The item type comes from the attribute, and the constructor passes both
 * column names and four static accessors to the generic base, which is where the item's behaviour
 * lives.
 */
using Schema = FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.RGApprovalGroup)]
    public class RGApprovalGroup : GenericRepositoryItem<rgapprovalgroup>
    {
        /// <summary>
        /// APPROVALGROUPNUM pairs with fnGetID/fnSetID and APPROVALGROUPNAME with
        /// fnGetName/fnSetName; these pairs have to stay in step.
        /// </summary>
        public RGApprovalGroup(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
            : base(repository, repositoryItemType, itemData, rgapprovalgroup.Columns.APPROVALGROUPNUM, rgapprovalgroup.Columns.APPROVALGROUPNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        #region Methods

        /// <summary>
        /// These are initialized once per type, before the base constructor call reads them, and
        /// each one touches only a single field of the row it is given.
        /// </summary>
        private static readonly System.Func<Schema.rgapprovalgroup, System.Int64> fnGetID = delegate (Schema.rgapprovalgroup o) { return o.approvalgroupnum; };
        private static readonly System.Action<Schema.rgapprovalgroup, System.Int64> fnSetID = delegate (Schema.rgapprovalgroup o, System.Int64 v) { o.approvalgroupnum = v; };

        private static readonly System.Func<Schema.rgapprovalgroup, System.String> fnGetName = delegate (Schema.rgapprovalgroup o) { return o.approvalgroupname; };
        private static readonly System.Action<Schema.rgapprovalgroup, System.String> fnSetName = delegate (Schema.rgapprovalgroup o, System.String v) { o.approvalgroupname = v; };

        #endregion
    }
}

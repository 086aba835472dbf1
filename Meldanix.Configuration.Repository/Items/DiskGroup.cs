/*
 * Wraps a disk group row as a repository item whose ID is diskgroupnum and whose name is
 * diskgroupname. The item type comes from the attribute; the constructor passes the matching
 * column names and four static accessors to the generic base.
 */
using Schema = FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.DiskGroup)]
    public class DiskGroup : GenericRepositoryItem<diskgroup>
    {
        /// <summary>
        /// DISKGROUPNUM goes with fnGetID/fnSetID and DISKGROUPNAME with fnGetName/fnSetName; the
        /// two must change together.
        /// </summary>
        public DiskGroup(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData) : base(repository, repositoryItemType, itemData, diskgroup.Columns.DISKGROUPNUM, diskgroup.Columns.DISKGROUPNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        #region

        /// <summary>
        /// Each delegate reads or writes one field of the diskgroup passed in and keeps no state of
        /// its own.
        /// </summary>
        private static readonly System.Func<Schema.diskgroup, System.Int64> fnGetID = delegate (Schema.diskgroup o) { return o.diskgroupnum; };
        private static readonly System.Action<Schema.diskgroup, System.Int64> fnSetID = delegate (Schema.diskgroup o, System.Int64 v) { o.diskgroupnum = v; };

        private static readonly System.Func<Schema.diskgroup, System.String> fnGetName = delegate (Schema.diskgroup o) { return o.diskgroupname; };
        private static readonly System.Action<Schema.diskgroup, System.String> fnSetName = delegate (Schema.diskgroup o, System.String v) { o.diskgroupname = v; };

        #endregion
    }
}

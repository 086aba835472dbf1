/*
 * Wraps a readinggroup data object as a repository item. Static accessor delegates map its number
 * and name columns, and two approval flags are read from stored long columns. Approval groups come
 * from the repository's relationship manager. GetRelatedRepositoryItemsAsync returns them only for
 * the ReadingGroupApproval relationship type. The explicit IReadingGroupRepositoryItem members
 * expose the same two flags under the interface's names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using FenteLor;

#pragma warning disable 1591

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    ///     Class that represents a readinggroup.
    /// </summary>
    [RepositoryItem( RepositoryItemType.ReadingGroup )]
    public class ReadingGroup : RepositoryItem<readinggroup>, IReadingGroupRepositoryItem
    {
        /// <summary>
        /// These static delegates let the generic base class get and set the ID and name columns of
        /// any readinggroup.
        /// </summary>
        private static readonly Func<readinggroup, long> fnGetID = ( o ) => o.readinggroupnum;
        private static readonly Action<readinggroup, long> fnSetID = ( o, v ) => o.readinggroupnum = v;
        private static readonly Func<readinggroup, string> fnGetName = ( o ) => o.readinggroupname;
        private static readonly Action<readinggroup, string> fnSetName = ( o, v ) => o.readinggroupname = v;

        /// <summary>
        /// Direct construction in source is a compile error; instances come from
        /// RepositoryItemFactory.CreateAsync.
        /// </summary>
        [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
        public ReadingGroup( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
            : base( repository, itemType, itemData, readinggroup.Columns.READINGGROUPNUM, readinggroup.Columns.READINGGROUPNAME, fnGetID, fnSetID, fnGetName, fnSetName )
        {
        }

        /// <summary>
        ///     A value indicating whether this reading group has approval disabled.
        /// </summary>
        public bool IsApprovalDisabled => dataObject.enabledocappr != 1L;

        /// <summary>
        ///     A value indicating whether this reading group requires approval.
        /// </summary>
        public bool IsApprovalRequired => dataObject.requestdocappr == 1L;

        /// <summary>
        /// Returns null instead of throwing when the repository lookup fails.
        /// </summary>
        public static ReadingGroup FromID( Repository repository, ItemID id )
        {
            return repository.TryGetRepositoryItem<ReadingGroup>( id, out var result ) ? result : null;
        }

        /// <summary>
        ///     Gets the approve groups associated with this reading group.
        /// </summary>
        public Task<IEnumerable<IRepositoryItem>> GetApprovalGroupsAsync( CancellationToken cancellation )
        {
            // Children are typed only as IRepositoryItem, so callers get the approval groups
            // without a concrete class.
            return Repository.RelationshipManager.GetChildrenAsync<IRepositoryItem>( this, RelationshipKeys.DKT.ReadingGroup.RGApprovalGroup, cancellation );
        }

        public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync( RepositoryItemRelationshipType relationshipType, CancellationToken cancellation )
        {
            // Starts from an empty sequence so any other relationship type yields no items rather
            // than null.
            IEnumerable<IRepositoryItem> item = Enumerable.Empty<IRepositoryItem>();

            if( relationshipType == RepositoryItemRelationshipType.ReadingGroupApproval )
            {
                item = await GetApprovalGroupsAsync( cancellation );
            }

            return item;
        }

        /// <summary>
        /// Because IsApprovalDisabled tests for anything other than 1, approval counts as enabled
        /// only when enabledocappr is exactly 1; a value of 0 or 2 both report it disabled.
        /// </summary>
        bool IReadingGroupRepositoryItem.EnableApproval => !IsApprovalDisabled;

        /// <summary>
        /// True only when requestdocappr is exactly 1; any other value, such as 0, reports approval
        /// as not required.
        /// </summary>
        bool IReadingGroupRepositoryItem.RequiresApproval => IsApprovalRequired;
    }
}

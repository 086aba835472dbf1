using System;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    ///     Item that represents a <see cref="printqueue" />.
    /// </summary>
    [RepositoryItem( RepositoryItemType.Queue )]
    public class PrintQueue : RepositoryItem<printqueue>
    {
        /// <summary>
        /// These delegates map the base class ID and name accessors onto the printqueue columns.
        /// </summary>
        private static readonly Func<printqueue, long> fnGetID = ( o ) => o.pqueuenum;
        private static readonly Action<printqueue, long> fnSetID = ( o, v ) => o.pqueuenum = v;
        private static readonly Func<printqueue, string> fnGetName = ( o ) => o.pqueuename;
        private static readonly Action<printqueue, string> fnSetName = ( o, v ) => o.pqueuename = v;

        /// <summary>
        /// Marked obsolete with error set to true, so items can only be built through the factory.
        /// </summary>
        [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
        public PrintQueue( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
            : base( repository, itemType, itemData, printqueue.Columns.PQUEUENUM, printqueue.Columns.PQUEUENAME, fnGetID, fnSetID, fnGetName, fnSetName )
        {
        }

        /// <summary>
        ///     A value indicating whether this print queue is a network print queue.
        /// </summary>
        public bool IsNetworkQueue => dataObject.ptype == 1L;

        /// <summary>
        ///     A value indicating whether this print queue is a local print queue.
        /// </summary>
        public bool IsLocalQueue => dataObject.ptype == 0L;
    }
}

/*
 * Wraps an rimevents data row as a repository item keyed by eventtypenum and named by
 * eventtypename. It resolves its parent RIMEventSet from the row's eventsetnum and decodes bits of
 * the row's flags.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.RIMEvents)]
    public class RIMEvents : RepositoryItem<rimevents>
    {
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public RIMEvents(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rimevents.Columns.EVENTTYPENUM, rimevents.Columns.EVENTTYPENAME, fnGetID, fnSetID, fnGetName, fnSetName) { }

        private static readonly Func<rimevents, long> fnGetID = o => o.eventtypenum;
        private static readonly Action<rimevents, long> fnSetID = (o, v) => o.eventtypenum = v;
        private static readonly Func<rimevents, string> fnGetName = o => o.eventtypename;
        private static readonly Action<rimevents, string> fnSetName = (o, v) => o.eventtypename = v;
        #region Properties

        public RIMEventSet EventSet
        {
            get
            {
                // Looks the set up on every access, so it follows the current repository and is
                // null when no RIMEventSet has that number.
                return RIMEventSet.FromID(
                    Repository,
                    new ItemID(RepositoryItemType.RIMEventSet, dataObject.eventsetnum));
            }
        }

        public bool AllowsDifferentDate
        {
            get
            {
                // True only when bit 0 (value 1) of flags is set.
                return FlagUtility.IsFlagSet(
                    dataObject.flags,
                    EventFlags.AllowDifferentDate);
            }
        }
        #endregion

        /// <summary>
        /// Bit values: AllowDifferentDate is 1, ApproveDestruction is 256, and IntMask spans bits 4
        /// to 7, that is 16+32+64+128 = 240.
        /// </summary>
        public enum EventFlags : long
        {
            AllowDifferentDate = 1 << 0,
            ApproveDestruction = 1 << 8,
            IntMask = 1 << 4 | 1 << 5 | 1 << 6 | 1 << 7
        }
    }
}

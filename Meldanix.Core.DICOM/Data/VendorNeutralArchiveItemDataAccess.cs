/*
 * Looks up archive item rows by study instance UID, either one UID or many in batched IN queries,
 * and deletes items by document number. Every call runs through the shared context, which the
 * constructor requires to be non-null.
 */
namespace Meldanix.Core.DICOM.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;
    using Guard = Meldanix.Common.Guard;

    internal class VendorNeutralArchiveItemDataAccess
    {
        private readonly DatabaseContext _dbContext;

        internal VendorNeutralArchiveItemDataAccess(DatabaseContext context)
        {
            Guard.VerifyArgumentNotNull(context, nameof(context));

            _dbContext = context;
        }

        /// <summary>
        /// Only the item number and study UID columns are selected, so items built from this query
        /// carry just those two values.
        /// </summary>
        private static readonly IQuery _getVendorNeutralArchiveItemsByStudyUIDs =
            Select.Columns(
                      vendornarchiveitem.Columns.ITEMNUM,
                      vendornarchiveitem.Columns.STUDYINSTANCEUID)
                  .From<vendornarchiveitem>()
                  .Where.Column(vendornarchiveitem.Columns.STUDYINSTANCEUID)
                  .In.Values
                  .EndQuery;

        /// <summary>
        /// Uses the first row matching the UID and ignores any others; null is returned when no
        /// data object results.
        /// </summary>
        internal VendorNeutralArchiveItem GetVendorNeutralArchiveItem(string studyUID)
        {
            var dataObject = _dbContext.Execute(
                                           _getVendorNeutralArchiveByStudyInstanceIDQuery,
                                           studyUID)
                                       .FirstOrDefault()
                                       .GetDataObject<vendornarchiveitem>();
            if (dataObject != null)
            {
                return new VendorNeutralArchiveItem(dataObject);
            }

            return null;
        }

        internal IList<VendorNeutralArchiveItem> GetVendorNeutralArchiveItems(
            IEnumerable<string> studyUIDs)
        {
            // from legacy implementation of the query:
            //      Execute with an IN Clause can't exceed 1000, so we have to break it up
            var items = new List<VendorNeutralArchiveItem>();

            // UIDs go out in groups of 512 so each IN list stays below the limit: 1200 UIDs take
            // three queries of 512, 512 and 176.
            foreach (var uidList in studyUIDs.Slice(512).AsInClauseList())
            {
                var query = _dbContext.Execute(
                    _getVendorNeutralArchiveItemsByStudyUIDs,
                    uidList);

                foreach (var item in query)
                {
                    items.Add(
                        new VendorNeutralArchiveItem(item.GetDataObject<vendornarchiveitem>()));
                }
            }

            return items;
        }

        /// <summary>
        /// Removes every item row whose item number equals documentID, whatever study UID it holds.
        /// </summary>
        internal void Delete(long documentID)
        {
            var deleteQuery = _deleteVendorNeutralArchiveItemForDocument;
            _dbContext.Execute(deleteQuery, documentID);
        }

        private static readonly IModifierQuery<vendornarchiveitem>
            _deleteVendorNeutralArchiveItemForDocument =
                Delete<vendornarchiveitem>
                   .Where.Column(vendornarchiveitem.Columns.ITEMNUM)
                   .Equals.Value
                   .EndQuery;

        private static readonly IQuery _getVendorNeutralArchiveByStudyInstanceIDQuery = Select
            .From<vendornarchiveitem>()
            .Where.Column(vendornarchiveitem.Columns.STUDYINSTANCEUID).Equals.Value
            .EndQuery;
    }
}

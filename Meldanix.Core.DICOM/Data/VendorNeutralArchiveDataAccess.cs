/*
 * Loads every archive definition row. Each row is wrapped with the data source name of the context
 * given to the constructor, which rejects a null context.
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

    internal class VendorNeutralArchiveDataAccess
    {
        private readonly DatabaseContext _dbContext;

        internal VendorNeutralArchiveDataAccess(DatabaseContext context)
        {
            Guard.VerifyArgumentNotNull(context, nameof(context));

            _dbContext = context;
        }

        internal IEnumerable<VendorNeutralArchive> GetVendorNeutralArchiveList()
        {
            var results = new List<VendorNeutralArchive>();

            // The query has no filter, so all rows come back; an empty table gives an empty list.
            var dataObjects = _dbContext.Execute(_getVendorNeutralArchiveList);
            results.AddRange(
                 dataObjects
                 .Select(ado => new VendorNeutralArchive(
                     ado.GetDataObject<vendornarchive>(),
                     _dbContext.DataSourceName)));

            return results;
        }

        private static readonly IQuery _getVendorNeutralArchiveList =
            Select.From<vendornarchive>()
                  .EndQuery;
    }
}

/*
 * Reads every archive parameter row through the given context and wraps each one in a parameter
 * object. An empty table yields an empty list.
 */
namespace Meldanix.Core.DICOM.Data
{
    using System.Collections.Generic;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;

    internal class VendorNeutralArchiveParameterDataAccess
    {
        private readonly DatabaseContext _dbContext;

        /// <summary>
        /// The context is stored without a null check, so a null one fails only when the query
        /// runs.
        /// </summary>
        internal VendorNeutralArchiveParameterDataAccess(DatabaseContext context)
        {
            _dbContext = context;
        }

        internal IEnumerable<VendorNeutralArchiveParameter> GetVendorNeutralArchiveParameters()
        {
            var results = new List<VendorNeutralArchiveParameter>();

            var dataObjects = _dbContext.Execute(_getVendorNeutralArchiveParameters);
            foreach (var item in dataObjects)
            {
                results.Add(new VendorNeutralArchiveParameter(item.GetDataObject<vendornarchiveparam>()));
            }

            return results;
        }

        static IQuery _getVendorNeutralArchiveParameters =
            Select.From<vendornarchiveparam>()
            .EndQuery;

    }
}

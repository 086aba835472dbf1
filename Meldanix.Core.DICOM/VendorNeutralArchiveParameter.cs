using Meldanix.Common;
using Meldanix.Core.DICOM.Data;
using Meldanix.Data;
using System.Collections.Generic;
using System.Linq;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Encapsulates a Vendor Neutral Archive Parameter.
    /// </summary>
    public class VendorNeutralArchiveParameter
    {
        #region fields
        private readonly vendornarchiveparam _vendornarchiveparamDataObject;
        #endregion fields

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VendorNeutralArchiveParameter"/> class.
        /// </summary>
        /// <param name="vendornarchiveparam">The vendornarchiveparam data object</param>
        public VendorNeutralArchiveParameter(vendornarchiveparam vendornarchiveparam)
        {
            Guard.VerifyArgumentNotNull(vendornarchiveparam, "vendornarchiveparam");
            _vendornarchiveparamDataObject = vendornarchiveparam;
        }
        #endregion constructor

        #region properties

        /// <summary>
        /// The ID of the VendorNeutralArchiveParameter
        /// </summary>
        public long ID
        {
            get
            {
                return _vendornarchiveparamDataObject.vendornarchivenum;
            }
        }

        /// <summary>
        /// The name of the VendorNeutralArchiveParameter
        /// </summary>
        public string Name
        {
            get
            {
                return _vendornarchiveparamDataObject.settingname;
            }
        }

        /// <summary>
        /// The value of the VendorNeutralArchiveParameter
        /// </summary>
        public string Value
        {
            get
            {
                return _vendornarchiveparamDataObject.settingvalue;
            }
        }

        /// <summary>
        /// The flags of the VendorNeutralArchiveParameter
        /// </summary>
        public long Flags
        {
            get
            {
                return _vendornarchiveparamDataObject.flags;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Get a collection of VendorNeutralArchiveParameters by the VendorNeutralArchive ID.
        /// </summary>
        /// <param name="dataSourceName">The current datasource name.</param>
        /// <param name="vendorID">The ID for the archive</param>
        /// <returns>Collection of VendorNeutralArchiveParameters</returns>
        public static IEnumerable<VendorNeutralArchiveParameter> GetVendorNeutralArchiveParameters(string dataSourceName, long vendorID)
        {
            return CoreUtility.GetDatasourceCollection(dataSourceName, _vendorNeutralArchiveParametersLoader, CacheKey.MRMVendorNeutralArchvieParameterList)
                .Where(parameter => parameter.ID == vendorID);
        }

        private static IEnumerable<VendorNeutralArchiveParameter> VendorNeutralArchiveParametersLoader(string dsn)
        {
            var dataAccess = new VendorNeutralArchiveParameterDataAccess(new DatabaseContext(dsn));
            return dataAccess.GetVendorNeutralArchiveParameters();
        }

        private static readonly DatasourceLoader<IEnumerable<VendorNeutralArchiveParameter>> _vendorNeutralArchiveParametersLoader = VendorNeutralArchiveParametersLoader;
        #endregion methods
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;

using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a volume tracking lookup code that is used in volume requests.
    /// </summary>
    public class VolumeRequestCode : CoreDataObjectContainerSessionBased<volumereqcode>
    {
        /// <summary>
        /// Constructs a new instance of the VolumeRequestCode object.
        /// </summary>
        public VolumeRequestCode()
            : base()
        {
        }

        #region Properties

        /// <summary>
        /// The number of days tied to this request code.
        /// </summary>
        public virtual long Days
        {
            get { return dataObject.numberofdays; }
        }

        /// <summary>
        /// The facility this request code belongs to.
        /// </summary>
        public virtual long FacilityID
        {
            get { return dataObject.facilitynum; }
        }

        /// <summary>
        /// Gets the ID of the request code.
        /// </summary>
        public virtual long ID
        {
            get { return dataObject.volumereqcodenum; }
        }
 
        /// <summary>
        /// Gets the text of the request code.
        /// </summary>
        public virtual string Text
        {
            get { return dataObject.reasontext; }
        }

        #endregion

        /// <summary>
        /// Get the collection of volume codes.
        /// </summary>
        /// <param name="datasource">Name of the data source to read from.</param>
        /// <returns>The cached collection of volume request codes.</returns>
        public static VolumeRequestCodeList GetVolumeRequestCodes(string datasource)
        {
            // The list is cached per data source under CacheKey.VolumeRequestCodes, so codes
            // changed in the database are not seen until that cache entry is refreshed.
            return CoreUtility.GetDatasourceCollection<VolumeRequestCodeList>(datasource, _volumeRequestCodesLoader, CacheKey.VolumeRequestCodes);
        }

        /// <summary>
        /// The loader is only called on a cache miss, for the data source name passed to
        /// GetVolumeRequestCodes.
        /// </summary>
        private static DatasourceLoader<VolumeRequestCodeList> _volumeRequestCodesLoader = new DatasourceLoader<VolumeRequestCodeList>(VolumeRequestCodesLoader);
        private static VolumeRequestCodeList VolumeRequestCodesLoader(string datasource)
        {
            VolumeRequestCodeDataAccess da = new VolumeRequestCodeDataAccess(datasource);
            return da.GetVolumeRequestCodes();
        }
    }

    /// <summary>
    /// Represents a list of VolumeRequestCode objects.
    /// </summary>
    public class VolumeRequestCodeList : DataObjectList<VolumeRequestCode>
    {
    }
}

using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Core.Reporting;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Helper type for serializing ROIRequestList.
    /// This is not intended for programmatic use.
    /// </summary>
    public class ROIRequestListSerializerState
    {
        /// <summary>
        /// Gets the PacketBatchList.
        /// </summary>
        public ROIPacketBatchList PacketBatchList { get; private set; }
        /// <summary>
        /// Gets the BatchList.
        /// </summary>
        public ROIRequestXBatchList BatchList { get; private set; }
        /// <summary>
        /// Gets the ROIRequestXMPIList.
        /// </summary>
        public ROIRequestXMPIList ROIRequestXMPIList { get; private set; }
        /// <summary>
        /// Gets the ROIRequestXMRNList.
        /// </summary>
        public ROIRequestXMRNList ROIRequestXMRNList { get; private set; }

        /// <summary>
        /// Constructs a new instance of <see cref="ROIRequestListSerializerState"/>.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="requests">The collection of ROIRequests</param>
        public ROIRequestListSerializerState(Session session, IEnumerable<ROIRequest> requests)
        {
            // Starts as an empty list so BatchList is never null when gathering external documents
            // is turned off in the system settings.
            BatchList = new ROIRequestXBatchList();

            // The same request IDs feed every lookup below, so all four lists cover the same set
            // of requests.
            IEnumerable<long> requestIDs = requests.Convert(i => i.ID);
            // Batches are loaded only when the data source enables gathering external documents;
            // otherwise the empty list from above is kept.
            if (ROISystemSettings.GetROISystemSettings(session.DataSourceName).EnableGatherExternalDoc) {
                BatchList = ROIRequestXBatch.GetAllBatches(session, requestIDs);
            }
            // The MPI and MRN links are always loaded, whatever the settings say.
            ROIRequestXMPIList = ROIRequestXMPI.GetForRequestIDs(session, requestIDs);
            ROIRequestXMRNList = ROIRequestXMRN.GetForRequestIDs(session, requestIDs);

            // Packet batches are also loaded for every request, independent of the external
            // document setting.
            PacketBatchList = ROIPacketBatch.GetBatchesForRequests(session, requestIDs);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// A wrapper object for ensuring we're not coupled to the chart ID directly
    /// </summary>
    internal interface IROIDocumentValidationData
    {
        /// <summary>
        /// The ID of the medical record (Chart doc item) which should be used
        /// in validating the document.
        /// </summary>
        long ChartID { get; }

        /// <summary>
        /// The document type which is being validated in relation to the ChartID
        /// </summary>
        long DocumentTypeID { get; }
    }

}

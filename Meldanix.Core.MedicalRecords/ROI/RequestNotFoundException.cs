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
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// An exception indicating that an ROI request was not found.
    /// </summary>
    public class RequestNotFoundException : MedicalRecordsException
    {
        /// <summary>
        /// Constructs a new instance of <see cref="RequestNotFoundException"/>/
        /// </summary>
        public RequestNotFoundException(long requestID) : base(Strings.GetString("STR_RC_ROI_REQUEST_NOT_FOUND", requestID)) { }
    }
}

/*
 * A plain list of ROIConfidentialityCode entries, which GetConfidentialityCodes fills with one
 * entry for each code the session's user holds.
 */
using System;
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
    using System.Collections.Generic;

    /// <summary>
    /// Holds the confidentiality codes that belong to a user.
    /// </summary>
    public class ROIConfidentialityCodeList : List<ROIConfidentialityCode>
    {
        /// <summary>
        /// Starts empty, and callers add entries afterwards, for example through AddRange.
        /// </summary>
        public ROIConfidentialityCodeList()
            : base()
        {
        }
    }
}

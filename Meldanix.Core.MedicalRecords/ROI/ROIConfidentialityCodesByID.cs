/*
 * Maps an item ID to the set of confidentiality code IDs the current session holds for it.
 * ROIConfidentialityCode fills it, leaving out items that have no such codes.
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

    public class ROIConfidentialityCodesByID : Dictionary<long, HashSet<long>>
    {
        public ROIConfidentialityCodesByID() : base()
        { }
    }
}

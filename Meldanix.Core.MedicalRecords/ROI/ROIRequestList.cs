using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// List class for ROIRequests.
    /// </summary>
    public class ROIRequestList : DataObjectList<ROIRequest> { }
}

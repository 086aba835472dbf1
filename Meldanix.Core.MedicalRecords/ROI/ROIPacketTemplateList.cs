using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary> Class Description </summary>
    public class ROIPacketTemplateList : DataObjectList<ROIPacketTemplate>
    {
    }
}

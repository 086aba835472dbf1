/*
 * Base for ROI service classes, giving derived services an ROIModule bound to their inherited
 * Session.
 */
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
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords.ROI;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public abstract class ROIServiceClassBase : Meldanix.Services.ServiceClassBase
    {
        internal ROIServiceClassBase() { }

        /// <summary>
        /// Each access constructs a new ROIModule, so no module state carries over between uses.
        /// </summary>
        internal ROIModule ROIModule { get { return new ROIModule(Session); } }
    }
}

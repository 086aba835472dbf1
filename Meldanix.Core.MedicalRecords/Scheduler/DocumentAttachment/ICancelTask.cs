/*
 * Adds an OnCancel action to the WasCancelled flag inherited from ICancelStatus.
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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    internal interface ICancelTask : ICancelStatus
    {

        /// <summary>
        /// This method returns void; anything that reads only the flag sees this type as a plain
        /// ICancelStatus.
        /// </summary>
        void OnCancel();
    }
}

/*
 * Bundles the two objects a load job works with, the job container and the document ID loader, so
 * they travel together to LoadAndInsertJobItems; ILoadJobComponentsProvider builds one per job.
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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    #region Using Directives

    using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;

    #endregion

    internal interface ILoadJobComponents
    {
        IJobContainer JobContainer { get; }
        IDocumentIDLoader DocumentIDLoader { get; }
    }
}

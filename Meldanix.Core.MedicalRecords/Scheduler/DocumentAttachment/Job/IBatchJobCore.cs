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
    /// <summary>
    ///     Provides the mechanism to execute this batch attachment task.
    /// </summary>
    /// <remarks>
    ///     The batch job core differs from the normal job core by processing the Load and Process job
    ///     while taking advantage of the 'keepProcessing' criterion of the processing core.
    /// </remarks>
    internal interface IBatchJobCore
    {

        /// <summary>
        /// Loads the batch's items and then processes them, reporting progress through the given
        /// status container.
        /// </summary>
        void LoadAndProcessItems(IBatchLoadJobComponents components, IJobStatusContainer jobProcessingStatus);
    }

}

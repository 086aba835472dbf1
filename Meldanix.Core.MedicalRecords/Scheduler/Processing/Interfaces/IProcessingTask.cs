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
namespace Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces
{
    /// <summary>
    /// Processes an individual task asynchronously.
    /// </summary>
    internal interface IProcessingTask
    {
        /// <summary>
        /// Processes the task.
        /// </summary>
        /// <param name="session">The session to use while processing the task.</param>
        void Process(Session session);
    }
}

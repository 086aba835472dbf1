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
namespace Meldanix.Core.MedicalRecords.Scheduler.Processing
{
    using System;
    using System.Threading.Tasks;

    internal interface IProcessQueueRunner
    {
        /// <summary>
        /// Runs a given number of processors at a time.
        /// </summary>
        /// <param name="toRun">An instance of <see cref="Action"/> that performs the processing.</param>
        /// <returns>An instance of <see cref="Task"/> for the asynchronous operation.</returns>
        Task RunManyAsync(Action toRun);
    }
}

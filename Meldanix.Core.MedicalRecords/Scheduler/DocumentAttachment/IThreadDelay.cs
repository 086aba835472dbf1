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
    /// <summary>
    /// Throttles the scheduler loop between passes.
    /// </summary>
    internal interface IThreadDelay
    {

        /// <summary>
        ///     Pauses the loader/task for a given number of seconds
        ///     if the task has not been cancelled.  If cancelled this procedure shouldn't
        ///     do anything.
        /// </summary>
        void ShortSleep();

        /// <summary>
        ///     A long pause for when there are no items which are in need of the scheduled services.
        ///     Too much pausing will cause the scheduler to hang, while not pausing enough will result in
        ///     task thrash.
        /// </summary>
        void LongSleep();
    }
}

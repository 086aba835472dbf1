/*
 * Implements IThreadDelay with two fixed pauses, each a plain Thread.Sleep on the caller's thread
 * with no way to end it early.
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
using System.Threading;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// Fixed pauses of 100 ms and 60 seconds. Both block the calling thread and ignore
    /// cancellation.
    /// </summary>
    sealed internal class AttachmentThreadDelay : IThreadDelay
    {
        /// <summary>
        /// Durations are in milliseconds, as Thread.Sleep(int) expects, and both are readonly
        /// fields set when the object is constructed.
        /// </summary>
        readonly int PROCESS_SHORT_SLEEP_TIME_MILLISECONDS = 100;
        readonly int PROCESS_LONG_SLEEP_TIME_MILLISECONDS = 60_000;

        public void ShortSleep()
        {
            Thread.Sleep(PROCESS_SHORT_SLEEP_TIME_MILLISECONDS);
        }

        /// <summary>
        /// Blocks 600 times as long as ShortSleep, since 60,000 ms divided by 100 ms is 600.
        /// </summary>
        public void LongSleep()
        {
            Thread.Sleep(PROCESS_LONG_SLEEP_TIME_MILLISECONDS);
        }
    }
}

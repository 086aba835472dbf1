/*
 * Runs one action on many thread-pool tasks at once and gives back a single task that completes
 * when all of them have finished. The task count is fixed at construction and is 32 unless set
 * otherwise.
 */
using System.Collections.Generic;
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
using System;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.Processing
{
    /// <summary>
    /// Queue runner that has more tasks (that all run the action at the same time) over the default number
    /// </summary>
    internal sealed class LargeProcessQueueRunner : IProcessQueueRunner
    {
        private const int DEFAULT_MAX_TASK_COUNT = 32;

        private readonly int _maxTaskCount;

        public LargeProcessQueueRunner( int maxTaskCount = DEFAULT_MAX_TASK_COUNT )
        {
            // Zero or negative counts are rejected here, so RunManyAsync always starts at least
            // one task.
            Guard.VerifyArgumentGreaterThanZero( maxTaskCount, nameof( maxTaskCount ) );

            _maxTaskCount = maxTaskCount;
        }

        public Task RunManyAsync( Action toRun )
        {
            // Each of the _maxTaskCount tasks runs the same toRun delegate, so toRun must tolerate
            // concurrent calls; exceptions from any task surface through the combined WhenAll
            // task.
            return Task.WhenAll( Enumerable.Range( 0, _maxTaskCount ).Select( i => Task.Run( () => toRun.Invoke() ) ) );
        }
    }
}

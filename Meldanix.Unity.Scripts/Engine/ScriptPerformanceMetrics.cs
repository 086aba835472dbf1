/*
 * Holds the measurements of one script run as read-only values: the operation id, the elapsed time
 * and whether the run failed. TrackingContext.GetMetrics fills ExceptionThrown from the negated
 * success flag, so it is also true when the script reported an error without throwing.
 */
using System;

using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    internal class ScriptPerformanceMetrics
    {
        private readonly LongID _operationId;
        private readonly TimeSpan _executionDuration;
        private readonly bool _exceptionThrown;

        public LongID OperationId => _operationId;

        public TimeSpan ExecutionDuration => _executionDuration;

        public bool ExceptionThrown => _exceptionThrown;

        public ScriptPerformanceMetrics(LongID operationId, TimeSpan executionduration, bool exceptionThrown)
        {
            _operationId = operationId;
            _executionDuration = executionduration;
            _exceptionThrown = exceptionThrown;
        }
    }
}

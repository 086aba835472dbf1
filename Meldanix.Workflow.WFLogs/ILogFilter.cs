/*
 * Read-only log filter criteria; each value is nullable, so any may be left unset.
 */
using System;

namespace Meldanix.Workflow.WFLogs
{
    public interface ILogFilter
    {
        long? LifeCycleID	{ get; }
        long? QueueID		{ get; }
        long? UserID		{ get; }
        DateTime? FromDate	{ get; }
        DateTime? ToDate 	{ get; }
    }
}

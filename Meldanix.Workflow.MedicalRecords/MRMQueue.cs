using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.MedicalRecords
{
    /// <summary>
    /// A queue for medical-records coding. MRMQueueType shows its kind, as given by the QueueFlags2
    /// MRM bits.
    /// </summary>
    public interface IMRMQueue : IQueue
    {
        Boolean IsCodingCompletionMRMQueue { get; }
        MRMQueueType MRMQueueType { get; }
    }
    /// <summary>
    /// Shows whether an item is entering or leaving a coding queue.
    /// </summary>
    public enum WorkflowOperation
    {
        None,
        EnterCodingQueue,
        LeaveCodingQueue,
        // The MRM queues' names for the coding queue entry and exit they log.
        Entry = EnterCodingQueue,
        Exit = LeaveCodingQueue,
    }
}

/*
 * Carries the task id that the processor writes into each crawler log entry.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ProcessorConfiguration
    {
        public long TaskId { get; set; }
    }
}

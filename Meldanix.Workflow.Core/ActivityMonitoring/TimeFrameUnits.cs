/*
 * Units for a look-back window; today means since midnight and ignores the count.
 */
namespace Meldanix.Workflow.Core.ActivityMonitoring
{
    internal enum TimeFrameUnits
    {
        minutes=1,
        hours=2,
        days=3,
        today=4
    };
}

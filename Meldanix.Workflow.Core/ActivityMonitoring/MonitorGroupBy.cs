/*
 * Lists the three ways queue monitoring can group items, numbered from 1.
 */
namespace Meldanix.Workflow.Core.ActivityMonitoring
{
    public enum MonitorGroupBy
    {
        entryDate=1,
        keywordValue=2,
        assignedTo=3
    }
}

/*
 * Names the two protocols, Http as 0 and Https as 1.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    public enum ProtocolType 
    {
        Http,
        Https,
    }
}

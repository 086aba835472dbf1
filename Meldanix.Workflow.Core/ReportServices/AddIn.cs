/*
 * Registers the workflow and approval query engines with the report services host by overriding
 * the base add-in's engine list. Each enumeration yields fresh instances.
 */
using Meldanix.Core.ReportServices;
using Meldanix.Workflow.Core.ReportServices.QueryEngines;
using Meldanix.Workflow.Core.ReportServices.QueryEngines.Approvals;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.ReportServices
{
    public class AddIn : ReportServicesAddInBase
    {
        public override IEnumerable<Meldanix.Core.ReportServices.QueryEngines.QueryEngine> GetQueryEngines()
        {
            yield return new WorkflowActivityQueryEngine();
            // Both QueryEngines namespaces are imported and each defines a
            // ConfigurationQueryEngine, so the two are namespace-qualified to keep the names
            // unambiguous.
            yield return new QueryEngines.ConfigurationQueryEngine();
            yield return new InboxQueryEngine();
            yield return new DelegationQueryEngine();
            yield return new QueryEngines.Approvals.ConfigurationQueryEngine();
            yield return new ApprovalItemsQueryEngine();
            yield return new ApprovalActivityQueryEngine();
        }
    }
}

/*
 * Dependency service for the compare-and-copy keyword record action. It adds nothing beyond
 * passing the module to DependencyServiceBase, so all of its behaviour comes from that base.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks.Actions.CompareAndCopyKeywordRecordForThisAndRel;
using Meldanix.Workflow;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CompareAndCopyKeywordRecordForThisAndRel
{
    class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }
    }
}

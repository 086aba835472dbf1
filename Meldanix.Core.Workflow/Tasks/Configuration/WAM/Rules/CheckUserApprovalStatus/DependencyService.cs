/*
 * Supplies the property name this rule depends on, yielding the configured PropertyName only when
 * it holds non-whitespace text.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckUserApprovalStatus
{
    /// <summary>
    /// Reports the property name as a dependency, even when UserFromType is not 3.
    /// </summary>
    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Because this is an iterator, nothing is read from the configuration until the sequence
        /// is enumerated. It yields zero names or one.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            string outValue;

            if ( configuration.TryGetValue("PropertyName", out outValue ) && !string.IsNullOrWhiteSpace( outValue ) )
                yield return outValue;
        }
    }
}

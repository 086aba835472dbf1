/*
 * Reports the properties the compare rule depends on; it checks the configuration for null and
 * yields no names.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Rules.CompareMessageItemType {

    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService( ConfigurationModule module ) : base( module )
        {
        }

        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {            
            Guard.VerifyArgumentNotNull( configuration, "configuration", null );
            // Because the method is an iterator, the null check runs when enumeration starts, not
            // when GetPropertyNames is called.
            yield break;
        }
    }
}

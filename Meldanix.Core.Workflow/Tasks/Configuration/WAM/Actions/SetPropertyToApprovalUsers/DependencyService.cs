/*
 * Reports which property the set-property-on-approval-users action depends on: the one named in
 * its PropertyName setting.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.SetPropertyToApprovalUsers;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SetPropertyToApprovalUsers
{
    internal class DependencyService
        : DependencyServiceBase
    {
        public DependencyService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// This is an iterator, so the lookup runs only when the result is enumerated. It yields
        /// either nothing or the single configured name, and it skips blank names.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            if( configuration.TryGetValue( "PropertyName", out string propertyName )
                && !string.IsNullOrWhiteSpace( propertyName ) )
            {
                yield return propertyName;
            }
        }
    }
}

/*
 * Reports the property names that a Launch Link Document Activities configuration refers to by
 * reading them through the view model.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities
{
    class DependencyService : DependencyServiceBase
    {
        public DependencyService( ConfigurationModule module ) 
            : base( module )
        { }

        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            var viewModel = new LaunchLinkDocumentActivitiesViewModel( configuration );

            // The names are copied into a new set with the default, case-sensitive comparer, not
            // the view model's case-insensitive one.
            var properties = new HashSet<string>();
            viewModel.GetMappedPropertyNames( out var mapped );
            properties.AddRange( mapped );
            return properties;
        }
    }
}

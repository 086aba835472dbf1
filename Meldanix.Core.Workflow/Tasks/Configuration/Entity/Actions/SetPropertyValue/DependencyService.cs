/*
 * Reports the property name that a set-property-value task writes, as read from its configuration.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue
{
    internal class DependencyService : EntityDependencyServiceBase
    {
        private const string PROPERTY_NAME_KEY = "PropertyName";

        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // The base helper reads the names from the PropertyName key. The same key is used by
            // validation and by the report.
            return GetPropertyNames(configuration, PROPERTY_NAME_KEY);
        }
    }
}

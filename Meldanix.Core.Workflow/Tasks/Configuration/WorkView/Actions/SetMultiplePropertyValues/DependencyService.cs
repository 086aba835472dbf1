/*
 * Yields the property names set by a set-multiple-property-values configuration, read from its
 * property XML in document order, for dependency tracking.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Because the method is an iterator, this null check also runs only at the first
            // enumeration, not when the method is called.
            Types.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Names are yielded lazily, so the XML is parsed only when a caller enumerates.
            XMLPropertyConfig xmlConfig = new XMLPropertyConfig(configuration.GetXmlDocument());

            // Names are neither sorted nor de-duplicated here.
            foreach (var info in xmlConfig.Properties)
            {
                yield return info.PropertyName;
            }
        }
    }
}

/*
 * Reports which property names this task's configuration uses. It parses the stored XML into
 * mappings and yields each mapping's property name.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.SetPropertyFromEmailMetadata
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        { }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // The XML is parsed again on each enumeration. A configuration with no
            // PropertyMappings element yields nothing.
            var config = EmailMetadataConfiguration.FromConfiguration(configuration);
            foreach (var mapping in config.PropertyMappings)
            {
                yield return mapping.PropertyName;
            }
        }
    }
}

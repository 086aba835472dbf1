/*
 * Reports which properties the create-documents-from-attachment action writes. It parses the
 * stored configuration into a mapping configuration and yields the property name of each
 * attachment-type mapping.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromAttachments;
using Meldanix.Common.Core.Email.Mapping;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromEmailAttachment
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        { }

        /// <summary>
        /// Only attachment mappings yield property names; keyword mappings are skipped.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // This is an iterator, so the parse runs when the caller starts enumerating, not when
            // the method is called; parse errors also surface then.
            var metadataConfiguration = MappingConfiguration.FromConfiguration(configuration);
            // Duplicate property names are yielded once per mapping; nothing here removes repeats.
            foreach (var prop in metadataConfiguration.PropertyMappings.Where(x => x.MappingType == MappingType.Attachment))
            {
                yield return prop.PropertyName;
            }
        }
    }
}

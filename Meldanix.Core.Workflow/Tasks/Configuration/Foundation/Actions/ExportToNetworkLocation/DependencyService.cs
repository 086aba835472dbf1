/*
 * Tells the workflow configuration which properties and repository items an export task relies on.
 * GetPropertyNames collects property names from three single-valued keys and from the field-order
 * entries. GetDependenciesAsync turns the keyword entries of the same parallel FieldOrderValues
 * and FieldOrderTypes arrays into keyword ItemIDs. Both methods tell entries apart by the numeric
 * type stored at the same index.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExportToNetworkLocation
{
    /// <summary>
    /// Dependency Service for the Export To Network Location Task
    /// </summary>
    internal class DependencyService : DependencyServiceBase
    {
        /// <summary>
        /// Constructs a new Dependency Service with the provided ConfigurationModule
        /// </summary>
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc/>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Names are appended in key order without deduplication, so a property named in more
            // than one key appears more than once. Single-valued keys that are null or whitespace
            // are skipped.
            List<string> propList = new List<string>();

            if(configuration.TryGetValue("DirectoryPropertyName", out string prop) && !string.IsNullOrWhiteSpace(prop))
                propList.Add(prop);
            if (configuration.TryGetValue("IndexFileNameProperty", out prop) && !string.IsNullOrWhiteSpace(prop))
                propList.Add(prop);
            if (configuration.TryGetValue("DocNameProperty", out prop) && !string.IsNullOrWhiteSpace(prop))
                propList.Add(prop);

            if(configuration.TryGetValue("FieldOrderValues", out string[] valueArray) && configuration.TryGetValue("FieldOrderTypes", out long[] typeArray))
            {
                for(int i = 0; i < valueArray.Length; i++)
                {
                    // Type 1 field entries hold a property name and are added as they are, with no
                    // blank check.
                    if(typeArray[i] == 1)
                    {
                        propList.Add(valueArray[i]);
                    }
                }
            }

            return propList;
        }

        /// <summary>
        /// The method completes synchronously by wrapping the list in Task.FromResult, with no
        /// awaited work.
        /// </summary>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> ids = new List<ItemID>();

            if(configuration.TryGetValue("FieldOrderValues", out string[] valueArray) && configuration.TryGetValue("FieldOrderTypes", out long[] typeArray))
            {
                for(int i = 0; i < valueArray.Length; i++)
                {
                    // Type 0 entries hold a keyword ID as text. A value that does not parse as a
                    // long throws TaskTypeConfigurationException. A parsed value of zero or less
                    // is skipped, so "0" adds nothing while "42" adds one Keyword ItemID built
                    // from the original string.
                    if(typeArray[i] == 0)
                    {
                        if(!long.TryParse(valueArray[i],out long keywordID))
                        {
                            throw new TaskTypeConfigurationException("{0} is not a valid Keyword ID", valueArray[i]);
                        }
                        if(keywordID > 0)
                            ids.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.Keyword, valueArray[i]));
                    }
                }
            }


            return Task.FromResult<IEnumerable<ItemID>>(ids);
        }
    }
}

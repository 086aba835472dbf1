/*
 * Collects the dependencies and the referenced property names of a configuration for the action
 * that sets attribute values. Dependencies are the application and class IDs, plus one Attribute
 * item for every ID component of each data address found in the Attributes node under
 * /Config/Settings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue
{
    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// Runs synchronously and wraps the list with Task.FromResult. The cancellation token is
        /// not read, and duplicates are kept.
        /// </summary>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            var retVal = new List<ItemID>();
            var applicationID = getApplicationID(configuration);
            if (applicationID!= null)
            {
                retVal.Add(applicationID);
            }

            var classID = getClassID(configuration);
            if (classID!= null)
            {
                retVal.Add(classID);
            }

            var attributeSetters = getSpecificXMLNode(configuration, "/Config/Settings", "Attributes");
            if (attributeSetters != null)
            {
                var dataAddresses = GetDataAddressesFromXMLParameters(attributeSetters, "Attribute");
                foreach (var dataAddress in dataAddresses)
                {
                    // A single data address can yield several IDs, and each one is wrapped as an
                    // Attribute-type ItemID.
                    foreach (var id in getDataAddressComponents(configuration, dataAddress))
                    {
                        retVal.Add(new ItemID(RepositoryItemType.Attribute, id));
                    }
                }
            }

            return Task.FromResult<IEnumerable<ItemID>>(retVal);
        }

        /// <summary>
        /// Lazy iterator that yields nothing when the Attributes node is absent.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            var attributeSetters = getSpecificXMLNode(configuration, "/Config/Settings", "Attributes");
            if (attributeSetters != null)
            {
                var dataAddresses = GetPropertyNamesFromXMLParameters(attributeSetters, "Attribute");
                foreach (var dataAddress in dataAddresses)
                {
                    yield return dataAddress;
                }
            }
        }
    }
}

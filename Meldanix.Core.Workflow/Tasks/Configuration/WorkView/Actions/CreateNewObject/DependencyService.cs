/*
 * Lists what the action's configuration depends on: repository item IDs from GetDependenciesAsync
 * and workflow property names from GetPropertyNames. Both read the Attributes node under
 * /Config/Settings through helpers inherited from WVDependencyServiceBase, and neither adds
 * anything from that node when it is absent. Dependency IDs are collected synchronously and
 * returned in an already completed task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject
{
    class DependencyService : WVDependencyServiceBase
    {
        #region Constructors

        public DependencyService(ConfigurationModule module)
            : base(module)
        { }

        #endregion Constructors

        #region Public Methods

        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> dependencies = new List<ItemID>();
            ItemID id = null;

            // The assignment inside each condition reuses id, so each helper's result is added
            // only when it is not null.
            if ((id = getApplicationID(configuration)) != null)
            {
                dependencies.Add(id);
            }
            if ((id = getClassID(configuration)) != null)
            {
                dependencies.Add(id);
            }

            var attributeList = getSpecificXMLNode(configuration, "/Config/Settings", "Attributes");
            if (attributeList != null)
            {
                foreach (string dataAddress in GetDataAddressesFromXMLParameters(attributeList, "Attribute"))
                {
                    // Every component returned for a data address becomes its own Attribute item
                    // ID. The list keeps duplicates when components repeat across addresses.
                    foreach (long addressComponent in getDataAddressComponents(configuration, dataAddress))
                    {
                        dependencies.Add(new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.Attribute, addressComponent));
                    }
                }
            }

            // Return regardless of whether dependencies were added to the list
            return Task.FromResult<IEnumerable<ItemID>>(dependencies);

        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string propertyName;
            // SaveIDToPropertyName comes first and only when it is not blank; names found in the
            // Attribute parameters follow. The method is an iterator, so nothing is read until the
            // result is enumerated.
            if (configuration.TryGetValue("SaveIDToPropertyName", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
            var attributeList = getSpecificXMLNode(configuration, "/Config/Settings", "Attributes");
            if (attributeList != null)
            {
                foreach (string constant in GetPropertyNamesFromXMLParameters(attributeList, "Attribute"))
                {
                    yield return constant;
                }
            }
        }

        #endregion Public Methods
    }
}

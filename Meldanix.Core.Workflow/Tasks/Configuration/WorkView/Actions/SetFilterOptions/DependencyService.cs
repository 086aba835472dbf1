/*
 * Collects the repository items that a filter action's configuration points at.
 * GetDependenciesAsync reads them through helpers inherited from WVDependencyServiceBase. It takes
 * the application ID and the class ID first, then the data addresses under the Constraints node,
 * then those under the Sorts node, and expands each address into its component IDs. All of the
 * work runs synchronously and is returned as an already-completed Task, and the cancellation token
 * is never checked. GetPropertyNames is a separate scan that is evaluated lazily.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.WorkView;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetFilterOptions
{
    /// <summary>
    /// Reports the application, the class, and every data-address component used by constraints and
    /// sorts as repository dependencies.
    /// </summary>
    internal class DependencyService
        : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) 
            : base(module)
        {
        }

        /// <summary>
        /// The result is a plain list built in a fixed order: application, class, constraint
        /// components, sort components.
        /// </summary>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> dependencies = new List<ItemID>();

            // One variable is reused for both lookups; each result is tested for null before it is
            // added.
            ItemID itemID = null;

            itemID = getApplicationID(configuration);
            // When no application is configured, the entry is skipped rather than added as null.
            if (itemID != null)
            {
                dependencies.Add(itemID);
            }

            itemID = getClassID(configuration);
            if (itemID != null)
            {
                dependencies.Add(itemID);
            }

            //CONSTRAINTS
            XmlNode addAttrfnode = getSpecificXMLNode(configuration, "/Config/Settings", "Constraints");
            if (addAttrfnode != null)
            {
                // Constraint addresses are read from Constraint elements under the
                // Settings/Constraints node. When that node is absent, no constraint dependencies
                // are added.
                var listOfDataAddress = GetDataAddressesFromXMLParameters(addAttrfnode, "Constraint");
                foreach (var dataAddress in listOfDataAddress)
                {
                    // A dotted data address can name several components; each becomes its own
                    // dependency. Duplicates are not removed.
                    var integerList = getDataAddressComponents(configuration, dataAddress);

                    // Each component ID is wrapped as a WorkView data-address-component item. An
                    // address with two components adds two items.
                    foreach (var i in integerList)
                    {
                        dependencies.Add(new ItemID(RepositoryItemType.WorkviewDataAddressComponent, i));
                    }
                }

            }

            //SORTS
            addAttrfnode = getSpecificXMLNode(configuration, "/Config/Settings", "Sorts");
            if (addAttrfnode != null)
            {
                // This uses the same expansion as constraints, but reads Sort elements under the
                // Sorts node.
                var listOfDataAddress = GetDataAddressesFromXMLParameters(addAttrfnode, "Sort");
                foreach (var dataAddress in listOfDataAddress)
                {
                    var integerList = getDataAddressComponents(configuration, dataAddress);

                    foreach (var i in integerList)
                    {
                        dependencies.Add(new ItemID(RepositoryItemType.WorkviewDataAddressComponent, i));
                    }
                }
            }

            // The list is cast to IEnumerable so that Task.FromResult produces the exact task type
            // the override must return.
            return Task.FromResult((IEnumerable<ItemID>)dependencies);
        }

        /// <summary>
        /// Only constraints can refer to properties, so sorts are not scanned here.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            XmlNode constraintNode = getSpecificXMLNode(configuration, "/Config/Settings", "Constraints");
            if (constraintNode != null)
            {
                // Because this method is an iterator, the lookup above runs only when the caller
                // enumerates the result, and it yields nothing if there is no Constraints node.
                foreach (var property in WVDependencyServiceBase.GetPropertyNamesFromXMLParameters(constraintNode, "Constraint"))
                {
                    yield return property;
                }
            }
        }
    }
}

/*
 * Lists the repository items the UnLinkMRN action depends on: the configured WorkView application
 * and class, plus each WorkView attribute named in the MRN and assigning-authority attribute
 * settings.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMRN
{
    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> dependencies = new List<ItemID>();
            ItemID itemID = null;

            // Null IDs from the application and class helpers are skipped, so an unconfigured item
            // adds no dependency.
            itemID = getApplicationID(configuration);
            if (itemID != null)
            {
                dependencies.Add(itemID);
            }

            itemID = getClassID(configuration);
            if (itemID != null)
            {
                dependencies.Add(itemID);
            }

            // Each data address component becomes its own WVAttribType item, so one setting can
            // add several dependencies.
            foreach (long wvAttributeDataAddress in getDataAddressComponentsFromProperty(configuration, "MedicalRecordNumberAttributeID"))
            {
                dependencies.Add(new ItemID(RepositoryItemType.WVAttribType, wvAttributeDataAddress));
            }

            // The assigning-authority attribute is added whenever its setting yields components,
            // without checking whether assigning authority is in use.
            foreach (long wvAttributeDataAddress in getDataAddressComponentsFromProperty(configuration, "AssigningAuthorityAttributeID"))
            {
                dependencies.Add(new ItemID(RepositoryItemType.WVAttribType, wvAttributeDataAddress));
            }

            // The list is built synchronously and returned as an already completed task.
            return Task.FromResult((IEnumerable<ItemID>)dependencies);
        }
    }
}

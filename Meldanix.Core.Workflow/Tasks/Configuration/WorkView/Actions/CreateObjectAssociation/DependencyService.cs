/*
 * Reports what the create-object-association action depends on. GetDependenciesAsync gathers the
 * application and class references plus every WorkView attribute named in the two
 * related-attribute settings. GetPropertyNames yields the property bag names the configuration
 * reads from or writes to. Both read the raw configuration by key name.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation
{
    internal class DependencyService : WVDependencyServiceBase
    {
        #region Types
        /// <summary>
        /// Must match the values used by ValidationService and ConfigurationReportService; only
        /// PropertyValue is compared here.
        /// </summary>
        private enum ObjectSourceType
        {
            PropertyValue = 103,
            CurrentItem = 104
        }
        #endregion // Types

        #region Constructors

        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        #endregion // Constructors

        #region Methods

        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> retVal = new List<ItemID>();

            ItemID itemID = null;
            // A null result from the base helper means no ID was found and is skipped; the class
            // lookup below is handled the same way.
            itemID = getApplicationID(configuration);
            if (itemID != null)
            {
                retVal.Add(itemID);
            }

            itemID = getClassID(configuration);
            if (itemID != null)
            {
                retVal.Add(itemID);
            }

            // Each related-attribute setting can expand to several attribute IDs, and every one
            // becomes a WorkView attribute dependency.
            foreach (var att in getDataAddressComponentsFromProperty(configuration, "FirstRelatedAttribute"))
            {
                retVal.Add(new ItemID(RepositoryItemType.WorkViewAttribute, att));
            }

            foreach (var att in getDataAddressComponentsFromProperty(configuration, "SecondRelatedAttribute"))
            {
                retVal.Add(new ItemID(RepositoryItemType.WorkViewAttribute, att));
            }

            // All the work is synchronous, so a completed task is returned.
            return Task.FromResult((IEnumerable<ItemID>)retVal);
        }

        /// <summary>
        /// This is an iterator, so nothing is read until the caller enumerates it. It yields up to
        /// three names: each side's source property, only when that side's source type is
        /// PropertyValue (103) and the key is present, and then the save-to property when it is
        /// non-blank.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            //We have the potential for two property bag properties
            configuration.TryGetValue("ID1SourceType", out long id1SourceType);
            if (id1SourceType == (long)ObjectSourceType.PropertyValue)
            {
                // Unlike the save-to property below, a side's property name is yielded without a
                // blank check.
                if (configuration.TryGetValue("ID1FromPropertyName", out string id1PropName))
                {
                    yield return id1PropName;
                }
            }
            configuration.TryGetValue("ID2SourceType", out long id2SourceType);
            if (id2SourceType == (long)ObjectSourceType.PropertyValue)
            {
                if (configuration.TryGetValue("ID2FromPropertyName", out string id2PropName))
                {
                    yield return id2PropName;
                }
            }
            if (configuration.TryGetValue("SaveObjectIDToPropertyName", out string saveObjProp))
            {
                if (!string.IsNullOrWhiteSpace(saveObjProp))
                {
                    yield return saveObjProp;
                }
            }
        }

        #endregion //Methods
    }
}

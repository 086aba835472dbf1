/*
 * Supplies the import and export hooks for the create-object-association action. On export, it
 * adds the WorkView attributes named in both related-attribute settings to the items carried
 * along. On import, it rewrites those two settings through the ID mappings.
 */
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation
{
    internal class ImportExportService : WVImportExportServiceBase
    {
        #region Constructors
        public ImportExportService(ConfigurationModule module) : base(module)
        {
        }
        #endregion //Constructors

        #region Methods
        /// <summary>
        /// Returns the attribute IDs from the first setting followed by those from the second;
        /// duplicates are not removed.
        /// </summary>
        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            List<ItemID> retVal = new List<ItemID>();

            //grab the attribute references from the 2 related property settings
            retVal.AddRange(GetWVAttributesFromNamedProperty(configuration, "FirstRelatedAttribute"));
            retVal.AddRange(GetWVAttributesFromNamedProperty(configuration, "SecondRelatedAttribute"));

            return retVal;
        }

        /// <summary>
        /// Only the two related-attribute settings are remapped here; each is read from
        /// configuration and written to updatedConfiguration.
        /// </summary>
        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            UpdateWVAttributesFromNamedProperty(mappings, configuration, updatedConfiguration, "FirstRelatedAttribute");
            UpdateWVAttributesFromNamedProperty(mappings, configuration, updatedConfiguration, "SecondRelatedAttribute");
        }
        #endregion //Methods
    }
}

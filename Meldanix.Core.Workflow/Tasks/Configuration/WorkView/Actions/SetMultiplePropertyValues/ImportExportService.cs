using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Utility;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Common.Workflow;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues
{
    internal class ImportExportService : WVImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Returns the additional items to export for the given configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns></returns>
        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            ItemID classID;
            configuration.TryGetValue("ClassID", out classID);

            //Class has a constant Type so IDs are always the same for the classes.
            yield return classID;

            XMLPropertyConfig xmlConfig = new XMLPropertyConfig(configuration.GetXmlDocument());

            foreach (PropertyInfo info in xmlConfig.Properties)
            {
                switch (info.SetterType)
                {
                    case PropertySetterType.Attribute:
                        {
                            // Only Attribute sources reference other items; each ID in the dotted
                            // path is exported.
                            foreach (ItemID itemId in GetWVAttributesFromDottedStringNotation(info.DataAddress))
                            {
                                yield return itemId;
                            }
                            break;
                        }
                    case PropertySetterType.Template:
                        {

                            break;
                        }
                    case PropertySetterType.Constant:
                        {

                            break;
                        }
                    case PropertySetterType.Trigger:
                        {

                            break;
                        }
                    case PropertySetterType.Calculation:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Returns the configuration with updated reference IDs as stated from the given mapping dictionary.
        /// </summary>
        /// <param name="mappings">The mappings.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns></returns>
        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            XMLPropertyConfig newXmlConfig = new XMLPropertyConfig();

            ItemID classItemID;
            configuration.TryGetValue("ClassID", out classItemID);
            long newClassID;
            // The class is remapped only if the mapping has it; otherwise the old ID stays. This
            // writes to updatedConfiguration, not to the source configuration.
            if (mappings.TryGetValue(new ImportId(classItemID.Type, classItemID.DatabaseID), out newClassID))
            {
                updatedConfiguration.Set("ClassID", newClassID);
            }

            XMLPropertyConfig xmlConfig = new XMLPropertyConfig(configuration.GetXmlDocument());

            foreach (PropertyInfo info in xmlConfig.Properties)
            {
                switch (info.SetterType)
                {
                    case PropertySetterType.Attribute:
                        {
                            info.DataAddress = UpdateWVAttributeDottedNotationString(mappings, info.DataAddress);
                            break;
                        }
                    case PropertySetterType.Template:
                        {

                            break;
                        }
                    case PropertySetterType.Constant:
                        {

                            break;
                        }
                    case PropertySetterType.Trigger:
                        {

                            break;
                        }
                    case PropertySetterType.Calculation:
                        {
                            break;
                        }
                }
                // Every property is copied, including non-attribute ones, so none are lost in the
                // rebuilt XML.
                newXmlConfig.AddProperty(info);
            }

            // Only the XML and a remapped ClassID are set on updatedConfiguration; any other keys are left to the caller.
            updatedConfiguration.Xml = newXmlConfig.GetXmlConfiguration();
        }
    }
}

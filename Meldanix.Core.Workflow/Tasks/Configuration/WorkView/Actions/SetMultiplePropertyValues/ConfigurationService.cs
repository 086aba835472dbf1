/*
 * Configuration service for the multiple-property task; it reports that property bags are
 * supported. Before a configuration is saved to the database, it rewrites each negative attribute
 * ID in every Property's dataaddress to the ID that args.GetDatabaseID returns. It returns true
 * only when at least one such ID was replaced.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Utility;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues
{
    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

        public override bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args)
        {
            bool modified = false;

            var xmlConfig = args.Configuration.Xml;
            // Blank XML is left as it is and reported as unmodified.
            if (string.IsNullOrWhiteSpace(xmlConfig))
                return false;

            var xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.SecureLoadXml(xmlConfig);

            // update attributes
            foreach (XmlNode propertyNode in xmlDocument.SelectNodes(@"//Config/Settings/Properties/Property"))
            {
                // dataaddress is a dot-separated list of attribute IDs.
                var dataAddress = propertyNode.Attributes["dataaddress"].InnerText;
                if (!StringUtils.IsNullOrEmpty(dataAddress))
                {
                    StringBuilder sb = new StringBuilder();
                    var values = dataAddress.Split('.');
                    foreach (var val in values)
                    {
                        // Each segment must parse as a long. Negative segments are mapped through
                        // args.GetDatabaseID, and others are kept as they are. Example: with -3
                        // mapped to 45, "12.-3" builds "12.45." and the trim below yields "12.45".
                        var id = Convert.ToInt64(val);
                        if (id < 0)
                        {
                            modified = true;
                            id = args.GetDatabaseID(RepositoryItemType.WorkViewAttribute, id);
                        }
                        sb.AppendFormat("{0}.", id);
                    }

                    if (sb.Length > 0)
                    {
                        // This removes the trailing dot added after the last segment.
                        sb.Remove(sb.Length - 1, 1);
                        propertyNode.Attributes["dataaddress"].InnerText = sb.ToString();
                    }
                }
            }

            // The XML is written back even when nothing changed; the return value alone tells
            // whether an ID was replaced.
            args.Configuration.Xml = xmlDocument.GetXmlString();

            return modified;
        }
    }
}

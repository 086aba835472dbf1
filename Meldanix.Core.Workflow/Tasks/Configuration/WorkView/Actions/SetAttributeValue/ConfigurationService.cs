/*
 * Before the task configuration is saved to the database, this service rewrites the dotted data
 * address on every Attribute element so that each negative component is replaced by the database
 * ID that args.GetDatabaseID returns. It reports whether any such replacement happened. It also
 * fills in default attribute XML when the configuration has none.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue
{
    internal class ConfigurationService
        : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Blank or whitespace XML returns false before parsing and leaves the configuration as it
        /// is. Otherwise the XML is serialized and assigned back even when no component changed,
        /// and the method returns true only if at least one negative component was mapped.
        /// </summary>
        public override bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args)
        {
            bool updated = false;
            string xml = args.Configuration.Xml;
            if (string.IsNullOrWhiteSpace(xml))
            {
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.SecureLoadXml(xml);

            //we dont really need the whole thing as its a string replacement then resave

            var constraintList = doc.SelectNodes("//Attribute");

            // Each matched node must carry a dataaddress attribute whose dot-separated parts all
            // parse as Int64, because Convert.ToInt64 throws on an empty or non-numeric part.
            foreach (XmlNode constraintNode in constraintList)
            {
                StringBuilder modifiedAddress = new StringBuilder();
                var addressSplit = constraintNode.Attributes["dataaddress"].InnerText.Split('.');
                foreach (var val in addressSplit)
                {
                    long ival = System.Convert.ToInt64(val);

                    // Negative components are looked up as WorkviewDataAddressComponent IDs and
                    // others pass through; if -3 maps to 102, "-3.15" becomes "102.15".
                    if (ival < 0)
                    {
                        updated = true;
                        ival = args.GetDatabaseID(RepositoryItemType.WorkviewDataAddressComponent, ival);
                    }

                    modifiedAddress.Append(ival);
                    modifiedAddress.Append('.');
                }
                // Removes the dot appended after the last component; Split always yields at least
                // one part, so the builder is never empty here.
                modifiedAddress.Remove(modifiedAddress.Length - 1, 1);
                constraintNode.Attributes["dataaddress"].InnerText = modifiedAddress.ToString();
            }

            args.Configuration.Xml = doc.GetXmlString();
            return updated;
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            if (Meldanix.StringUtils.IsNullOrEmpty(args.Configuration.Xml))
            {
                args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
            }
        }
    }


}

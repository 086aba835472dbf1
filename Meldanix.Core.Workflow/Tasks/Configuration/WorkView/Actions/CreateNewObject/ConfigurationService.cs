/*
 * Supplies configuration-time behaviour for the action on top of WorkviewConfigurationServiceBase,
 * typed to the Configuration class of this namespace. Before a configuration is saved to a
 * database, OnPreDatabaseSaveConfiguration rewrites each Attribute element's dotted dataaddress.
 * It replaces negative IDs with database IDs looked up through the save arguments and reports
 * whether any were replaced. SetDefaultConfiguration fills in DEFAULT_XML when the configuration
 * has no XML.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject
{
    class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args)
        {
            /***********************************************************************
             * This method returns whether any XML Attribute settings were changed *
             * based on which database the item is being cloned to                 *
             ***********************************************************************/
            bool wasAnythingSaved = false;
            string xml = args.Configuration.Xml;

            // Blank XML returns false and leaves the configuration untouched.
            if (string.IsNullOrWhiteSpace(xml))
            {
                return false;
            }
            XmlDocument document = new XmlDocument() { XmlResolver = null };
            SecureXmlDocument.SecureLoadXml(document, xml);
            // Every Attribute element anywhere in the document is processed. An element without a
            // dataaddress attribute makes the indexer return null, and reading InnerText then
            // throws.
            foreach (XmlNode node in document.SelectNodes("//Attribute"))
            {
                StringBuilder newDataAddress = new StringBuilder();
                string[] datadbids = node.Attributes["dataaddress"].InnerText.Split(new[] { '.' });
                foreach (string item in datadbids)
                {
                    // Each dot-separated part must parse as a long. Convert.ToInt64 throws on
                    // anything else, including the empty part left by a doubled or trailing dot.
                    long id = Convert.ToInt64(item);
                    //If the ID is less than 0, we need to map it to its database ID.
                    if (id < 0)
                    {
                        wasAnythingSaved = true;
                        id = args.GetDatabaseID(RepositoryItemType.Attribute, id);
                    }
                    // Each ID is followed by a dot, and the last dot is removed below. For
                    // example, 12.-5 with -5 mapped to 40 builds "12.40." and ends as "12.40".
                    newDataAddress.AppendFormat("{0}.", id);
                }
                // An empty dataaddress would already have thrown in Convert.ToInt64, so the
                // builder holds at least one digit and a dot here.
                newDataAddress.Remove(newDataAddress.Length - 1, 1);
                node.Attributes["dataaddress"].InnerText = newDataAddress.ToString();
            }
            // The XML is written back even when no ID was mapped, so any non-blank configuration
            // is re-serialized through GetXmlString.
            args.Configuration.Xml = document.GetXmlString();

            return wasAnythingSaved;
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Existing XML is never replaced; DEFAULT_XML is used only when
            // StringUtils.IsNullOrEmpty reports the XML as missing.
            if (StringUtils.IsNullOrEmpty(args.Configuration.Xml))
            {
                args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
            }
        }
    }
}

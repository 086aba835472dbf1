/*
 * Handles the screen action IDs stored in the suppress-screen-action task XML during import and
 * export. GetDependenciesFromXml reports each ScreenAction element's id attribute as a
 * ScreenAction repository item. UpdateXmlDependencies replaces each such id with its mapped value
 * when the import mappings contain one. Both methods match ScreenAction elements at any depth
 * through "//ScreenAction".
 */
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction {
    class ImportExportXmlService : WVImportExportXmlServiceBase
    {
        public
        ImportExportXmlService(ConfigurationModule module) 
            : base(module)
        {}
        
        ///<inheritdoc/>
        public
        override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
        {
            HashSet<ItemID> dependencies = new HashSet<ItemID>();
            // Blank XML yields an empty set.
            if (!string.IsNullOrWhiteSpace(xml))
            {
                XmlDocument xd = new XmlDocument();
                SecureXmlDocument.SecureLoadXml(xd, xml);

                var screenActionList = xd.SelectNodes("//ScreenAction");
                foreach (XmlElement screenAction in screenActionList)
                {
                    // An element without an id attribute throws NullReferenceException here, and a
                    // non-numeric id throws FormatException.
                    dependencies.Add(new ItemID(RepositoryItemType.ScreenAction, Convert.ToInt64(screenAction.Attributes["id"].InnerText)));
                }
            }
            return dependencies;
        }

        ///<inheritdoc/>
        public
        override string UpdateXmlDependencies(IDictionary<Meldanix.Common.Core.Workflow.Tasks.Services.ImportId, long> mappings, string xml,
            string dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            // Blank XML is returned unchanged without parsing.
            if (String.IsNullOrWhiteSpace(xml))
            {
                return xml;
            }

            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xd, xml);

            var screenActionList = xd.SelectNodes("//ScreenAction");
            foreach (XmlElement screenAction in screenActionList)
            {
                ImportId newTypeId = new ImportId(RepositoryItemType.ScreenAction, Convert.ToInt64(screenAction.Attributes["id"].InnerText));
                long newScreenActionId;
                // Example: id="12" with a mapping from ScreenAction 12 to 340 becomes id="340".
                // Ids with no mapping are left as they are.
                if (mappings.TryGetValue(newTypeId, out newScreenActionId))
                {
                    screenAction.Attributes["id"].InnerText = newScreenActionId.ToString();
                }
            }

            // The whole edited document is returned as a string, not just the changed elements.
            return xd.OuterXml;
        }

    }
}

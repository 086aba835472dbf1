/*
 * Supports import and export of filter-options task XML. It collects the WorkView attributes named
 * by each Constraint's dotted dataaddress and rewrites those addresses through the import ID
 * mappings. Both methods select Constraint elements anywhere in the document, and the base-class
 * helpers do the parsing and remapping. Sort elements are not inspected.
 */
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.WorkView;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetFilterOptions
{
    internal class ImportExportXmlService : WVImportExportXmlServiceBase
    {
        public ImportExportXmlService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Blank XML yields an empty set. The HashSet merges attributes that several constraints
        /// share. Every Constraint must carry a dataaddress attribute.
        /// </summary>
        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
        {
            HashSet<ItemID> retSet = new HashSet<ItemID>();

            if (!string.IsNullOrWhiteSpace(xml))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.SecureLoadXml(xml);

                //this will only get dependencies to the underlying attributes

                var constraintList = doc.SelectNodes("//Constraint");

                foreach (XmlNode constraintNode in constraintList)
                {
                    retSet.AddRange(GetWVAttributesFromDottedStringNotation(constraintNode.Attributes["dataaddress"].InnerText));
                }
            }

            return retSet;
        }

        /// <summary>
        /// Blank or null XML is returned exactly as given. Otherwise the document is serialized
        /// again even if no address changed. Only the mappings argument affects the result.
        /// </summary>
        public override string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            if (string.IsNullOrWhiteSpace(xml)) { return xml; }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.SecureLoadXml(xml);

            //this will only get dependencies to the underlying attributes

            var constraintList = doc.SelectNodes("//Constraint");

            foreach (XmlNode constraintNode in constraintList)
            {
                string newDataAddress = UpdateWVAttributeDottedNotationString(mappings, constraintNode.Attributes["dataaddress"].InnerText);

                constraintNode.Attributes["dataaddress"].InnerText = newDataAddress;
            }

            return doc.OuterXml;
        }
    }
}

namespace Meldanix.ReportingDashboards.Shared.Core.Providers.SqlQueryEngine
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    using Enumerations;

    using ReportingDashboards.Shared.Providers.SqlQueryEngine;
    using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;
    using VSSecurityFixes = Meldanix.Authentication.Utility;
    using Structs;

    /// <summary>
    /// Class for creating <see cref="ISelectList"/> objects
    /// </summary>
    class SelectListProvider : ISelectListProvider
    {
        /// <summary>
        /// Creates an instance of a global select list
        /// </summary>
        /// <param name="xml">The source xml for the select list</param>
        /// <param name="name">The name of the select list</param>
        /// <returns>A select list</returns>
        public ISelectList CreateGlobalSelectList(string xml, string name)
        {
            XmlDocument xmlDoc = new XmlDocument();
            ISelectList retVal;
            // IsNotNullOrEmpty is the helper from the extension libraries this file uses; a
            // non-empty xml is expected to have a SelectList root element, and its own name is
            // kept, so the name argument is ignored here.
            if (xml.IsNotNullOrEmpty())
            {
                // The text is loaded through the secured loader and not through
                // XmlDocument.LoadXml directly.
                VSSecurityFixes.SecureXmlDocument.SecureLoadXml(xmlDoc, xml);
                retVal = new SelectList(xmlDoc["SelectList"]);
            }
            else
            {
                // With no xml, an empty select list is built from a fixed template, and only in
                // this case is the given name applied.
                VSSecurityFixes.SecureXmlDocument.SecureLoadXml(xmlDoc, "<SelectList obversion=\"18.1\"></SelectList>");
                retVal = new SelectList(xmlDoc["SelectList"]);
                retVal.Name = name;
            }

            // Both paths mark the list as global.
            retVal.IsGlobalList = true;
            return retVal;
        }

        /// <summary>
        /// Create a new select list with the given xml doc,
        /// name and the static labeled values
        /// </summary>
        /// <param name="xmlDoc">The xml doc that the select list
        /// create its xml element in</param>
        /// <param name="name">The name to set as the select list's
        /// name</param>
        /// <param name="staticValues">The list of static values</param>
        /// <returns></returns>
        public ISelectList CreateSelectList(XmlDocument xmlDoc, string name, IEnumerable<LabeledValue> staticValues)
        {
            // A null list throws, but an empty sequence gives a static select list with no items.
            if (staticValues == null)
            {
                throw new ArgumentNullException("StaticValues");
            }

            ISelectList selectList = new SelectList(CreateElement(xmlDoc, name, SelectListSource.Static));

            foreach (var staticValue in staticValues)
            {
                // Each value is stored through Convert.ToString, so the list keeps text and not
                // the original value type.
                selectList.AddItem(staticValue.Label, Convert.ToString(staticValue.Value));
            }

            return selectList;
        }

        /// <summary>
        /// Create a new select list with the given xml doc,
        /// name and sql query to pull from
        /// </summary>
        /// <param name="xmlDoc">The xml doc that the select list
        /// create its xml element in</param>
        /// <param name="name">The name to set as the select list's
        /// name</param>
        /// <param name="selectSql">The sql query to use as the source
        /// of the select list</param>
        /// <returns></returns>
        public ISelectList CreateSelectList(XmlDocument xmlDoc, string name, string selectSql)
        {
            // The SQL is not validated here; it only has to contain some non-whitespace text.
            if (String.IsNullOrWhiteSpace(selectSql))
            {
                throw new ArgumentException("SelectSql");
            }

            ISelectList selectList = new SelectList(CreateElement(xmlDoc, name, SelectListSource.Sql));
            selectList.SelectSql = selectSql;
            return selectList;
        }

        /// <summary>
        /// Create a select list xmlDoc element in the given xml doc with the
        /// given name and source
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="name"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private static XmlElement CreateElement(XmlDocument xmlDoc, string name, SelectListSource source)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Name");
            }

            // The element is created in xmlDoc but not appended to it, so adding it to the tree is
            // left to the caller or to SelectList.
            var selectListElement = xmlDoc.CreateElement(SelectList.SelectListElementName);
            selectListElement.SetAttribute("name", name);
            // The source is written as its integer enum value, so renumbering SelectListSource
            // would change how existing xml is read.
            selectListElement.SetAttribute("source", ((int)source).ToString());
            return selectListElement;
        }
    }
}

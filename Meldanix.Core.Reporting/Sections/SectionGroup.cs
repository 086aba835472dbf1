/*
 * A list of report sections that is itself a report section, so sections can nest to any depth.
 * XML places the child sections in a Sections node under the group's own Section node. Text prints
 * an equals-sign banner with the label, then each child's text in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Meldanix.Core.Reporting.Sections
{
    /// <summary>
    /// A collection of IReportSection which add support for an overall name, label and content.  This allows for
    /// sections to be nested into a hierarchy.
    /// </summary>
    public class SectionGroup : List<IReportSection>, IReportSection
    {
        #region Constructors
        /// <summary>
        /// Type defaults to SectionGroup but can be changed. Children added through the List
        /// methods get no check for duplicate names.
        /// </summary>
        public SectionGroup() 
        {
            Type = "SectionGroup";
        }
        #endregion

        #region IReportSection Members
        public string Name
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }

        public XElement GetXml()
        {
            XElement section = new XElement("Section", new XElement("Sections", this.getContentAsXml()));
            section.SetAttributeValue("name", this.Name);
            section.SetAttributeValue("label", this.Label);
            section.SetAttributeValue("type", this.Type);
            return section;
        }

        public string GetText()
        {
            return getContentAsText();
        }
        #endregion

        private IEnumerable<XElement> getContentAsXml()
        {
            foreach (IReportSection item in this)
            {
                yield return item.GetXml();
            }
        }

        private string getContentAsText()
        {
            StringBuilder sectionBuilder = new StringBuilder();
            // The banner is written even when Label is null or empty, which leaves an empty line
            // between the two rules.
            sectionBuilder.AppendLine("========================================");
            sectionBuilder.AppendLine(this.Label);
            sectionBuilder.AppendLine("========================================");

            foreach (IReportSection item in this)
            {
                sectionBuilder.Append(item.GetText());
            }
            return sectionBuilder.ToString();
        }
    }

}

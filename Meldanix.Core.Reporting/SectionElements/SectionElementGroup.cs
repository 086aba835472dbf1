/*
 * A list of section elements that is itself a section element, so groups can nest. The creator
 * chooses the node name, for example Lists, Columns or Rows. XML wraps each child's own XML, and
 * text joins the children with separators picked by each child's runtime type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Meldanix.Core.Reporting.SectionElements
{
    public class SectionElementGroup : List<ISectionElement>, ISectionElement
    {
        public SectionElementGroup(string nodeName)
        {
            this.NodeName = nodeName;
        }
       
        #region ISectionElement Members
        public string Name
        {
            get;
            set;
        }

        public string NodeName
        {
            get;
            set;
        }

        public XElement GetXml()
        {
            XElement element = new XElement(this.NodeName, getContentAsXml());
            element.SetAttributeValue("name", this.Name);
            return element;
        }

        public string GetText()
        {
            return getContentAsText();
        }
        #endregion

        private IEnumerable<XElement> getContentAsXml()
        {
            foreach (ISectionElement item in this)
            {
                yield return item.GetXml();
            }
        }

        /// <summary>
        /// Rows are appended unchanged because their text already ends in a blank line. Columns get
        /// two tabs and no newline, so headings share one line. Any other element gets a trailing
        /// newline. The is checks also match subclasses of these types.
        /// </summary>
        private string getContentAsText()
        {
            StringBuilder elementBuilder = new StringBuilder();
            foreach (ISectionElement item in this)
            {
                if (item is RowSectionElement)
                {
                    elementBuilder.Append(item.GetText());
                }
                else if (item is ColumnSectionElement)
                {
                    elementBuilder.Append(item.GetText() + "\t\t");
                }
                else
                {
                    elementBuilder.AppendLine(item.GetText());
                }
            }
            return elementBuilder.ToString();
        }
    }
}

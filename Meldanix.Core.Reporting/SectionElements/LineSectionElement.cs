/*
 * Collects free text lines in the order they are added. It renders them either as a Lines node
 * with one Line child per entry, or as plain text with each line on its own row.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

namespace Meldanix.Core.Reporting.SectionElements
{
    public class LineSectionElement : ISectionElement
    {
        private List<string> _lines = new List<string>();
        public LineSectionElement()
        {
        }

        public void AddLine(string line)
        {
            _lines.Add(line);
        }

        /// <summary>
        /// This is a lazy sequence, but the XElement constructor in GetXml consumes it at once, so
        /// the node holds the lines added up to that call.
        /// </summary>
        private IEnumerable<XElement> getLinesAsXml()
        {
            foreach (string line in _lines)
            {
                yield return new XElement("Line", line);
            }
        }

        /// <summary>
        /// Every line, the last included, ends with a newline, and with no lines the result is an
        /// empty string.
        /// </summary>
        private string getLinesAsText()
        {
            StringBuilder textBuilder = new StringBuilder();
            foreach (string line in _lines)
            {
                textBuilder.AppendLine(line);
            }
            return textBuilder.ToString();
        }

        #region ISectionElement Members

        public string Name
        {
            get;
            set;
        }

        public string NodeName
        {
            get { return "Lines"; }
        }

        public XElement GetXml()
        {
            XElement element = new XElement(this.NodeName, getLinesAsXml());
            element.SetAttributeValue("name", this.Name);
            return element;
        }

        public string GetText()
        {
            return getLinesAsText();
        }

        #endregion
    }
}

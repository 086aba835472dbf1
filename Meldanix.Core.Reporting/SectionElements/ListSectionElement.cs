/*
 * Holds one label with zero or more values, as NameValueListSection uses it for header-style
 * entries. XML output is a List node with label and name attributes and one Value child per value.
 * Text output puts the label and then each tab-indented value on their own lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Collections.ObjectModel;

namespace Meldanix.Core.Reporting.SectionElements
{
    public class ListSectionElement : ISectionElement
    {
        private List<string> _values;

        public ListSectionElement(string label, params string[] values)
        {
            this.Label = label;
            // The params array is copied into a private list, so later changes to the caller's
            // array do not show here. Passing null explicitly throws from the List constructor.
            _values = new List<string>(values);
        }

        public string Label
        {
            get;
            set;
        }

        public ReadOnlyCollection<string> Values
        {
            get { return _values.AsReadOnly(); }
        }

        #region ISectionElement Members

        public string Name
        {
            get;
            set;
        }

        public string NodeName
        {
            get { return "List"; }
        }

        public XElement GetXml()
        {
            XElement element = new XElement(this.NodeName, getValueNodesAsXml());
            element.SetAttributeValue("label", this.Label);
            element.SetAttributeValue("name", this.Name);
            return element;
        }

        public string GetText()
        {
            return getValueNodesAsText();
        }
        #endregion

        private IEnumerable<XElement> getValueNodesAsXml()
        {
            foreach (string value in _values)
            {
                yield return new XElement("Value", value);
            }
        }

        /// <summary>
        /// The text starts with a newline and does not end with one. For example, label Build: with
        /// value 1.2 gives a newline, Build:, a newline, a tab, then 1.2. The containing group's
        /// AppendLine closes the last line.
        /// </summary>
        private string getValueNodesAsText()
        {
            StringBuilder textBuilder = new StringBuilder();
            textBuilder.AppendLine();
            textBuilder.Append(this.Label);
            foreach (string value in _values)
            {
                textBuilder.AppendLine();
                textBuilder.Append("\t" + value);
            }
            return textBuilder.ToString();
        }

    }
}

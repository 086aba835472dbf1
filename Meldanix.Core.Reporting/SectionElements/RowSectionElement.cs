/*
 * One table row of text entries plus a severity that is written as a single letter, i, w or e.
 * GetXml emits a Row node with one Entry child per entry and name and severity attributes, while
 * GetText puts the letter in front of the entries. TableSection creates rows through AddRow, and
 * AddEntry can extend a row afterwards.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.Collections.ObjectModel;

namespace Meldanix.Core.Reporting.SectionElements
{
    public class RowSectionElement : ISectionElement
    {
        private readonly List<string> _entries;
        public ReadOnlyCollection<string> Entries
        {
            get { return _entries.AsReadOnly(); }
        }

        /// <summary>
        /// Defaults to Information, the first enum member, so a row whose severity is never set
        /// reports i.
        /// </summary>
        public MessageSeverity Severity
        {
            get;
            set;
        }

        public RowSectionElement(params string[] entries)
        {
            _entries = new List<string>(entries);
        }

        public void AddEntry(string newEntry)
        {
            _entries.Add(newEntry);
        }

        #region ISectionElement Members

        public string Name
        {
            get;
            set;
        }

        public string NodeName
        {
            get { return "Row"; }
        }

        public XElement GetXml()
        {
            XElement element = new XElement(this.NodeName, getEntriesAsXml());
            element.SetAttributeValue("name", Name);
            element.SetAttributeValue("severity", getSeverityFromEnum());
            return element;
        }

        public string GetText()
        {
            StringBuilder textBuilder = new StringBuilder();
            // For example, Warning with entries a and b gives w a, a newline, b, a newline, then
            // an empty line, because getEntriesAsText ends every entry with a newline and then
            // adds one more.
            textBuilder.AppendFormat("{0} {1}", this.getSeverityFromEnum(), this.getEntriesAsText());
            return textBuilder.ToString();
        }
        #endregion

        private IEnumerable<XElement> getEntriesAsXml()
        {
            foreach (string entry in _entries)
            {
                yield return new XElement("Entry", entry);
            }
        }

        private string getEntriesAsText()
        {
            StringBuilder textBuilder = new StringBuilder();
            foreach (string entry in this._entries)
            {
                textBuilder.AppendLine(entry);
            }
            textBuilder.AppendLine();
            return textBuilder.ToString();
        }

        /// <summary>
        /// A value outside the three named members, which can only arrive through a cast, yields an
        /// empty string.
        /// </summary>
        private string getSeverityFromEnum()
        {
            string severity = string.Empty;
            switch (Severity)
            {
                case MessageSeverity.Information:
                    severity = "i";
                    break;
                case MessageSeverity.Warning:
                    severity = "w";
                    break;
                case MessageSeverity.Error:
                    severity = "e";
                    break;
            }
            return severity;
        }

        public enum MessageSeverity
        {
            Information,
            Warning,
            Error
        };

        
    }
}

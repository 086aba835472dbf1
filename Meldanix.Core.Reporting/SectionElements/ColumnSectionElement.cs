/*
 * Holds one column heading. GetXml emits a Column node whose text is the heading and whose name
 * attribute comes from Name, and GetText returns the bare heading.
 */
using System.Xml.Linq;

namespace Meldanix.Core.Reporting.SectionElements
{
    public class ColumnSectionElement : ISectionElement
    {
        private string _columnName = string.Empty;
        #region Constructor
        public ColumnSectionElement(string columnName)
        {
             _columnName = columnName;
        }
        #endregion

        #region Public Properties
        public string ColumnName
        {
            get { return _columnName; }
        }
        #endregion

        #region ISectionElement Members

        public string Name
        {
            get;
            set;
        }

        public string NodeName
        {
            get { return "Column"; }
        }

        public XElement GetXml()
        {
            XElement element = new XElement(this.NodeName, this.ColumnName);
            // A null Name leaves no name attribute, because XElement.SetAttributeValue removes the
            // attribute when given null.
            element.SetAttributeValue("name", this.Name);
            return element;
        }

        public string GetText()
        {
            return this.ColumnName;
        }


        #endregion
    }
}

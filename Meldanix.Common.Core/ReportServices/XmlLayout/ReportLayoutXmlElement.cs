using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Meldanix.Common.Core.ReportServices.XmlLayout {
    /// <summary>
    /// The columns of a report layout (or of its sort information): the child elements that name a
    /// column by their FieldName attribute. Everything else the designer saved is kept as it is.
    /// </summary>
    public class ReportColumnsXmlElement : IEnumerable<ReportColumnXmlElement> {
        internal ReportColumnsXmlElement(XElement element) {
            Element = element;
        }

        internal XElement Element { get; private set; }

        /// <summary>Removes the columns of that field name; false when there is none.</summary>
        public bool TryRemoveColumn(string fieldName) {
            List<XElement> columns = ColumnElements().Where(c => (string)c.Attribute(ReportColumnXmlElement.FieldNameAttribute) == fieldName).ToList();
            columns.ForEach(c => c.Remove());
            return columns.Count > 0;
        }

        /// <summary>Renames a column: every attribute of a column that holds the old name takes the new one.</summary>
        public virtual void ChangeColumnName(string oldName, string newName) {
            foreach (XElement column in ColumnElements()) {
                foreach (XAttribute attribute in column.Attributes().Where(a => a.Value == oldName)) {
                    attribute.Value = newName;
                }
            }
        }

        public IEnumerator<ReportColumnXmlElement> GetEnumerator() {
            return ColumnElements().Select(c => new ReportColumnXmlElement(c)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        private IEnumerable<XElement> ColumnElements() {
            return Element.Elements().Where(e => e.Attribute(ReportColumnXmlElement.FieldNameAttribute) != null);
        }
    }

    /// <summary>A report layout: its columns, and its sort information (a SortInfo element) in the same form.</summary>
    public class ReportLayoutXmlElement : ReportColumnsXmlElement {
        internal const string ElementName = "ReportLayout";
        private const string SortInfoName = "SortInfo";

        internal ReportLayoutXmlElement(XElement element)
            : base(element) {
        }

        /// <summary>The layout's sort information; an empty one is added to the layout when it has none.</summary>
        public ReportColumnsXmlElement SortInfo {
            get {
                XElement sortInfo = Element.Element(SortInfoName);
                if (sortInfo == null) {
                    sortInfo = new XElement(SortInfoName);
                    Element.Add(sortInfo);
                }
                return new ReportColumnsXmlElement(sortInfo);
            }
        }

        /// <summary>Renames a column in the layout and in its sort information.</summary>
        public override void ChangeColumnName(string oldName, string newName) {
            base.ChangeColumnName(oldName, newName);
            SortInfo.ChangeColumnName(oldName, newName);
        }
    }

    /// <summary>One column of a report layout or of its sort information.</summary>
    public class ReportColumnXmlElement {
        internal const string FieldNameAttribute = "FieldName";
        private readonly XElement _element;

        internal ReportColumnXmlElement(XElement element) {
            _element = element;
        }

        /// <summary>The display name of the data provider column the layout column shows.</summary>
        public string FieldName {
            get { return (string)_element.Attribute(FieldNameAttribute); }
        }

        /// <summary>Sets one of the column's values (an attribute of its element).</summary>
        public void UpdateValueInXml(string name, string value) {
            _element.SetAttributeValue(name, value);
        }
    }
}

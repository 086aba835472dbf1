using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Meldanix.Core
{
    /// <summary>
    /// One condition of a statement object's layout: the condition text and the formulas the
    /// statement renderer processes with it (read from the dynamic document layout XML).
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = true)]
    public class ConditionListItem
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Condition { get; set; }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("FormulaListItem", IsNullable = true)]
        public FormulaListItem[] ListOfFormulas { get; set; }
    }
}

/*
 * Wraps one StaticValue element of a select list, with the label held in an attribute and the
 * value in the element's CDATA first child.
 */
using System;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Structs;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine
{
    public class SelectListItem : ISelectListItem
    {
        internal readonly XmlElement _xmlElem;

        internal SelectListItem(XmlElement xmlElem)
        {
            _xmlElem = xmlElem ?? throw new ArgumentNullException("XmlElement");
        }

        public string Label
        {
            get => _xmlElem.GetAttribute("label");
            set
            {
                // Null and empty labels are both rejected.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Label");
                }
                _xmlElem.SetAttribute("label", value);
            }
        }

        public string Value
        {
            // Value requires the first child to be a CDATA section, as SelectList.AddItem creates
            // it; otherwise the cast yields null and access throws.
            get => (_xmlElem.FirstChild as XmlCDataSection).InnerText;
            set => (_xmlElem.FirstChild as XmlCDataSection).InnerText = value;
        }

        public override bool Equals(object obj)
        {
            // Two wrappers are equal when they wrap the same element instance, and GetHashCode
            // uses that element so hashing agrees.
            if (obj is SelectListItem)
            {
                return _xmlElem == ((SelectListItem)obj)._xmlElem;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return _xmlElem.GetHashCode();
        }

        public override string ToString()
        {
            // The doubled braces print literal braces; for example, label Open and value 1 give
            // "Open {1}".
            return string.Format("{0} {{{1}}}", Label, Value);
        }
    }
}

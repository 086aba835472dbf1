/*
 * Wraps a SelectList XML element that describes the values offered for an input parameter, either
 * as static StaticValue children or as a SQL statement kept in a SelectSql child. Name, Source and
 * SelectSql read and write the element directly, while ID, Flags, IsGlobalList and NameExists live
 * only in memory and are not written to the XML. Renaming checks that the name is unique, either
 * through the NameExists callback or, when none is set, against sibling SelectList elements.
 * Items, AddItem and RemoveItem hand out SelectListItem wrappers over the StaticValue children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Core;
using Meldanix.ReportingDashboards.Shared.Core.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine
{
    internal class SelectList : ISelectList
    {
        /// <summary>The name of the xml element a select list is written as.</summary>
        internal const string SelectListElementName = "SelectList";

        internal SelectList(XmlElement xmlElem)
        {
            XmlElem = xmlElem ?? throw new ArgumentNullException("xmlElem");
        }

        public XmlElement XmlElem { get; }

        public string Name
        {
            get
            {
                return XmlElem.GetAttribute("name");
            }
            set
            {
                // Setting the current name does nothing, which also keeps the duplicate check from
                // matching this list's own element.
                if (string.Compare(Name, value, StringComparison.CurrentCulture) == 0)
                {
                    return;
                }

                if (NameExists == default(NameExistsCallback))
                {
                    // Without a callback, uniqueness is checked only among siblings under the same
                    // parent, using exact ordinal comparison. An element with no parent finds no
                    // siblings and accepts any name.
                    if (XmlElem.SelectNodes("../SelectList").Cast<XmlNode>()
                         .Any(s => s.Attributes["name"]?.Value == value))
                    {
                        throw new ArgumentException("A select list with same name already exists");
                    }
                }
                else if (NameExists(value))
                {
                    // The callback alone decides uniqueness, and a true result rejects the name
                    // before the attribute changes.
                    throw new ArgumentException("A select list with same name already exists");
                }

                XmlElem.SetAttribute("name", value);
            }
        }

        /// <summary>
        /// ID, Flags, IsGlobalList and NameExists are plain in-memory values, so they are lost when
        /// only XmlElem is saved or wrapped again.
        /// </summary>
        public long ID { get; set; }

        public long Flags { get; set; }

        public bool IsGlobalList { get; set; }

        public NameExistsCallback NameExists { get; set; }

        public SelectListSource Source
        {
            get
            {
                string src = XmlElem.GetAttribute("source");
                // Enum.Parse accepts the numeric text the setter writes, so values round-trip. A
                // missing source attribute reads as an empty string, which Enum.Parse rejects with
                // an exception.
                return (SelectListSource)Enum.Parse(typeof(SelectListSource), src);
            }
            set
            {
                XmlElem.SetAttribute("source", ((int)value).ToString());
            }
        }

        public string SelectSql
        {
            get
            {
                if (XmlElem.SelectSingleNode("./SelectSql") is XmlElement selectElement)
                {
                    if (selectElement.FirstChild is XmlCDataSection cDataSection)
                    {
                        return cDataSection.InnerText;
                    }
                }
                return "";
            }
            set
            {
                var selectElement = UtilityMethods.GetOrCreateXmlElement(XmlElem, "./SelectSql");
                // An existing CDATA section is overwritten even with an empty value, but a new one
                // is added only for non-empty text. Clearing SQL that was never set therefore
                // leaves an empty SelectSql element.
                if (selectElement.FirstChild is XmlCDataSection cDataSection)
                {
                    cDataSection.InnerText = value;
                }
                else if (!string.IsNullOrEmpty(value))
                {
                    cDataSection = selectElement.OwnerDocument.CreateCDataSection(value);
                    selectElement.AppendChild(cDataSection);
                }
            }
        }

        /// <summary>
        /// Returns the symbol of the input parameter used in this select list
        /// in the order that the symbol appears within the Select Sql attribute.
        /// </summary>
        public IEnumerable<string> ReverseAutoFillSources
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(SelectSql))
                {
                    // Symbols come from the paramSymbol group in match order, and a repeated
                    // symbol is yielded each time it occurs.
                    MatchCollection matchCollection = ParseRegex.InputParameter.Matches(SelectSql);
                    foreach (Match match in matchCollection)
                    {
                        var symbol = match.Groups["paramSymbol"].Value;
                        yield return symbol;
                    }
                }
            }
        }

        public IEnumerable<ISelectListItem> Items
        {
            get
            {
                // A new wrapper is created for each element on every enumeration; wrappers compare
                // equal by their element, not by reference.
                IEnumerable<XmlElement> staticValueElems = XmlElem.SelectNodes("./StaticValue").OfType<XmlElement>();
                foreach (XmlElement elem in staticValueElems)
                {
                    yield return new SelectListItem(elem);
                }
            }
        }

        public ISelectListItem AddItem(string label, string value)
        {
            // The value goes in a CDATA child, which SelectListItem.Value relies on. The label is
            // written without the empty check that the Label setter applies.
            XmlCDataSection cdataSectionElem = XmlElem.OwnerDocument.CreateCDataSection(value);
            XmlElement elem = XmlElem.OwnerDocument.CreateElement("StaticValue");
            elem.SetAttribute("label", label);
            elem.AppendChild(cdataSectionElem);

            // The new item is appended after all existing children, so it appears last in Items.
            XmlElem.AppendChild(elem);

            return new SelectListItem(elem);
        }

        public bool RemoveItem(ISelectListItem item)
        {
            // A null item is treated as already removed and returns true; any other item must be a
            // SelectListItem for this cast to succeed.
            var selectListItemImpl = (SelectListItem)item;

            if (item == null)
            {
                return true;
            }
            // Removal detaches the item's backing element from this list's element, and the
            // wrapper still holds the detached element afterwards.
            return (XmlElem.RemoveChild(selectListItemImpl._xmlElem) != null);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

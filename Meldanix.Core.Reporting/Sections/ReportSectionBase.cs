/*
 * Base class for report sections. It keeps an ordered list of section elements and renders them in
 * the order they were added, either inside a Section node with name, label and type attributes or
 * as text under a banner of equals signs. Subclasses register their elements in their constructors
 * through AddSectionElement and may override GetXml or GetText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Meldanix.Core.Reporting.SectionElements;

namespace Meldanix.Core.Reporting.Sections
{
    /// <summary>
    /// The base section class which implements <see cref="IReportSection"/>.
    /// </summary>
    public class ReportSectionBase : IReportSection
    {
        #region Protected Methods
        /// <summary>
        /// Adds the element unless another one already has the same non-empty name, compared with
        /// string.CompareTo, which is case-sensitive. Unnamed elements are always added. The return
        /// value says whether the element was added, and a null element throws when its Name is
        /// read.
        /// </summary>
        protected bool AddSectionElement(ISectionElement element)
        {
            ISectionElement elem = null;
            bool retValue = false;
            if (StringUtils.IsNotNullOrEmpty(element.Name))
            {
                elem = _sectionElements.Find(delegate(ISectionElement e) { return e.Name != null && e.Name.CompareTo(element.Name) == 0; });
            }
            if (elem == null)
            {
                _sectionElements.Add(element);
                retValue = true;
            }
            else
            {
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// Returns null rather than throwing when the name is already taken, so callers must check
        /// the result.
        /// </summary>
        protected T CreateSectionElement<T>(string name) where T : class, ISectionElement, new()
        {
            T element = new T();
            element.Name = name;
            if (!AddSectionElement(element))
            {
                element = null;
            }

            return element;
        }

        public bool TryGetSectionElement<T>(string name, out T section) where T : class, ISectionElement, new()
        {
            var found = false;
            section = null;

            if (StringUtils.IsNotNullOrEmpty(name))
            {
                // The name match runs first and the type check second. A match of another type
                // therefore gives false and a null section, and only the first match is ever
                // considered.
                section = _sectionElements.Find(sectionElement => sectionElement.Name != null && sectionElement.Name.CompareTo(name) == 0) as T;
                if (null != section)
                {
                    found = true;
                }
            }
            return found;
        }
        #endregion

        #region Private Members
        private List<ISectionElement> _sectionElements = new List<ISectionElement>();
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

        public virtual XElement GetXml()
        {
            XElement section = new XElement("Section", this.getContentAsXml());
            section.SetAttributeValue("name", this.Name);
            section.SetAttributeValue("label", this.Label);
            section.SetAttributeValue("type", this.Type);
            return section;
        }
        

        /// <summary>
        /// Element text is joined with no separator, so each element must supply its own line
        /// breaks.
        /// </summary>
        public virtual string GetText()
        {
            StringBuilder sectionBuilder = new StringBuilder();
            sectionBuilder.AppendLine("========================================");
            sectionBuilder.AppendLine(this.Label);
            sectionBuilder.AppendLine("========================================");
            sectionBuilder.Append(getContentAsText());
            return sectionBuilder.ToString();
        }
        #endregion

        private IEnumerable<XElement> getContentAsXml()
        {
            foreach (ISectionElement elem in this._sectionElements)
            {
                yield return elem.GetXml();
            }
        }

        private string getContentAsText()
        {
            StringBuilder textBuilder = new StringBuilder();
            foreach (ISectionElement elem in this._sectionElements)
            {
                textBuilder.Append(elem.GetText());
            }
            return textBuilder.ToString();
        }
        

    }
}

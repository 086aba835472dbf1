using System;
using Meldanix.Core.Reporting.SectionElements;

namespace Meldanix.Core.Reporting.Sections
{
    /// <summary>
    /// A section formed as a vertical list of label / value pairs. The label is displayed on a line
    /// followed by the value on the next line tabbed in 1 tab. 
    /// </summary>
    public class NameValueListSection : ReportSectionBase
    {
        /// <summary>
        /// Every label added through this section lands in this single group, which renders as a
        /// Lists node in XML.
        /// </summary>
        private readonly SectionElementGroup _group;

        public NameValueListSection()
        {
            _group = new SectionElementGroup("Lists");
            // The group is registered once, at construction. Later labels are added to the group,
            // not to the section.
            AddSectionElement(_group);
            Type = "NVList";
        }

        /// <summary>
        /// Adds a label value pair to the list. The label is part of the section element and is different than the Label
        /// property which is displayed before the entire section.
        /// </summary>
        /// <param name="label"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public ListSectionElement AddNewLabel(string label, params string[] values)
        {
            // Each call adds a new element, even when the label repeats. Labels are not unique
            // keys.
            ListSectionElement element = new ListSectionElement(label, values);
            _group.Add(element);
            return element;
        }
    }
}

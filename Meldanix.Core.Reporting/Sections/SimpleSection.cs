/*
 * A section of free text lines. Construction registers one LineSectionElement and AddLine feeds
 * it, while XML output comes from the base class.
 */
using System;
using System.Linq;
using System.Text;
using Meldanix.Core.Reporting.SectionElements;

namespace Meldanix.Core.Reporting.Sections
{
    public class SimpleSection : ReportSectionBase
    {
        private LineSectionElement _lines = new LineSectionElement();

        public SimpleSection()
        {
            AddSectionElement(_lines);
            Type = "Simple";
        }

        public void AddLine(string line)
        {
            _lines.AddLine(line);
        }

        /// <summary>
        /// Replaces the base banner with a dashed one surrounded by blank lines, shown only when
        /// Label is non-empty. Otherwise only the lines are written.
        /// </summary>
        public override string GetText()
        {
            StringBuilder sectionBuilder = new StringBuilder();
            if (!string.IsNullOrEmpty(Label))
            {
                sectionBuilder.AppendLine();
                sectionBuilder.AppendLine("----------------------------------------");
                sectionBuilder.AppendLine(this.Label);
                sectionBuilder.AppendLine("----------------------------------------");
                sectionBuilder.AppendLine();
            }
            sectionBuilder.Append(_lines.GetText());
            return sectionBuilder.ToString();
        }
    }
}

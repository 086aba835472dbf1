/*
 * A table section with one group of column headings and one group of rows, both registered at
 * construction so XML lists Columns before Rows. The text override pairs each row entry with the
 * heading at the same index instead of using the groups' own text, and row severity does not
 * appear in that text.
 */
using System;
using System.Linq;
using System.Text;
using Meldanix.Core.Reporting.SectionElements;

namespace Meldanix.Core.Reporting.Sections
{
    public class TableSection : ReportSectionBase
    {
        private readonly SectionElementGroup _columns;
        private readonly SectionElementGroup _rows;

        public TableSection()
        {
            _columns = new SectionElementGroup("Columns");
            AddSectionElement(_columns);
            _rows = new SectionElementGroup("Rows");
            AddSectionElement(_rows);
            Type = "Table";
        }

        public ColumnSectionElement AddColumn(string columnName)
        {
            ColumnSectionElement element = new ColumnSectionElement(columnName);
            _columns.Add(element);
            return element;
        }

        public RowSectionElement AddRow(params string[] entries)
        {
            RowSectionElement element = new RowSectionElement(entries);
            _rows.Add(element);
            return element;
        }

        public override string GetText()
        {
            StringBuilder textBuilder = new StringBuilder();
            if (StringUtils.IsNotNullOrEmpty(this.Label))
            {
                textBuilder.AppendLine();
                textBuilder.AppendLine("----------------------------------------");
                textBuilder.AppendLine(this.Label);
                textBuilder.AppendLine("----------------------------------------");
                textBuilder.AppendLine();
            }
            // Each row prints one heading: value line per entry and ends with a blank line. For
            // example, columns Id and Name with a row of 7, x and y give Id: 7, Name: x and No
            // Name Avail: y. Surplus columns are ignored, and a null entry prints as null.
            foreach (RowSectionElement row in _rows)
            {
                for (int i = 0; i < row.Entries.Count; i++)
                {
                    string colName;
                    if (i >= _columns.Count)
                    {
                        colName = "No Name Avail";
                    }
                    else
                    {
                        colName = _columns[i].GetText();
                    }
                    textBuilder.AppendFormat("{0}: {1}", colName, (row.Entries[i]!=null) ? row.Entries[i].ToString() : "null");
                    textBuilder.AppendLine();
                }
                textBuilder.AppendLine();
            }

            return textBuilder.ToString();
        }
    }
}

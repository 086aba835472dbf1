using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>The display columns of a medical records list, in display order.</summary>
    public class DisplayColumnCollection : List<DisplayColumn>
    {
        /// <summary>True when a column's width changed since the saved widths were applied.</summary>
        public bool AnyWidthsDirty
        {
            get { return this.Any(column => column.IsWidthDirty); }
        }

        /// <summary>Applies a saved width to the columns of that field; the change is not marked dirty.</summary>
        public void InitializeColumnWidth(long fieldNum, bool isKeyword, long width)
        {
            foreach (DisplayColumn column in this.Where(column => column.Matches(fieldNum, isKeyword)))
            {
                column.InitializeWidth(width);
            }
        }

        /// <summary>
        /// Takes the widths a client sends, pipe-separated in display order; an empty entry leaves
        /// its column's width as it is.
        /// </summary>
        public void UpdateColumnWidths(string columnWidths)
        {
            if (string.IsNullOrEmpty(columnWidths))
            {
                return;
            }

            string[] widths = columnWidths.Split('|');
            List<DisplayColumn> ordered = this.OrderBy(column => column.DisplayOrder).ToList();
            for (int i = 0; i < widths.Length && i < ordered.Count; i++)
            {
                long width;
                if (long.TryParse(widths[i], out width))
                {
                    ordered[i].Width = width;
                }
            }
        }

        /// <summary>
        /// Marks each column with its place in the sort columns (1 sorting first) and direction;
        /// columns that do not sort get 0.
        /// </summary>
        public void PopulateSortColumnKeys(SortColumnList sortColumns)
        {
            foreach (DisplayColumn column in this)
            {
                column.SortKey = 0;
                column.IsSortAscending = false;
            }

            if (sortColumns == null)
            {
                return;
            }

            for (int i = 0; i < sortColumns.Count; i++)
            {
                foreach (DisplayColumn column in this.Where(column => column.Matches(sortColumns[i])))
                {
                    column.SortKey = i + 1;
                    column.IsSortAscending = sortColumns[i].IsAscending;
                }
            }
        }
    }
}

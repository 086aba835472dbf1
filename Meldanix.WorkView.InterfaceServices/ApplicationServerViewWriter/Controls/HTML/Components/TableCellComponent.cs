/*
 * Renders a table cell and copies table-level and column-level styles down onto the cell itself.
 * PreRender adds the configured class, then the copied styles, then the cell's own styles, so the
 * cell's own styles are added after the inherited ones.
 */
using Meldanix.Common;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class TableCellComponent : HTMLTableCell
    {
        private ITableCell _tableCellComponent;

        public TableCellComponent(ITableCell tableCellComponent)
        {
            Guard.VerifyArgumentNotNull(tableCellComponent, nameof(TableCellComponent));
            _tableCellComponent = tableCellComponent;
        }

        public override void PreRender()
        {
            base.PreRender();
            Class.Add(_tableCellComponent.CSSClass);
            copyDownUnsupportedColumnStyles();
            Styles.AddRange(_tableCellComponent.Styles);
        }

        /// <summary>
        /// Walks up from the cell: the parent must be a tr, and the TableComponent is looked up as
        /// the row's parent's parent. The cell's position within the row selects the matching col
        /// inside the table's colgroup.
        /// </summary>
        private void copyDownUnsupportedColumnStyles()
        {
            int index = 0;
            IHtmlElement row = Parent;
            if (row != null && row.Tagname.Equals("tr", StringComparison.InvariantCultureIgnoreCase))
            {
                index = row.Children.IndexOf(this);
                TableComponent table = row.Parent?.Parent as TableComponent;

                if (table != null)
                {
                    // A default KeyValuePair, with null key and value, means the table defines no
                    // border style for its cells.
                    if (!table.TableCellBorderStyle.Equals(default(KeyValuePair<string, string>)))
                    {
                        Styles.Add(table.TableCellBorderStyle.Key, table.TableCellBorderStyle.Value);
                    }

                    if (StringUtils.IsNotNullOrEmpty(table.CellPadding))
                    {
                        Styles.Add("padding", table.CellPadding);
                    }

                    IHtmlElement columns = table.Children.FirstOrDefault(x => x.Tagname.Equals("colgroup", StringComparison.InvariantCultureIgnoreCase));

                    // For example, the third cell of a row has index 2 and takes text-align,
                    // background-color and vertical-align from the third col element, each only
                    // when that col defines it.
                    if (columns != null)
                    {
                        var col = columns.Children[index];
                        if (col != null)
                        {
                            if (col.Styles.ContainsKey("text-align"))
                            {
                                Styles.Add("text-align", col.Styles["text-align"]);
                            }

                            if (col.Styles.ContainsKey("background-color"))
                            {
                                Styles.Add("background-color", col.Styles["background-color"]);
                            }

                            if (col.Styles.ContainsKey("vertical-align"))
                            {
                                Styles.Add("vertical-align", col.Styles["vertical-align"]);
                            }
                        }
                    }
                }
            }
        }
    }
}

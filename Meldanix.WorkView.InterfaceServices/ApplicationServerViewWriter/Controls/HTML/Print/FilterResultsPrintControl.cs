/*
 * Builds a printable HTML table of filter query results. PreRender casts the query results to
 * LegacyQueryResults and has them write themselves into a nested QueryResultWriter, which fills
 * this table's header, column group, body and footer through callbacks. Only then does the base
 * table pre-render. Each column callback adds a col with the column's pixel width, a header cell,
 * and a text-align rule placed in the page header. Each start-row callback opens a body row, which
 * the following value callbacks fill with formatted cells. The query-info callback adds a footer
 * cell spanning the columns written so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Meldanix.Common;
using Meldanix.WorkView.Core;
using Meldanix.Core;
using Meldanix.WorkView.InterfaceServices.QueryResultWriters;
using Meldanix.Data;
using Meldanix.Localization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Print {
    public class FilterResultsPrintControl : HTMLHeaderedTable {
        private Meldanix.Core.Session session;
        private IQueryResults queryResults;

        public class FilterResultPrintResultWriter : QueryResultWriter {
            private HTMLHeaderedTable _element;
            private HTMLTableRow _currentRow = null;
            private HTMLTableRow _headerRow = null;
            private HTMLTableRow _footerRow = null;
            /// <summary>
            /// Counts the display columns written so far; it becomes the footer cell's colspan, so
            /// the footer spans only columns written before WriteFilterQueryInfo.
            /// </summary>
            private int _numHeaderColumns = 0;
            /// <summary>
            /// Column types and definitions are indexed by column ID for the string overload of
            /// WriteResultValue. A repeated column ID makes Dictionary.Add throw ArgumentException.
            /// </summary>
            private Dictionary<long, AttributeType> columnTypes = new Dictionary<long, AttributeType>();
            private List<IFilterDisplayColumn> columns = new List<IFilterDisplayColumn>();

            public FilterResultPrintResultWriter(Session session, HTMLHeaderedTable element)
                : base(session) {
                this._element = element;
            }

            public void PreRender() { }

            public override void WriteEndDisplayColumns() { }

            public override void WriteEndQueryResults() { }

            public override void WriteEndResultRow() { }

            public override void WriteFilterClassInformation(long filterID, long classID, string className) { }

            public override void WriteFilterClassInformation(IFilter filter) { }

            public override void WriteDisplayColumn(IFilterDisplayColumn column) {
                // The header row is created lazily on the first column, and every header cell goes
                // into the first header row through ElementAt(0).
                if (_headerRow == null) {
                    _headerRow = new HTMLTableRow();
                    _element.Header.Rows.Add(_headerRow);
                }
                HTMLCol col = new HTMLCol();
                col.Styles.Add("width", column.Width.ToString() + "px");
                // The alignment rule is keyed by the column's sequence; GenerateColumnCss turns it
                // into a sibling-selector chain.
                this.GenerateColumnCss(column.Sequence, "text-align", column.HorizontalAlignment.ToString());
                _element.ColGroup.Cols.Add(col);
                HTMLTableHeaderCell cell = new HTMLTableHeaderCell();
                cell.InnerText = column.Heading;
                _element.Header.Rows.ElementAt(0).Cells.Add(cell);
                columnTypes.Add(column.ID, column.AttributeType);
                columns.Add(column);
                _numHeaderColumns++;
            }

            public override void WriteResultObjectID(object objectID) { }

            public override void WriteResultCompositeKey(object compositeKey) { }

            public override void WriteResultDeleteObjectID(object objectID) { }

            public override void WriteResultValue(long columnID, object value) {
                HTMLTableCell cell = new HTMLTableCell();
                // Only the string overload applies type-specific formatting; a null value prints
                // as an empty cell.
                cell.InnerText = Convert.ToString(value);
                // _currentRow is set by WriteStartResultRow, so values have to follow a row start;
                // before the first row it is null.
                _currentRow.Cells.Add(cell);
            }

            public override void WriteResultValue(long columnID, string value) {
                HTMLTableCell cell = new HTMLTableCell();
                AttributeType type = AttributeType.String;
                IFilterDisplayColumn column = null;
                // An unknown column ID leaves column null, so the Float and Currency branches fall
                // back to default formatting.
                columnTypes.TryGetValue(columnID, out type);
                if (columns.Any(c => c.ID == columnID)) {
                    column = columns.First(c => c.ID == columnID);
                }
                switch (type) {
                    case AttributeType.Date:
                        DateTime dt;
                        // Dates are parsed with the current culture and re-formatted with the
                        // EUDateTime pattern for that culture; text that does not parse prints as
                        // an empty cell.
                        if (DateTime.TryParse(value, out dt)) {
                            cell.InnerText = DateTimeFormatUtility.ToString(System.Threading.Thread.CurrentThread.CurrentCulture, dt, DateTimeFormat.EUDateTime);
                        } else {
                            cell.InnerText = string.Empty;
                        }
                        break;
                    case AttributeType.Boolean:
                        // Only the exact string "1" prints True; "true", "0", null and any other
                        // text print False.
                        if (value == "1") {
                            cell.InnerText = "True";
                        } else {
                            cell.InnerText = "False";
                        }
                        break;
                    case AttributeType.Float:
                        double d;
                        if (double.TryParse(value, out d)) {
                            // Example: with SpecifyFloatPrecision set, precision bounds 0 to 10
                            // and MaxLength 2, the format is "F2", so "3.14159" prints "3.14". If
                            // MaxLength falls outside the bounds, the default double formatting is
                            // used.
                            if (column != null && column.SpecifyFloatPrecision && column.MaxLength >= column.MinimumFloatPrecision && column.MaxLength <= column.MaximumFloatPrecision) {
                                String format = string.Format("F{0}", column.MaxLength);
                                cell.InnerText = d.ToString(format);
                            } else {
                                cell.InnerText = d.ToString();
                            }
                        } else {
                            // Text that does not parse as a number is printed unchanged.
                            cell.InnerText = value;
                        }
                        break;
                    case AttributeType.Currency:
                        decimal m;
                        if (decimal.TryParse(value, out m)) {
                            if (column != null) {
                                // Currency uses MaxLength as its decimal places without the range
                                // check applied to Float. Example: MaxLength 2 turns "12.5" into
                                // "12.50".
                                cell.InnerText = m.ToString("F" + column.MaxLength.ToString());
                            } else {
                                cell.InnerText = m.ToString();
                            }
                        } else {
                            cell.InnerText = value;
                        }
                        break;
                    default:
                        cell.InnerText = value;
                        break;
                }
                _currentRow.Cells.Add(cell);
            }

            public override void WriteFilterQueryInfo(long resultCount, long pageSize, long currrentPage, bool showingfulltextattributes) {
                // The footer row is created on the first call; each later call adds another cell
                // to that same row.
                if (_footerRow == null) {
                    _footerRow = new HTMLTableRow();
                    _element.Footer.Rows.Add(_footerRow);
                }
                HTMLTableCell cell = new HTMLTableCell();
                cell.ColSpan = _numHeaderColumns;
                // The footer text is the localized result-count string, formatted with
                // resultCount.
                cell.InnerText = Strings.GetString("STR_RC_WV_VIEWER_RESULT_COUNT", resultCount);
                _footerRow.Cells.Add(cell);
            }

            public override void WriteStartDisplayColumns() { }

            public override void WriteStartQueryResults() { }

            public override void WriteStartResultRow() {
                _currentRow = new HTMLTableRow();
                _element.Body.Rows.Add(_currentRow);
            }

            /// <summary>
            /// Builds an adjacent-sibling selector chain from the first cell. Index 0 gives
            /// "td:first-child { text-align:v; }", where v is the value; index 2 adds two "+ td "
            /// hops and selects the third cell of each row. The rule goes into the page header, so
            /// it applies to every td on the page, and _element must already belong to a page.
            /// </summary>
            private void GenerateColumnCss(long index, string newStyle, string value) {
                HTMLStyle element = new HTMLStyle();
                element.InnerHTML = "td:first-child ";

                for (int i = 0; i < index; i++) {
                    element.InnerHTML += "+ td ";
                }

                element.InnerHTML += "{ " + newStyle + ":" + value + "; }";

                _element.Page.Header.Styles.Add(element);
            }
        }

        public FilterResultsPrintControl(Session session, IQueryResults queryResults) {
            this.session = session;
            this.queryResults = queryResults;
        }

        /// <summary>
        /// Results are written before base.PreRender so the rows and columns exist when the base
        /// table prepares them. The cast throws InvalidCastException for any other IQueryResults
        /// implementation.
        /// </summary>
        public override void PreRender() {
            ((LegacyQueryResults)queryResults).WriteTo(
                new FilterResultPrintResultWriter(session, this),
                FilterExecutionContext.Viewer,
                2000L);
            base.PreRender();
        }
    }
}

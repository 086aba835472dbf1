/*
 * Renders the workspace list as a single-select grid on the shared universal list control, with
 * paging, sorting and column resizing all turned off. The base control calls OnInitializeRow for
 * each cell and uses the returned string as the cell's HTML. The DateAdded column shows either a
 * short date or a localized none text, and every other column is HTML-encoded. DataXML forwards to
 * the data source's DataXml.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.HtmlControls;

using Meldanix.Controls.Web;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Infragistics.Web.UI.GridControls;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web
{
    public class WorkspaceList : UniversalListControl<XmlOBDataSource, WorkspaceColumnCollection, ContextMenu.ContextMenu>
    {
        public string DataXML { get => DataSource.DataXml; set => DataSource.DataXml = value; }

        public WorkspaceList()
        {
            Paging.Enabled = false;
            Sorting.Enabled = false;
            RowSelection = RowSelection.Single;
            Height = Unit.Percentage(100);
            Width = Unit.Percentage(100);
            ColumnResizing = false;
            EnableViewState = false;
            __Grid.Behaviors.Add(__Grid.Behaviors.CreateBehavior<Activation>());
            __Grid.Behaviors.Activation.Enabled = true;
        }

        protected override string OnInitializeRow(string columnKey, DataRowView rowView)
        {
            String strColumnValue = Convert.ToString(rowView[columnKey]);

            switch (WorkspaceColumnCollection.ColumnTypeFromString(columnKey))
            {
                case WorkspaceColumnType.DateAdded:
                    // Parses the string taken from the cell. An empty string, which is what a
                    // DBNull cell becomes, makes Convert.ToDateTime throw. A real date is shown
                    // with the current culture's short date pattern.
                    DateTime dt = Convert.ToDateTime(strColumnValue);
                    // BelviZaEmptyTime is treated as "no date" and shows the localized none text
                    // instead of a real date.
                    if (dt == BelviZaEmptyTime.Value)
                        strColumnValue = Localization.Localize("STR_RC_DBL_DASHED_NONE_OPT", EscapeType.None);
                    else
                        strColumnValue = dt.ToShortDateString();
                    break;

                default:
                    // Non-date columns are HTML-encoded, while the date branch returns its text
                    // without encoding.
                    strColumnValue = HttpUtility.HtmlEncode(strColumnValue);
                    break;
            }

            return strColumnValue;
        }
    }
}

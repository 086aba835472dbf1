/*
 * Renders the mailbox message list as a grid on the shared universal list control, with paging
 * off, sorting on and multiple rows selectable. The base control calls OnInitializeRow for each
 * cell and uses the returned string as the cell's HTML. It calls GenerateContextMenuData to build
 * the View, Delete and Refresh menu from the session's ID. DataXML passes straight through to the
 * data source's DataXml, so the list shows whatever XML the page assigns there.
 */
using System;
using System.Collections.Generic;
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
using Meldanix.Common;

namespace Meldanix.Controls.Web
{
    public class MailboxList : UniversalListControl<MailboxDataSource, MailboxColumnCollection, ContextMenu.ContextMenu>
    {
        public String DataXML { get => DataSource.DataXml; set => DataSource.DataXml = value; }

        public MailboxList()
            : base()
        {
            #region *** Universal Control Settings ***
            Paging.Enabled = false;
            Sorting.Enabled = true;
            ColumnResizing = true;
            EnableViewState = false;
            RowSelection = RowSelection.Multiple;
            Height = Unit.Percentage(100);
            Width = Unit.Percentage(100);
            #endregion
            // This is placed after Sorting.Enabled is set, so the header caption class reflects
            // that sorting is on.
            __Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);
        }

        protected override string OnInitializeRow(string columnKey, DataRowView rowView)
        {
            String strColumnValue = Convert.ToString(rowView[columnKey]);

            MailboxColumnType columnType = MailboxColumnCollection.ColumnTypeFromString(columnKey);
            if (columnType == MailboxColumnType.DateReceived)
            {
                // The value is converted to DateTime, formatted in the current culture, and then
                // reshaped by the RTL display helper.
                string strTemp = Convert.ToDateTime(rowView[columnKey]).ToString();
                strColumnValue = DateTimeFormatUtility.GetRTLDateTimeDisplayString(strTemp);
            }
            else if (columnType != MailboxColumnType.ID)
            {
                strColumnValue =
                    DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(strColumnValue)),
                                                               true);
            }

            return strColumnValue;
        }

        protected override List<ContextMenuItem> GenerateContextMenuData(string menuID)
        {
            // Throws when the session has no ID, because the menu provider is built from it.
            if (HttpContext.Current.Session["sessionID"] == null)
                throw new ArgumentException("Required property: SessionID is unavailable.");

            var provider = new MailboxContextMenuProvider(HttpContext.Current.Session["sessionID"].ToString(), menuID);
            provider.AddMenuItem(MailboxContextMenuProvider.MailboxMenuItem.View);
            provider.AddMenuItem(MailboxContextMenuProvider.MailboxMenuItem.Delete);
            provider.AddMenuItem(MailboxContextMenuProvider.MailboxMenuItem.Refresh);

            return provider.Items;
        }
    }
}

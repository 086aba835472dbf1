/*
 * Defines the two import history columns: a long-backed identifier and a DateTime-backed date
 * column, each keyed by an ImportHistoryColumnType name. The date column also handles its own data
 * binding. It reads the bound row's value for its key, formats the date and time parts with the
 * current culture, and renders them inside a Panel. It sets the plain formatted text as the row's
 * tooltip.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class ImportHistoryListColumnCollection : ColumnCollection
    {
        private readonly Column ID = new Column()
        {
            Key = ImportHistoryColumnType.ID.ToString(),
            Editable = false,
            Visibility = ColumnVisibility.VisibleOnClient,
            Caption = ColumnCollection.Localize("STR_RC_DOCUMENT_IDENTIFIER", EscapeType.None),
            BackedType = typeof(long),
        };

        private readonly DateColumn Date = new DateColumn()
        {
            Key = ImportHistoryColumnType.DateImported.ToString(),
            Editable = false,
            Visibility = ColumnVisibility.VisibleOnClient,
            Caption = ColumnCollection.Localize("STR_RC_DATE_SLASH_TIME", EscapeType.None),
            BackedType = typeof(DateTime),
        };

        public ImportHistoryListColumnCollection()
        {
            Add(ID);
            Add(Date);
        }

        private class DateColumn : Column, ICustomColumn
        {
            public DateColumn() : base() { }

            /// <summary>
            /// The sender must be a TemplateContainer whose DataItem is a DataRowView, otherwise
            /// the casts throw.
            /// </summary>
            public void onDataBinding(object sender, EventArgs e)
            {
                var container = (TemplateContainer)sender;
                var dataRow = (DataRowView)container.DataItem;

                // The row value for this column's key must be convertible to DateTime.
                var date = Convert.ToDateTime(dataRow[Key]);
                // "d" gives the culture's short date pattern and "T" its long time pattern.
                var dateString = $"{date:d}";
                var timeString = $"{date:T}";

                // Digit substitution and RTL markers are applied to the date and time separately,
                // so each part is wrapped on its own before the two are joined with a space.
                string dateExp = DateTimeFormatUtility.AddRTLUnicodeMarkers(
                    DateTimeFormatUtility.PerformDigitSubstitution(dateString), true);
                string timeExp = DateTimeFormatUtility.AddRTLUnicodeMarkers(
                    DateTimeFormatUtility.PerformDigitSubstitution(timeString), true);

                var panel = new Panel();
                panel.Controls.Add( new Literal()
                {
                    Text = (dateExp + " " + timeExp),
                });

                var gridRecordItem = container.Item as GridRecordItem;
                // The tooltip uses the strings before digit substitution and RTL marking, so it
                // can differ from the rendered cell text.
                gridRecordItem.Tooltip = $"{dateString} {timeString}";

                container.Controls.Add(panel);
            }
        }
    }
}

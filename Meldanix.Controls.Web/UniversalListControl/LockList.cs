#region Imports

using System;
using System.Web;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Common;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Controls.Web.UniversalListControl.Configuration;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// This is the ultrascreen control which can list a set of Locks on an object such as a document or a folder.
	/// </summary>
	public class LockList : UniversalListControl<LockDataSource, LockColumnCollection, Meldanix.Controls.Web.ContextMenu.ContextMenu>
	{
		#region Properties

		/// <summary>
		/// Gets or sets the XML which holds the lock data.
		/// </summary>
		public string DataXML
		{
			set
			{
				DataSource.DataXml = value;
			}
			get
			{
				return DataSource.DataXml;
			}
		}

		/// <summary>
		/// Returns a reference to the underlying WebDataGrid instance.
		/// </summary>
		public WebDataGrid Grid
		{
			get
			{
				return __Grid;
			}
		}

		#endregion

		#region Constructor

		public LockList() : base()
		{
			// With the pager off, every lock row is rendered at once.
			Paging.Enabled = false;// Disable the bottom pager
			Sorting.Enabled = true;
			RowSelection = RowSelection.None;// Turn off grid row selection (it will only select/highlight the whole row, which we do not want)
			ColumnResizing = true;// Allow the user to drag to resize columns
			// Viewstate is off, so the rows must be bound again on each request.
			EnableViewState = false;// Disable the grid control's viewstate (for performance)

			// Header CSS is computed after Sorting.Enabled is set, because the class depends on
			// that flag.
			__Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Allows us to specialize display of the screen's displayed cell contents when row binding occurs.
		/// (This is not the same as the hidden tooltip cell in a row.  For that, see OnInitializeTooltip.)
		/// </summary>
		/// <param name="columnKey">the key value of the asked-for column. 'columnKey' must be equal to an
		/// existing column's 'Key' property value in the column collection.</param>
		/// <param name="rowView">The 'rowView' parameter passes on the data-row from which this cell's data will
		/// be extracted for display on the screen</param>
		/// <returns>the data for the cell that will appear on the screen upon Row Initialization</returns>
		protected override string OnInitializeRow(string columnKey, System.Data.DataRowView rowView)
		{

			// A DBNull or null field becomes an empty string here.
			string toReturn = Convert.ToString(rowView[columnKey]);	//retrieve underlying data field

			if (columnKey.Equals(LockColumnCollection.LockListColumnType.DisplayDate.ToString()))
			{
				// The date is encoded before RTL handling so the markers that are added are not
				// escaped.
				string htmlEncodedContent = HttpUtility.HtmlEncode(toReturn);// Do HTML encoding
				toReturn = DateTimeFormatUtility.GetRTLDateTimeDisplayString(htmlEncodedContent);// Do RTL string manipulation as needed
			}
			else if (columnKey.Equals(LockColumnCollection.LockListColumnType.DisplayType.ToString()) ||
				columnKey.Equals(LockColumnCollection.LockListColumnType.DisplayName.ToString()))
			{
				//Strings based on server localized strings need HTML encoding and RTL markers added. Digit Substitution and HTML encoding must occur BEFORE adding RTL markers
				toReturn = DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(toReturn)), true);
			}
			else if (!columnKey.Equals(LockColumnCollection.LockListColumnType.Checkbox.ToString()))
			{
				// The checkbox cell is passed through unencoded, while every other column is
				// encoded here.
				toReturn = HttpUtility.HtmlEncode(toReturn);// Do HTML encoding (Encoding should NOT be used for Checkbox column - only do Encoding for screen columns other than Checkbox column)
			}

			return toReturn;
		}

		/// <summary>
		/// Allows us to specialize display of the screen's *tooltip* cell contents when row binding occurs.
		/// (This is not the same as the displayed cell contents for a row.  For that, see OnInitializeRow.)
		/// </summary>
		/// <param name="columnKey">the key value of the asked-for column. 'columnKey' must be equal to an
		/// existing column's 'Key' property value in the column collection.</param>
		/// <param name="rowView">The 'rowView' parameter passes on the data-row from which this cell's data will
		/// be extracted for display on the screen</param>
		/// <returns>the data for the cell that will appear on the screen upon Row Initialization</returns>
		protected override string OnInitializeTooltip(string columnKey, System.Data.DataRowView rowView)
		{
			// The checkbox column gets an empty tooltip, and every other column uses its raw
			// unencoded value.
			string toReturn = string.Empty;// Tooltips are disabled, by default

			// Return actual data if column exists
			if (!columnKey.Equals(LockColumnCollection.LockListColumnType.Checkbox.ToString()))// Do NOTE allow tooltips for this Checkbox column
			{
				// Get the column's contents
				toReturn = Convert.ToString(rowView[columnKey]);
			}

			return toReturn;
		}

		#endregion

	}
}

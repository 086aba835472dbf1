#region Imports

using Infragistics.Web.UI.GridControls;
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using Meldanix.Common;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using NoteColumnCollection = Meldanix.Controls.Web.UniversalListControl.NoteListColumnCollection;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// This is the ultrascreen control which can list a set of Notes attached to the document being viewed.
	/// </summary>
	public class NoteList : UniversalListControl<NoteListDataSource, NoteColumnCollection, Meldanix.Controls.Web.ContextMenu.ContextMenu>
	{
		#region Properties

		/// <summary>
		/// Gets or sets the note data as XML.
		/// </summary>
		public string DataXML
		{
			get { return DataSource.DataXml; }
			set { DataSource.DataXml = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Clear the selection.
		/// </summary>
		public void ClearSelection()
		{
			__Grid.Behaviors.Selection.SelectedRows.Clear();
		}

		/// <summary>
		/// Select a note given an id.
		/// </summary>
		public void SelectNoteById(long noteId)
		{
			// This works only after the rows are bound. A match stops the loop, so at most one row
			// is selected.
			foreach (GridRecord rowItem in __Grid.Rows)
			{
				DataRowView rowView = (DataRowView)rowItem.DataItem;
				// Convert.ToInt64 throws on an empty or non-numeric ID.
				if (Convert.ToInt64(rowView[NoteColumnType.ID.ToString()]) == noteId)
				{
					__Grid.Behaviors.Selection.SelectedRows.Add(rowItem);
					break;
				}
			}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor method.
		/// </summary>
		public NoteList() : base()
		{
			Paging.Enabled = false;// Disable the bottom pager
			Sorting.Enabled = true;
			ColumnResizing = false;// don't allow the user to drag to resize columns
			// Viewstate stays on so the selected row survives postback.
			EnableViewState = true;// need to retrieve the selected note id on bind
			RowSelection = RowSelection.Single;// Turn on grid row selection
			Height = Unit.Percentage(100);
			Width = Unit.Percentage(100);
			UseDarkSortIcons = true;
			// The note ID is the grid's data key, which selection by key relies on.
			__Grid.DataKeyFields = NoteColumnType.ID.ToString();

			__Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Notes sort newest first only when no sort has been chosen, and a user sort is kept.
			if (StringUtils.IsNullOrEmpty(__Grid.Behaviors.Sorting.Sort))
			{
				// For example, this gives "[CreatedDate] DESC".
				__Grid.Behaviors.Sorting.Sort = String.Format("[{0}] DESC", NoteColumnType.CreatedDate.ToString());
			}
			base.OnPreRender(e);
		}

		/// <summary>
		/// Allows us to specialize the content of a cell
		/// at the time of row binding.
		/// </summary>
		/// <param name="columnKey">the key value of the asked-for column. 'columnKey' must be equal to an
		/// existing column's 'Key' property value in the column collection.</param>
		/// <param name="rowView">The 'rowView' parameter passes on the data-row from which this cell's data will
		/// be extracted for display on the screen</param>
		/// <returns>the data for the cell that will appear on the screen upon Row Initialization</returns>
		protected override string OnInitializeRow(string columnKey, DataRowView rowView)
		{

			string toReturn = Convert.ToString(rowView[columnKey]);	//retrieve underlying data field

			//We perform HTML encoding on our underlying data read from database, if needed
			//However, we found that we actually do need to handle RTL for certain columns here
			//Localization flows lead to potentially RTL-interleaved strings which were being converted to LTR

			NoteColumnType col = NoteColumnCollection.ColumnTypeFromString(columnKey);
			// Only Title and NoteType get digit substitution and RTL markers. Every other column
			// is only HTML-encoded.
			if ((col == NoteColumnType.Title) || (col == NoteColumnType.NoteType))
			{
				//Strings based on server localized strings need HTML encoding and RTL markers added. Digit Substitution and HTML encoding must occur BEFORE adding RTL markers
				toReturn = DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(toReturn)), true);
			}
			else
			{
				toReturn = HttpUtility.HtmlEncode(toReturn);// Do HTML encoding
			}

			return toReturn;
		}
		#endregion

	}
}

#region Imports

using System;
using System.Web;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using SortingMode = Infragistics.Web.UI.GridControls.SortingMode;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Controls.Web.UniversalListControl.Configuration;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// This is the ultrascreen control which can list a reverse-chronological set of Documents, based on their
	/// ID, for use in a Keyset Search result list.
	/// </summary>
	public class ReverseKeysetList : UniversalListControl<ReverseKeysetDataSource, ColumnCollection, Meldanix.Controls.Web.ContextMenu.ContextMenu>
	{
		
		public ReverseKeysetList() : base()
		{
			// Requires a session entry named "sessionID" at construction, so creating the control
			// outside a request with session state throws.
			if (HttpContext.Current.Session["sessionID"] == null)
			{
				throw new ArgumentException("Required property: SessionID is unavailable.");
			}
		}

		/// <summary>
		/// Grid settings are applied in OnInit here, not in the constructor, and viewstate stays
		/// on.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			Paging.Enabled = false;// Disable the bottom pager
			Sorting.Enabled = true;
			// Single mode allows sorting on only one column at a time.
			Sorting.Mode = SortingMode.Single;
			ColumnResizing = true;// Allow the user to drag to resize columns
			RowSelection = RowSelection.Single;// Turn on grid row selection
			Height = Unit.Percentage(100);
			Width = Unit.Percentage(100);
			EnableViewState = true;// Enable the grid control's viewstate

			__Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);
		}

		#region Properties

		/// <summary>
		/// Gets or sets the document data as XML.
		/// </summary>
		public string DataXml
		{
			get { return DataSource.DataXml; }
			set { DataSource.DataXml = value; }
		}

		/// <summary>
		/// Gets or sets the column data as XML.
		/// </summary>
		public string ColumnXml
		{
			get { return DataSource.ColumnXml; }
			set { DataSource.ColumnXml = value; }
		}

		#endregion
	}
}

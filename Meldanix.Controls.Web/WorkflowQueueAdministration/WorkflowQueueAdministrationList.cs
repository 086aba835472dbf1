using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.DocumentSelect;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Controls.Web.WorkflowSelectList;
using System;
using System.Web.UI;
using Infragistics.Web.UI.GridControls;
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.WorkflowQueueAdministration
{
	/// <summary>
	/// Class to control the requirements of WorkflowQueueAdministration
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Complexity already handled in Base Classes")]
	public class WorkflowQueueAdministrationList : UniversalListControl<WorkflowSelectDataSource, WorkflowQueueAdministrationColumnCollection, ContextMenu.ContextMenu>
	{
		/// <summary>
		/// Gets or sets whether the list shows an ownership queue
		/// </summary>
		public bool isOwnershipQueue
		{
			get
			{
				// Control state has no entry until set, so an unset flag reads as false.
				if (ControlState["isOwnershipQueue"] == null)
                {
					return false;
                }
				else
                {
					return (bool)ControlState["isOwnershipQueue"];
                }
				
			}
			set
			{
				ControlState["isOwnershipQueue"] = value;
			}
		}

		/// <summary>
		/// Method to Generate Context Menu Data
		/// </summary>
		/// <param name="menuID">menuID string.</param>
		/// <returns>A List of <see cref="ContextMenuItem"/>.</returns>
		protected override List<ContextMenuItem> GenerateContextMenuData(string menuID)
		{
			// This expects a "sessionID" entry in session; without one ToString throws.
			ContextMenuXmlProvider xmlProvider = new ContextMenuXmlProvider(HttpContext.Current.Session["sessionID"].ToString(), menuID);

			xmlProvider.AddMenuItem(MenuItem.Keywords);
			xmlProvider.AddMenuItem(MenuItem.History);
			xmlProvider.AddMenuItem(MenuItem.CreateListReport);
			xmlProvider.AddMenuItem(MenuItem.Separator);
			xmlProvider.AddMenuItem(MenuItem.Properties);
			xmlProvider.AddMenuItem(MenuItem.Separator);
			xmlProvider.AddMenuItem(MenuItem.ReassignWorkItem);
			xmlProvider.AddMenuItem(MenuItem.RebalanceWorkItem);
			xmlProvider.AddMenuItem(MenuItem.Separator);
			xmlProvider.AddMenuItem(MenuItem.ChangeOwnership);
			xmlProvider.AddMenuItem(MenuItem.Separator);
			xmlProvider.AddMenuItem(MenuItem.OpenInNewWindow);

			// Items can be dropped by the provider, which would leave adjacent or trailing
			// separators; this trims them.
			xmlProvider.CleanUpExtraSeparators();

			return xmlProvider.Items;
		}

		/// <summary>
		/// OnInit method for the Workflow Queue Administration List Control.
		/// </summary>
		/// <param name="e">The specified <see cref="EventArgs"/>.</param>
		protected override void OnInit(EventArgs e)
		{
			// Settings follow the base OnInit so they override its defaults.
			base.OnInit(e);

			ColumnResizing = true;

			RowStyles.RowCssClass += "noselect";

			Paging.Enabled = true;
			Paging.Interface = PagingInterface.NextPrevious;
			Paging.NextCaption = Localize("STR_RC_NEXT");
			// Fifty rows per page; the pattern shows previous, the localized page label with the
			// current page index, then next.
			Paging.PageSize = 50;
			Paging.PreviousCaption = Localize("STR_RC_PREVIOUS");
			// EscapeType.None keeps the label raw because it is placed inside markup built here.
			Paging.Pattern = string.Format("[prev]&nbsp;&nbsp;&nbsp;{0}&nbsp;[currentpageindex]&nbsp;&nbsp;&nbsp;[next]&nbsp;&nbsp;", Localize("STR_RC_PAGE", EscapeType.None));

			Height = System.Web.UI.WebControls.Unit.Percentage(100);
			Width = System.Web.UI.WebControls.Unit.Percentage(100);

			RowSelection = RowSelection.Multiple;
			Sorting.Mode = Infragistics.Web.UI.GridControls.SortingMode.Single;
		}

		/// <summary>
		/// OnLoad method for the Workflow Queue Administration List Control.
		/// </summary>
		/// <param name="e">The specified <see cref="EventArgs"/>.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity already handled in Base Classes")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Complexity already handled in Base Classes")]
		protected override void OnLoad(EventArgs e)
		{
			// The ownership flag is read from control state, so the owner columns are only made
			// visible after state is restored, before the grid binds.
			base.OnLoad(e);
			//for an ownership queue, show the owner columns.
			if(isOwnershipQueue)
            {
				// These columns are DoNotSendToClient by default; this makes them visible only for
				// ownership queues.
				Columns["Owner"].Visibility = ColumnVisibility.VisibleOnClient;
				Columns["OwnedSince"].Visibility = ColumnVisibility.VisibleOnClient;

			}
		}

		/// <summary>
		/// Event handler for the Grid Control OnDataBound event.
		/// </summary>
		/// <param name="sender">The object which is raising the event.</param>
		/// <param name="e">The EventArgs.</param>
		protected override void Grid_DataBound(object sender, EventArgs e)
		{
            // disabling sorting for sources that do not provide columns.
            if (DataSource.View.Columns == null)
			{
				Sorting.Enabled = false;
			}
			else
			{
				Sorting.Enabled = true;
			}			

			base.Grid_DataBound(sender, e);
		}

		/// <summary>
		/// Handle unique formatting for the "Name" column
		/// </summary>
		/// <param name="columnKey">The key of the column being initialized.</param>
		/// <param name="rowView">The row being initialized.</param>
		/// <returns>The formatted cell content.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "From DocumentSelectList.cs.")]
		protected override string OnInitializeRow(string columnKey, DataRowView rowView)
		{            
			var cols = rowView.DataView.Table.Columns;
			// Missing DecoratedName column gives null, which the name checks below receive as-is.
			string decoratedName = cols.Contains("DecoratedName") ? Convert.ToString(rowView["DecoratedName"]) : null;
            string rowValue = Convert.ToString(rowView[columnKey]);
			if (IsDocumentNameColumn(columnKey, rowValue, decoratedName, "Name", "DecoratedName"))
			{
                // Name cells get decoration expanded and encoded, then any maximum EDM
                // revision/version text prepended; each optional column passes null when absent.
                rowValue = ExpandAndEncodeDecoratedName(rowValue, decoratedName);
				string docTypeOptions = cols.Contains("DocumentTypeEDMOptions") ? Convert.ToString(rowView["DocumentTypeEDMOptions"]) : null;
				string maxDocVer = cols.Contains("maxDocumentVersion") ? Convert.ToString(rowView["maxDocumentVersion"]) : null;
				string maxDocRevId = cols.Contains("maxDocumentRevisionID") ? Convert.ToString(rowView["maxDocumentRevisionID"]) : null;
				return PrependMaxEDMRevisionVersion(rowValue, docTypeOptions, maxDocVer, maxDocRevId);
			}
			// All other cells are HTML-encoded.
			return HttpUtility.HtmlEncode(rowValue);
		}

		/// <summary>
		/// Handle the tooltip for the "Name" column
		/// </summary>
		/// <param name="columnKey">The key of the column being initialized.</param>
		/// <param name="rowView">The row being initialized.</param>
		/// <returns>The tooltip text.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "From DocumentSelectList.cs.")]
		protected override string OnInitializeTooltip(string columnKey, DataRowView rowView)
		{
			var cols = rowView.DataView.Table.Columns;
			string decoratedName = cols.Contains("DecoratedName") ? Convert.ToString(rowView["DecoratedName"]) : null;
            string rowValue = Convert.ToString(rowView[columnKey]);
            if (IsDocumentNameColumn(columnKey, rowValue, decoratedName, "Name", "DecoratedName"))
			{
				// For the name column the tooltip shows the plain Name rather than the decorated
				// text.
				if (cols.Contains("Name"))
					return Convert.ToString(rowView["Name"]);
			}
			return Convert.ToString(rowView[columnKey]);
		}

    }
}

using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.WorkflowRelatedItems
{
	/// <summary>
	/// Represents the OnBase UI control which displays a list of related items for a given workflow item
	/// </summary>
	public class WorkflowRelatedItemsList : UniversalListControl<WorkflowRelatedItemsDataSource, WorkflowRelatedItemsColumnCollection, ContextMenu.ContextMenu>
	{
		/// <summary>
		/// OnInit method for the workflow related items list control.
		/// </summary>
		/// <param name="e">The specified <see cref="EventArgs"/>.</param>
		protected override void OnInit(EventArgs e)
		{
			// Base initialization runs first so the settings below override whatever defaults the
			// base control applies.
			base.OnInit(e);

            ColumnResizing = true;
            // Related items are shown as one unpaged list.
            base.Paging.Enabled = false;
            RowSelection = RowSelection.Single;
            Sorting.Mode = Infragistics.Web.UI.GridControls.SortingMode.Single;
            // Appends to any class the base already set, so the value needs its leading separator
            // to stay a separate CSS class.
            RowStyles.RowCssClass += "dragging allowTextWrap";
		}

		/// <summary>
		/// Event handler for the Grid Control OnDataBound event.
		/// </summary>
		/// <param name="sender">The object which is raising the event.</param>
		/// <param name="e">The EventArgs.</param>
		protected override void Grid_DataBound(object sender, EventArgs e)
		{
			// The hidden field is only filled when the data source carries this parameter;
			// otherwise it keeps its posted value.
			if (DataSource.Parameters["templateOrFilterName"] != null)
			{
				// The field is created in CreateChildControls, so that must run before data
				// binding or the cast result is null.
				HtmlInputHidden templateOrFilterName = (HtmlInputHidden)ContentTemplateContainer.FindControl("templateOrFilterName");
				templateOrFilterName.Value = DataSource.Parameters["templateOrFilterName"].DefaultValue;
			}

            // Sorting is only offered when the view reports columns to sort on.
            Sorting.Enabled = DataSource.View.Columns != null;

            //changes the default cursor of the grid header if sorting is enabled
            __Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);

			// Sorting and header class are set before the base binds, so the grid renders with
			// them.
			base.Grid_DataBound(sender, e);
		}

		/// <summary>
		/// Creates the child controls for WorkflowRelatedItemsList.
		/// </summary>
		protected override void CreateChildControls()
		{
			// These hidden inputs carry list state between client script and postbacks; the client
			// script looks them up by these exact IDs.
			var portfolioRelationIDElement = new HtmlInputHidden
			{
				ID = "portfolioRelationID"
			};
			ContentTemplateContainer.Controls.Add(portfolioRelationIDElement);

			var primaryWorkItemElement = new HtmlInputHidden
			{
				ID = "primaryWorkItem"
			};
			ContentTemplateContainer.Controls.Add(primaryWorkItemElement);

			var filterIDElement = new HtmlInputHidden
			{
				ID = "filterID"
			};
			ContentTemplateContainer.Controls.Add(filterIDElement);

			var filterCQPostDataElement = new HtmlInputHidden
			{
				ID = "filterCQPostData"
			};
			ContentTemplateContainer.Controls.Add(filterCQPostDataElement);

			var templateIDElement = new HtmlInputHidden
			{
				ID = "templateID"
			};
			ContentTemplateContainer.Controls.Add(templateIDElement);

			var previousFilterIDElement = new HtmlInputHidden
			{
				ID = "previousFilterID"
			};
			ContentTemplateContainer.Controls.Add(previousFilterIDElement);

			var columnWidthInfoElement = new HtmlInputHidden
			{
				ID = "columnWidthInfo"
			};
			ContentTemplateContainer.Controls.Add(columnWidthInfoElement);

			var templateOrFilterName = new HtmlInputHidden
			{
				ID = "templateOrFilterName"
			};
			ContentTemplateContainer.Controls.Add(templateOrFilterName);

			// The hidden inputs are added before the base creates its own children, so they exist
			// when the base control builds its content.
			base.CreateChildControls();
		}

		/// <summary>
		/// Gets the client-side script to be executed when the user's window begins unloading.
		/// </summary>
		/// <returns>The window unload script.</returns>
		protected override string GetWindowUnloadScript()
		{
			var sb = new StringBuilder();

			// AppRelativeCurrentExecutionFilePath starts with "~"; dropping it and prefixing the
			// virtual root gives a URL the browser can call, e.g. "~/Pages/List.aspx" becomes root
			// + "/Pages/List.aspx".
			string saveColumnWidthServiceUrl = Meldanix.Applications.Web.Configuration.VirtualRoot + this.Context.Request.AppRelativeCurrentExecutionFilePath.Substring(1); // Removes the leading "~"
			// Braces are doubled because this is a format string; {0} is the service URL and {1}
			// the client ID of the control. Widths are only saved when a previous filter is set,
			// columns were resized and display columns exist; the keep-alive fetch lets the
			// request outlive the unloading page.
			sb.AppendFormat(@"
			(function ()
			{{
				var filterIDInput = document.getElementById(""filterID"");
				var previousFilterID = filterIDInput.value.length > 0 ? parseInt64(filterIDInput.value) : 0;
				if (previousFilterID > 0 && ${1}.get_columnsResized() && ${1}.hasDisplayColumns())
				{{
					var columnWidthInfo = ${1}.get_columnWidthInfo();
					$OB.fetchWithKeepAlive({{
						url: ""{0}"",
						data: ""previousFilterID="" + previousFilterID + ""&columnWidthInfo="" + columnWidthInfo
					}});
				}}
			}})();",
                saveColumnWidthServiceUrl,
                ClientID);

			return sb.ToString();
		}

		/// <summary>
		/// Formats the cell content of a row.
		/// </summary>
		/// <param name="columnKey">The key of the column being initialized.</param>
		/// <param name="rowView">The DataSource containing our row.</param>
		/// <returns>The HTML-encoded, formatted (decorated) name for the "Name" column; otherwise the base result.</returns>
		protected override string OnInitializeRow(string columnKey, DataRowView rowView)
		{
			if (columnKey.Equals("Name"))
			{
				// DecoratedName wins over Name only when that column exists and is not DBNull.
				string name = rowView["Name"].ToString();
				if (rowView.Row.Table.Columns.Contains("DecoratedName"))
				{
					if (rowView["DecoratedName"] != DBNull.Value)
					{
						name = rowView["DecoratedName"].ToString();
					}
				}
				// Encoding happens before decoration so the formatter's own markup is not escaped.
				name = HttpUtility.HtmlEncode(name);
				name = Applications.Web.Utilities.Utility.GetHtmlFormattedDecoratedName(name, true);
				return name;
			}
			else
			{
				return base.OnInitializeRow(columnKey, rowView);
			}            
		}

		/// <summary>
		/// Gets the tooltip for a cell.
		/// </summary>
		/// <param name="columnKey">The key of the column whose value is used.</param>
		/// <param name="rowView">The DataSource containing our row.</param>
		/// <returns>The cell value as a string.</returns>
		protected override string OnInitializeTooltip(string columnKey, DataRowView rowView)
		{
			// A null or DBNull cell gives an empty tooltip rather than an exception.
			return Convert.ToString(rowView[columnKey]);
		}
    }
}

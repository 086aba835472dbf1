#region Imports

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Meldanix.Controls.Web.UniversalListControl.Columns;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// This class performs the obligation of binding data to display within a Universal List Control search result cell.
	/// </summary>
	internal class ULCItemTemplate : ITemplate
	{
		// Private data items unpacked from the constructor's values
		private readonly ColumnBase _column;
		/// <summary>
		/// This stays null when the two-argument constructor is used. Tooltips are then skipped.
		/// </summary>
		private RowFormatter _rowFormatterDelegate;
		private RowFormatter _tooltipDelegate;

		#region Constructor

		/// <summary>
		/// UCL Template Constructor Method.
		/// </summary>
		/// <param name="column">The column which contains this cell.</param>
		/// <param name="rowFormatterDelegate">A function delegate which this template's OnDataBinding event will
		/// call when it executes</param>
		public ULCItemTemplate(
								ColumnBase column,
								RowFormatter rowFormatterDelegate)
		{
			_column = column;
			_rowFormatterDelegate = rowFormatterDelegate;
		}

		public ULCItemTemplate(
								ColumnBase column,
								RowFormatter rowFormatterDelegate,
								RowFormatter tooltipDelegate)
			: this(column, rowFormatterDelegate)
		{
			_tooltipDelegate = tooltipDelegate;
		}

		#endregion

		#region ITemplate Member

		/// <summary>
		/// Instantiates the cell template.
		/// </summary>
		public void InstantiateIn(System.Web.UI.Control container)
		{
			// A custom column handles binding for the whole container itself. Other columns get a
			// literal filled by OnDataBinding.
			ICustomColumn customColumn = _column as ICustomColumn;
			if (customColumn != null)
			{
				container.DataBinding += new EventHandler(customColumn.onDataBinding);
			}
			else
			{
				LiteralControl control = new LiteralControl();
				control.DataBinding += new EventHandler(OnDataBinding);
				container.Controls.Add(control);
			}
		}

		#endregion

		/// <summary>
		/// Performs the actual work of defining the contents of the universal list control's result cell.
		/// </summary>
		/// <param name="sender">The 'container' object passed in as the param of the caller, InstantiateIn </param>
		/// <param name="e">Not used by this implementation.</param>
		protected void OnDataBinding(object sender, EventArgs e)
		{

			// Construct a string literal which will be placed into the column container
			LiteralControl control = (LiteralControl)sender;

			//Find the column container, from where we can obtain the row data-view
			TemplateContainer container = (TemplateContainer)control.NamingContainer;
			System.Data.DataRowView rowView = (System.Data.DataRowView)container.DataItem;

			// Get the column's contents and set the literal's text accordingly 
			if (rowView.DataView.Table.Columns.Contains((_column.Key)))
			{
				control.Text = _rowFormatterDelegate(_column.Key, rowView);

				// Item names are decorated after the formatter has produced the text, so the
				// decoration receives already formatted text.
				if (_column.Attribute != null && _column.Attribute == "itemname")
				{
					// if it's an itemname column we should display a corresponding icon
					control.Text = Meldanix.Applications.Web.Utilities.Utility.GetHtmlFormattedDecoratedName(control.Text, true);
				}

				// see if we need to worry about a tooltip
				if (_tooltipDelegate != null && _column.Visibility == ColumnVisibility.VisibleOnClient)
				{
					// Tooltips are set only for visible columns, because hidden columns never show
					// them.
					GridRecordItem rowItem = (GridRecordItem)container.Item;
					string tooltip = _tooltipDelegate(_column.Key, rowView);
					// A null from the tooltip delegate falls back to the decoded cell text. An
					// empty string is kept as is and suppresses the fallback.
					rowItem.Tooltip = tooltip ?? (HttpUtility.HtmlDecode(control.Text));
				}
			}
			else
			{
				if (_column.DefaultValue != null)
				{
					// DefaultValue is written without HTML encoding and without the formatter.
					control.Text = Convert.ToString(_column.DefaultValue);
				}
				else
				{
					control.Text = string.Empty;
				}
			}
		}
	}
}

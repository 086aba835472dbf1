using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Common;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// Column set for the note list. Page, Date and Text use custom column classes that render
	/// their own cells.
	/// </summary>
	public class NoteListColumnCollection : ColumnCollection
	{

		/// <summary>
		/// Renders the created date as two panels, a short date and a long time, with the short
		/// date and time as the tooltip.
		/// </summary>
		private class DateColumn : Column, ICustomColumn
		{
			public DateColumn()
			{
			}

			public void onDataBinding(object sender, EventArgs e)
			{
				// Typical pattern for DataBinding event handler

				//Find the column container, from where we can obtain the row data-view
				TemplateContainer container = (TemplateContainer)sender;
				// Convert.ToDateTime throws if the field is empty or not a parseable date.
				DataRowView rowView = (DataRowView)container.DataItem;

				//First extract the .NET DateTime string from the underlying XML data
				DateTime createdDate = Convert.ToDateTime(rowView[Key].ToString());

				//Then convert the string to a short and long format date string
				string shortDateFormatString = String.Format("{0:d}", createdDate);
				// For example, with a date of 5 March 2024 at 14:07:09 under en-US, "d" gives
				// "3/5/2024" and "T" gives "2:07:09 PM".
				string timeFormatString = String.Format("{0:T}", createdDate);

				//Then perform digit substitution and RTL substitution
				string localizedShortDateString = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(shortDateFormatString), true);
				// This value is computed but not added to any control. The time panel below builds
				// its own string instead.
				string localizedTimeString = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(timeFormatString), true);

				Panel datePanel = new Panel();
				datePanel.Controls.Add(new Literal { Text = localizedShortDateString });

				Panel timePanel = new Panel();
				// The span with dir='ltr' keeps the time's digits and separators in left-to-right
				// order inside RTL pages.
				timePanel.Controls.Add(new Literal { Text = "<span dir='ltr'>" + DateTimeFormatUtility.PerformDigitSubstitution(createdDate.ToLongTimeString()) + "</span>" });

				GridRecordItem rowItem = container.Item as GridRecordItem;
				// The tooltip uses the unsubstituted strings, with no digit substitution or RTL
				// markers.
				rowItem.Tooltip = string.Format("{0} {1}", shortDateFormatString, timeFormatString);
				container.Controls.Add(datePanel);
				container.Controls.Add(timePanel);
			}
		}

		/// <summary>
		/// Shows an image whose URL is read from the ImageSrcColumn field next to the column's
		/// text. If the key column is absent, it falls back to DefaultValue.
		/// </summary>
		private class ImageColumn : Column, ICustomColumn
		{
			public string ImageSrcColumn
			{
				get;
				set;
			}

			public ImageColumn()
			{
			}

			public void onDataBinding(object sender, EventArgs e)
			{
				// Typical pattern for DataBinding event handler

				// Construct a string literal which will be placed into the column container
				LiteralControl control = new LiteralControl();

				//Find the column container, from where we can obtain the row data-view
				TemplateContainer container = (TemplateContainer)sender;
				// rowView[ImageSrcColumn] throws if the key column is present but the image column
				// is not.
				DataRowView rowView = (DataRowView)container.DataItem;

				// Get the column's contents and set the literal's text accordingly
				if (rowView.DataView.Table.Columns.Contains(Key))
				{
					container.Controls.Add(new System.Web.UI.WebControls.Image
					{
						ImageUrl = rowView[ImageSrcColumn].ToString()
					});
					control.Text = HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(rowView[Key].ToString()));
				}
				else							// dont show "undefined" for pages in recent notes
				{
					if (DefaultValue != null)
					{
						// DefaultValue is written without HTML encoding.
						control.Text = Convert.ToString(DefaultValue);
					}
					else
					{
						control.Text = string.Empty;
					}
				}

				GridRecordItem rowItem = container.Item as GridRecordItem;
				// The header is assumed to be a FieldCaption, and the cast throws otherwise.
				rowItem.Tooltip = string.Format("{0} {1}", ((FieldCaption)rowItem.Column.Header).Text, control.Text);
				container.Controls.Add(control);
			}
		}

		/// <summary>
		/// A hidden text column that renders only when its key is in the data. Otherwise the cell
		/// is left empty.
		/// </summary>
		private class TextColumn : Column, ICustomColumn
		{
			public void onDataBinding(object sender, EventArgs e)
			{
				// Typical pattern for DataBinding event handler

				//Find the column container, from where we can obtain the row data-view
				TemplateContainer container = (TemplateContainer)sender;
				DataRowView rowView = (DataRowView)container.DataItem;

				// Get the column's contents and set the literal's text accordingly
				if (rowView.DataView.Table.Columns.Contains(Key))
				{
					LiteralControl control = new LiteralControl();
					control.Text = DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(rowView[Key].ToString())), true);
					container.Controls.Add(control);
				}
			}
		}

		/// <summary>
		/// Page is typed as long so it sorts numerically.
		/// </summary>
		private readonly ImageColumn
			Page = new ImageColumn
			{
				Key = NoteColumnType.Page.ToString(),
				Editable = false,
				Visibility = ColumnVisibility.VisibleOnClient,
				Caption = Localize("STR_RC_PAGE_NUMBER"),
				ImageSrcColumn = "ImageSrc",
				BackedType = typeof(long)
			};

		/// <summary>
		/// The DateTime backing type makes CreatedDate sort chronologically, which the default sort
		/// in NoteList relies on.
		/// </summary>
		private readonly DateColumn
			Date = new DateColumn
			{
				Key = NoteColumnType.CreatedDate.ToString(),
				Editable = false,
				Visibility = ColumnVisibility.VisibleOnClient,
				Caption = Localize("STR_RC_DATE"),
				BackedType = typeof(DateTime)
			};

		private readonly TextColumn
			Text = new TextColumn
			{
				Key = NoteColumnType.Text.ToString(),
				Editable = false,
				Visibility = ColumnVisibility.HiddenOnClient,
				Caption = "Text"
			};

		private readonly Column
			NoteType = new Column(
				NoteColumnType.NoteType.ToString(),
				false,
				ColumnVisibility.VisibleOnClient,
				Localize("STR_RC_NOTETYPE")),

			Title = new Column(
				NoteColumnType.Title.ToString(),
				false,
				ColumnVisibility.VisibleOnClient,
				Localize("STR_RC_WV_OUTLOOKSECTIONTITLE")),
			AddedBy = new Column(
				NoteColumnType.AddedBy.ToString(),
				false,
				ColumnVisibility.VisibleOnClient,
				Localize("STR_RC_ADDEDBY")),
			ID = new Column(
				NoteColumnType.ID.ToString(),
				false,
				ColumnVisibility.HiddenOnClient,
				"ID"),
			NoteTypeID = new Column(
				NoteColumnType.NoteTypeID.ToString(),
				false,
				ColumnVisibility.HiddenOnClient,
				"NoteTypeID"),
			ReadOnly = new Column(
				NoteColumnType.ReadOnly.ToString(),
				false,
				ColumnVisibility.HiddenOnClient,
				"ReadOnly"),
				CanDelete = new Column(
				NoteColumnType.CanDelete.ToString(),
				false,
				ColumnVisibility.HiddenOnClient,
				"CanDelete"),
			StapledToDocumentID = new Column(
				NoteColumnType.StapledToDocumentID.ToString(),
				false,
				ColumnVisibility.HiddenOnClient,
				"StapledToDocumentID");

		/// <summary>
		/// Widths must be set before Add. Add order sets the column order, with the hidden ID
		/// columns first.
		/// </summary>
		public NoteListColumnCollection()
			: base()
		{
			Page.Width = Unit.Pixel(84);
			Date.Width = Unit.Pixel(90);
			Add(ID);
			Add(NoteTypeID);
			Add(ReadOnly);
			Add(CanDelete);
			Add(StapledToDocumentID);
			Add(Page);
			Add(Date);
			Add(NoteType);
			Add(Title);
			Add(Text);
			Add(AddedBy);
		}

		/// <summary>
		/// Converts a string identifier such as "NoteType" to the enum representation, if such
		/// exists.
		/// </summary>
		public static NoteColumnType ColumnTypeFromString(string str)
		{
			// Matching ignores case. Enum.Parse throws ArgumentException when the key has no
			// matching member, so every column key must be a NoteColumnType name.
			return (NoteColumnType)Enum.Parse(typeof(NoteColumnType), str, true);
		}
	}
}

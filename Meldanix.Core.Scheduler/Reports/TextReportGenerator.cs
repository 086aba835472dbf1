/*
 * Renders a tree of report items as plain text into an in-memory UTF-8 stream and returns it
 * rewound to the start. A header gives the title, the session user's display name and data source,
 * and the current time in the given zone. The items are then walked recursively and dispatched on
 * ItemType. Sections nest through the _sectionDepth counter. Tables pass over their rows twice,
 * once to size the columns and once to write them. Because _sectionDepth is instance state, one
 * instance should run only one Create at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.ProgressInfo;

namespace Meldanix.Core.Scheduler.Reports
{
	/// <summary>
	///  report generator that writes the report items out as plain text.
	/// </summary>
	internal class TextReportGenerator
	{
		private readonly Session _session;
		private readonly TimeZoneInfo _timeZoneInfo;
		private readonly String _reportTitle;
		/// <summary>
		/// Zero at top level; raised while a section's children are written, so only outermost
		/// sections get '=' rules.
		/// </summary>
		private long _sectionDepth;

		public TextReportGenerator ( Session session, TimeZoneInfo timeZoneInfo, String reportTitle )
		{
			_session = session;
			_timeZoneInfo = timeZoneInfo;
			_reportTitle = reportTitle;
		}

		/// <summary>
		/// Progress is reported once, with an empty message, before any writing. Cancellation is
		/// checked only after the whole report is written, so it stops the return but not the work.
		/// </summary>
		public Stream Create ( IEnumerable<ReportItemBase> reportItemList, System.Threading.CancellationToken cancellation, IProgress<TaskReportProgressInfo> progress )
		{
			/// note:  will be disposed by the caller
			MemoryStream memoryStream = new MemoryStream();
			if ( progress != null )
				progress.Report( new TaskReportProgressInfo( String.Empty ) );

			// leaveOpen keeps the memory stream usable after the writer is disposed; disposing the
			// writer flushes its buffer into the stream, which must happen before the rewind.
			using ( StreamWriter writer = new StreamWriter( memoryStream, Encoding.UTF8, 4096, leaveOpen: true ) )
			{
				WriteReportHeader( writer );
				Write( writer, reportItemList );
				cancellation.ThrowIfCancellationRequested();
			}
			memoryStream.Seek( 0, SeekOrigin.Begin );
			return memoryStream;
		}

		void WriteReportHeader ( StreamWriter writer )
		{
			writer.WriteLine( _reportTitle );
			writer.WriteLine( String.Format( "{0} - {1}", _session.User.DisplayName, _session.DataSourceName ) );
			// Convert.ToString formats the date with the current culture.
			writer.WriteLine( Convert.ToString( SchedulerCommonUtils.UTCToLocalDateTime( DateTime.UtcNow, _timeZoneInfo ) ) );
		}

		void Write ( StreamWriter writer, IEnumerable<ReportItemBase> itemList )
		{
			foreach ( ReportItemBase item in itemList )
			{
				// Item types with no case here are skipped without output.
				switch ( item.ItemType )
				{
					case ReportItemType.Section:
						Write( writer, (ReportItemSection)item );
						break;

					case ReportItemType.Group:
						Write( writer, (ReportItemGroup)item );
						break;

					case ReportItemType.NameValuePair:
						Write( writer, (ReportItemNameValue)item );
						break;

					case ReportItemType.List:
						Write( writer, (ReportItemList)item );
						break;

					case ReportItemType.Table:
						Write( writer, (ReportItemTable)item );
						break;

					case ReportItemType.BlankLine:
						writer.WriteLine();
						break;
				}
			}
		}

		void Write ( StreamWriter writer, ReportItemNameValue item )
		{
			writer.WriteLine( item.Name + ": " + item.Value );
		}

		void Write ( StreamWriter writer, ReportItemList list )
		{
			writer.WriteLine( list.Heading + ":" );
			foreach ( String item in list.Items )
			{
				writer.WriteLine( " - " + item );
			}
		}

		void Write ( StreamWriter writer, ReportItemGroup group )
		{
			// just write out a blank line between logical groups
			writer.WriteLine();
			Write( writer, group.Items );
		}

		/// <summary>
		/// A top-level section headed "Summary" writes a blank line, 80 '=' characters, "Summary:"
		/// and 80 more '='. A section inside it uses '-' instead. Groups don't change the depth.
		/// </summary>
		void Write ( StreamWriter writer, ReportItemSection section )
		{
			writer.WriteLine();

			// = for headers and - for subheaders
			char ch = ( _sectionDepth == 0 ) ? '=' : '-';
			writer.WriteLine( new string( ch, 80 ) );
			writer.WriteLine( section.Heading + ":" );
			writer.WriteLine( new string( ch, 80 ) );

			_sectionDepth++;
			Write( writer, section.Items );
			_sectionDepth--;
		}

		/// <summary>
		/// A table with no columns writes nothing, not even the blank line. Each cell's value
		/// function runs twice, once per pass, so widths match only if it returns the same text
		/// both times.
		/// </summary>
		void Write ( StreamWriter writer, ReportItemTable table )
		{
			if ( !table.Columns.Any() )
				return;

			ReportItemTableColumn[] columnList = table.Columns.ToArray();

			writer.WriteLine();

			int[] columnWidthList = new int[table.Columns.Count()];

			// calculate the column width amounts
			for ( int index = 0; index < table.Columns.Count(); index++ )
			{
				ReportItemTableColumn column = columnList[index];
				// A width starts at the heading length and grows to the longest value. For
				// example, heading "Id" with values "7" and "1234" gives 4.
				columnWidthList[index] = column.Heading.Length;
				foreach ( var row in table.Rows )
				{
					// As in the row loop below, a throwing value function counts as a blank cell.
					string value;
					try
					{ value = column.GetValueFunc( row ); }
					catch
					{ value = String.Empty; }
					columnWidthList[index] = Math.Max( columnWidthList[index], value.Length );
				}
			}

			// write the header
			StringBuilder sb = new StringBuilder();
			for ( int index = 0; index < table.Columns.Count(); index++ )
			{
				ReportItemTableColumn column = columnList[index];
				int width = columnWidthList[index];

				if ( sb.Length > 0 )
				{
					sb.Append( " | " );
				}

				string value = column.Heading.PadRight( width, ' ' );
				sb.Append( value );
			}

			// close off the line
			sb.Append( " |" );

			writer.WriteLine( sb.ToString() );
			// The dashes match the header line's length, trailing " |" included.
			writer.WriteLine( String.Empty.PadRight( sb.Length, '-' ) ); // -------------------------

			// preallocate this
			string[] columnValueList = new string[columnList.Length];

			// write the rows
			foreach ( var row in table.Rows )
			{
				// extract the values for the row
				for ( int fieldId = 0; fieldId < table.Columns.Count(); fieldId++ )
				{
					ReportItemTableColumn column = columnList[fieldId];
					String value;
					try
					{ value = column.GetValueFunc( row ); }
					catch
					{ value = String.Empty; }
					columnValueList[fieldId] = value;
				}

				WriteTableRow( writer, columnList, columnWidthList, columnValueList );
			}
		}

		/// <summary>
		/// With widths 4 and 5, a right-aligned "7" and a left-aligned "Alice" give "   7 | Alice
		/// |". That is 14 characters, the same as the header "Id   | Name  |", because each cell
		/// ends with " |" and a space separates cells.
		/// </summary>
		void WriteTableRow ( StreamWriter writer, ReportItemTableColumn[] columnList, int[] columnWidthList, string[] columnValueList )
		{
			StringBuilder sb = new StringBuilder();
			for ( int index = 0; index < columnWidthList.Count(); index++ )
			{
				ReportItemTableColumn column = columnList[index];
				int width = columnWidthList[index];
				string value = columnValueList[index];
				if ( column.RightAligned )
					value = value.PadLeft( columnWidthList[index], ' ' );
				else
					value = value.PadRight( columnWidthList[index], ' ' );

				if ( sb.Length > 0 )
				{
					sb.Append( " " );
				}
				sb.Append( value );
				sb.Append( " |" );
			}

			writer.WriteLine( sb.ToString() );
		}
	}
}

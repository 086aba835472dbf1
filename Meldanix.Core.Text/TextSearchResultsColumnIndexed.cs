/*
 * Serves search hits by walking a column index instead of parsing the document text. The
 * constructor opens the index for the rendition's document and column range, then positions it at
 * the search string. Each move returns a ColumnIndexRecord, which the parser turns into page, line
 * and horizontal position before TextSearchItem builds the hit. The class is its own enumerator,
 * so enumeration and GetNextHit/GetPreviousHit advance one shared cursor.
 */
using System;
using Meldanix.Drawing;
using System.Collections.Generic;
using System.Collections;

namespace Meldanix.Core.Text
{
	/// <summary>
	/// The value returned by a <c>TextSearchResults</c> instance when searching with a startup index.
	/// </summary>
	internal class TextSearchResultsColumnIndexed : TextSearchResults, IEnumerator<ITextSearchItem>
	{
		internal TextSearchResultsColumnIndexed(Session session, ITextDocumentParser parser, 
			TextSearchProperties properties, DocumentTypeProperties dtProps) : 
			base(session, parser, properties, dtProps)
		{
            // Get Column Index polymorphic object
			_columnIndex = ColumnIndex.GetColumnIndex(_session, properties.ColumnIndexName, 
				properties.Rendition.Document.ID, properties.ColumnStart, 
				(properties.ColumnEnd != int.MaxValue ? properties.ColumnEnd : 0));
			_columnIndex.Open();
			_columnIndex.MoveFirst(SearchString);
		}

		public override ITextSearchItem GetNextHit ()
		{
			return createTextSearchItem (_columnIndex.MoveNext ());
		}
		
		public override ITextSearchItem GetPreviousHit ()
		{
			return createTextSearchItem (_columnIndex.MovePrevious ());
		}
		
		private TextSearchItem createTextSearchItem (ColumnIndexRecord cir)
		{
			// A null record ends the walk: Current becomes null and MoveNext returns false.
			if (cir == null)
				_currentItem = null;
			else
			{
                long calculatedLine;
                long calculatedPage;
                long calculatedXPos;
				
				string trimmedLine = Parser.GetPageRelativeCoordinatesForColumnIndex (cir, out calculatedPage, 
					out calculatedLine, out calculatedXPos);

                CurrentPage = calculatedPage;
				CurrentLine = calculatedLine;
				// The parser's X position is passed as the hit index, and the search string's
				// length as the hit length.
				_currentItem = TextSearchItem.CreateTextSearchItem (_session, calculatedXPos, TextSearchProps.SearchString.Length,
					trimmedLine, CurrentPage, CurrentLine, DocTypeProps, TextSearchProps, TextSearchProps.SearchString);
			}
			return _currentItem;
		}	

		/// <summary>
		/// Returns this instance rather than a new enumerator, so concurrent enumerations share one
		/// position; Reset moves it back to the first match.
		/// </summary>
		public override IEnumerator<ITextSearchItem> GetEnumerator ()
		{
			return this;
		}
		
		public ITextSearchItem Current
		{
			get {return _currentItem;}
		}
		
		object IEnumerator.Current
		{
			get {return _currentItem;}
		}
		
		public bool MoveNext ()
		{
			return (GetNextHit () != null);
		}
		
		public void Reset ()
		{
			_currentItem = null;
			_columnIndex.MoveFirst (SearchString);
		}

		private ColumnIndex _columnIndex;
		private TextSearchItem _currentItem;
	}
}

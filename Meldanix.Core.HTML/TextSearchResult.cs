/*
 * Loads an HTML stream as UTF-8 and reports, as one hit on page 0, whether the search string
 * occurs anywhere in the inner text of the body element. HTMLTextSearchResults runs the search and
 * creates HTMLTextSearchItem objects, which carry only the search string and the page number. The
 * results object is also its own generic enumerator: GetEnumerator returns this, MoveNext calls
 * GetNextHit, and Current returns the hit stored in _current. Because nothing clears _current,
 * enumeration yields the hit at most once per object.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using HtmlAgilityPack;
using System.Security.Permissions;
using Meldanix.Common.Forms;

namespace Meldanix.Core.HTML {

	/// <summary>
	/// This class is used to search through the HTML document and compare it to what we wanted.
	/// </summary>
	internal class HTMLTextSearchItem : ITextSearchItem {
		/// <summary>
		/// Stored as long although the constructor takes an Int32, so Page can return it directly
		/// as Int64?.
		/// </summary>
		private long _page;
		private string _searchString;

		internal HTMLTextSearchItem(Int32 page, string searchString) {
			_page = page;
			_searchString = searchString;
		}


		/*
		 ***********************************************************************
		 *										*
		 *      		Public implementations ITextSearchItem		*
		 *										*
		 ***********************************************************************
		 */
		public string SearchString { get { return _searchString; } }
		public Int64? Page { get { return _page; } }
		/// <summary>
		/// The search only tells whether the body contains the string, not where it is, so every
		/// position, size and text field is null.
		/// </summary>
		public Int64? Line { get { return null; } }
		public Int64? LineIndex { get { return null; } }
		public Int64? Length { get { return null; } }
		public string LineText { get { return null; } }
		public Int64? XPos { get { return null; } }
		public Int64? YPos { get { return null; } }
		public Int64? SizeX { get { return null; } }
		public Int64? SizeY { get { return null; } }
	} // end HTMLTextSearchItem class declaration



	/// <summary>
	/// The collections of text search items.
	/// </summary>
	internal class HTMLTextSearchResults : ITextSearchResults, IEnumerator<ITextSearchItem> {
		private HTMLDocument _Document;
		private HtmlNode _range;
		private string _searchString;
		private HTMLTextSearchItem _current;

		internal HTMLTextSearchResults(Stream stream, string searchString) {
			_searchString = searchString;
			// Load the file.
			_Document = new HTMLDocument( stream, Encoding.UTF8 );
			// GetNextHit reads InnerText from this node, so the document is expected to contain a
			// body element.
			_range = _Document.Document.DocumentNode.SelectSingleNode("//body");
		}

		public ITextSearchItem GetNextHit() {
			// InnerText joins the text of all descendant nodes, and Contains compares ordinally
			// and case-sensitively, so searching "Total" does not match "total".
			if(_range.InnerText.Contains(_searchString)) {
				// Each matching call builds a new item and stores it in _current, so calling
				// GetNextHit directly keeps reporting the same hit.
				return _current = new HTMLTextSearchItem(0, _searchString);
			}

			return null;
		}

		public ITextSearchItem GetPreviousHit() {
			return null;
		}

		public IEnumerator<ITextSearchItem> GetEnumerator() {
			return this;
		}

		IEnumerator IEnumerable.GetEnumerator() {
			throw new Exception( "The method or operation is not implemented." );
		}

		/*
		 ***********************************************************************
		 *									*
		 *			IEnumerator<ITextSearchItem> 		*
		 *									*
		 ***********************************************************************
		 */
		public ITextSearchItem Current {
			get { return _current; }
		}

		object IEnumerator.Current {
			get { throw new Exception( "The method or operation is not implemented." ); }
		}

		public bool MoveNext() {
			// The body yields at most one hit, so moving on succeeds only before it has been found.
			return _current == null && GetNextHit() != null;
		}

		public void Reset() {
		}

		/*
		 *******************************************************
		 * 							*
		 *	    Dispose Common Code 			*
		 *							*
		 *******************************************************
		 */
		private bool _isDisposed = false;

		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		~HTMLTextSearchResults() {
			Dispose( false );
		}


		/// <summary>
		/// Dispose(true) and the finalizer's Dispose(false) both only mark the object as disposed;
		/// nothing is released here.
		/// </summary>
		protected virtual void Dispose( bool isDisposing ) {
			if ( !_isDisposed ) {
				_isDisposed = true;
			}
		}

        #region ITextSearchResults Members


		public Int64? ReportDocumentID {
			get {
				throw new NotImplementedException();
			}
		}

		#endregion
	}// end HTMLTextSearchResults class declaration
}// end Meldanix.Core.HTML namespace declaration

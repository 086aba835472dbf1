using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Core.Text
{
	/// <summary>
	/// A result set from a text search.  
	/// </summary>
	public abstract class TextSearchResults : ITextSearchResults
	{	
		/// <summary>
		/// Creates the results for a text search
		/// </summary>
		/// <param name="session">A valid <c>Session</c> instance</param>
		/// <param name="parser">Pass a valid document text parser</param>
		/// <param name="tsProps">Properties based on the current settings of the Document Text Search Control</param>
		/// <param name="dtProps">The properties of the <c>Rendition</c>'s <c>DocumentType</c></param>
		/// <returns>An instatiated <c>TextSearchResults</c></returns>
		internal static TextSearchResults CreateTextSearchResults (Session session,
			ITextDocumentParser parser, TextSearchProperties tsProps, DocumentTypeProperties dtProps)
		{
			// Column index search reads from the index; otherwise the parser reads the text
			// without decompressing it.
			TextSearchResults results;

			if (tsProps.UseColumnIndex)
				results = new TextSearchResultsColumnIndexed(session, parser, tsProps, dtProps);
			else
			{
				// Decompression is switched off before the parsed search starts.
				parser.Decompress = false;
				results = new TextSearchResultsParsed(session, parser, tsProps, dtProps);
			}
			return results;
		}
		
		/// <summary>
		/// Like CreateTextSearchResults, but a parsed search also gives back a report generator for
		/// the given document; an indexed search always gives null.
		/// </summary>
		internal static TextSearchResults CreateExternalTextSearchResults(Session session,
			ITextDocumentParser parser, TextSearchProperties tsProps, DocumentTypeProperties dtProps, long docID,
			out ExternalReportResultsGenerator report)
		{
			TextSearchResults results;
			if (tsProps.UseColumnIndex)
			{
				report = null;
				results = new TextSearchResultsColumnIndexed(session, parser, tsProps, dtProps);
			}
			else
			{
				parser.Decompress = false;
				results = new TextSearchResultsParsed (session, parser, tsProps, dtProps, docID, out report);
				
			}
			return results;
		}
		
		internal TextSearchResults(Session session, ITextDocumentParser parser, TextSearchProperties properties, 
			DocumentTypeProperties dtProps)
		{	
			_session = session;
            Parser = parser;
			TextSearchProps = properties;
			DocTypeProps = dtProps;
		}

        /// <summary>
        /// Gets the document type properties.
        /// </summary>
        /// <value>The document type properties.</value>
        internal DocumentTypeProperties DocTypeProps { get; private set; }

        /// <summary>
        /// Gets the text search properties.
        /// </summary>
        /// <value>The text search properties.</value>
        internal TextSearchProperties TextSearchProps { get; private set; }

        internal ITextDocumentParser Parser
		{ 
			get {return _parser;}
			set {_parser = value;}
		}

		/// <summary>
		/// Get or set the text to search for
		/// </summary>
		protected string SearchString
		{
			get {return TextSearchProps.SearchString;}
			set {TextSearchProps.SearchString = value;}
		}
		
		/// <summary>
		/// Gets the page number of the item currently being returning
		/// </summary>
		protected long CurrentPage
		{
			get {return _currentPage;}
			set {_currentPage = value;}
		}
		
		/// <summary>
		/// Gets the line number (on the current page) of the item currently being returned
		/// </summary>
		protected long CurrentLine
		{
			get {return _currentLine;}
			set {_currentLine = value;}
		}
		
		/// <summary>
		/// Gets/Sets the docID for Text Search Reports
		/// </summary>
		public long? ReportDocumentID
		{
			get
			{
				return _reportDocumentID;
			}
			set
			{
				_reportDocumentID = value;
			}
		}
		
		/// <summary>
		/// Implementation of the <c>System.IDisposable</c> interface
		/// </summary>
		public void Dispose ()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Override points: releases any <c>ITextDocumentParser</c> objects owned by this instance
		/// </summary>
		/// <param name="isDisposing"></param>
		protected virtual void Dispose (bool isDisposing)
		{
			if (!_isDisposed)
			{
				if (isDisposing && Parser != null)
				{
					Parser.Dispose();
				}
				_isDisposed = true;
			}
		}
		
		System.Collections.IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator();
		}
		/// <summary>
		/// Each returns null when no more hits lie in that direction.
		/// </summary>
		public abstract ITextSearchItem GetNextHit ();
		public abstract ITextSearchItem GetPreviousHit ();
		public abstract System.Collections.Generic.IEnumerator<ITextSearchItem> GetEnumerator();

		long _currentPage;
		long _currentLine;
		ITextDocumentParser _parser;
		/// <summary>
		/// The current session
		/// </summary>
		protected Session _session;
		bool _isDisposed;
		protected long? _reportDocumentID;
	}
}

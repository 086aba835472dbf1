using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for a <see cref="ScanQueue.PointAndShootIndexing">ScanQueue.PointAndShootIndexing</see> event.
	/// </summary>
	public class ScanQueuePointAndShootIndexingEventArgs : EventArgs, IStatusMessageEventArgs
	{
		#region Private Fields

		/// <summary>
		/// Kept so the keyword records can be loaded lazily on first access rather than when the
		/// event is raised.
		/// </summary>
		private readonly Application _app;
		/// <summary>
		/// Only the ID is held. The document is looked up again on first read of
		/// ExistingKeywordRecords.
		/// </summary>
		private readonly long _documentID;
		/// <summary>
		/// Starts at Continue, so a script that never sets ScriptResult lets processing go on.
		/// </summary>
		private ScanQueuePointAndShootIndexingScriptResult _scriptResult = ScanQueuePointAndShootIndexingScriptResult.Continue;
		/// <summary>
		/// Stays null until ExistingKeywordRecords is first read, then holds the loaded list for
		/// later reads.
		/// </summary>
		private KeywordRecordList _existingKeywordRecords;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePointAndShootIndexingEventArgs"/> class.
		/// </summary>
		/// <param name="app"><see cref="Application"/> object.</param>
		/// <param name="scanQueue">Scan queue.</param>
		/// <param name="documentID">Document identifier.</param>
		/// <param name="keywordPanel">Keyword panel.</param>
		/// <param name="keywordType">Keyword type.</param>
		/// <param name="fieldText">Field text.</param>
		internal ScanQueuePointAndShootIndexingEventArgs(Application app, ScanQueue scanQueue, long documentID, IndexKeywordPanel keywordPanel, KeywordType keywordType, string fieldText)
		{
			this._app = app;
			this.ScanQueue = scanQueue;
			this._documentID = documentID;
			this.KeywordPanel = keywordPanel;
			this.KeywordType = keywordType;
			this.FieldText = fieldText;
			this.StatusMessage = new StatusMessage();
			// Results starts with the loaded field text, so a script that never calls SetFieldText
			// leaves the value unchanged.
			this.Results = new ScanQueuePointAndShootIndexingEventResults(fieldText);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the <see cref="KeywordRecordList"/> for the document.
		/// </summary>
		public KeywordRecordList ExistingKeywordRecords
		{
			get
			{
				// The lookup runs only on the first read. Later reads return the same list, even
				// if the document changes in the meantime.
				if (_existingKeywordRecords == null)
				{
					// An indexed document is tried first. Its keywords are loaded with it, so
					// KeywordRecords can be read without another fetch.
					Document doc = _app.Core.GetDocumentByID(_documentID, DocumentRetrievalOptions.LoadKeywords);
					if (doc != null)
					{
						_existingKeywordRecords = doc.KeywordRecords;
					}
					else
					{
						// Falls back to the unindexed document when no indexed document has this
						// ID.
						var unindexedDoc = UnindexedDocument.FromID(_app, _documentID);
						// With neither document found, an empty list is used. Callers never get
						// null, and the lookup is not repeated.
						_existingKeywordRecords = unindexedDoc != null ? unindexedDoc.KeywordRecords : new KeywordRecordList();
					}
				}

				return _existingKeywordRecords;
			}
		}

		/// <summary>
		/// Gets the field text that was loaded from the database.
		/// </summary>
		public string FieldText { get; }

		/// <summary>
		/// Gets the index keyword panel.
		/// </summary>
		public IndexKeywordPanel KeywordPanel { get; }

		/// <summary>
		/// Gets the keyword type that is currently being indexed.
		/// </summary>
		public KeywordType KeywordType { get; }

		/// <summary>
		/// Gets the results.
		/// </summary>
		/// <remarks>Modifying the results object will update the field value on index.</remarks>
		public ScanQueuePointAndShootIndexingEventResults Results { get; }

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; }

		/// <summary>
		/// Gets or sets the script result.
		/// </summary>
		/// <value>
		/// The script result. Default is <see cref="ScanQueuePointAndShootIndexingScriptResult.Continue"/>.
		/// </value>
		/// <exception cref="ArgumentNullException">When value is null.</exception>
		public ScanQueuePointAndShootIndexingScriptResult ScriptResult
		{
			get { return this._scriptResult; }
			set
			{
				// Null is rejected so the service always has a result to act on.
				if (value == null)
				{
					throw ArgumentExceptions.ObjectNull("value");
				}
				
				this._scriptResult = value;
			}
		}

		/// <summary>
		/// Gets the StatusMessage. Changes to this will not be seen on the UI.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Determines whether the current field text is valid.
		/// </summary>
		/// <returns>True if the field is valid; otherwise, false.</returns>
		/// <exception cref="InvalidOperationException">When <see cref="KeywordType"/> is null.</exception>
		public bool IsFieldTextValid()
		{
			// Validation needs a keyword type. Without one the caller gets an exception rather
			// than a false result.
			if (KeywordType == null)
			{
				throw new InvalidOperationException("Can't validate FieldText: KeywordType is null");
			}

			// Checks the text as it was loaded, not any value set later through
			// Results.SetFieldText.
			return _app.Core.ValidateKeywordValue(KeywordType, FieldText);
		}

		#endregion
	}
}

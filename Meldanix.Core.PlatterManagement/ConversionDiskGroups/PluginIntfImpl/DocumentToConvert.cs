using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.Keywords;
using Meldanix.PlatterManagement.DataObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl
{
	/// <summary>
	/// Implementation of <see cref="IDocumentToConvert"/>.
	/// </summary>
	internal class DocumentToConvert : IDocumentToConvert
	{
		private ConversionDocumentInfo _documentInfo;
		private Document _document;
		private List<ISourceFileInfo> _filesToConvert;
		private List<INoteData> _notes;

		internal DocumentToConvert(ConversionDocumentInfo documentInfo, Diskgroup diskgroup, List<ISourceFileInfo> filesToConvert)
		{
			_documentInfo = documentInfo;
			_filesToConvert = filesToConvert;
			// When only files are needed, the document is never read, so _document stays null and
			// every accessor below must check CDGOnlyNeedsFiles before touching it.
			if (!_documentInfo.OnlyNeedsFiles)
			{
				_document = _documentInfo.Document;
			}
			ConversionDiskGroupID = diskgroup.ID;
			CDGDoNotStore = diskgroup.ConversionDiskGroupDoNotStore;
			CDGOnlyNeedsFiles = _documentInfo.OnlyNeedsFiles;
			if (!_documentInfo.OnlyNeedsFiles)
			{
				// Notes are loaded once here, not on each read of Notes, so later note changes on
				// the document are not seen.
				_notes = NoteDataFactory.GetAllNotes(_document);
			}
			else
			{
				_notes = new List<INoteData>();
			}
		}

		/// <summary>
		/// Returns the ID of the conversion disk group
		/// </summary>
		public long ConversionDiskGroupID { get; }

		/// <summary>
		/// Returns a Boolean if the file will not be stored back into the document (only processed)
		/// </summary>
		public bool CDGDoNotStore { get; }

		/// <summary>
		/// Returns a Boolean if the disk group only needs files (not keywords, notes, etc)
		/// </summary>
		public bool CDGOnlyNeedsFiles { get; }

		/// <summary>
		/// Gets the Document ID for the document.
		/// </summary>
		public long DocumentID
		{
			get
			{
				// Zero stands for "no document" in files-only mode; callers should not treat it as
				// a real ID.
				if (CDGOnlyNeedsFiles)
				{
					return 0;
				}
				return _document.ID;
			}
		}

		/// <summary>
		/// Gets the batch ID of the document.
		/// </summary>
		public long BatchID
		{
			get
			{
				if (CDGOnlyNeedsFiles)
				{
					return 0;
				}
				return _document.BatchID;
			}
		}

		/// <summary>
		/// Gets the date the document was created/stored
		/// </summary>
		public DateTime DateStored
		{
			get
			{
				if (CDGOnlyNeedsFiles)
				{
					// Files-only mode returns DateTime.MinValue (0001-01-01), not the current
					// date.
					return new DateTime();
				}
				return _document.DateStored;
			}
		}

		/// <summary>
		/// Gets the date specific to the document
		/// </summary>
		public DateTime DocumentDate
		{
			get
			{
				if (CDGOnlyNeedsFiles)
				{
					return new DateTime();
				}
				return _document.DocumentDate;
			}
		}
		/// <summary>
		/// Gets the Document Type ID for the document.
		/// </summary>
		public long DocumentTypeID
		{
			get
			{
				if (CDGOnlyNeedsFiles)
				{
					return 0;
				}
				return _document.DocumentTypeID;
			}
		}
		/// <summary>
		/// Gets the Document Type Group ID for the document.
		/// </summary>
		public long DocumentTypeGroupID
		{
			get
			{
				if (CDGOnlyNeedsFiles)
				{
					return 0;
				}
				return _document.DocumentTypeGroupID;
			}
		}

		/// <summary>
		/// Returns the indexed value of a keyword type that might be in the document.
		/// </summary>
		/// <param name="keywordTypeID">The Keyword Type ID.</param>
		/// <returns>The value of the indexed keyword if present in the document; otherwise NULL</returns>
		public string GetKeywordValueOfType(long keywordTypeID)
		{
			if (CDGOnlyNeedsFiles)
			{
				return null;
			}
			KeywordType keywordType = KeywordType.FromID(_document.Session.DataSourceName, keywordTypeID);
			if (keywordType == null)
			{
				// An unknown keyword type throws even though a missing keyword value returns null,
				// so callers can tell a bad ID from an absent value.
				throw new Exception($"Unknown keyword type {keywordTypeID}");
			}
			IEnumerable<Meldanix.Common.Core.Keywords.Keyword> keywords = _document.GetKeywordsOfType(keywordType);
			if (keywords == null)
			{
				return null;
			}
			// Only the first value is returned when the document holds several of this type.
			return keywords.FirstOrDefault()?.NormalizedString;
		}

		/// <summary>
		/// Returns the indexed value(s) of a keyword type that might be in the document.
		/// </summary>
		/// <param name="keywordTypeID">The Keyword Type ID.</param>
		/// <returns>The value(s) of the indexed keyword there are; otherwise an empty list</returns>
		public IReadOnlyList<string> GetKeywordValuesOfType(long keywordTypeID)
		{
			if (CDGOnlyNeedsFiles)
			{
				return new List<string>();
			}
			KeywordType keywordType = KeywordType.FromID(_document.Session.DataSourceName, keywordTypeID);
			if (keywordType == null)
			{
				throw new Exception($"Unknown keyword type {keywordTypeID}");
			}
			IEnumerable<Meldanix.Common.Core.Keywords.Keyword> keywords = _document.GetKeywordsOfType(keywordType);
			// Both a null keyword set and no matching keywords give an empty list, never null.
			return (keywords?.Select(k => k.NormalizedString).ToList()) ?? new List<string>();
		}

		/// <summary>
		/// Returns the Notes attached to the document
		/// </summary>
		public IReadOnlyList<INoteData> Notes
		{
			get
			{
				return _notes;
			}
		}

		/// <summary>
		/// A list of the files that need converting for this document.
		/// </summary>
		public IReadOnlyList<ISourceFileInfo> FilesToConvert
		{
			get
			{
				return _filesToConvert;
			}
		}
	}
}

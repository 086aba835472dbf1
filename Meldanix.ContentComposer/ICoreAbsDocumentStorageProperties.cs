/*
 * Settable values for storing a document: document type, file type, an optional date and keyword
 * records.
 */
using System;
using Meldanix.Keywords;

namespace Meldanix.ContentComposer
{
	public interface ICoreAbsDocumentStorageProperties
	{
		IDocumentType DocumentType { get; set; }

		IFileType FileType { get; set; }

		DateTime? DocumentDate { get; set; }

		ICoreObjectList<IKeywordRecord> KeywordRecords { get; set; }
	}
}

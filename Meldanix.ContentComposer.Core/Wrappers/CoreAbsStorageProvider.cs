/*
 * Stores a new document through a StorageProvider, first turning the abstract storage properties
 * into a concrete DocumentStorageProperties.
 */
using Meldanix.Core;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class CoreAbsStorageProvider : ICoreAbsStorageProvider
	{
		private readonly StorageProvider _storageProvider;

		public CoreAbsStorageProvider( StorageProvider storageProvider )
		{
			_storageProvider = storageProvider;
		}

		public IDocument StoreNewDocument( IPageData pd, ICoreAbsDocumentStorageProperties props )
		{
			// Each field is copied into a new DocumentStorageProperties. The concrete types are
			// recovered by casting, so only the core DocumentType, FileType and KeywordRecord
			// types are accepted.
			DocumentStorageProperties docProps = new DocumentStorageProperties();
			docProps.DocumentProperties.DocumentType = (DocumentType) props.DocumentType;
			docProps.SystemProperties.FileType = ( FileType )props.FileType;
			docProps.SystemProperties.DocumentDate = props.DocumentDate;
			KeywordRecordList keywordRecords = new KeywordRecordList();
			// KeywordRecords must not be null here, since foreach enumerates it. An empty list
			// stores the document with no keyword records.
			foreach( var record in props.KeywordRecords )
			{
				keywordRecords.Add( (KeywordRecord)record );
			}
			docProps.KeywordProperties.KeywordRecords = keywordRecords;

			return _storageProvider.StoreNewDocument( ( PageData )pd, docProps );
		}
	}
}

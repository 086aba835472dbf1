/*
 * Steps for building a document, where each interface exposes only the next allowed call. The
 * caller sets the document, then the document type, either given or taken from the document. Next
 * comes the file type, either given or taken from the document type, and then the keyword records
 * or none. Optional settings may follow in any order before Execute returns the Document.
 */
namespace Meldanix.Disconnected.Core.Storage.Wizard
{
	internal interface INextSetDocument
	{
		INextSetDocumentTypeWithDocumentAsAnOption WithDocument( Document document );
	}

	internal interface INextSetDocumentType
	{
		INextSetFileType WithDocumentType( DocumentType documentType );
	}

	internal interface INextSetDocumentTypeWithDocumentAsAnOption : INextSetDocumentType
	{
		/// <summary>
		/// Offered only after WithDocument, because this step takes the type from that document.
		/// </summary>
		INextSetFileType WithDocumentTypeFromDocument
		{
			get;
		}
	}

	internal interface INextSetFileType
	{
		INextSetKeywordRecords WithFileType( FileTypeDataObject fileType );
		INextSetKeywordRecords WithFileTypeFromDocumentType
		{
			get;
		}
	}

	internal interface INextSetKeywordRecords
	{
		IOptionalPropertiesOrExecute WithKeywordRecords(
			Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList );
		IOptionalPropertiesOrExecute WithNoKeywords
		{
			get;
		}
	}

	internal interface IOptionalPropertiesOrExecute
	{
		IOptionalPropertiesOrExecute PreventUpdateEventCreation();
		IOptionalPropertiesOrExecute UsingPageData( Meldanix.Core.PageData pageData );
		IOptionalPropertiesOrExecute UsingPageDataList( Meldanix.Core.PageDataList pageDataList );
		Document Execute();
	}
}

/*
 * Fluent builder that collects storage settings step by step and then hands them to
 * DocumentStorageProvider. Each factory method fixes the action and returns the wizard behind the
 * interface for its first step. A new document starts with the document type; overwrite and append
 * start with the target document. Every step writes into one shared DocumentStorageProperties and
 * returns the same instance. The interface each step returns sets the order: document, document
 * type, file type, keywords, then optional settings and Execute.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;

namespace Meldanix.Disconnected.Core.Storage.Wizard
{
	internal sealed class DocumentStorageWizard : 
		INextSetDocumentType, 
		INextSetFileType, 
		INextSetKeywordRecords, 
		IOptionalPropertiesOrExecute,
		INextSetDocument,
		INextSetDocumentTypeWithDocumentAsAnOption
	{
		private enum Action
		{
			None = 0,
			CreateNew,
			Overwrite,
			Append
		}

		private readonly Action _action;
		private readonly DocumentStorageProvider _provider = new DocumentStorageProvider();
		private readonly DocumentStorageProperties _properties = new DocumentStorageProperties();
		/// <summary>
		/// Stays null unless UsingPageData or UsingPageDataList is called; a later call replaces
		/// the earlier list.
		/// </summary>
		private PageDataList _pageDataList;

		private DocumentStorageWizard(Action action)
		{
			_action = action;
		}

		internal static INextSetDocumentType StoreNewDocument()
		{
			return new DocumentStorageWizard(Action.CreateNew);
		}

		public static INextSetDocument StoreDocumentOverwrite()
		{
			return new DocumentStorageWizard(Action.Overwrite);
		}

		internal static INextSetDocument StoreDocumentAppend()
		{
			return new DocumentStorageWizard(Action.Append);
		}

		INextSetFileType INextSetDocumentType.WithDocumentType(DocumentType documentType)
		{
			Guard.VerifyArgumentNotNull(documentType);

			_properties.DocumentType = documentType;

			return this;
		}

		INextSetKeywordRecords INextSetFileType.WithFileType(FileTypeDataObject fileType)
		{
			Guard.VerifyArgumentNotNull(fileType);

			_properties.FileType = fileType;

			return this;
		}

		INextSetKeywordRecords INextSetFileType.WithFileTypeFromDocumentType
		{
			get
			{
				// Requires WithDocumentType or WithDocumentTypeFromDocument to have run first,
				// because the file type is copied from the chosen document type.
				Guard.VerifyArgumentNotNull(_properties.DocumentType);

				_properties.FileType = _properties.DocumentType.FileType;

				return this;
			}
		}

		IOptionalPropertiesOrExecute INextSetKeywordRecords.WithKeywordRecords(KeywordRecordList keywordRecordList)
		{
			Guard.VerifyArgumentNotNull(keywordRecordList);

			_properties.KeywordRecords = keywordRecordList;

			return this;
		}

		IOptionalPropertiesOrExecute INextSetKeywordRecords.WithNoKeywords
		{
			get
			{
				// Uses an empty list rather than null, so KeywordRecords is never null after
				// either keyword step.
				_properties.KeywordRecords = new KeywordRecordList();

				return this;
			}
		}

		IOptionalPropertiesOrExecute IOptionalPropertiesOrExecute.PreventUpdateEventCreation()
		{
			_properties.PreventUpdateEventCreation = true;

			return this;
		}

		IOptionalPropertiesOrExecute IOptionalPropertiesOrExecute.UsingPageData(PageData pageData)
		{
			Guard.VerifyArgumentNotNull(pageData);

			_pageDataList = new PageDataList { pageData };

			return this;
		}

		IOptionalPropertiesOrExecute IOptionalPropertiesOrExecute.UsingPageDataList(PageDataList pageDataList)
		{
			Guard.VerifyArgumentNotNull(pageDataList);

			_pageDataList = pageDataList;

			return this;
		}

		Document IOptionalPropertiesOrExecute.Execute()
		{
			switch (_action)
			{
				case Action.CreateNew:
					return _provider.StoreNewDocument(_pageDataList, _properties);

				case Action.Overwrite:
					return _provider.StoreDocumentOverwrite(_pageDataList, _properties);

				case Action.Append:
					return _provider.StoreDocumentAppend(_pageDataList, _properties);

				default:
					// Reached only for Action.None, which no factory method uses.
					throw new NotSupportedException("No storage action was specified.");
			}
		}

		INextSetDocumentTypeWithDocumentAsAnOption INextSetDocument.WithDocument(Document document)
		{
			Guard.VerifyArgumentNotNull(document, "document");

			_properties.Document = document;

			// Only an append sets CopyPagesFromDocument; an overwrite leaves it at its default.
			if (_action == Action.Append)
			{
				_properties.CopyPagesFromDocument = true;
			}

			return this;
		}

		INextSetFileType INextSetDocumentTypeWithDocumentAsAnOption.WithDocumentTypeFromDocument
		{
			get
			{
				Guard.VerifyArgumentNotNull(_properties.Document, "document");

				// Takes the type from the target document and casts it to the concrete
				// DocumentType.
				_properties.DocumentType = (DocumentType)_properties.Document.DocumentType;

				return this;
			}
		}
	}
}

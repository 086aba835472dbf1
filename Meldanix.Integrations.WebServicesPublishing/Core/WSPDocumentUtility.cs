using System;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.Configuration;

using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Applications.Web.Security;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.Server;
using Meldanix.Common;
using Meldanix.Applications.Web.ConfigSections;
using FenteLor;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
	public static class WSPDocumentUtility
	{
		internal const string DOCUMENT_PROPERTIES = "DocumentProperties";
		internal const string DOCUMENT_HANDLE = "documentHandle";
		internal const string DOC_NAME = "docName";
		internal const string DOC_TYPE_NAME = "docTypeName";
		internal const string DOC_TYPE_NUMBER = "docTypeNumber";
		internal const string DOC_DATE = "docDate";
		internal const string DATE_STORED = "dateStored";
		internal const string DOC_STATUS = "docStatus";

		internal const string KEYWORDS = "Keywords";
		internal const string MULTI_INSTANCE_KEYWORD_GROUP = "Multi_Instance_Keyword_Group";
		internal const string SINGLE_INSTANCE_KEYWORD_GROUP = "Single_Instance_Keyword_Group";
		internal const string STANDALONE = "StandAlone";
		internal const string REPEATED = "Repeated";
		internal const string FIELDS = "Fields";
		internal const string MIMETYPE = "mimeType";

		internal const string PROPERTIES = "Properties";
		internal const string PROPERTY = "Property";
		internal const string NAME = "Name";
		internal const string VALUE = "Value";

		internal const string DOCPOP_URL = "docpopURL";
		internal const string DOC_BYTES = "documentBytes";

		internal const string ATTACHMENTS = "Attachments";
		internal const string ATTACHMENT = "Attachment";
		internal const string FILEEXTENSIONPDF = "pdf";

		/// <summary>
		/// Read once per app domain, so config changes need a restart; a missing setting becomes
		/// empty and later makes getDocPopURL throw.
		/// </summary>
		static string _virtualRoot = ConfigurationManager.AppSettings["AppNetDirectory"] ?? string.Empty;
		/// <summary>
		/// Loaded once when the class is first used; a missing key becomes empty and only matters
		/// when checksums are enabled.
		/// </summary>
		static string _checkSumKey = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().ChecksumKey.Value ?? string.Empty;
		static bool _enableChecksum = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().EnableChecksum.Value;
		static bool _enableLegacyChecksumCreation = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().EnableLegacyChecksumCreation.Value;

		/// <summary>
		/// Only the failure, update and no-change codes are set in this file.
		/// </summary>
		public enum DocumentUpdateResultCode
		{
			UPDATE_FAILED		= -1,
			UPDATE_NOCHANGE		= 0,
			UPDATE_UPDATED		= 1,
			DOCUMENTLOCKED		= 2
		}


		/// <summary>
		/// Extract document URL
		/// </summary>
		/// <param name="session"></param>
		/// <param name="documentHandle"></param>
		/// <returns></returns>
		public static string ExtractDocumentURL(Session session, long documentHandle)
		{
			var doc = Document.FromID(session, documentHandle);
			EISServiceUtil.VerifyArgumentNotNull<Document>(doc, "Document", documentHandle);
			// The document is loaded only to prove it exists; the link is built from the handle
			// alone.
			return (getDocPopURL(session, documentHandle, _virtualRoot));
		}

		public static string getDocPopURL(Session session, long documentHandle, string virtualRoot)
		{
			StringBuilder docPopURL = new StringBuilder();
			string queryString = string.Format("docid={0}", documentHandle.ToString());

			//DocPop URL Generation
			if ((virtualRoot != null) && (!virtualRoot.StartsWith("[virtualRoot]", true, System.Globalization.CultureInfo.InvariantCulture)))
			{
				docPopURL.Append(virtualRoot);

				if (!(virtualRoot.EndsWith(@"/")))
				{
					docPopURL.Append(@"/");
				}

				docPopURL.Append(@"docpop/docpop.aspx?");
				docPopURL.Append(queryString);
			}
			else
			{
				// virtualRoot is not set !
				throw new Exception("AppNetDirectory is undefined. Please check the settings in Web.config.");
			}

			if (_enableChecksum)
			{
				if (String.IsNullOrWhiteSpace(_checkSumKey))
				{
					throw new ConfigurationErrorsException("ChecksumKey is not configured, please add the appropriate key for Pop Integrations.");
				}
				// The checksum covers only "docid=N", not the root, so the signature does not
				// change with the host.
				ChecksumCreator checkSumURLCreator = new ChecksumCreator(queryString, _checkSumKey);
				docPopURL.Append("&chksum=");
				if (_enableLegacyChecksumCreation)
				{
					// Legacy mode passes 1 to the checksum creator instead of using its default
					// form; the link is verified with whichever form was chosen.
					docPopURL.Append(checkSumURLCreator.CreateChecksum(1));
				}
				else
				{
					docPopURL.Append(checkSumURLCreator.CreateChecksum());
				}
			}
			return (docPopURL.ToString());
		}

		/// <summary>
		/// Returns pageData after extracting documentDocument.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="applyOverlay">Pass in true if you want to render an overlay</param>
		/// <param name="document">document</param>
		/// <param name="includeAnnotations">Pass in true if you want Notes and Stamps to show up on the overlay.</param>
		/// <returns>pageData</returns>
		public static PageData GetDocumentPageData(Session session, bool applyOverlay, Document document, bool includeAnnotations)
		{
			DocumentDataProvider provider = new DocumentDataProvider(session);
			//UpperBounded Implementation. If file extension is one that will allow for rendering, use Pdf, otherwise 
			//use the default (none).
			string fileExtension = null;
			// The view check is bypassed only to read the file extension; the caller must already
			// have decided the user may see this document.
			using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
			{
				fileExtension = document.LatestRevision.DefaultRendition.FileExtension;
			}
			ContentType contentType = ContentType.None;
			// Only a "pdf" extension, in any case, gets Pdf; every other extension starts as None.
			if (String.Equals(fileExtension, FILEEXTENSIONPDF, StringComparison.OrdinalIgnoreCase))
			{
				contentType = ContentType.Pdf;
			}
			GetDocumentProperties documentProperties = new GetDocumentProperties();
			using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
			{
				if (includeAnnotations)
				{
					documentProperties.RenderNoteAnnotations = true;
					documentProperties.RenderNoteText = true;
					// Annotations take priority and set PdfAnnotated whatever the file type.
					contentType = ContentType.PdfAnnotated;
				}
				if (applyOverlay)
				{
					documentProperties.OverlaySettings = OverlaySetting.UseOverlay;
					documentProperties.OverlayAllPages = true;

					//Temporary hack since PDF Annotated does not discern PDF from an image. This logic should be in the
					//STWS/POP layer, however right now the POP utilizes this to solve existing problems.
					if (fileExtension.Equals("jpg", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("jpeg", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("raw", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("bmp", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("tif", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("tiff", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("gif", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("png", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("jif", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("jfif", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("fpx", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("pcd", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("jp2", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("jpx", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("j2k", StringComparison.InvariantCultureIgnoreCase)
						|| fileExtension.Equals("j2c", StringComparison.InvariantCultureIgnoreCase))
					{
						contentType = ContentType.PdfAnnotated;
					}
				}

				PageData resultDocPageData = provider.GetDocument(document.LatestRevision.DefaultRendition, contentType, documentProperties);
				// A view audit entry is written only after the content was fetched, so a failed
				// fetch logs nothing.
				LogDocumentViewedAction(session, document);
				return resultDocPageData;
			}
		}

		private static void LogDocumentViewedAction(Session session, Document doc)
		{
			var docItem = AuditEntry.NewEntry<LogTransactionItem.DocModViewed>(session);
			docItem.Document = doc;
			docItem.Save();
		}

		/// <summary>
		/// Used to Add or Update the keywords of the existing Repeated or Standalone Keyword Type Groups in an existing document.
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="doc">The Document to search for the Keyword Groups to update</param>
		/// <param name="receivedKeywordRecordList">Input KeywordRecordList object of one or more Repeated or Standalone KeywordRecordType objects</param>
		/// 
		/// <returns>DocumentUpdateResultCode enum specifying success or failure status.</returns>
		public static DocumentUpdateResultCode UpdateKeywords(Session session, Document doc,
			KeywordRecordList receivedKeywordRecordList, long dateString)
		{
			DocumentUpdateResultCode result = DocumentUpdateResultCode.UPDATE_FAILED;
			bool storeDocumentWithUpdatedDate = false;

			CheckDocumentPrivilege(session, doc, DocumentPrivilege.ModifyKeywords);
			DocumentType docType = doc.DocumentType;

			// Don't allow access to hidden keywords
			KeywordList existingKeywordList = doc.KeywordRecords.Keywords;
			// Edits go into a clone that is applied as a whole below, so the document's own
			// records are not touched until ApplyKeywordRecords.
			KeywordRecordList existingKeywordRecordList = (doc.KeywordRecords.Clone()) as KeywordRecordList;

			// Only displayed record types are walked, so hidden keyword groups are never changed;
			// standalone records are not handled by this loop.
			foreach (KeywordRecordType krt in KeywordDisplayUtility.GetDisplayKeywords(docType))
			{
				if (krt.Type == KeywordStorageType.Repeated)
				{
					KeywordRecordList krList = existingKeywordRecordList.GetRecordsOfType(KeywordStorageType.Repeated);
					KeywordRecord krl = null;

					// krl stays null when the document has no repeated record, and the group is
					// then skipped.
					if ((krList != null) && (krList.Count > 0) && ((krList[0]) != null))
					{
						krl = krList[0];
					}
					if (krl == null)
						continue;

					foreach (KeywordType kt in krt.KeywordTypes)
					{
						foreach (KeywordRecord kr in receivedKeywordRecordList.GetRecordsOfType(KeywordStorageType.Repeated))
						{
							if (kr.IsKeywordOfTypePresent(kt))
							{
								// Remove the Keyword types from the record and append the new ones//
								foreach (Keyword kwd in existingKeywordList.GetKeywordsOfType(kt))
								{
									// Removes the existing keywords of this type and then adds the
									// received ones, so the received values replace rather than
									// merge.
									krl.Keywords.Remove(kwd);
								}
								foreach (Keyword kwd in kr.Keywords.GetKeywordsOfType(kt))
								{
									krl.Keywords.Add(kwd);
								}
							}
						}
					}
				}
			}
			doc.ApplyKeywordRecords(existingKeywordRecordList);

			// Zero or a negative value means the date is left alone; otherwise it is epoch time.
			if (dateString > 0)
			{
				DateTime existingDate = doc.DocumentDate;
				DateTime newDate = Public.Utility.EpochToDateTime(dateString);
				if (newDate.CompareTo(existingDate) != 0)
				{
					doc.DocumentDate = newDate;
					storeDocumentWithUpdatedDate = true;
				}
			}

			// A date change alone does not make keyword storage report a change, so the document
			// is then stored synchronously to save the date.
			if (StorageHandler.StoreKeywordsOnDocument(session, doc, new DocumentStorageProperties()))
				result = DocumentUpdateResultCode.UPDATE_UPDATED;
			else if (storeDocumentWithUpdatedDate)
			{
				DocumentStorageProperties docStorageProps = new DocumentStorageProperties();
				docStorageProps.DocumentProperties.StorageType = StorageType.SynchronousMode;
				StorageHandler.StoreDocument(session, doc, docStorageProps);
				result = DocumentUpdateResultCode.UPDATE_UPDATED;
			}
			else
				result = DocumentUpdateResultCode.UPDATE_NOCHANGE;

			return result;
		}

		/// <summary>
		/// Ensures that the current User has access to the desired document privileges
		/// </summary>
		/// <remarks>
		/// This is generalized for potentially many document privilage checks
		/// </remarks>
		/// <param name="session"></param>
		/// <param name="doc"></param>
		/// <param name="documentPrivilage"></param>
		public static void CheckDocumentPrivilege(Session session, Document doc, DocumentPrivilege documentPrivilage)
		{
			DocumentPrivilege effectivePrivileges = Meldanix.Core.DocumentUtility.GetDocumentPrivileges(session, doc);
			if (documentPrivilage == DocumentPrivilege.ModifyKeywords)
			{
				// Only modify-keywords and view-keywords are checked; any other privilege passes
				// without a check.
				if (FlagUtility.IsFlagSet(effectivePrivileges, DocumentPrivilege.ModifyKeywords) == false)
					throw new System.Exception("User does not have access to modify Keywords for the specified document.");
			}
			else if (documentPrivilage == DocumentPrivilege.ViewKeywords)
			{
				if (FlagUtility.IsFlagSet(effectivePrivileges, DocumentPrivilege.ViewKeywords) == false)
					throw new System.Exception("User does not have access to view keywords for the specified document.");
			}
		}

		/// <summary>
		/// Archive document in OnBase and return Document Handle Id
		/// </summary>
		/// <param name="session"></param>
		/// <param name="pageData"></param>
		/// <param name="docType"></param>
		/// <param name="kwdRecList"></param>
		/// <param name="fileType"></param>
		/// <returns></returns>
		public static long ArchiveDocument(Session session, PageData pageData, DocumentType docType, KeywordRecordList kwdRecList, FileType fileType)
		{
			long docHandle = 0;
			bool storeRevision = false;
			bool storeRendition = false;
			Document parentDoc = null;
			
			// Decides whether the content becomes a rendition or revision of an existing document
			// or a new one; parentDoc is set only in the first two cases.
			checkPreImportConditions(session, docType, fileType, kwdRecList, out storeRevision, out storeRendition, out parentDoc);

			StorageProvider storageProvider = new StorageProvider(session);

			DocumentStorageProperties storageProperties = new DocumentStorageProperties();
			storageProperties.SystemProperties.FileType = fileType;
			storageProperties.DocumentProperties.Document = parentDoc; //Document Object in case of Revision or Rendition
			storageProperties.KeywordProperties.KeywordRecords = kwdRecList;
			storageProperties.DocumentProperties.DocumentType = docType;

			// Rendition wins when both apply, since a parent with a different file type gets a new
			// rendition and not a new revision.
			if (storeRendition) //Intentionally kept first since StoreRendition covers Storing 1st Rendition in case of Revisable + Renditionable DocTypes as well.
			{
				storageProvider.StoreRendition(pageData, storageProperties);
				docHandle = parentDoc.ID;
			}
			else if (storeRevision)
			{
				storageProvider.StoreRevision(pageData, storageProperties);
				docHandle = parentDoc.ID;
			}
			else
			{
				Document doc = storageProvider.StoreNewDocument(pageData, storageProperties);
				docHandle = doc.ID;
			}

			return docHandle;
		}

		/// <summary>
		/// Finds out whether the add shuld flow with StoreRendtion/StoreRevision/StoreNewDocument logic
		/// </summary>
		/// <param name="session"></param>
		/// <param name="docType"></param>
		/// <param name="kwdRecList"></param>
		/// <param name="storeRevision"></param>
		/// <param name="storeRendition"></param>
		/// <param name="parentDocument"></param>
		private static void checkPreImportConditions(Session session, DocumentType docType, FileType filetype, KeywordRecordList kwdRecList,
			out bool storeRevision, out bool storeRendition, out Document parentDocument)
		{
			storeRevision = false;
			storeRendition = false;
			parentDocument = null;

			DocumentType.DocumentTypeOptions ch = docType.Options;
			bool isRevisable = ch.Revisable;
			bool isRenditionable = ch.Renditionable;

			if (isRevisable || isRenditionable)
			{
				// The parent is looked up from the keyword values; without a match the content is
				// stored as a new document.
				parentDocument = getParentDocument(session, docType, kwdRecList);
			}

			using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.View, DocumentPrivilege.Revision }))
			{
				// A rendition is chosen only when the incoming file type differs from the latest
				// revision's default rendition; the same type falls through to a revision.
				if (parentDocument != null && isRenditionable && ( parentDocument.DefaultRenditionOfLatestRevision.FileType.ID != filetype.ID)) //Differnt filetypes can be imported for Renditions.
				{
					storeRendition = true;
					return;
				}

				if (parentDocument != null && isRevisable)
				{
					storeRevision = true;
				}
			}
		}

		/// <summary>
		/// Gets the parent document, if exists else returns null.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="docType"></param>
		/// <param name="keywordRecordList"></param>
		/// <returns></returns>
		private static Document getParentDocument(Session session, DocumentType docType, KeywordRecordList keywordRecordList)
		{
			Document parent = null;

			DocumentQuery indexDocumentQuery = new DocumentIndexPreCondition(session).GetIndexPreConditionQuery(docType, keywordRecordList, false, true);

			// The count is queried before Execute so no result set is opened when nothing matches;
			// with several matches the first returned is used.
			if (indexDocumentQuery != null && indexDocumentQuery.ExecuteCount() > 0)
			{
				using (DocumentResults results = indexDocumentQuery.Execute())
				{
					foreach (Document doc in results)
					{
						parent = doc;
						break;
					}
				}
			}
			return parent;
		}
	}
}

/*
 * Serves the keyword panel for documents and folders. It loads the keywords of a document or
 * folder laid out by its type, lists keyword types for retrieval and import, and saves edits. It
 * also expands drop-downs, cascading data sets and autofill keysets, validates values, switches
 * document type on restricted keywords, and takes and releases keyword locks. Each service method
 * reads SoaRequest and writes SoaResponse, and the static serializers turn keyword types and
 * record types into elements. Calls that issue a keywordGUID from HashedKeywordDataCache must come
 * before the calls that validate or update that tracked data, and security override tokens are
 * exchanged for a returnToken sent back to the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Core;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Batch;
using Meldanix.Core.Canvas;
using Meldanix.Core.Canvas.CustomQueries;
using Meldanix.Core.Keysets;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.Core.Scanning;
using Meldanix.Core.Security;
using Meldanix.Foldering;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.PlatformRuntimeServices;
using Meldanix.Public;
using Meldanix.Security;
using Meldanix.Services;
using Meldanix.StateStore.Abstractions;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Canvas.Services
{
	[ServiceClass(typeof(CanvasProvider), "Core\\KeywordPanel")]
	public partial class KeywordPanelServiceClass : ServiceClassBase
	{
		/// <summary>
		/// Turns a keyword type into the element the panel works with. Name is taken from
		/// NameLocalized and DataType is the enum cast to long; every other entry copies the
		/// property of the same name. Every keyword element built by getKeywordsWithStructure,
		/// getKeywordTypesForContainer and getKeywordTypesForKWContainerTypeList starts here and is
		/// then extended by addContextInformationToKeywordTypeElement.
		/// </summary>
		[ServiceParameterSerializer( "GetKeywordTypesForRetrieval", "keywordGroupInformation" )]
		private static ElementSerializer<KeywordType> _keywordTypeSerializer;

		/// <summary>
		/// Has no parameter attribute and is used only to start multi-instance record elements. It
		/// emits GroupID (the record type's ID) and Name, and the presence of GroupID is what
		/// getKeywordRecordListFromElementList and the ReadOnlyAFKS marking use to tell a record
		/// element from a single keyword element.
		/// </summary>
		private static ElementSerializer<KeywordRecordType> _keywordRecordTypeSerializer;

		/// <summary>
		/// Bound by its attribute to the currencyFormats parameter of the Initialize method. ID
		/// comes from CurrencyFormatId and CurrencyName from NameLocalized, while the remaining
		/// symbols, mask and digit counts are copied by name.
		/// </summary>
		[ServiceParameterSerializer( "Initialize", "currencyFormats" )]
		private static ElementSerializer<CurrencyFormat> _currencyFormatSerializer;

		/// <summary>
		/// Bound to the securityKeywords parameter of Initialize. The element's ID is the keyword
		/// type ID of the security keyword, not an ID of its own, and Value is copied as is.
		/// </summary>
		[ServiceParameterSerializer( "Initialize", "securityKeywords" )]
		private static ElementSerializer<SecurityKeyword> _securityKeywordSerializer;

		/// <summary>
		/// Reports folders changed by saveFolderContentsKeywords as ID plus Name, where Name
		/// carries NameLocalized.
		/// </summary>
		[ServiceParameterSerializer( "SaveFolderContentsKW", "FMod" )]
		private static ElementSerializer<Folder> _folderSerializer;

		/// <summary>
		/// Reports documents changed by saveFolderContentsKeywords in the same ID plus Name shape
		/// as the folder serializer.
		/// </summary>
		[ServiceParameterSerializer( "SaveFolderContentsKW", "DMod" )]
		private static ElementSerializer<Document> _documentSerializer;

		/// <summary>
		/// True only when the request carries releaseLock and it converts to true, so a missing
		/// parameter keeps the lock. saveDocumentKeywords and saveFolderKeywords read it after
		/// storing, so the lock is released only after a save that did not throw.
		/// </summary>
		private bool releaseLock
		{
			get
			{
				return base.SoaRequest[ "releaseLock" ] != null && System.Convert.ToBoolean( base.SoaRequest[ "releaseLock" ] );
			}
		}

		/// <summary>
		/// Builds each serializer once for the type, before any service method runs. The builder
		/// chain fixes which properties appear on the elements the client receives.
		/// </summary>
		static KeywordPanelServiceClass()
		{
			_keywordTypeSerializer = ElementSerializerFactory.BuildSerializer<KeywordType>().AddProperty( "ID" ).AddValue<string>( "Name", ( KeywordType kt ) => kt.NameLocalized ).AddValue<long>( "DataType", ( KeywordType kt ) => (long)kt.DataType ).AddProperty( "Mask" ).AddProperty( "Static" ).AddProperty( "FullFieldRequired" ).AddProperty( "DataLength" ).AddProperty( "KeysetID" )
				.AddProperty( "CurrencyFormatID" )
				.AddProperty( "RawKeyTypeFlags" )
				.AddProperty( "Invisible" )
				.AddProperty( "UsesDataSet" )
				.AddProperty( "DropDownList" )
				.AddProperty( "MustExist" )
				.AddProperty( "MustBeUnique" )
				.AddProperty( "InformationOnly" )
				.AddProperty( "CaseSensitive" )
				.AddProperty( "ProcessFileName" )
				.AddProperty( "DistributionType" )
				.AddProperty( "NotForRetrieval" )
				.AddProperty( "StoreMask" )
				.AddProperty( "Masked" )
				.AddProperty( "ForceLeftToRight" )
				.CreateSerializer();
			// GroupID is filled from the record type ID, so a client sending a record back
			// identifies its type by this value.
			_keywordRecordTypeSerializer = ElementSerializerFactory.BuildSerializer<KeywordRecordType>().AddValue<long>( "GroupID", ( KeywordRecordType krt ) => krt.ID ).AddValue<string>( "Name", ( KeywordRecordType krt ) => krt.NameLocalized ).CreateSerializer();
			// The currency format's own ID property is exposed as ID here, so the client can match
			// it against the CurrencyFormat value written on keyword elements.
			_currencyFormatSerializer = ElementSerializerFactory.BuildSerializer<CurrencyFormat>().AddValue<long>( "ID", ( CurrencyFormat cf ) => cf.CurrencyFormatId ).AddValue<string>( "CurrencyName", ( CurrencyFormat cf ) => cf.NameLocalized ).AddProperty( "DecimalSymbol" ).AddProperty( "GroupingSymbol" ).AddProperty( "CurrencySymbol" ).AddProperty( "CurrencyMask" ).AddProperty( "GroupingDigits" ).AddProperty( "DecimalPlaces" ).AddProperty( "IsoCurrencyName" )
				.CreateSerializer();
			// A security keyword is sent as its keyword type ID and its value only.
			_securityKeywordSerializer = ElementSerializerFactory.BuildSerializer<SecurityKeyword>().AddValue<long>( "ID", ( SecurityKeyword ks ) => ks.KeywordTypeID ).AddProperty( "Value" ).CreateSerializer();
			// Folder and document elements share one layout: ID, and NameLocalized renamed to
			// Name.
			_folderSerializer = ElementSerializerFactory.BuildSerializer<Folder>().AddProperty( "ID" ).AddProperty( "NameLocalized" ).RenameTo( "Name" ).CreateSerializer();
			_documentSerializer = ElementSerializerFactory.BuildSerializer<Document>().AddProperty( "ID" ).AddProperty( "NameLocalized" ).RenameTo( "Name" ).CreateSerializer();
		}

		/// <summary>
		/// Fills the panel for one document (documentId) or, when that is absent, one folder
		/// (folderId); with neither, the response stays empty. For a document, name, type name and
		/// date are always returned, while keywords, the edit flag, the lock result, retention
		/// flags and a keywordGUID are returned only when the access rule below passes.
		/// readOnlySecondaries and documentDateDisplayName are added in every document case. For a
		/// folder, keywords and the edit flag depend on the view keywords privilege of the folder
		/// type.
		/// </summary>
		[ServiceMethod( "GetKeywords" ), ServiceParameter( "documentId", false, ServiceParameterDirection.In ), ServiceParameter( "folderId", false, ServiceParameterDirection.In ), ServiceParameter( "isReindexing", false, ServiceParameterDirection.In ), ServiceParameter( "overrideReindexDocumentPriv", false, ServiceParameterDirection.In ), ServiceParameter( "securityOverrideToken", false, ServiceParameterDirection.In ), ServiceParameter( "applyKeywordLock", false, ServiceParameterDirection.In ), ServiceParameter( "getReverseKeysetLookups", false, ServiceParameterDirection.In ), ServiceParameter( "context", false, ServiceParameterDirection.In ), ServiceParameter( "name", true, ServiceParameterDirection.Out ), ServiceParameter( "typeName", true, ServiceParameterDirection.Out ), ServiceParameter( "date", true, ServiceParameterDirection.Out ), ServiceParameter( "keywords", false, ServiceParameterDirection.Out ), ServiceParameter( "keywordGroupInformation", false, ServiceParameterDirection.Out ), ServiceParameter( "keysetID", false, ServiceParameterDirection.Out ), ServiceParameter( "primaryKeywordTypeID", false, ServiceParameterDirection.Out ), ServiceParameter( "autoExpandMikgInstances", false, ServiceParameterDirection.Out ), ServiceParameter( "checkAllRequiredInMikg", false, ServiceParameterDirection.Out ), ServiceParameter( "canEditKeywords", false, ServiceParameterDirection.Out ), ServiceParameter( "keywordLockAcquired", false, ServiceParameterDirection.Out ), ServiceParameter( "BlockReindexDocRetentionDocType", false, ServiceParameterDirection.Out ), ServiceParameter( "hasDocRetention", false, ServiceParameterDirection.Out ), ServiceParameter( "readOnlySecondaries", false, ServiceParameterDirection.Out ), ServiceParameter( "documentDateDisplayName", false, ServiceParameterDirection.Out ), ServiceParameter( "keywordGUID", false, ServiceParameterDirection.Out ) ]
		private void GetKeywords()
		{
            // Defaults to true, so a keyword lock is attempted whenever keywords turn out
            // editable, unless the client explicitly sends false.
            bool applyKWLock = GetRequestProperty("applyKeywordLock", true);
            if (base.SoaRequest["documentId"] != null)
			{
				long documentId = System.Convert.ToInt64(base.SoaRequest["documentId"]);
				Document document = Meldanix.Core.Canvas.DocumentHelper.GetDocument(Session, documentId, false);
				// The stored name goes through FormatDateInAutoNameString before it is sent.
				base.SoaResponse.AddParameter("name", Meldanix.Common.DateTimeFormatUtility.FormatDateInAutoNameString(document.NameLocalized));
				base.SoaResponse.AddParameter("typeName", document.DocumentType.NameLocalized);
				base.SoaResponse.AddParameter("date", document.DocumentDate);
				// These privileges decide reindexing, whether keywords are shown at all (enable
				// indexing), and whether they may be edited.
				DocumentPrivilege documentPrivileges = DocumentUtility.GetDocumentPrivileges(Session, document);
				// The reindex privilege is overridden only by a security override token that grants it.
				string securityOverrideToken = GetRequestProperty("securityOverrideToken", string.Empty);
				// Because of the && chain, the token is looked up only when the client asks for
				// the override and sends a non-empty token. The override then holds only if the
				// token's document privileges carry the reindex flag.
				bool overrideReindexDocumentPriv = GetRequestProperty("overrideReindexDocumentPriv", false) && !string.IsNullOrEmpty(securityOverrideToken)
					&& FlagUtility.IsFlagSet(getSecurityOverrideContextData(securityOverrideToken).DocumentPrivileges, DocumentPrivilege.DPRIV_REINDEX);
				// Reindexing needs the client to ask for it and either the token override or the
				// reindex bit in the user's own document privileges. Example: isReindexing true,
				// no token, privileges without DPRIV_REINDEX gives false, and the document is
				// treated as a plain view.
				bool isReindex = GetRequestProperty("isReindexing", false) && (overrideReindexDocumentPriv || (documentPrivileges & DocumentPrivilege.DPRIV_REINDEX) == DocumentPrivilege.DPRIV_REINDEX);
				bool hasCaptureController = false;
				long processBatchId = -1L;
				// The import controller is tried first and the QA controller only if it is absent,
				// so cachedItem holds the first one found. hasCaptureController is true when
				// either exists.
				hasCaptureController = Session.Cache.TryGetItem(CacheKey.ImportController, out object cachedItem) || Session.Cache.TryGetItem(CacheKey.QAController, out cachedItem);
				// Only an index or QA review process supplies a batch ID; any other cached object
				// leaves processBatchId at -1.
				if (cachedItem is IndexProcess indexProcess)
				{
					processBatchId = indexProcess.Batch.ID;
				}
				else if (cachedItem is QAReviewProcess qAReviewProcess)
				{
					processBatchId = qAReviewProcess.Batch.ID;
				}
				// The context parameter is a KeywordDisplayContext flag set sent as a long; it
				// defaults to 0.
				long parameter = base.SoaRequest.GetParameter<long>("context", 0L);
				bool isImportContext = FlagUtility.IsFlagSet(parameter, KeywordDisplayContext.KDC_IMPORT);
				// Keywords are returned when any one of these holds: reindexing, a cached capture
				// process working on the document's own batch, the enable indexing documents
				// privilege, or the import flag in the context. All operands are already computed
				// booleans, so the non-short-circuit | changes nothing. When none holds, the
				// keyword list, edit flag, lock, retention flags, keywordGUID and audit entry are
				// all skipped.
				if ((isReindex || (hasCaptureController && processBatchId == document.BatchID) || (documentPrivileges & DocumentPrivilege.DPRIV_ENABLE_INDEXING_DOCUMENTS) == DocumentPrivilege.DPRIV_ENABLE_INDEXING_DOCUMENTS) | isImportContext)
				{
					bool fetchReverseKeysetLookups = base.SoaRequest.GetParameter<bool>("getReverseKeysetLookups", false);
					// Hidden keywords are never fetched for a document here, whatever the context.
					KeywordFetchOptions keywordFetchOptions = new KeywordFetchOptions
					{
						FetchReverseKeysetLookups = fetchReverseKeysetLookups,
						KeywordDisplayContext = (KeywordDisplayContext)parameter,
						FetchHiddenKeywords = false
					};
					// The returned key is sent as keywordGUID; SaveKeywords and the autofill and
					// switch calls must later pass it back so their keyword changes can be checked
					// against what was shown.
					HashedKeywordDataCache keywordDataCache = GetKeywordDataCache();
					var keywordDataCacheKey = string.Empty;
                    // Reindex or import stores restricted keyword data tied to the document ID. A
                    // plain view stores hashed data with 0 in place of a document ID.
                    if (isReindex || isImportContext)
					{
						keywordDataCacheKey = keywordDataCache.CreateAndStoreRestrictedKeywordData(document.DocumentType, document.KeywordRecords, document.ID);
					}
                    else
					{
						keywordDataCacheKey = keywordDataCache.CreateAndStoreHashedKeywordData(document.DocumentType, document.KeywordRecords, 0);
					}
					base.SoaResponse.AddParameter("keywordGUID", keywordDataCacheKey);
					// The document overload also writes keywordGroupInformation, keysetID,
					// primaryKeywordTypeID, autoExpandMikgInstances and checkAllRequiredInMikg to
					// the response as a side effect.
					ElementList keywordsWithStructure = getKeywordsWithStructure(document, ContainerType.CT_DOCUMENT, keywordFetchOptions);
					base.SoaResponse.AddParameter("keywords", keywordsWithStructure);
					bool canEditKeywords;
					// A cached index or QA review process makes keywords editable even when the
					// document is not in that process's batch. Otherwise the edit keywords
					// privilege decides.
					if (isReindex || cachedItem is IndexProcess || cachedItem is QAReviewProcess)
					{
						canEditKeywords = true;
					}
					else
					{
						canEditKeywords = FlagUtility.IsFlagSet(documentPrivileges, DocumentPrivilege.DPRIV_EDIT_KEYWORDS);
					}
					// The masked and hidden keyword privilege checks are switched off only for the
					// using block below, while the first page of the latest revision's default
					// rendition is read.
					ISecurityOverride security = Session.Security;
					List<DocumentPrivilege> privileges = new List<DocumentPrivilege>
					{
						DocumentPrivilege.DPRIV_VIEW_MASKED_KEYWORDS,
						DocumentPrivilege.DPRIV_VIEW_HIDDEN_KEYWORDS
					};
					using (security.OverrideDocumentTypePrivilegeChecks(privileges))
					{
						// When that first page's image type equals the fixed value compared here,
						// editing is turned off regardless of the decision above. The indexer
						// assumes the rendition has at least one page.
						if ((long)document.DefaultRenditionOfLatestRevision.Pages[0].ImageType == -126877696L)
						{
							canEditKeywords = false;
						}
					}
					// A lock is attempted only for editable keywords when applyKeywordLock allows
					// it; otherwise keywordLockAcquired is not sent at all.
					if (canEditKeywords && applyKWLock)
					{
						// Counts as acquired when TryLock succeeds or the current lock is already
						// a keyword lock. Any other result makes the keywords read-only and
						// reports false.
						if (document.TryLock(LockTypes.KeywordLock, out var currentLock) || currentLock.Status == DocumentLock.KeywordLock)
						{
							base.SoaResponse.AddParameter("keywordLockAcquired", true);
						}
						else
						{
							canEditKeywords = false;
							base.SoaResponse.AddParameter("keywordLockAcquired", false);
						}
					}
					base.SoaResponse.AddParameter("canEditKeywords", canEditKeywords);
					// Starts blocked and is cleared for users with the admin module privilege.
					// Otherwise it is cleared when the document type can be resolved and the
					// document has no retention type. The type is resolved through the data source
					// when the reindex override holds, and through the session otherwise. Example:
					// a non-admin user on a document with any retention type other than RT_NONE
					// stays blocked.
					bool blockReindexDocRetentionDocType = true;
					if (User.AccessPermissions(Session, ClientPrivilege.CPRIV_ADMIN_MODULE))
					{
						blockReindexDocRetentionDocType = false;
					}
					else if ((overrideReindexDocumentPriv ? DocumentType.FromID(Session.DataSourceName, document.DocumentTypeID) : DocumentType.FromID(Session, document.DocumentTypeID)) != null && document.GetRetentionType() == RetentionType.RT_NONE)
					{
						blockReindexDocRetentionDocType = false;
					}
					base.SoaResponse.AddParameter("BlockReindexDocRetentionDocType", blockReindexDocRetentionDocType);
					// Sent separately from the block flag so the client knows about retention even
					// for admins.
					base.SoaResponse.AddParameter("hasDocRetention", document.GetRetentionType() != RetentionType.RT_NONE);
					// The keyword view is audited only when keywords were actually returned.
					DocumentKeywordsViewed documentKeywordsViewed = AuditEntry.NewEntry<DocumentKeywordsViewed>(Session);
					documentKeywordsViewed.Document = document;
					documentKeywordsViewed.Save();
				}
				// These two are added for every document, including one whose keywords were
				// withheld.
				base.SoaResponse.AddParameter("readOnlySecondaries", isReadOnlyAutofill(document.DocumentTypeID));
				addDocumentDateDisplayNameToResponse(document.DocumentTypeID);
			}
			else
			{
				// Without documentId or folderId nothing is added to the response.
				if (base.SoaRequest["folderId"] == null)
				{
					return;
				}
				long folderId = System.Convert.ToInt64(base.SoaRequest["folderId"]);
				// FolderingHelper decides whether security is overridden for a records management
				// admin before the folder is loaded.
				Folder folder = Meldanix.Canvas.Services.Common.FolderingHelper.GetFolder(Session, folderId, false, Meldanix.Canvas.Services.Common.FolderingHelper.OverrideSecurityForRMAdmin(Session));
				base.SoaResponse.AddParameter("name", folder.NameLocalized);
				base.SoaResponse.AddParameter("typeName", folder.FolderType.NameLocalized);
				base.SoaResponse.AddParameter("date", folder.FolderModifiedDate);
				// Without the view keywords privilege for the folder type, only name, type name
				// and date are returned.
				if (User.GetFolderTypePrivileges(Session, FolderPrivilege.FPRIV_VIEW_KEYWORDS, folder.FolderTypeID))
				{
					ElementList keywordsWithStructure2 = getKeywordsWithStructure(folder, ContainerType.CT_FOLDER, KeywordFetchOptions.Default);
					base.SoaResponse.AddParameter("keywords", keywordsWithStructure2);
					// Editable when keyword editing is not disabled and the folder is either
					// unmanaged or has status Managed. Example: a managed folder whose status is
					// anything other than Managed is read-only.
					bool canEditFolderKeywords = !folder.DisableKeywordEditing && (!folder.IsManaged || !(folder.FolderManagedStatus != FolderManagedStatus.Managed));
					if (canEditFolderKeywords && applyKWLock)
					{
						// Uses the same rule as for documents: a new lock or an existing keyword
						// lock counts as acquired, and anything else makes the keywords read-only.
						if (folder.TryLock(Folder.LockTypes.KeywordLock, out FolderLockStatus currentLock2) || currentLock2.Status == FolderLockStatus.FolderLock.KeywordLock)
						{
							base.SoaResponse.AddParameter("keywordLockAcquired", true);
						}
						else
						{
							canEditFolderKeywords = false;
							base.SoaResponse.AddParameter("keywordLockAcquired", false);
						}
					}
					base.SoaResponse.AddParameter("canEditKeywords", canEditFolderKeywords);
					FolderKeywordsViewed folderKeywordsViewed = AuditEntry.NewEntry<FolderKeywordsViewed>(Session);
					folderKeywordsViewed.Folder = folder;
					folderKeywordsViewed.Save();
				}
			}
		}

        /// <summary>
        /// Each call builds a fresh cache over the session and the platform state store obtained
        /// for the session's auth context. Nothing is kept on this service object between calls.
        /// </summary>
        private HashedKeywordDataCache GetKeywordDataCache()
        {
            HashedKeywordDataCache keywordDataCache = null;
            if (keywordDataCache == null)
            {
                IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(Session.AsAuthContext()).StateStore;
                keywordDataCache = new HashedKeywordDataCache(Session, stateStore);
            }
            return keywordDataCache;
        }

		/// <summary>
		/// Lists keyword types for a retrieval screen. A single id is taken in the order
		/// documentTypeId, folderTypeId, customQueryId. Independently, a comma-separated
		/// documentTypeIdList or else folderTypeIdList is handled, so a request can trigger both a
		/// single and a list lookup.
		/// </summary>
		[ServiceMethod( "GetKeywordTypesForRetrieval" ), ServiceParameter( "documentTypeId", false, ServiceParameterDirection.In ), ServiceParameter( "folderTypeId", false, ServiceParameterDirection.In ), ServiceParameter( "customQueryId", false, ServiceParameterDirection.In ), ServiceParameter( "documentTypeIdList", false, ServiceParameterDirection.In ), ServiceParameter( "folderTypeIdList", false, ServiceParameterDirection.In ), ServiceParameter( "keywordGroupInformation", true, ServiceParameterDirection.Out ), ServiceParameter( "autoExpandMikgInstances", false, ServiceParameterDirection.Out ), ServiceParameter( "wildCardSearchInfo", false, ServiceParameterDirection.Out ) ]
		private void GetKeywordTypesForRetrieval()
		{
			// Default returns a new options object per access, so the change made in the document
			// branch stays local to this request. It does carry over into the list lookup further
			// down.
			KeywordFetchOptions options = KeywordFetchOptions.Default;
			if (base.SoaRequest["documentTypeId"] != null)
			{
				long typeID = System.Convert.ToInt64(base.SoaRequest["documentTypeId"]);
				options.FetchHiddenKeywords = false;
				getKeywordTypesForContainer(typeID, ContainerType.CT_DOCUMENT, options);
				addAutoExpandMikgToResponse(typeID);
			}
			else if (base.SoaRequest["folderTypeId"] != null)
			{
				long typeID2 = System.Convert.ToInt64(base.SoaRequest["folderTypeId"]);
				// Wildcard restrictions are read from system properties and sent only for folder
				// searches, and only when at least one of them is on.
				SystemProperties sp = SystemProperties.GetSystemProperties(Session.DataSourceName);
				bool preventTrailingWildcardsInKeywordQueries = sp.PreventTrailingWildcardsInKeywordQueries;
				bool preventLeadingWildcardsInKeywordQueries = sp.PreventLeadingWildcardsInKeywordQueries;
				if (preventLeadingWildcardsInKeywordQueries || preventTrailingWildcardsInKeywordQueries)
				{
					Element element = new Element("wildcardinfo");
					element["preventTrailing"] = preventTrailingWildcardsInKeywordQueries;
					element["preventLeading"] = preventLeadingWildcardsInKeywordQueries;
					base.SoaResponse.AddParameter("wildCardSearchInfo", element);
				}
				getKeywordTypesForContainer(typeID2, ContainerType.CT_FOLDER, options);
			}
			else if (base.SoaRequest["customQueryId"] != null)
			{
				long typeID3 = System.Convert.ToInt64(base.SoaRequest["customQueryId"]);
				getKeywordTypesForContainer(typeID3, ContainerType.CT_CUSTOM_QUERY, options);
			}
			if (base.SoaRequest["documentTypeIdList"] != null)
			{
				// The list is split on commas and each piece is parsed with Convert.ToInt64.
				// Example: "12,15" gives [12, 15], and auto-expand is then taken from type 12
				// only. An empty or non-numeric piece throws FormatException.
				List<long> list = base.SoaRequest["documentTypeIdList"].ToString().Split(',').Select((string idString) => System.Convert.ToInt64(idString)).ToList();
				getKeywordTypesForKWContainerTypeList(list, ContainerType.CT_DOCUMENT, options);
				addAutoExpandMikgToResponse(list[0]);
			}
			else if (base.SoaRequest["folderTypeIdList"] != null)
			{
				SystemProperties sp2 = SystemProperties.GetSystemProperties(Session.DataSourceName);
				bool preventTrailingWildcardsInKeywordQueries2 = sp2.PreventTrailingWildcardsInKeywordQueries;
				bool preventLeadingWildcardsInKeywordQueries2 = sp2.PreventLeadingWildcardsInKeywordQueries;
				if (preventLeadingWildcardsInKeywordQueries2 || preventTrailingWildcardsInKeywordQueries2)
				{
					Element element2 = new Element("wildcardinfo");
					element2["preventTrailing"] = preventTrailingWildcardsInKeywordQueries2;
					element2["preventLeading"] = preventLeadingWildcardsInKeywordQueries2;
					base.SoaResponse.AddParameter("wildCardSearchInfo", element2);
				}
				// Parsed the same way as the document list, so the same rule applies: each
				// comma-separated piece must be a whole number.
				List<long> kwContainerTypeIDList = base.SoaRequest["folderTypeIdList"].ToString().Split(',').Select((string idString) => System.Convert.ToInt64(idString)).ToList();
				getKeywordTypesForKWContainerTypeList(kwContainerTypeIDList, ContainerType.CT_FOLDER, options);
			}
		}

		/// <summary>
		/// Lists keyword types for an import or indexing panel. Hidden keywords are fetched unless
		/// the context is inline batch or inline document edit. A keywordGUID is created or
		/// refreshed except in inline document edit or reindex contexts, where this call leaves the
		/// tracked data alone. The response also states whether the panel keeps keyword values
		/// between documents.
		/// </summary>
		[ServiceMethod( "GetKeywordTypesForImport" ), ServiceParameter( "documentTypeId", false, ServiceParameterDirection.In ), ServiceParameter( "folderTypeId", false, ServiceParameterDirection.In ), ServiceParameter( "getReverseKeysetLookups", false, ServiceParameterDirection.In ), ServiceParameter( "context", false, ServiceParameterDirection.In ), ServiceParameter( "keywordGUID", false, ServiceParameterDirection.In ), ServiceParameter( "keywordGroupInformation", true, ServiceParameterDirection.Out ), ServiceParameter( "keysetID", false, ServiceParameterDirection.Out ), ServiceParameter( "primaryKeywordTypeID", false, ServiceParameterDirection.Out ), ServiceParameter( "autoExpandMikgInstances", false, ServiceParameterDirection.Out ), ServiceParameter( "checkAllRequiredInMikg", false, ServiceParameterDirection.Out ), ServiceParameter( "documentDateDisplayName", false, ServiceParameterDirection.Out ), ServiceParameter( "KeywordPanelKeepsKeywordValues", false, ServiceParameterDirection.Out ), ServiceParameter( "keywordGUID", false, ServiceParameterDirection.Out ) ]
		private void GetKeywordTypesForImport()
		{
			bool fetchReverseKeysetLookups = base.SoaRequest.GetParameter<bool>("getReverseKeysetLookups", false);
			KeywordDisplayContext keywordDisplayContext = (KeywordDisplayContext)base.SoaRequest.GetParameter<long>("context", 0L);
			// These context flags decide whether hidden keywords are fetched and whether fresh
			// default keyword data is stored.
			bool isInlineBatchKeywords = keywordDisplayContext.HasFlag(KeywordDisplayContext.KDC_INLINE_BATCH_KEYWORDS);
			bool isInlineDocumentEditKeywords = keywordDisplayContext.HasFlag(KeywordDisplayContext.KDC_INLINE_DOCUMENT_EDIT_KEYWORDS);
			bool isInlineEditOrReindex = isInlineDocumentEditKeywords || keywordDisplayContext.HasFlag(KeywordDisplayContext.KDC_REINDEX);
			KeywordFetchOptions options = new KeywordFetchOptions
			{
				FetchReverseKeysetLookups = fetchReverseKeysetLookups,
				KeywordDisplayContext = keywordDisplayContext,
				FetchHiddenKeywords = !(isInlineBatchKeywords || isInlineDocumentEditKeywords)
			};
			// With the default 0, no document type is looked up and documentDateDisplayName is not
			// sent.
			long documentTypeId = base.SoaRequest.GetParameter<long>("documentTypeId", 0L);
			DocumentType documentType = addDocumentDateDisplayNameToResponse(documentTypeId);
			// Read from system settings and defaults to false when the setting is absent.
			bool keepsKeywordValues = Meldanix.Core.SystemSettings.GetSystemSettings(Session.DataSourceName).GetSetting(SystemSetting.IndexingDefaultsKeywordValues, false);
			if (!isInlineEditOrReindex)
			{
				// Only the inline batch context ties the default data to the document type; other
				// contexts pass null.
				createImportKeywordHash(isInlineBatchKeywords ? documentType : null);
			}
			getKeywordTypes(options);
			base.SoaResponse.AddParameter("KeywordPanelKeepsKeywordValues", keepsKeywordValues);
		}

        /// <summary>
        /// Reuses the client's keywordGUID when one is sent, otherwise starts from an empty key.
        /// CreateAndStoreDefaultKeywordData returns the key to use from then on, and that key is
        /// sent back as keywordGUID. The client must use the returned key, not the one it sent.
        /// </summary>
        private void createImportKeywordHash(DocumentType documentType)
        {
            HashedKeywordDataCache keywordDataCache = GetKeywordDataCache();
            string inlineKeywordKey = string.Empty;
            if (base.SoaRequest["keywordGUID"] != null)
            {
                inlineKeywordKey = base.SoaRequest["keywordGUID"].ToString();
            }
            inlineKeywordKey = keywordDataCache.CreateAndStoreDefaultKeywordData(inlineKeywordKey, documentType);
            base.SoaResponse.AddParameter("keywordGUID", inlineKeywordKey);
        }

		/// <summary>
		/// Only a positive ID triggers the lookup. The found type is dereferenced at once, so an
		/// unknown positive ID fails here. Callers get null back for 0 or negative IDs.
		/// </summary>
		private DocumentType addDocumentDateDisplayNameToResponse(long documentTypeId)
		{
			DocumentType result = null;
			if (documentTypeId > 0)
			{
				result = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(documentTypeId);
				base.SoaResponse.AddParameter("documentDateDisplayName", result.DocumentDateDisplayName);
			}
			return result;
		}

		/// <summary>
		/// Uses default options: hidden keywords included, no reverse keyset lookups, context 0.
		/// readOnlySecondaries is added after the keyword types through isReadOnlyAutofill.
		/// </summary>
		[ServiceMethod( "GetKeywordTypes" ), ServiceParameter( "documentTypeId", false, ServiceParameterDirection.In ), ServiceParameter( "folderTypeId", false, ServiceParameterDirection.In ), ServiceParameter( "keywordGroupInformation", true, ServiceParameterDirection.Out ), ServiceParameter( "keysetID", false, ServiceParameterDirection.Out ), ServiceParameter( "primaryKeywordTypeID", false, ServiceParameterDirection.Out ), ServiceParameter( "autoExpandMikgInstances", false, ServiceParameterDirection.Out ), ServiceParameter( "checkAllRequiredInMikg", false, ServiceParameterDirection.Out ), ServiceParameter( "readOnlySecondaries", false, ServiceParameterDirection.Out ) ]
		private void GetKeywordTypes()
		{
			getKeywordTypes(KeywordFetchOptions.Default);
			if (base.SoaRequest["documentTypeID"] != null)
			{
				long docTypeID = System.Convert.ToInt64(base.SoaRequest["documentTypeId"]);
				base.SoaResponse.AddParameter("readOnlySecondaries", isReadOnlyAutofill(docTypeID));
			}
		}

		/// <summary>
		/// A document type wins over a folder type. The document branch also adds keyset,
		/// auto-expand and check-all-required information, while the folder branch adds keyword
		/// group information only. With neither id, nothing is written.
		/// </summary>
		private void getKeywordTypes(KeywordFetchOptions options)
		{
			if (base.SoaRequest["documentTypeId"] != null)
			{
				long num = System.Convert.ToInt64(base.SoaRequest["documentTypeId"]);
				getKeywordTypesForContainer(num, ContainerType.CT_DOCUMENT, options);
				addDocumentTypeKeysetInfoToResponse(num);
				addAutoExpandMikgToResponse(num);
				addCheckAllRequiredValuesInMikgToResponse(num);
			}
			else if (base.SoaRequest["folderTypeId"] != null)
			{
				long typeID = System.Convert.ToInt64(base.SoaRequest["folderTypeId"]);
				getKeywordTypesForContainer(typeID, ContainerType.CT_FOLDER, options);
			}
		}

		/// <summary>
		/// Dispatches on the request: documentId wins over folderId, and a request with neither
		/// does nothing.
		/// </summary>
		[ServiceMethod( "SaveKeywords" ), ServiceParameter( "documentId", false, ServiceParameterDirection.In ), ServiceParameter( "folderId", false, ServiceParameterDirection.In ), ServiceParameter( "date", false, ServiceParameterDirection.In ), ServiceParameter( "keywordRecordList", true, ServiceParameterDirection.In ), ServiceParameter( "releaseLock", false, ServiceParameterDirection.In ), ServiceParameter( "keywordGUID", false, ServiceParameterDirection.In ), ServiceParameter( "lockReleased", false, ServiceParameterDirection.Out ), ServiceParameter( "lockStatus", false, ServiceParameterDirection.Out ), ServiceParameter( "lockUserId", false, ServiceParameterDirection.Out ), ServiceParameter( "lockUserName", false, ServiceParameterDirection.Out ), ServiceParameter( "name", false, ServiceParameterDirection.Out ) ]
		private void saveKeywords()
		{
			if (base.SoaRequest["documentId"] != null)
			{
				saveDocumentKeywords();
			}
			else if (base.SoaRequest["folderId"] != null)
			{
				saveFolderKeywords();
			}
		}

		/// <summary>
		/// Lists values for a drop-down keyword matching the partial value. useDataSet defaults to
		/// false, so the query runs against stored values unless the client asks for the data set.
		/// Results whose localized string is empty are skipped, and the result reader is disposed
		/// by the using block.
		/// </summary>
		[ServiceMethod( "ExpandDropDownValues" ), ServiceParameter( "keywordTypeID", true, ServiceParameterDirection.In ), ServiceParameter( "partialKeywordValue", false, ServiceParameterDirection.In ), ServiceParameter( "useDataSet", false, ServiceParameterDirection.In ), ServiceParameter( "results", true, ServiceParameterDirection.Out ) ]
		public void ExpandDropDownValues()
		{
			KeywordType keywordType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(GetRequestProperty("keywordTypeID", -1L));
			string requestProperty = GetRequestProperty("partialKeywordValue", string.Empty);
			KeywordQuery keywordQuery = new KeywordQuery(Session);
			keywordQuery.SetKeywordType(keywordType);
			keywordQuery.Value = requestProperty;
			keywordQuery.UseDataSet = GetRequestProperty("useDataSet", false);
			ElementList elementList = new ElementList("possibleValues");
			using (KeywordResults keywordResults = keywordQuery.Execute())
			{
				foreach (Keyword item in keywordResults)
				{
					Element element = new Element("possibleValue");
					string localizedString = item.GetLocalizedString();
					if (!string.IsNullOrEmpty(localizedString))
					{
						element.SetProperty("value", localizedString);
						elementList.Add(element);
					}
				}
			}
			base.SoaResponse.AddParameter("results", elementList);
		}

		/// <summary>
		/// Lists the children of one level of a cascading data set below the parent values the
		/// client already chose. When the parents do not pin down one path, or the path does not
		/// exist, an empty possibleValues list is returned instead of an error.
		/// </summary>
		[ServiceMethod( "ExpandCascadingDataSet" ), ServiceParameter( "keywordTypeID", true, ServiceParameterDirection.In ), ServiceParameter( "cascadingDataSetID", true, ServiceParameterDirection.In ), ServiceParameter( "parentValues", true, ServiceParameterDirection.In ), ServiceParameter( "partialKeywordValue", false, ServiceParameterDirection.In ), ServiceParameter( "results", true, ServiceParameterDirection.Out ) ]
		public void ExpandCascadingDataSet()
		{
			long cdsId = System.Convert.ToInt64(base.SoaRequest["cascadingDataSetID"]);
			long num = System.Convert.ToInt64(base.SoaRequest["keywordTypeID"]);
			string requestProperty = GetRequestProperty("partialKeywordValue", string.Empty);
			ElementList elementList = new ElementList("possibleValues");
			ElementList parentElements = (ElementList)base.SoaRequest.Parameters.AccessList("parentValues");
			CascadingDataSet cascadingDataSet = CascadingDataSet.GetCascadingDataSet(Session.DataSourceName, cdsId);
			// Null means some earlier level had no value, or more than one, in parentValues.
			List<string> parentValuesFromElementList = getParentValuesFromElementList(cascadingDataSet, num, parentElements);
			if (parentValuesFromElementList == null)
			{
				base.SoaResponse.AddParameter("results", elementList);
				return;
			}
			// Null here means NavigateToNode found no node for the given parent values.
			CascadingDataSetNodes cascadingDataSetNodes = getCascadingDataSetNodes(cascadingDataSet, num, parentValuesFromElementList, requestProperty);
			if (cascadingDataSetNodes != null)
			{
				foreach (CascadingDataSetNode item in cascadingDataSetNodes)
				{
					Keyword keyword = item.Keyword;
					Element element = new Element("possibleValue");
					if (!string.IsNullOrEmpty(keyword.GetLocalizedString()))
					{
						element.SetProperty("value", keyword.GetLocalizedString());
						elementList.Add(element);
					}
				}
			}
			base.SoaResponse.AddParameter("results", elementList);
		}

		/// <summary>
		/// Resets the tracked keyword data for a document type to its defaults under the given
		/// keywordGUID and returns the key to use. An unknown document type is only logged, and no
		/// keywordGUID is returned in that case.
		/// </summary>
		[ServiceMethod( "PerformClearKeywords" ), ServiceParameter( "documentTypeId", true, ServiceParameterDirection.In ), ServiceParameter( "keywordGUID", true, ServiceParameterDirection.In ), ServiceParameter( "keywordGUID", true, ServiceParameterDirection.Out ) ]
		public void PerformClearKeywords()
		{
			long requestProperty = GetRequestProperty("documentTypeId", -1L);
			DocumentType documentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(requestProperty);
			if (documentType == null)
			{
				DiagnosticsLogger.WriteErrorMessage($"Invalid document type id {requestProperty}");
			}
			else
			{
				createImportKeywordHash(documentType);
			}
		}

		/// <summary>
		/// Runs an autofill keyset lookup from the primary value. When the matches allow it, the
		/// keyset is expanded into the client's keyword records and the laid-out keywords come back
		/// as keywordRecordValues. Otherwise the matching rows come back as foundKeywordSets with
		/// column descriptions, so the user can pick rows and call again with keysetDataInstanceId.
		/// A security override token, when given, decides the document type lookup and is exchanged
		/// for returnToken.
		/// </summary>
		[ServiceMethod( "PerformAutofillKeysetExpansion" ), ServiceParameter( "doctypeId", true, ServiceParameterDirection.In ), ServiceParameter( "documentId", true, ServiceParameterDirection.In ), ServiceParameter( "keysetId", true, ServiceParameterDirection.In ), ServiceParameter( "keysetPrimaryValue", true, ServiceParameterDirection.In ), ServiceParameter( "keywordRecordInstance", true, ServiceParameterDirection.In ), ServiceParameter( "keywordRecordList", true, ServiceParameterDirection.In ), ServiceParameter( "keywordGUID", false, ServiceParameterDirection.In ), ServiceParameter( "keysetDataInstanceId", false, ServiceParameterDirection.In ), ServiceParameter( "cacheId", false, ServiceParameterDirection.In ), ServiceParameter( "blockMasked", false, ServiceParameterDirection.In ), ServiceParameter( "securityOverrideToken", false, ServiceParameterDirection.In ), ServiceParameter( "foundKeywordSets", false, ServiceParameterDirection.Out ), ServiceParameter( "allowMultiSelect", false, ServiceParameterDirection.Out ), ServiceParameter( "keywordRecordValues", false, ServiceParameterDirection.Out ), ServiceParameter( "cacheId", true, ServiceParameterDirection.Out ), ServiceParameter( "columns", false, ServiceParameterDirection.Out ), ServiceParameter( "returnToken", false, ServiceParameterDirection.Out ) ]
		public void PerformAutofillKeysetExpansion()
		{
			string inlineKeywordCacheKey = GetRequestProperty("keywordGUID", string.Empty);
			ElementList keywordRecordList = (ElementList)base.SoaRequest.Parameters.AccessList("keywordRecordList");
			bool flag = false;
			string requestProperty = GetRequestProperty("securityOverrideToken", string.Empty);
			string returnToken = string.Empty;
			// The collection override for document types lets the type be resolved through the
			// data source instead of the session. The new token copies the old token's three
			// privilege sets.
			if (!string.IsNullOrEmpty(requestProperty))
			{
				SecurityOverrideContextData securityOverrideContextData = (SecurityOverrideContextData)CoreAccessTokenManager.GetAccessToken(Session.DataSourceName, requestProperty, Session.User.ID, CoreAccessTokenProduct.DocumentPrivileges, CoreAccessTokenType.SecurityOverride).ContextData;
				flag = FlagUtility.IsFlagSet(securityOverrideContextData.CollectionOverrides, CollectionSecurityOverride.DocumentType);
				returnToken = CoreAccessTokenManager.CreateSecurityOverrideToken(Session.User.ID, Session.DataSourceName, new SecurityOverrideContextData
				{
					DocumentPrivileges = securityOverrideContextData.DocumentPrivileges,
					CollectionOverrides = securityOverrideContextData.CollectionOverrides,
					SessionOverrides = securityOverrideContextData.SessionOverrides
				});
			}
			long requestProperty2 = GetRequestProperty("doctypeId", -1L);
			long requestProperty3 = System.Convert.ToInt64(base.SoaRequest["documentId"]);
			Document document = Meldanix.Core.Canvas.DocumentHelper.GetDocument(Session, requestProperty3, false);
			DocumentType documentType = (flag ? DocumentType.FromID(Session.DataSourceName, requestProperty2) : DocumentType.FromID(Session, requestProperty2));
			long requestProperty4 = GetRequestProperty("keysetId", -1L);
			Keyset keyset = Keyset.GetKeysets(Session.DataSourceName).Find(requestProperty4);
			string requestProperty5 = GetRequestProperty("keysetPrimaryValue", string.Empty);
			string text = GetRequestProperty("keysetDataInstanceId", string.Empty);
			// Example: "4,7" gives two instance IDs, and an empty value gives none, which rules
			// out MultipleExpansions.
			string[] array = ((!string.IsNullOrEmpty(text)) ? text.Split(',') : new string[0]);
			KeysetDataList keysetDataList;
			// All matching rows are read into a list before the results are disposed, because the
			// expansion type depends on how many there are.
			using (KeysetDataResults keysetDataResults = keyset.FindData(Session, requestProperty5))
			{
				keysetDataList = keysetDataResults.ReadToEnd<KeysetDataList>();
			}
			// Traced through getExpansionType: 1 match gives Single. 3 matches on a keyset with
			// ExpandAllMatches give AllMatches. 3 matches without it but with "4,7" selected give
			// MultipleExpansions. 3 matches and no selection give None, so the rows go back for
			// the user to choose.
			keysetExpansionType expansionType = getExpansionType(keysetDataList, keyset, array.Length);
			HashedKeywordDataCache keywordDataCache = GetKeywordDataCache();
			if (expansionType != keysetExpansionType.None)
			{
				List<ReadOnlyAFKSKeyword> list = new List<ReadOnlyAFKSKeyword>();
				// Parses the client's records against the document type and collects the keywords
				// the client marked ReadOnlyAFKS into list.
				KeywordRecordList keywordRecordListFromElementList = getKeywordRecordListFromElementList(keywordRecordList, documentType, list);
				TrackedKeywordData trackingInformation = null;
				// The check runs only when a keywordGUID is sent. trackingInformation from it is
				// reused to update the tracked data once the expansion is done.
				if (!string.IsNullOrEmpty(inlineKeywordCacheKey) && !keywordDataCache.ValidateRestrictedKeywordData(inlineKeywordCacheKey, documentType, keywordRecordListFromElementList, requestProperty3, out trackingInformation))
				{
					// This could be the result of a user explicitly editing a keyword via keyword panel, but doesn't have access
					// to hidden/read-only keywords, or it could be an API call.
					throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
				}
				// Returns the strategy cached for cacheId, or creates one, and writes cacheId to
				// the response.
				DocumentTypeExpansionStrategy documentTypeExpansionStrategy = getDocumentTypeExpansionStrategy(documentType, keywordRecordListFromElementList);
				expandKeyset(expansionType, keysetDataList, keyset, array, documentTypeExpansionStrategy);
				if (!string.IsNullOrEmpty(inlineKeywordCacheKey))
				{
					// The tracked data is updated only after expansion, so it records the keywords
					// the keyset filled in.
					keywordDataCache.UpdateAndStoreTrackedKeywordData(inlineKeywordCacheKey, documentType, keywordRecordListFromElementList, requestProperty3, trackingInformation);
				}
				KeywordFetchOptions options = KeywordFetchOptions.Default;
				options.FetchHiddenKeywords = false;
				options.FetchReverseKeysetLookups = true;
				// A positive document ID means an existing document is being edited inline;
				// otherwise the keywords belong to an inline batch.
				options.KeywordDisplayContext = ((requestProperty3 > 0) ? KeywordDisplayContext.KDC_INLINE_DOCUMENT_EDIT_KEYWORDS : KeywordDisplayContext.KDC_INLINE_BATCH_KEYWORDS);
				// Null unless the client marked keywords or the keyset makes its secondaries
				// read-only; in that case no ReadOnlyAFKS marking happens.
				ReadOnlySecondaryInfo readOnlySecondaryInfo = getReadOnlySecondaryInfo(list, keysetDataList, keyset.PrimaryKeywordTypeID, keyset.ReadOnlySecondaries);
				base.SoaResponse.AddParameter("keywordRecordValues", getKeywordsWithStructure(document, ContainerType.CT_DOCUMENT, options, documentType, keywordRecordListFromElementList, readOnlySecondaryInfo));
			}
			else
			{
				// The rows already read are passed in, so getMatchedKeywordSets does not search
				// again unless the list is empty. Keyword types hidden for the session on this
				// document type are left out.
				getMatchedKeywordSets(keyset, requestProperty5, documentType, keysetDataList);
				base.SoaResponse.AddParameter("allowMultiSelect", keyset.AllowMultipleSelect);
				// In this branch no expansion strategy is looked up, so cacheId is simply the
				// client's value echoed back, or empty.
				base.SoaResponse.AddParameter("cacheId", GetRequestProperty("cacheId", string.Empty));
			}
			// Sent on both branches, empty when no token was given.
			base.SoaResponse.AddParameter("returnToken", returnToken);
		}

		/// <summary>
		/// Example: no client-marked keywords and a keyset without read-only secondaries give null.
		/// A keyset with read-only secondaries and two marked keywords give both the list and the
		/// keyset data with the primary keyword type ID. An empty list is stored as null, so later
		/// code needs only a null test.
		/// </summary>
		private ReadOnlySecondaryInfo getReadOnlySecondaryInfo(List<ReadOnlyAFKSKeyword> readOnlyAFKs, KeysetDataList keysetData, long PrimaryKeywordTypeID, bool hasReadOnlySecondary)
		{
			List<ReadOnlyAFKSKeyword> list = ((readOnlyAFKs.Count > 0) ? readOnlyAFKs : null);
			ReadOnlySecondaryInfo readOnlySecondaryInfo = null;
			if (hasReadOnlySecondary || list != null)
			{
				readOnlySecondaryInfo = new ReadOnlySecondaryInfo();
				if (list != null)
				{
					readOnlySecondaryInfo.ReadOnlyAFKSKeywords = list;
				}
				if (hasReadOnlySecondary)
				{
					readOnlySecondaryInfo.PrimaryKeywordTypeID = PrimaryKeywordTypeID;
					readOnlySecondaryInfo.KeySetDataList = keysetData;
				}
			}
			return readOnlySecondaryInfo;
		}

		/// <summary>
		/// Marks the element ReadOnlyAFKS when any keyword of any keyset row has the same keyword
		/// type ID and a normalized string equal to the element's Value. The first match sets the
		/// mark and stops the search.
		/// </summary>
		private void markElementReadOnlyAFKSFromKeyset(Element keywordElement, KeysetDataList keysetDataList)
		{
			long keywordTypeId = System.Convert.ToInt64(keywordElement["ID"]);
			string normalizedValue = System.Convert.ToString(keywordElement["Value"]);
			foreach (KeysetData keysetData in keysetDataList)
			{
				foreach (Keyword item in keysetData.KeywordRecords.Keywords)
				{
					if (item.KeywordType.ID == keywordTypeId && item.NormalizedString == normalizedValue)
					{
						keywordElement["ReadOnlyAFKS"] = "true";
						return;
					}
				}
			}
		}

		/// <summary>
		/// The checks run in this order, so a single match is always Single even when instance IDs
		/// were sent. Several matches without ExpandAllMatches and without any selected instance
		/// give None.
		/// </summary>
		private keysetExpansionType getExpansionType(KeysetDataList keysetData, Keyset keyset, int dataInstanceIdCount)
		{
			keysetExpansionType result = keysetExpansionType.None;
			if (keysetData.Count == 1)
			{
				result = keysetExpansionType.Single;
			}
			else if (keyset.ExpandAllMatches && keysetData.Count > 1)
			{
				result = keysetExpansionType.AllMatches;
			}
			else if (keysetData.Count > 1 && dataInstanceIdCount > 0)
			{
				result = keysetExpansionType.MultipleExpansions;
			}
			return result;
		}

		/// <summary>
		/// Expands the chosen keyset rows into the strategy's keyword records. The instance
		/// defaults to the first row's ID. MultipleExpansions with exactly one selected instance is
		/// handled like Single with that instance. For an external keyset the ID is mapped through
		/// getInstanceIDs; if it matches no row, the list is empty and indexing it throws. The full
		/// row list is attached to the strategy before any expansion runs.
		/// </summary>
		private void expandKeyset(keysetExpansionType expansionType, KeysetDataList keysetData, Keyset keyset, string[] keysetDataInstanceIds, DocumentTypeExpansionStrategy documentTypeExpansionStrategy, List<ReadOnlyAFKSKeyword> readOnlyAFKSKeywords = null)
		{
			KeysetData keysetData2 = keysetData[0];
			string text = keysetData[0].ID.ToString();
			bool flag = false;
			if (expansionType == keysetExpansionType.MultipleExpansions && keysetDataInstanceIds.Length == 1)
			{
				flag = true;
				if (keyset.External)
				{
					text = getInstanceIDs(keyset, keysetDataInstanceIds, keysetData)[0];
				}
				else
				{
					text = keysetDataInstanceIds[0];
				}
			}
			documentTypeExpansionStrategy.PersistentKeysetDataList = keysetData;
			if (expansionType == keysetExpansionType.Single || flag)
			{
				KeysetExpansionProperties keysetExpansionStrategy = getKeysetExpansionStrategy(keyset.ID);
				keysetExpansionStrategy.KeysetDataInstanceID = text;
				// A plain Single expansion of an external keyset uses the record instance ID of
				// the first row instead of its numeric ID.
				if (!flag && keyset.External)
				{
					keysetExpansionStrategy.KeysetDataInstanceID = KeysetUtility.GetKeysetRecordInstanceID(keysetData2);
				}
				Keyset.ExpandKeysets(documentTypeExpansionStrategy, keysetExpansionStrategy);
			}
			else if (expansionType == keysetExpansionType.AllMatches)
			{
				KeysetExpansionProperties keysetExpansionStrategy2 = this.getKeysetExpansionStrategy(keyset.ID);
				// Adds ExpandAllMatches to the base options so every matching row is expanded in
				// one call.
				keysetExpansionStrategy2.KeysetExpansionOptions |= KeysetExpansionOptions.ExpandAllMatches;
				Keyset.ExpandKeysets(documentTypeExpansionStrategy, keysetExpansionStrategy2);
			}
			else if (expansionType == keysetExpansionType.MultipleExpansions)
			{
				// Two or more selected instances are expanded one after another by
				// performMultiKeysetExpansion.
				performMultiKeysetExpansion(keyset, keysetDataInstanceIds, keysetData, documentTypeExpansionStrategy);
			}
		}

		/// <summary>
		/// Base properties for every expansion of this request. The target record instance comes
		/// from keywordRecordInstance (default 0), keywords are autofilled and related keysets
		/// expanded, blanks are kept, and multi-key replacement is off.
		/// </summary>
		private KeysetExpansionProperties getKeysetExpansionStrategy(long keysetId)
		{
			long parameter = GetRequestProperty("keywordRecordInstance", 0L);
			return new KeysetExpansionProperties
			{
				KeysetID = keysetId,
				AutoFillKeywords = true,
				KeysetRecordInstance = parameter,
				KeysetExpansionOptions = (KeysetExpansionOptions.AutoFillKeywords | KeysetExpansionOptions.ExpandRelatedKeysets),
				RemoveBlanks = false,
				DoMultiKeyReplacementForDefaultStrategy = false
			};
		}

		/// <summary>
		/// Keeps expansion strategies across calls of one session, keyed by cacheId, in a
		/// dictionary stored under CacheKey.APICancel. A missing cacheId gets a new GUID. A new
		/// strategy gets keyset state storage keyed by Guid.Parse of that ID, so a cacheId that is
		/// not a GUID throws FormatException. A known ID reuses the strategy and only swaps in the
		/// new keyword records. The dictionary is put back into the cache and the ID is sent as
		/// cacheId.
		/// </summary>
		private DocumentTypeExpansionStrategy getDocumentTypeExpansionStrategy(DocumentType doctype, KeywordRecordList keywordRecords)
		{
			string text = GetRequestProperty("cacheId", string.Empty);
			if (!Session.Cache.TryGetItem(CacheKey.APICancel, out Dictionary<string, DocumentTypeExpansionStrategy> item))
			{
				item = new Dictionary<string, DocumentTypeExpansionStrategy>();
			}
			if (string.IsNullOrEmpty(text))
			{
				text = Guid.NewGuid().ToString();
			}
			if (!item.TryGetValue(text, out var value))
			{
				IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(Session.AsAuthContext()).StateStore;
				KeysetValueListStateStoreAccess keysetStateAccess = new KeysetValueListStateStoreAccess(stateStore, Guid.Parse(text));
				value = new DocumentTypeExpansionStrategy(Session, keysetStateAccess, doctype, keywordRecords);
			}
			else
			{
				value.KeywordRecordList = keywordRecords;
			}
			item[text] = value;
			Session.Cache.AddItem(CacheKey.APICancel, item);
			base.SoaResponse.AddParameter("cacheId", text);
			return value;
		}

		/// <summary>
		/// Expands each selected instance in the order getInstanceIDs returns. Example with
		/// ["3","5"]: instance 3 runs with AutoFillKeywords and ExpandRelatedKeysets into the
		/// requested record instance. Instance 5 runs with ExpandRelatedKeysets and ExpandSecondary
		/// and record instance 0. One properties object is reused and changed on each pass, and the
		/// flag captured by the delegate marks the first pass.
		/// </summary>
		private void performMultiKeysetExpansion(Keyset keyset, string[] keysetDataInstanceIds, KeysetDataList keysetData, DocumentTypeExpansionStrategy documentTypeExpansionStrategy)
		{
			bool isFirstExpansion = true;
			List<string> instanceIDs = getInstanceIDs(keyset, keysetDataInstanceIds, keysetData);
			KeysetExpansionProperties keysetExpansionProperties = getKeysetExpansionStrategy(keyset.ID);
			instanceIDs.ForEach(delegate(string keysetDataInstanceId)
			{
				KeysetExpansionOptions keysetExpansionOptions = KeysetExpansionOptions.ExpandRelatedKeysets;
				if (isFirstExpansion)
				{
					keysetExpansionOptions |= KeysetExpansionOptions.AutoFillKeywords;
				}
				else
				{
					keysetExpansionOptions |= KeysetExpansionOptions.ExpandSecondary;
					keysetExpansionProperties.KeysetRecordInstance = 0L;
				}
				keysetExpansionProperties.KeysetDataInstanceID = keysetDataInstanceId;
				keysetExpansionProperties.KeysetExpansionOptions = keysetExpansionOptions;
				keysetExpansionProperties.AllowMultipleExpansion = true;
				Keyset.ExpandKeysets(documentTypeExpansionStrategy, keysetExpansionProperties);
				isFirstExpansion = false;
			});
		}

		/// <summary>
		/// An empty token gives false. Otherwise the token is looked up for the session user and
		/// the result is whether its collection overrides include document types.
		/// </summary>
		private bool checkTokenForDocTypeCollectionOverride(string token)
		{
			return !string.IsNullOrEmpty(token) && FlagUtility.IsFlagSet(((SecurityOverrideContextData)CoreAccessTokenManager.GetAccessToken(Session.DataSourceName, token, Session.User.ID, CoreAccessTokenProduct.DocumentPrivileges, CoreAccessTokenType.SecurityOverride).ContextData).CollectionOverrides, CollectionSecurityOverride.DocumentType);
		}

		/// <summary>
		/// Audits a request to change a document's type and tells the client whether the restricted
		/// keyword override is enabled. The audit entry is written only when both document ID and
		/// destination type ID are given and both resolve. The previous type is the document's
		/// current type unless previousDocumentTypeId is sent. enableRestrictedKeywordsOverride is
		/// always returned, while returnToken is returned only when a token was exchanged.
		/// </summary>
		[ServiceMethod( Constants.RequestDocumentTypeChange.Name ), ServiceParameter( Constants.RequestDocumentTypeChange.DocumentIdParam, true, ServiceParameterDirection.In ), ServiceParameter( Constants.RequestDocumentTypeChange.DocumentTypeIdParam, true, ServiceParameterDirection.In ), ServiceParameter( Constants.RequestDocumentTypeChange.previousDocumentTypeIdParam, false, ServiceParameterDirection.In ), ServiceParameter( Constants.RequestDocumentTypeChange.TokenParam, false, ServiceParameterDirection.In ), ServiceParameter( Constants.RequestDocumentTypeChange.EnableRestrictedKeywordsOverrideParam, true, ServiceParameterDirection.Out ), ServiceParameter( Constants.RequestDocumentTypeChange.ReturnTokenParam, false, ServiceParameterDirection.Out ) ]
		public void RequestDocumentTypeChange()
		{
			EnsureValidSession();
			long documentId = GetRequestProperty(Constants.RequestDocumentTypeChange.DocumentIdParam, Constants.RequestDocumentTypeChange.UnindexedDocumentId);
			long documentTypeId = GetRequestProperty(Constants.RequestDocumentTypeChange.DocumentTypeIdParam, Constants.RequestDocumentTypeChange.UnknownDocumentTypeId);
			long previousDocumentTypeId = GetRequestProperty(Constants.RequestDocumentTypeChange.previousDocumentTypeIdParam, Constants.RequestDocumentTypeChange.UnknownDocumentTypeId);
			string token = GetRequestProperty(Constants.RequestDocumentTypeChange.TokenParam, string.Empty);
			string returnToken = string.Empty;
			if (documentId != Constants.RequestDocumentTypeChange.UnindexedDocumentId && documentTypeId != Constants.RequestDocumentTypeChange.UnknownDocumentTypeId)
			{
				// Resolves document types through the data source instead of the session only when
				// the token carries the document type collection override.
				bool hasDocTypeOverride = HasSecurityOverrides(token, out returnToken);
				Document document = Document.FromID(Session, documentId);
				DocumentType destinationDocumentType = hasDocTypeOverride ? DocumentType.FromID(Session.DataSourceName, documentTypeId) : DocumentType.FromID(Session, documentTypeId);
				if (document != null && destinationDocumentType != null)
				{
					DocumentType previousDocumentType = document.DocumentType;
					if (previousDocumentTypeId != Constants.RequestDocumentTypeChange.UnknownDocumentTypeId)
					{
						previousDocumentType = hasDocTypeOverride ? DocumentType.FromID(Session.DataSourceName, previousDocumentTypeId) : DocumentType.FromID(Session, previousDocumentTypeId);
					}
					DocumentKeywordsDocumentTypeChangeRequested changeRequested = AuditEntry.NewEntry<DocumentKeywordsDocumentTypeChangeRequested>(Session);
					changeRequested.Document = document;
					changeRequested.DestinationDocTypeName = destinationDocumentType.Name;
					changeRequested.PreviousDocTypeName = previousDocumentType.Name;
					changeRequested.Save();
				}
			}
			SystemProperties systemProperties = SystemProperties.GetSystemProperties(Session.DataSourceName);
			base.SoaResponse.AddParameter(Constants.RequestDocumentTypeChange.EnableRestrictedKeywordsOverrideParam, systemProperties.EnableRestrictedKeywordsDocTypeChangeOverride);
			if (!string.IsNullOrEmpty(returnToken))
			{
				base.SoaResponse.AddParameter(Constants.RequestDocumentTypeChange.ReturnTokenParam, returnToken);
			}
		}

		/// <summary>
		/// Looks up the token for the session user and reissues a token with copies of its
		/// document, collection and session overrides. Any exception is logged and swallowed. A
		/// failure during the lookup leaves false and an empty returnToken, while a failure while
		/// creating the new token keeps the flag but leaves returnToken empty.
		/// </summary>
		private bool HasSecurityOverrides(string securityOverrideToken, out string returnToken)
		{
			bool hasDocTypeOverride = false;
			returnToken = string.Empty;
			if (!string.IsNullOrEmpty(securityOverrideToken))
			{
				try
				{
					SecurityOverrideContextData contextData = (SecurityOverrideContextData)CoreAccessTokenManager.GetAccessToken(Session.DataSourceName, securityOverrideToken, Session.User.ID, CoreAccessTokenProduct.DocumentPrivileges, CoreAccessTokenType.SecurityOverride).ContextData;
					hasDocTypeOverride = FlagUtility.IsFlagSet(contextData.CollectionOverrides, CollectionSecurityOverride.DocumentType);
					returnToken = CoreAccessTokenManager.CreateSecurityOverrideToken(Session.User.ID, Session.DataSourceName, new SecurityOverrideContextData
					{
						DocumentPrivileges = contextData.DocumentPrivileges,
						CollectionOverrides = contextData.CollectionOverrides,
						SessionOverrides = contextData.SessionOverrides
					});
				}
				catch (Exception ex)
				{
					ErrorViewerWriter.WriteMessage("There was a problem exchanging the security override token. Continuing without security overrides. Message: {0}", new object[] { ex.Message });
				}
			}
			return hasDocTypeOverride;
		}

		/// <summary>
		/// Copies the tracked keyword data behind sourceKeywordGuid into a new key for a new
		/// document, restricted keywords included. An empty source GUID returns keywordGUID as null
		/// without any checks. Otherwise the user needs DPRIV_OVERRIDE_RESTRICTED_KEYWORDS, either
		/// from the override token or from the document type's own privileges. An unresolvable type
		/// throws.
		/// </summary>
		[ServiceMethod( "InheritRestrictedKeywordsFromDocument" ), ServiceParameter( "sourceKeywordGuid", true, ServiceParameterDirection.In ), ServiceParameter( "documentTypeID", true, ServiceParameterDirection.In ), ServiceParameter( "overrideToken", false, ServiceParameterDirection.In ), ServiceParameter( "keywordGUID", true, ServiceParameterDirection.Out ), ServiceParameter( "returnToken", false, ServiceParameterDirection.Out ) ]
		public void InheritRestrictedKeywordsFromDocument()
		{
			EnsureValidSession();
			string sourceKeywordGuid = GetRequestProperty("sourceKeywordGuid", string.Empty);
			string keywordGuid = null;
			string overrideToken = GetRequestProperty("overrideToken", string.Empty);
			string returnToken = null;
			bool canInherit = false;
			if (sourceKeywordGuid != string.Empty)
			{
				long documentTypeId = GetRequestProperty("documentTypeID", -1L);
				DocumentType documentType = DocumentType.FromID(Session, documentTypeId);
				if (!string.IsNullOrEmpty(overrideToken))
				{
					SecurityOverrideContextData contextData = (SecurityOverrideContextData)CoreAccessTokenManager.GetAccessToken(Session.DataSourceName, overrideToken, Session.User.ID, CoreAccessTokenProduct.DocumentPrivileges, CoreAccessTokenType.SecurityOverride).ContextData;
					DocumentPrivilege overridePrivileges = contextData.DocumentPrivileges;
					// The session lookup is tried first; the data source lookup is used only when
					// it failed and the token grants the document type collection override.
					if (documentType == null && FlagUtility.IsFlagSet(contextData.CollectionOverrides, CollectionSecurityOverride.DocumentType))
					{
						documentType = DocumentType.FromID(Session.DataSourceName, documentTypeId);
					}
					canInherit = FlagUtility.IsFlagSet(overridePrivileges, DocumentPrivilege.DPRIV_OVERRIDE_RESTRICTED_KEYWORDS);
					// Unlike the other exchanges, the token's own context object is passed on
					// unchanged.
					returnToken = CoreAccessTokenManager.CreateSecurityOverrideToken(Session.User.ID, Session.DataSourceName, contextData);
				}
				if (documentType == null)
				{
					DiagnosticsLogger.WriteErrorMessage($"Invalid document type id {documentTypeId}");
					throw new InvalidOperationException("Invalid operation.");
				}
				if (!canInherit)
				{
					canInherit = FlagUtility.IsFlagSet(documentType.GetDocumentTypePrivileges(Session), DocumentPrivilege.DPRIV_OVERRIDE_RESTRICTED_KEYWORDS);
				}
				if (!canInherit)
				{
					throw new Exception("User does not sufficient privileges to perform this action.");
				}
				keywordGuid = GetKeywordDataCache().CopyTrackedKeywordDataForNewDocument(sourceKeywordGuid);
			}
			base.SoaResponse.AddParameter("keywordGUID", keywordGuid);
			if (returnToken != null)
			{
				base.SoaResponse.AddParameter("returnToken", returnToken);
			}
		}

		/// <summary>
		/// Moves tracked keyword data from the type recorded under keywordGuid to a destination
		/// type and returns the keywords laid out for the destination. The call is refused unless
		/// the system property enabling the restricted keyword type change override is on. On both
		/// source and destination the user needs override restricted keywords or reindex, unless
		/// the token grants either of them. The source type is read from the cache, not from the
		/// client.
		/// </summary>
		[ServiceMethod( "SwitchDocumentType" ), ServiceParameter( "keywordRecordList", true, ServiceParameterDirection.In ), ServiceParameter( "destinationDocumentTypeID", true, ServiceParameterDirection.In ), ServiceParameter( "keywordGuid", true, ServiceParameterDirection.In ), ServiceParameter( "documentID", true, ServiceParameterDirection.In ), ServiceParameter( "token", false, ServiceParameterDirection.In ), ServiceParameter( "keywordRecords", false, ServiceParameterDirection.Out ), ServiceParameter( "returnToken", false, ServiceParameterDirection.Out ) ]
		public void SwitchDocumentType()
		{
			EnsureValidSession();
			if (!SystemProperties.GetSystemProperties(Session.DataSourceName).EnableRestrictedKeywordsDocTypeChangeOverride)
			{
				DiagnosticsLogger.WriteErrorMessage($"User {Session.User.Name} attempted to override restricted keyword security on document type switch, though that override is not enabled.");
				throw new InvalidOperationException("Invalid Operation");
			}
			string keywordGuid = GetRequestProperty("keywordGuid", string.Empty);
			string token = GetRequestProperty("token", string.Empty);
			string returnToken = string.Empty;
			long destinationDocumentTypeId = GetRequestProperty("destinationDocumentTypeID", -1L);
			long documentId = GetRequestProperty("documentID", -1L);
			HashedKeywordDataCache keywordDataCache = GetKeywordDataCache();
			long sourceDocumentTypeId = keywordDataCache.GetTrackedDocumentTypeID(keywordGuid);
			bool hasDocTypeOverride = false;
			bool hasPrivilegeOverride = false;
			if (!string.IsNullOrEmpty(token))
			{
				SecurityOverrideContextData contextData = getSecurityOverrideContextData(token);
				hasDocTypeOverride = hasDocumentTypeCollectionOverride(contextData);
				DocumentPrivilege overridePrivileges = contextData.DocumentPrivileges;
				// The privilege override holds when the token carries either reindex or override
				// restricted keywords; either one clears both of the later per-type checks.
				hasPrivilegeOverride = FlagUtility.IsFlagSet(overridePrivileges, DocumentPrivilege.DPRIV_REINDEX) || FlagUtility.IsFlagSet(overridePrivileges, DocumentPrivilege.DPRIV_OVERRIDE_RESTRICTED_KEYWORDS);
				returnToken = getReturnSecurityOverrideToken(contextData);
			}
			if (StringUtils.IsNotNullOrEmpty(returnToken))
			{
				base.SoaResponse.AddParameter("returnToken", returnToken);
			}
			DocumentType sourceDocumentType = hasDocTypeOverride ? DocumentType.FromID(Session.DataSourceName, sourceDocumentTypeId) : DocumentType.FromID(Session, sourceDocumentTypeId);
			DocumentType destinationDocumentType = hasDocTypeOverride ? DocumentType.FromID(Session.DataSourceName, destinationDocumentTypeId) : DocumentType.FromID(Session, destinationDocumentTypeId);
			if (sourceDocumentType == null || destinationDocumentType == null)
			{
				throw new Exception("User does not have sufficient privileges to perform this action.");
			}
			DocumentPrivilege sourcePrivileges = sourceDocumentType.GetDocumentTypePrivileges(Session);
			// Example: reindex on the source but neither privilege on the destination, with no
			// token override, fails the check below.
			bool canUseSource = hasPrivilegeOverride || FlagUtility.IsFlagSet(sourcePrivileges, DocumentPrivilege.DPRIV_OVERRIDE_RESTRICTED_KEYWORDS) || FlagUtility.IsFlagSet(sourcePrivileges, DocumentPrivilege.DPRIV_REINDEX);
			DocumentPrivilege destinationPrivileges = destinationDocumentType.GetDocumentTypePrivileges(Session);
			bool canUseDestination = hasPrivilegeOverride || FlagUtility.IsFlagSet(destinationPrivileges, DocumentPrivilege.DPRIV_OVERRIDE_RESTRICTED_KEYWORDS) || FlagUtility.IsFlagSet(destinationPrivileges, DocumentPrivilege.DPRIV_REINDEX);
			if (!(canUseSource && canUseDestination))
			{
				throw new Exception("User does not sufficient privileges to perform this action.");
			}
			// Records are parsed against the source type, since that is the type the client's
			// panel was built for.
			KeywordRecordList keywordRecordList = getKeywordRecordListFromElementList((ElementList)base.SoaRequest.Parameters.AccessList("keywordRecordList"), sourceDocumentType, null);
			KeywordRecordList switchedKeywordRecords = keywordDataCache.SwitchDocumentType(keywordGuid, keywordRecordList, sourceDocumentType, destinationDocumentType, documentId);
			KeywordFetchOptions options = KeywordFetchOptions.Default;
			options.FetchHiddenKeywords = false;
			options.FetchReverseKeysetLookups = true;
			// No document is passed, so the layout is built only from the destination type and the
			// switched records; reverse keyset lookups are included and hidden keywords left out.
			base.SoaResponse.AddParameter("keywordRecords", getKeywordsWithStructure(null, ContainerType.CT_DOCUMENT, options, destinationDocumentType, switchedKeywordRecords, null));
		}

		/// <summary>
		/// Looks up the token for the current user and data source as a document privilege security
		/// override and returns its context data.
		/// </summary>
		private SecurityOverrideContextData getSecurityOverrideContextData(string securityOverrideToken)
		{
			return (SecurityOverrideContextData)CoreAccessTokenManager.GetAccessToken(Session.DataSourceName, securityOverrideToken, Session.User.ID, CoreAccessTokenProduct.DocumentPrivileges, CoreAccessTokenType.SecurityOverride).ContextData;
		}

		/// <summary>
		/// The new token carries copies of the three override sets of the given context, issued for
		/// the session user.
		/// </summary>
		private string getReturnSecurityOverrideToken(SecurityOverrideContextData context)
		{
			return CoreAccessTokenManager.CreateSecurityOverrideToken(Session.User.ID, Session.DataSourceName, new SecurityOverrideContextData
			{
				DocumentPrivileges = context.DocumentPrivileges,
				CollectionOverrides = context.CollectionOverrides,
				SessionOverrides = context.SessionOverrides
			});
		}

		/// <summary>
		/// True when the context's collection overrides include document types, which lets types be
		/// resolved outside the session's own access.
		/// </summary>
		private bool hasDocumentTypeCollectionOverride(SecurityOverrideContextData context)
		{
			return FlagUtility.IsFlagSet(context.CollectionOverrides, CollectionSecurityOverride.DocumentType);
		}

		/// <summary>
		/// Records keywords set by a processing file name as read-only in the tracked data of
		/// keywordGuid. A key that holds a validation bypass token only has that token recreated,
		/// and nothing is tracked. Otherwise the tracked document type must resolve, through the
		/// data source when the token grants the document type collection override, or the call
		/// throws.
		/// </summary>
		[ServiceMethod( "ProcessingFileNameKeywordAdded" ), ServiceParameter( "keywordGuid", true, ServiceParameterDirection.In ), ServiceParameter( "keywordRecords", true, ServiceParameterDirection.In ), ServiceParameter( "token", false, ServiceParameterDirection.In ), ServiceParameter( "returnToken", false, ServiceParameterDirection.Out ) ]
		public void ProcessFileNameKeywordAdded()
		{
			EnsureValidSession();
			string keywordGuid = GetRequestProperty("keywordGuid", string.Empty);
			string token = GetRequestProperty("token", string.Empty);
			string returnToken = string.Empty;
			HashedKeywordDataCache keywordDataCache = GetKeywordDataCache();
			if (keywordDataCache.HasValidationBypassToken(keywordGuid))
			{
				keywordDataCache.CreateValidationBypassToken(keywordGuid);
				return;
			}
			long documentTypeId = keywordDataCache.GetTrackedDocumentTypeID(keywordGuid);
			bool hasDocTypeOverride = false;
			if (!string.IsNullOrEmpty(token))
			{
				SecurityOverrideContextData contextData = getSecurityOverrideContextData(token);
				hasDocTypeOverride = hasDocumentTypeCollectionOverride(contextData);
				returnToken = getReturnSecurityOverrideToken(contextData);
				if (StringUtils.IsNotNullOrEmpty(returnToken))
				{
					base.SoaResponse.AddParameter("returnToken", returnToken);
				}
			}
			DocumentType documentType = hasDocTypeOverride ? DocumentType.FromID(Session.DataSourceName, documentTypeId) : DocumentType.FromID(Session, documentTypeId);
			if (documentType == null)
			{
				throw new Exception("User does not have sufficient privileges to perform this action.");
			}
			KeywordRecordList keywordRecords = getKeywordRecordListFromElementList((ElementList)base.SoaRequest.Parameters.AccessList("keywordRecords"), documentType, null);
			keywordDataCache.AddReadOnlyProcessFileNameKeywords(keywordGuid, documentType, keywordRecords);
		}

		/// <summary>
		/// Clears the read-only processing file name keywords from the tracked data. A key with a
		/// validation bypass token only has the token recreated, as in the added case.
		/// </summary>
		[ServiceMethod( "ProcessingFileNameKeywordCleared" ), ServiceParameter( "keywordGuid", true, ServiceParameterDirection.In ) ]
		public void ProcessFileNameKeywordCleared()
		{
			EnsureValidSession();
			string keywordGuid = GetRequestProperty("keywordGuid", string.Empty);
			HashedKeywordDataCache keywordDataCache = GetKeywordDataCache();
			if (keywordDataCache.HasValidationBypassToken(keywordGuid))
			{
				keywordDataCache.CreateValidationBypassToken(keywordGuid);
				return;
			}
			keywordDataCache.ClearReadOnlyProcessingFileNameKeywords(keywordGuid);
		}

		/// <summary>
		/// Returns a keyset's behaviour flags and every row matching the primary value, without any
		/// document type, so no keyword type is hidden from the columns or rows.
		/// </summary>
		[ServiceMethod( "ExpandAutofillKeyset" ), ServiceParameter( "keysetID", true, ServiceParameterDirection.In ), ServiceParameter( "primaryKeywordValue", true, ServiceParameterDirection.In ), ServiceParameter( "foundKeywordSets", true, ServiceParameterDirection.Out ), ServiceParameter( "allowMultiSelect", true, ServiceParameterDirection.Out ), ServiceParameter( "readOnlySecondaries", true, ServiceParameterDirection.Out ), ServiceParameter( "expandAllMatches", true, ServiceParameterDirection.Out ), ServiceParameter( "replaceExisting", true, ServiceParameterDirection.Out ), ServiceParameter( "columns", false, ServiceParameterDirection.Out ) ]
		public void ExpandAutofillKeyset()
		{
			long keysetId = GetRequestProperty("keysetID", -1L);
			Keyset keyset = Keyset.GetKeysets(Session.DataSourceName).Find(keysetId);
			base.SoaResponse.AddParameter("allowMultiSelect", keyset.AllowMultipleSelect);
			base.SoaResponse.AddParameter("readOnlySecondaries", keyset.ReadOnlySecondaries);
			base.SoaResponse.AddParameter("expandAllMatches", keyset.ExpandAllMatches);
			base.SoaResponse.AddParameter("replaceExisting", keyset.ReplaceExistingKeywords);
			string primaryKeywordValue = GetRequestProperty("primaryKeywordValue", string.Empty);
			getMatchedKeywordSets(keyset, primaryKeywordValue, null, null);
		}

		/// <summary>
		/// Searches the keyset only when no rows were passed in or the list is empty; using on a
		/// null reader is allowed and disposes nothing. With a document type, keyword types hidden
		/// for the session are dropped from the columns, and ElementListFromKeysetDataResults drops
		/// their values too. Writes columns and foundKeywordSets.
		/// </summary>
		private void getMatchedKeywordSets(Keyset keyset, string keywordValue, DocumentType docType, KeysetDataList keysetDataList)
		{
			using (KeysetDataResults keysetDataResults = (keysetDataList == null || keysetDataList.IsEmpty) ? keyset.FindData(Session, keywordValue) : null)
			{
				if (keysetDataResults != null)
				{
					keysetDataList = keysetDataResults.ReadToEnd<KeysetDataList>();
				}
				KeywordTypeList keywordTypes = new KeywordTypeList();
				if (docType == null)
				{
					keywordTypes = keyset.KeywordTypes;
				}
				else
				{
					foreach (KeywordType keywordType in keyset.KeywordTypes)
					{
						if (!docType.IsKeywordTypeHiddenForSession(Session, keywordType))
						{
							keywordTypes.Add(keywordType);
						}
					}
				}
				// The column flags follow the data type. Example: Currency sets isCurrency,
				// Numeric20 sets isLong and Numeric9 sets isInteger. The remaining display flags
				// are always false.
				IEnumerable<Element> columns = EnumerableUtils.Convert<KeywordType, Element>(keywordTypes, (KeywordType kt) =>
				{
					KeywordDataType dataType = kt.DataType;
					return new Element("column")
					{
						["id"] = kt.ID,
						["name"] = kt.NameLocalized,
						["type"] = (long)kt.DataType,
						["label"] = kt.NameLocalized,
						["isdate"] = dataType == KeywordDataType.Date,
						["isdatetime"] = dataType == KeywordDataType.DateTime,
						["istime"] = false,
						["isicon"] = false,
						["isbool"] = false,
						["isCurrency"] = dataType == KeywordDataType.Currency,
						["isLong"] = dataType == KeywordDataType.Numeric20,
						["isResource"] = false,
						["isSecondary"] = false,
						["IsScrollTipField"] = false,
						["HasToolTip"] = false,
						["isInteger"] = dataType == KeywordDataType.Numeric9,
						["ismarkup"] = false
					};
				});
				base.SoaResponse.AddParameter("columns", Meldanix.Configuration.Repository.ExtensionMethods.ToElementList(columns));
				base.SoaResponse.AddParameter("foundKeywordSets", ElementListFromKeysetDataResults(keysetDataList, docType));
			}
		}

		/// <summary>
		/// Returns keyword type ID lists for keysets. With ksID above 0, sIDs lists that keyset's
		/// keyword types. With ksID 0 and docID above 0, only the document type's autofill keysets
		/// with read-only secondaries count, and sIDs holds one group per keyset ended by "*".
		/// Example: keysets 4 (primary 10, types 10 and 11) and 6 (primary 20, types 20 and 21)
		/// give kwKsIDs "4,6", kwKsPrIDs "10,20" and sIDs "10,11,*,20,21,*".
		/// </summary>
		[ServiceMethod( "GetSecondaryKeysetIDs" ), ServiceParameter( "ksID", true, ServiceParameterDirection.In ), ServiceParameter( "docID", true, ServiceParameterDirection.In ), ServiceParameter( "sIDs", false, ServiceParameterDirection.Out ), ServiceParameter( "kwKsIDs", false, ServiceParameterDirection.Out ), ServiceParameter( "kwKsPrIDs", false, ServiceParameterDirection.Out ) ]
		private void GetSecondaryKeysetIDs()
		{
			long keysetId = GetRequestProperty("ksID", -1L);
			long documentId = GetRequestProperty("docID", -1L);
			StringBuilder secondaryIds = new StringBuilder(50);
			StringBuilder keysetIds = new StringBuilder(50);
			StringBuilder primaryIds = new StringBuilder(50);
			if (keysetId > 0L)
			{
				foreach (KeywordType keywordType in Keyset.GetKeysets(Session.DataSourceName).Find(keysetId).KeywordTypes)
				{
					secondaryIds.Append(keywordType.ID);
					secondaryIds.Append(",");
				}
			}
			else if (keysetId == 0L && documentId > 0L)
			{
				long documentTypeId = Document.FromID(Session, documentId).DocumentTypeID;
				// The document type is found through the data source, not filtered by the session.
				foreach (Keyset keyset in DocumentType.FromID(Session.DataSourceName, documentTypeId).AutofillKeysets)
				{
					if (keyset.ReadOnlySecondaries)
					{
						keysetIds.Append(keyset.ID);
						keysetIds.Append(",");
						primaryIds.Append(keyset.PrimaryKeywordTypeID);
						primaryIds.Append(",");
						foreach (KeywordType keywordType in keyset.KeywordTypes)
						{
							secondaryIds.Append(keywordType.ID);
							secondaryIds.Append(",");
						}
						secondaryIds.Append("*,");
					}
				}
				// Each builder ends with a comma after the loop; the last character is dropped
				// only when something was appended, which avoids removing from an empty builder.
				if (keysetIds.ToString() != string.Empty)
				{
					keysetIds.Remove(keysetIds.Length - 1, 1);
					primaryIds.Remove(primaryIds.Length - 1, 1);
					base.SoaResponse.AddParameter("kwKsIDs", keysetIds.ToString());
					base.SoaResponse.AddParameter("kwKsPrIDs", primaryIds.ToString());
				}
			}
			if (secondaryIds.ToString() != string.Empty)
			{
				secondaryIds.Remove(secondaryIds.Length - 1, 1);
				base.SoaResponse.AddParameter("sIDs", secondaryIds.ToString());
			}
		}

		/// <summary>
		/// Checks each submitted keyword value against exactly one rule. The rules are: the
		/// cascading data set path, existence in the data set, or uniqueness among stored values.
		/// Failures are collected as validationError elements. A value that cannot be normalized, a
		/// flag pair that is not exactly one true, or a cascadingDataSet without
		/// validateExistsInDataset throws ArgumentException, and the remaining elements are not
		/// checked.
		/// </summary>
		[ServiceMethod( "ValidateKeywordValues" ), ServiceParameter( "keywordsToValidate", true, ServiceParameterDirection.In ), ServiceParameter( "validationErrors", true, ServiceParameterDirection.Out ) ]
		public void ValidateKeywordValues()
		{
			ElementList validationErrors = new ElementList("ValidatedKeyword");
			foreach (Element element in base.SoaRequest.Parameters.AccessList("keywordsToValidate"))
			{
				long keywordTypeId = System.Convert.ToInt64(element.Properties["ID"]);
				string value = System.Convert.ToString(element.Properties["Value"]);
				KeywordType keywordType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keywordTypeId);
				Keyword keyword = KeywordType.CreateKeyword(Session, keywordType);
				if (!keyword.TrySetNormalizedString(value))
				{
					throw new ArgumentException("Unable to set normalized string on keyword type '" + keywordType.Name + "' with value '" + value + "'");
				}
				bool validateExistsInDataset = System.Convert.ToBoolean(element.Properties["validateExistsInDataset"]);
				bool validateUnique = System.Convert.ToBoolean(element.Properties["validateUnique"]);
				// Example: both flags true, or both false, throws; only one true passes.
				if ((validateExistsInDataset && validateUnique) || (!validateExistsInDataset && !validateUnique))
				{
					throw new ArgumentException("Exactly one of 'validateExistsInDataset' and 'validateUnique' must be true.", "validateUnique");
				}
				Element errorElement = null;
				if (element.ContainsProperty("cascadingDataSet"))
				{
					if (!validateExistsInDataset)
					{
						throw new ArgumentException("cascadingDataSet can only be set along with validateExistsInDataset", "cascadingDataSet");
					}
					errorElement = ValidateCascadingDataSet(element, keyword);
				}
				else if (validateExistsInDataset)
				{
					errorElement = ValidateMustExist(element, keyword);
				}
				else
				{
					errorElement = ValidateUnique(element, keyword);
				}
				if (errorElement != null)
				{
					validationErrors.Add(errorElement);
				}
			}
			base.SoaResponse.AddParameter("validationErrors", validationErrors);
		}

		/// <summary>
		/// Prepares keywords for importing a document of type dtID into folder fID. The folder's
		/// keyword records are transferred into the document type's records and laid out for the
		/// document type. A validation bypass token is returned as keywordGuid, so the later save
		/// skips the hidden and read-only keyword check. Without a folder, a document type or the
		/// create documents privilege, only DTpriv false is returned.
		/// </summary>
		[ServiceMethod( "GetKWforFolderImport" ), ServiceParameter( "fID", false, ServiceParameterDirection.In ), ServiceParameter( "dtID", false, ServiceParameterDirection.In ), ServiceParameter( "DTpriv", true, ServiceParameterDirection.Out ), ServiceParameter( "keywords", false, ServiceParameterDirection.Out ), ServiceParameter( "keywordGroupInformation", false, ServiceParameterDirection.Out ), ServiceParameter( "keysetID", false, ServiceParameterDirection.Out ), ServiceParameter( "primaryKeywordTypeID", false, ServiceParameterDirection.Out ), ServiceParameter( "autoExpandMikgInstances", false, ServiceParameterDirection.Out ), ServiceParameter( "checkAllRequiredInMikg", false, ServiceParameterDirection.Out ), ServiceParameter( "canEditKeywords", false, ServiceParameterDirection.Out ), ServiceParameter( "keywordLockAcquired", false, ServiceParameterDirection.Out ), ServiceParameter( "keywordGuid", false, ServiceParameterDirection.Out ) ]
		private void GetKWforFolderImport()
		{
			long folderId = System.Convert.ToInt64(base.SoaRequest["fID"]);
			Folder folder = ItemCacher.GetFolder(Session, folderId);
			long documentTypeId = System.Convert.ToInt64(base.SoaRequest["dtID"]);
			DocumentType documentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(documentTypeId);
			if (folder != null && documentType != null && User.GetDocumentTypePrivileges(Session, DocumentPrivilege.DPRIV_CREATE_DOCUMENTS, documentType.ID))
			{
				base.SoaResponse.AddParameter("DTpriv", true);
				bool firstTransferResult = false;
				bool secondTransferResult = false;
				KeywordRecordList keywordRecords = KeywordRecordUtility.TransferKeywordRecords(Session, documentType, folder, out firstTransferResult, out secondTransferResult);
				ElementList keywords = getKeywordsWithStructure(documentType, ContainerType.CT_DOCUMENT, keywordRecords, KeywordDisplayUtility.GetDisplayKeywords(folder.FolderType), KeywordFetchOptions.Default);
				base.SoaResponse.AddParameter("keywords", keywords);
				HashedKeywordDataCache keywordDataCache = GetKeywordDataCache();
				base.SoaResponse.AddParameter("keywordGuid", keywordDataCache.CreateValidationBypassToken(null));
				return;
			}
			base.SoaResponse.AddParameter("DTpriv", false);
		}

		/// <summary>
		/// Entry point for applying keywords to a folder's contents; the work is in
		/// saveFolderContentsKeywords.
		/// </summary>
		[ServiceMethod( "SaveFolderContentsKW" ), ServiceParameter( "FolderID", true, ServiceParameterDirection.In ), ServiceParameter( "KW", true, ServiceParameterDirection.In ), ServiceParameter( "Target", false, ServiceParameterDirection.In ), ServiceParameter( "FMod", true, ServiceParameterDirection.Out ), ServiceParameter( "DMod", true, ServiceParameterDirection.Out ), ServiceParameter( "FErr", true, ServiceParameterDirection.Out ), ServiceParameter( "DErr", true, ServiceParameterDirection.Out ) ]
		private void SaveFolderContentsKW()
		{
			saveFolderContentsKeywords();
		}

		/// <summary>
		/// Needs parentValues naming exactly one value for each level above the keyword's own. A
		/// missing or ambiguous parent, or a value not found among the children of the parent path,
		/// yields the cascading data set error; a found value yields null.
		/// </summary>
		private Element ValidateCascadingDataSet(Element e, Keyword keyword)
		{
			ElementList parentElements = e.Properties["parentValues"] as ElementList;
			CascadingDataSet cds = CascadingDataSet.GetCascadingDataSet(Session.DataSourceName, System.Convert.ToInt64(e.Properties["cascadingDataSet"]));
			List<string> parentValuesFromElementList = getParentValuesFromElementList(cds, keyword.KeywordType.ID, parentElements);
			if (parentValuesFromElementList == null)
			{
				return createErrorElement(keyword, "CASCADING_DATASET", "STR_RC_VALUE_DOES_NOT_MATCH_CASCADING_DATASET");
			}
			CascadingDataSetNodes cascadingDataSetNodes = getCascadingDataSetNodes(cds, keyword.KeywordType.ID, parentValuesFromElementList, string.Empty);
			bool found = false;
			if (cascadingDataSetNodes != null)
			{
				foreach (CascadingDataSetNode node in cascadingDataSetNodes)
				{
					if (node.Keyword.Equals(keyword))
					{
						found = true;
					}
				}
			}
			if (!found)
			{
				return createErrorElement(keyword, "CASCADING_DATASET", "STR_RC_VALUE_DOES_NOT_MATCH_CASCADING_DATASET");
			}
			return null;
		}

		/// <summary>
		/// Runs a strict query for the localized value. For an external data set, one returned
		/// keyword must equal the value. Otherwise exactly one hit is valid, and several hits are
		/// also accepted but logged as duplicate data set entries. Zero hits, or no equal external
		/// keyword, give the must exist error.
		/// </summary>
		private Element ValidateMustExist(Element e, Keyword keyword)
		{
			string localizedValue = keyword.LocalizedString;
			KeywordQuery keywordQuery = new KeywordQuery(Session);
			keywordQuery.KeywordType = keyword.KeywordType;
			keywordQuery.UseDataSet = keyword.KeywordType.UsesDataSet;
			keywordQuery.Value = localizedValue;
			keywordQuery.StrictSearch = true;
			using (KeywordResults keywordResults = keywordQuery.Execute())
			{
				if (keyword.KeywordType.ExternalDataSet)
				{
					while (keywordResults.MoveNext())
					{
						if (keywordResults.Current.Equals(keyword))
						{
							return null;
						}
					}
				}
				else
				{
					int count = keywordResults.Count();
					if (count == 1)
					{
						return null;
					}
					if (count > 1)
					{
						ErrorViewerWriter.WriteMessage("Dataset on Keyword Type {0} ({1}) has multiple instances of '{2}'.", new object[] { keyword.KeywordType.Name, keyword.KeywordType.ID, localizedValue });
						return null;
					}
				}
			}
			return createErrorElement(keyword, "KEYWORD_MUST_EXIST", "STR_RC_VALUE_MUST_EXIST_IN_DATASET");
		}

		/// <summary>
		/// Searches stored keyword values, never the data set, for the normalized value. Any equal
		/// keyword gives a must be unique error that is flagged as a warning only.
		/// </summary>
		private Element ValidateUnique(Element e, Keyword keyword)
		{
			KeywordQuery keywordQuery = new KeywordQuery(Session);
			keywordQuery.SetKeywordType(keyword.KeywordType);
			keywordQuery.Value = keyword.GetNormalizedString();
			keywordQuery.UseDataSet = false;
			using (KeywordResults keywordResults = keywordQuery.Execute())
			{
				foreach (Keyword existingKeyword in keywordResults)
				{
					if (existingKeyword.Equals(keyword))
					{
						return createErrorElement(keyword, "KEYWORD_MUST_BE_UNIQUE", "STR_RC_KEYWORD_VALUE_EXISTS", true);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Errors created through this overload are not warnings.
		/// </summary>
		private Element createErrorElement(Keyword errorKeyword, string validationType, string errorMessageKey)
		{
			return createErrorElement(errorKeyword, validationType, errorMessageKey, false);
		}

		/// <summary>
		/// Builds one validationError with the keyword type name, the normalized value, the
		/// localized message for the key, the validation type and the warning flag.
		/// </summary>
		private Element createErrorElement(Keyword errorKeyword, string validationType, string errorMessageKey, bool warningOnly)
		{
			Element errorElement = new Element("validationError");
			errorElement.Properties.Add("TypeName", errorKeyword.KeywordType.Name);
			errorElement.Properties.Add("Value", errorKeyword.GetNormalizedString());
			errorElement.Properties.Add("Message", Strings.GetString(errorMessageKey));
			errorElement.Properties.Add("ValidationType", validationType);
			errorElement.Properties.Add("WarningOnly", warningOnly);
			return errorElement;
		}

		/// <summary>
		/// Walks the data set's levels in order and stops at the target keyword type. Each earlier
		/// level needs exactly one element with its ID in parentElements, and that element's Value
		/// is collected. Example with levels A, B, C and target C: one A and one B element give [a,
		/// b], while a missing or repeated B gives null. A target on the first level gives an empty
		/// list, meaning the root. A target on no level makes every level required.
		/// </summary>
		private List<string> getParentValuesFromElementList(CascadingDataSet cds, long targetKeywordTypeID, ElementList parentElements)
		{
			List<string> parentValues = new List<string>();
			foreach (CdsKeywordTypeInfo keywordTypeInfo in cds.KeywordTypeInfo)
			{
				if (keywordTypeInfo.KeywordType.ID == targetKeywordTypeID)
				{
					break;
				}
				ElementList matchingElements = (ElementList)parentElements.FindByProperty("ID", keywordTypeInfo.KeywordType.ID.ToString());
				if (matchingElements.Count != 1)
				{
					return null;
				}
				parentValues.Add(matchingElements[0].Properties["Value"].ToString());
			}
			return parentValues;
		}

		/// <summary>
		/// Returns null when no node matches the parent values. Otherwise it returns the children
		/// of that node, filtered by a keyword of the target type holding the partial value as its
		/// localized string. An empty partial value is used when every child is needed.
		/// </summary>
		private CascadingDataSetNodes getCascadingDataSetNodes(CascadingDataSet cds, long keywordTypeID, List<string> parentValues, string partialValue)
		{
			long? parentIndex = cds.NavigateToNode(Session, parentValues);
			if (parentIndex.HasValue)
			{
				Keyword keyword = KeywordType.FromID(Session.DataSourceName, keywordTypeID).CreateKeyword(Session);
				keyword.SetLocalizedString(partialValue);
				return cds.GetChildrenOfParent(Session, parentIndex.Value, keyword);
			}
			return null;
		}

		/// <summary>
		/// Saves a document's keyword edits. The edit keywords privilege is required, and the
		/// keyword lock must already be held as shown below. The records are checked against the
		/// tracked data of keywordGUID, where a validation bypass is allowed, before they are
		/// applied. A changed document date is stored separately after the keywords. The new name
		/// is returned, and the lock is released if releaseLock asks for it.
		/// </summary>
		private void saveDocumentKeywords()
		{
			Document document = Meldanix.Core.Canvas.DocumentHelper.GetDocument(Session, System.Convert.ToInt64(base.SoaRequest["documentId"]), false);
			string keywordGuid = GetRequestProperty("keywordGUID", string.Empty);
			if (!FlagUtility.IsFlagSet(DocumentUtility.GetDocumentPrivileges(Session, document), DocumentPrivilege.DPRIV_EDIT_KEYWORDS))
			{
				throw new Exception("User does not have access to modify Keywords for the specified document.");
			}
			// The save goes ahead only when TryLock returns false and the reported status is a
			// keyword lock. Any other outcome throws with the localized not-locked message.
			if (document.TryLock(LockTypes.KeywordLock, out var lockStatus) || lockStatus.Status != DocumentLock.KeywordLock)
			{
				throw new InvalidOperationException(Strings.GetString("STR_RC_KEYWORDS_NOT_LOCKED"));
			}
			bool documentDateChanged = false;
			KeywordRecordList keywordRecordList = getKeywordRecordListFromElementList((ElementList)base.SoaRequest.Parameters.AccessList("keywordRecordList"), document.DocumentType, null);
			// Throws before anything is applied when the submitted records touch hidden or
			// read-only keywords not allowed by the tracked data.
			if (!GetKeywordDataCache().ValidateKeywordData(keywordGuid, document.DocumentType, keywordRecordList, HashedKeywordDataOptions.AllowValidationBypass))
			{
				throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
			}
			document.ApplyKeywordRecords(keywordRecordList);
			DocumentStorageProperties storageProperties = new DocumentStorageProperties();
			// The date is an epoch value with -1 meaning not sent. It counts as changed only when
			// it differs from the stored date.
			long date = GetRequestProperty("date", -1L);
			if (date != -1L)
			{
				DateTime currentDate = document.DocumentDate;
				DateTime newDate = Meldanix.Public.Utility.EpochToDateTime(date);
				if (newDate.CompareTo(currentDate) != 0)
				{
					document.DocumentDate = newDate;
					documentDateChanged = true;
				}
			}
			// Keywords are stored first. The document itself is stored as a Modify only when the
			// date changed, reusing the same storage properties.
			StorageHandler.StoreKeywordsOnDocument(Session, document, storageProperties);
			if (documentDateChanged)
			{
				storageProperties.DocumentProperties.StorageType = StorageType.Modify;
				StorageHandler.StoreDocument(Session, document, storageProperties);
			}
			base.SoaResponse.AddParameter("name", document.NameLocalized);
			if (releaseLock)
			{
				releaseDocumentLock(document);
			}
		}

		/// <summary>
		/// Saves a folder's keyword edits after checking the modify keywords privilege of the
		/// folder type. StoreKeywords reports whether anything changed, and a different date also
		/// counts. Only a change leads to re-running AutoName, storing the folder and returning the
		/// new name, so the name is absent from the response when nothing changed. The lock is
		/// released on request as for documents.
		/// </summary>
		private void saveFolderKeywords()
		{
			Folder folder = ItemCacher.GetFolder(Session, System.Convert.ToInt64(base.SoaRequest["folderId"]));
			if (!User.GetFolderTypePrivileges(Session, FolderPrivilege.FPRIV_MODIFY_KEYWORDS, folder.FolderTypeID))
			{
				throw new Exception("User does not have access to modify Keywords for the specified Folder.");
			}
			bool folderChanged = false;
			KeywordRecordList keywordRecordList = getKeywordRecordListFromElementList((ElementList)base.SoaRequest.Parameters.AccessList("keywordRecordList"), folder.FolderType, null);
			folder.ApplyKeywordRecords(keywordRecordList);
			folderChanged = folder.StoreKeywords();
			long date = GetRequestProperty("date", -1L);
			if (date != -1L)
			{
				DateTime currentDate = folder.FolderModifiedDate;
				DateTime newDate = Meldanix.Public.Utility.EpochToDateTime(date);
				if (newDate.CompareTo(currentDate) != 0)
				{
					folder.FolderModifiedDate = newDate;
					folderChanged = true;
				}
			}
			if (folderChanged)
			{
				folder.AutoName();
				folder.StoreFolder();
				base.SoaResponse.AddParameter("name", folder.NameLocalized);
			}
			if (releaseLock)
			{
				releaseFolderLock(folder);
			}
		}

		/// <summary>
		/// Applies keywords to the contents of a folder and reports what changed and what failed.
		/// Target arrives as a number and is parsed into FolderContentsKeywordsTarget. Changed
		/// items are dropped from ItemCacher so later reads reload them.
		/// </summary>
		private void saveFolderContentsKeywords()
		{
			Folder folder = ItemCacher.GetFolder(Session, System.Convert.ToInt64(base.SoaRequest["FolderID"]));
			FolderContentsKeywordsTarget target = (FolderContentsKeywordsTarget)Enum.Parse(typeof(FolderContentsKeywordsTarget), System.Convert.ToInt64(base.SoaRequest["Target"]).ToString(), true);
			KeywordRecordList keywordRecords = getKeywordRecordListFromElementList((ElementList)base.SoaRequest.Parameters.AccessList("KW"), folder.FolderType, null);
			KeywordRecordList standaloneRecords = keywordRecords.GetRecordsOfType(KeywordStorageType.Standalone);
			KeywordRecordList singleInstanceRecords = keywordRecords.GetRecordsOfType(KeywordStorageType.SingleInstance);
			KeywordRecordList multiInstanceRecords = keywordRecords.GetRecordsOfType(KeywordStorageType.MultiInstance);
			List<ModifyContentsKeywordsError> errors = new List<ModifyContentsKeywordsError>();
			List<object> modifiedItems = new List<object>();
			// Only one kind of record is applied, tried in this order: multi-instance,
			// single-instance, standalone. Example: a request with single-instance and standalone
			// keywords applies only the single-instance ones.
			if (multiInstanceRecords.Count > 0)
			{
				folder.ModifyContentsKeywords(target, multiInstanceRecords, errors, modifiedItems);
			}
			else if (singleInstanceRecords.Keywords.Count > 0)
			{
				folder.ModifyContentsKeywords(target, singleInstanceRecords.Keywords, errors, modifiedItems);
			}
			else if (standaloneRecords.Keywords.Count > 0)
			{
				folder.ModifyContentsKeywords(target, standaloneRecords.Keywords, errors, modifiedItems);
			}
			ElementList modifiedDocuments = new ElementList("DMod");
			ElementList modifiedFolders = new ElementList("FMod");
			foreach (object modifiedItem in modifiedItems)
			{
				if (modifiedItem is Document modifiedDocument)
				{
					ItemCacher.RemoveDocument(Session, modifiedDocument.ID);
					modifiedDocuments.Add(_documentSerializer.CreateElement(modifiedDocument));
				}
				else if (modifiedItem is Folder modifiedFolder)
				{
					ItemCacher.RemoveFolder(Session, modifiedFolder.ID);
					modifiedFolders.Add(_folderSerializer.CreateElement(modifiedFolder));
				}
			}
			base.SoaResponse.AddParameter("DMod", modifiedDocuments);
			base.SoaResponse.AddParameter("FMod", modifiedFolders);
			ElementList documentErrors = new ElementList("DErr");
			ElementList folderErrors = new ElementList("FErr");
			// Errors are split by the kind of object that failed, each with ID, name and the
			// numeric error type.
			foreach (ModifyContentsKeywordsError error in errors)
			{
				if (error.ErrorObject is Document errorDocument)
				{
					Element documentError = new Element("D");
					documentError["ID"] = errorDocument.ID;
					documentError["Name"] = errorDocument.NameLocalized;
					documentError["Type"] = (long)error.ErrorType;
					documentErrors.Add(documentError);
				}
				else if (error.ErrorObject is Folder errorFolder)
				{
					Element folderError = new Element("F");
					folderError["ID"] = errorFolder.ID;
					folderError["Name"] = errorFolder.NameLocalized;
					folderError["Type"] = (long)error.ErrorType;
					folderErrors.Add(folderError);
				}
			}
			base.SoaResponse.AddParameter("DErr", documentErrors);
			base.SoaResponse.AddParameter("FErr", folderErrors);
		}

		/// <summary>
		/// Two sources can mark a keyword ReadOnlyAFKS. The first is the list of keywords the
		/// client already marked, matched on keyword type and value but not on instance. The second
		/// is the keyset rows when the keyset makes its secondaries read-only, which never marks
		/// the primary keyword type.
		/// </summary>
		private void markElementWithRoAFKSFromContext(Element keywordInfo, ReadOnlySecondaryInfo readOnlySecondaryInfo)
		{
			bool hasReadOnlyAFKSKeywords = readOnlySecondaryInfo.ReadOnlyAFKSKeywords != null;
			long keywordTypeId = System.Convert.ToInt64(keywordInfo["ID"]);
			string normalizedValue = System.Convert.ToString(keywordInfo["Value"]);
			if (hasReadOnlyAFKSKeywords && readOnlySecondaryInfo.ReadOnlyAFKSKeywords.Exists((ReadOnlyAFKSKeyword kw) => kw.KeywordTypeID == keywordTypeId && kw.Value == normalizedValue))
			{
				keywordInfo.SetProperty("ReadOnlyAFKS", "true");
			}
			if (readOnlySecondaryInfo.KeySetDataList != null && readOnlySecondaryInfo.PrimaryKeywordTypeID != keywordTypeId)
			{
				markElementReadOnlyAFKSFromKeyset(keywordInfo, readOnlySecondaryInfo.KeySetDataList);
			}
		}

		/// <summary>
		/// The keyword records the client sends back: an element with a "GroupID" is one record of
		/// that keyword record type (its "InstanceID", if any, names the instance) with its
		/// "keywords"; a loose keyword of a single instance record type goes to that type's one
		/// record, any other to the standalone record. Keywords the client marks "ReadOnlyAFKS" are
		/// collected in readOnlyAFKS when it is given.
		/// </summary>
		private KeywordRecordList getKeywordRecordListFromElementList(ElementList keywordElements, IKeywordTypeContainer ktContainer, List<ReadOnlyAFKSKeyword> readOnlyAFKS)
		{
			KeywordRecordList keywordRecords = new KeywordRecordList();
			KeywordList standaloneKeywords = new KeywordList();
			// Holds one record per single-instance record type, so every loose keyword of that
			// type lands in the same record.
			Dictionary<long, KeywordRecord> singleInstanceRecords = new Dictionary<long, KeywordRecord>();
			foreach (Element element in keywordElements)
			{
				if (element.ContainsProperty("GroupID"))
				{
					long groupId = System.Convert.ToInt64(element["GroupID"]);
					// An element whose GroupID matches no record type of the container is skipped
					// without error.
					KeywordRecordType recordType = ktContainer.KeywordRecordTypes.OfType<KeywordRecordType>().FirstOrDefault((KeywordRecordType krt) => krt.ID == groupId);
					if (recordType != null)
					{
						// The instance ID is used only to tag ReadOnlyAFKS entries; the record
						// itself is always created new.
						string instanceId = element.ContainsProperty("InstanceID") ? System.Convert.ToString(element["InstanceID"]) : string.Empty;
						KeywordRecord keywordRecord = recordType.CreateKeywordRecord(Session);
						foreach (Element keywordElement in (ElementList)element["keywords"])
						{
							KeywordType keywordType = KeywordType.FromID(Session.DataSourceName, System.Convert.ToInt64(keywordElement["ID"]));
							keywordRecord.SetKeyword(KeywordFromElement(keywordType, keywordElement, readOnlyAFKS, instanceId));
						}
						keywordRecords.Add(keywordRecord);
					}
				}
				else
				{
					KeywordType keywordType = KeywordType.FromID(Session.DataSourceName, System.Convert.ToInt64(element["ID"]));
					Keyword keyword = KeywordFromElement(keywordType, element, readOnlyAFKS);
					if (ktContainer.GetKeywordRecordTypeForKeywordType(keywordType, out IKeywordRecordType recordType) && recordType.Type == KeywordStorageType.SingleInstance)
					{
						if (!singleInstanceRecords.TryGetValue(recordType.ID, out KeywordRecord keywordRecord))
						{
							keywordRecord = ((KeywordRecordType)recordType).CreateKeywordRecord(Session);
							singleInstanceRecords.Add(recordType.ID, keywordRecord);
							keywordRecords.Add(keywordRecord);
						}
						keywordRecord.SetKeyword(keyword);
					}
					else
					{
						standaloneKeywords.Add(keyword);
					}
				}
			}
			// Loose keywords outside single-instance types are gathered into one standalone
			// record, added last and only when there is at least one.
			if (standaloneKeywords.Count > 0)
			{
				keywordRecords.Add(KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(Session, standaloneKeywords));
			}
			return keywordRecords;
		}

		/// <summary>
		/// Lays out the document's own stored records by its own type, without ReadOnlyAFKS
		/// marking.
		/// </summary>
		private ElementList getKeywordsWithStructure(Document document, ContainerType type, KeywordFetchOptions options)
		{
			return getKeywordsWithStructure(document, type, options, document.DocumentType, document.KeywordRecords, null);
		}

		/// <summary>
		/// Folder keywords are laid out by the folder type's display keywords, without read-only
		/// marking.
		/// </summary>
		private ElementList getKeywordsWithStructure(Folder folder, ContainerType type, KeywordFetchOptions options)
		{
			return getKeywordsWithStructure(folder.FolderType, type, folder.KeywordRecords, null, options);
		}

		/// <summary>
		/// The keywords of the given records laid out by the document type's display structure;
		/// with readOnlySecondaryInfo, the keywords an autofill keyset filled read-only are marked
		/// "ReadOnlyAFKS".
		/// </summary>
		private ElementList getKeywordsWithStructure(Document document, ContainerType type, KeywordFetchOptions options, DocumentType documentType, KeywordRecordList keywordRecordList, ReadOnlySecondaryInfo readOnlySecondaryInfo)
		{
			// The layout call also writes the document type's keyword group, keyset, auto-expand
			// and check-all-required parameters to the response.
			ElementList keywordRecordElements = getKeywordsWithStructure(documentType, type, keywordRecordList, null, options);
			if (readOnlySecondaryInfo != null)
			{
				// Marks keywords inside record elements (those with GroupID) as well as loose
				// keyword elements.
				foreach (Element element in keywordRecordElements)
				{
					if (element.ContainsProperty("GroupID"))
					{
						foreach (Element keywordElement in (ElementList)element["keywords"])
						{
							markElementWithRoAFKSFromContext(keywordElement, readOnlySecondaryInfo);
						}
					}
					else
					{
						markElementWithRoAFKSFromContext(element, readOnlySecondaryInfo);
					}
				}
			}
			return keywordRecordElements;
		}

		/// <summary>
		/// Lays out stored keyword values by the container type's display keyword record types. For
		/// a document type it also writes keywordGroupInformation, keyset information, auto-expand
		/// and check-all-required to the response; a folder type adds nothing more. Any other
		/// container type throws ApplicationException.
		/// </summary>
		private ElementList getKeywordsWithStructure(IKeywordTypeContainer ktContainer, ContainerType type, KeywordRecordList keywordRecordList, KeywordRecordTypeList recordTypes, KeywordFetchOptions options)
		{
			ElementList keywordRecordElements = new ElementList("keywordRecord");
			KeywordList keywords = keywordRecordList.Keywords;
			ICascadingDataSetSupported cdsSupporter = null;
			switch (type)
			{
				case ContainerType.CT_DOCUMENT:
					DocumentType documentType = ktContainer as DocumentType;
					recordTypes = KeywordDisplayUtility.GetDisplayKeywords(documentType);
					getKeywordTypesForContainer(documentType.ID, ContainerType.CT_DOCUMENT, options);
					addDocumentTypeKeysetInfoToResponse(documentType.ID);
					addAutoExpandMikgToResponse(documentType.ID);
					addCheckAllRequiredValuesInMikgToResponse(documentType.ID);
					cdsSupporter = documentType;
					break;
				case ContainerType.CT_FOLDER:
					FolderType folderType = ktContainer as FolderType;
					recordTypes = KeywordDisplayUtility.GetDisplayKeywords(folderType);
					cdsSupporter = folderType;
					break;
				default:
					throw new ApplicationException("Unexpected container type: " + type.ToString());
			}
			foreach (KeywordRecordType recordType in recordTypes)
			{
				// Standalone and single-instance types give one element per stored value of each
				// keyword type. Example: a keyword type with two values gives two elements, and
				// one with none gives a single element with an empty Value. Single-instance
				// members are flagged SIKGMember.
				if (recordType.Type == KeywordStorageType.Standalone || recordType.Type == KeywordStorageType.SingleInstance)
				{
					foreach (KeywordType keywordType in recordType.KeywordTypes)
					{
						bool hasValue = false;
						foreach (Keyword keyword in keywords.GetKeywordsOfType(keywordType))
						{
							Element keywordElement = _keywordTypeSerializer.CreateElement(keywordType);
							if (recordType.Type == KeywordStorageType.SingleInstance)
							{
								keywordElement.SetProperty("SIKGMember", true);
							}
							addContextInformationToKeywordTypeElement(keywordElement, keywordType, ktContainer, cdsSupporter, type, options);
							keywordElement.SetProperty("Value", keyword.GetNormalizedString());
							keywordElement.SetProperty("CurrencyFormat", keyword.CurrencyFormatID);
							keywordRecordElements.Add(keywordElement);
							hasValue = true;
						}
						if (!hasValue)
						{
							Element emptyElement = _keywordTypeSerializer.CreateElement(keywordType);
							if (recordType.Type == KeywordStorageType.SingleInstance)
							{
								emptyElement.SetProperty("SIKGMember", true);
							}
							addContextInformationToKeywordTypeElement(emptyElement, keywordType, ktContainer, cdsSupporter, type, options);
							emptyElement.SetProperty("Value", string.Empty);
							keywordRecordElements.Add(emptyElement);
						}
					}
				}
				else if (recordType.Type == KeywordStorageType.MultiInstance)
				{
					// Multi-instance types give one record element per stored record of that type,
					// carrying the record's ID and its keywords. With no stored record, one
					// template record without ID, and with keyword elements without Value, is sent
					// so the client can add an instance.
					bool hasRecord = false;
					foreach (KeywordRecord keywordRecord in keywordRecordList)
					{
						if (keywordRecord.KeywordRecordTypeID == recordType.ID)
						{
							hasRecord = true;
							Element recordElement = _keywordRecordTypeSerializer.CreateElement(recordType);
							recordElement.SetProperty("ID", keywordRecord.ID);
							ElementList recordKeywords = new ElementList("Keywords");
							foreach (Keyword keyword in keywordRecord.Keywords)
							{
								KeywordType keywordType = keyword.KeywordType;
								Element keywordElement = _keywordTypeSerializer.CreateElement(keywordType);
								addContextInformationToKeywordTypeElement(keywordElement, keywordType, ktContainer, cdsSupporter, type, options);
								keywordElement.SetProperty("Value", keyword.GetNormalizedString());
								keywordElement.SetProperty("CurrencyFormat", keyword.CurrencyFormatID);
								recordKeywords.Add(keywordElement);
							}
							recordElement.SetProperty("keywords", recordKeywords);
							keywordRecordElements.Add(recordElement);
						}
					}
					if (!hasRecord)
					{
						Element recordElement = _keywordRecordTypeSerializer.CreateElement(recordType);
						ElementList recordKeywords = new ElementList("Keywords");
						foreach (KeywordType keywordType in recordType.KeywordTypes)
						{
							Element keywordElement = _keywordTypeSerializer.CreateElement(keywordType);
							addContextInformationToKeywordTypeElement(keywordElement, keywordType, ktContainer, cdsSupporter, type, options);
							recordKeywords.Add(keywordElement);
						}
						recordElement.SetProperty("keywords", recordKeywords);
						keywordRecordElements.Add(recordElement);
					}
				}
			}
			return keywordRecordElements;
		}

		/// <summary>
		/// Writes keywordGroupInformation for one document type, folder type or custom query.
		/// Document types use the restricted display keywords, honouring FetchHiddenKeywords. In
		/// the inline batch context they also attach the cache's default instance IDs to
		/// multi-instance records. A custom query offers only its own record type, and only when it
		/// allows keyword editing; no type container or cascading data set source is set for it.
		/// </summary>
		private void getKeywordTypesForContainer(long typeID, ContainerType container, KeywordFetchOptions options)
		{
			KeywordRecordTypeList recordTypes = null;
			ICascadingDataSetSupported cdsSupporter = null;
			IKeywordTypeContainer typeContainer = null;
			Dictionary<long, string> defaultInstanceIds = null;
			switch (container)
			{
				case ContainerType.CT_DOCUMENT:
					DocumentType documentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(typeID);
					recordTypes = KeywordDisplayUtility.GetRestrictedDisplayKeywords(documentType, Session, options.FetchHiddenKeywords);
					cdsSupporter = documentType;
					typeContainer = documentType;
					if (options.KeywordDisplayContext.HasFlag(KeywordDisplayContext.KDC_INLINE_BATCH_KEYWORDS))
					{
						defaultInstanceIds = GetKeywordDataCache().GetDefaultMIKGInstanceIDs(documentType.ID);
					}
					break;
				case ContainerType.CT_FOLDER:
					FolderType folderType = FolderType.GetFolderTypes(Session.DataSourceName).Find(typeID);
					recordTypes = KeywordDisplayUtility.GetDisplayKeywords(folderType);
					cdsSupporter = folderType;
					typeContainer = folderType;
					break;
				case ContainerType.CT_CUSTOM_QUERY:
					CustomQuery customQuery = CustomQuery.GetCustomQueries(Session, new CustomQuery.AllowCustomQueryInUICallbackDelegate(CustomQueryModule.UnityClientUICustomQueryCallbackDelegate)).Find(typeID);
					recordTypes = new KeywordRecordTypeList();
					if (customQuery.UseKeywordEdit)
					{
						KeywordRecordType keywordRecordType = customQuery.GetKeywordRecordType();
						recordTypes.Add(keywordRecordType);
					}
					break;
			}
			ElementList keywordGroupInformation = new ElementList("keywordRecord");
			foreach (KeywordRecordType recordType in recordTypes)
			{
				// Standalone keyword types are sent as flat elements; single-instance ones are
				// flat too but flagged SIKGMember, and multi-instance ones are wrapped in a record
				// element.
				if (recordType.Type == KeywordStorageType.Standalone)
				{
					foreach (KeywordType keywordType in recordType.KeywordTypes)
					{
						Element keywordElement = _keywordTypeSerializer.CreateElement(keywordType);
						addContextInformationToKeywordTypeElement(keywordElement, keywordType, typeContainer, cdsSupporter, container, options);
						keywordGroupInformation.Add(keywordElement);
					}
				}
				else if (recordType.Type == KeywordStorageType.SingleInstance)
				{
					foreach (KeywordType keywordType in recordType.KeywordTypes)
					{
						Element keywordElement = _keywordTypeSerializer.CreateElement(keywordType);
						addContextInformationToKeywordTypeElement(keywordElement, keywordType, typeContainer, cdsSupporter, container, options);
						keywordElement.SetProperty("SIKGMember", true);
						keywordGroupInformation.Add(keywordElement);
					}
				}
				else if (recordType.Type == KeywordStorageType.MultiInstance)
				{
					Element recordElement = _keywordRecordTypeSerializer.CreateElement(recordType);
					// When the cache returned default instance IDs, the entry for this record type
					// is attached as InstanceID unless it is the empty string.
					if (defaultInstanceIds != null && defaultInstanceIds.Count > 0)
					{
						string instanceId = string.Empty;
						defaultInstanceIds.TryGetValue(recordType.ID, out instanceId);
						if (instanceId != string.Empty)
						{
							recordElement.SetProperty("InstanceID", instanceId);
						}
					}
					ElementList recordKeywords = new ElementList("Keywords");
					foreach (KeywordType keywordType in recordType.KeywordTypes)
					{
						Element keywordElement = _keywordTypeSerializer.CreateElement(keywordType);
						addContextInformationToKeywordTypeElement(keywordElement, keywordType, typeContainer, cdsSupporter, container, options);
						recordKeywords.Add(keywordElement);
					}
					recordElement.SetProperty("keywords", recordKeywords);
					keywordGroupInformation.Add(recordElement);
				}
			}
			base.SoaResponse.AddParameter("keywordGroupInformation", keywordGroupInformation);
		}

		/// <summary>
		/// Adds to a keyword type element everything that depends on the container and session.
		/// That covers the required flags, hidden and read-only state, security mask, the default
		/// value (documents only), the cascading data set ID, and the two exclusion flags
		/// (documents only). Reverse keyset lookups are added only when requested for a document
		/// type, after setExpansionType filters them. When none are left, ReverseLookups is not
		/// set.
		/// </summary>
		private void addContextInformationToKeywordTypeElement(Element targetElement, KeywordType kt, IKeywordTypeContainer typeId, IEnumerable<CascadingDataSetInfo> cdsInfo, ContainerType container, KeywordFetchOptions options)
		{
			targetElement.SetProperty("requiredForRetrieval", isRequiredForRetrieval(kt, typeId, container));
			targetElement.SetProperty("requiredForArchival", isRequiredForArchival(kt, typeId, container));
			targetElement.SetProperty("Hidden", KeywordPanelExtensions.IsHidden(typeId, Session, kt));
			targetElement.SetProperty("ReadOnly", KeywordPanelExtensions.IsReadOnly(typeId, Session, kt));
			targetElement.SetProperty("SecurityMask", kt.SecurityMask);
			targetElement.SetProperty("DefaultValue", defaultValue(kt, typeId, container));
			targetElement.SetProperty("CascadingDataSetID", CascadingDataSetExtensions.GetCascadingDataSetID(cdsInfo, kt));
			targetElement.SetProperty("ExcludeFromDBIndexing", shouldExcludeFromDoubleBlindIndexing(kt, typeId, container));
			targetElement.SetProperty("ExlcudeFromIDC", shouldExcludeFromInteractiveDataCapture(kt, typeId, container));
			if (options.FetchReverseKeysetLookups && container == ContainerType.CT_DOCUMENT)
			{
				DocumentType documentType = typeId as DocumentType;
				ReverseKeysetLookupConfigurationList configurations = ReverseKeysetLookupConfiguration.GetReverseKeysetLookupConfigurations(Session.DataSourceName, kt, documentType, options.KeywordDisplayContext);
				if (configurations.Count > 0)
				{
					ReverseKeysetLookupConfigurationList allowedConfigurations = setExpansionType(documentType, options, configurations);
					if (allowedConfigurations.Count > 0)
					{
						ElementList reverseLookups = ReverseKeysetLookupConfiguration.ReverseKeysetLookupConfigSerializer.CreateElementList(allowedConfigurations);
						targetElement.SetProperty("ReverseLookups", reverseLookups);
					}
				}
			}
		}

		/// <summary>
		/// Outside the inline contexts, or for a user who may access restricted keywords, the
		/// configurations are returned unchanged with no ExpansionType set. Otherwise each
		/// configuration whose primary keyset exists is kept as Standard when none of the keyset's
		/// keyword types is hidden or read-only for the session. When one is, the configuration is
		/// kept as Restricted only if neither it nor a matching exclusion modifies keywords;
		/// otherwise it is dropped. Configurations whose keyset is not found are dropped. The
		/// configuration objects themselves are changed.
		/// </summary>
		private ReverseKeysetLookupConfigurationList setExpansionType(DocumentType docType, KeywordFetchOptions options, ReverseKeysetLookupConfigurationList RAFKSconfig)
		{
			bool isInlineContext = options.KeywordDisplayContext.HasFlag(KeywordDisplayContext.KDC_INLINE_DOCUMENT_EDIT_KEYWORDS) || options.KeywordDisplayContext.HasFlag(KeywordDisplayContext.KDC_INLINE_BATCH_KEYWORDS);
			bool lacksRestrictedAccess = !Session.PrivilegeProvider.CanAccessRestrictedKeywords(docType);
			ReverseKeysetLookupConfigurationList result = new ReverseKeysetLookupConfigurationList();
			if (isInlineContext && lacksRestrictedAccess)
			{
				foreach (ReverseKeysetLookupConfiguration configuration in RAFKSconfig)
				{
					Keyset keyset = Keyset.GetKeysets(Session.DataSourceName).Find(configuration.PrimaryKeysetID);
					if (keyset != null)
					{
						bool hasRestrictedKeywords = false;
						foreach (KeywordType keywordType in keyset.KeywordTypes)
						{
							if (docType.IsKeywordTypeHiddenForSession(Session, keywordType) || docType.IsKeywordTypeReadOnlyForSession(Session, keywordType))
							{
								hasRestrictedKeywords = true;
								break;
							}
						}
						if (hasRestrictedKeywords)
						{
							// A configuration modifies keywords if it inserts the primary as a
							// secondary, locks applied keywords, or differs from the keyset on
							// replacing existing keywords. Example: LockAppliedKeywords true on a
							// keyset with a hidden keyword drops the configuration.
							bool modifiesKeywords = configuration.InsertPrimaryKeywordAsSecondaryKeyword || configuration.LockAppliedKeywords || !(configuration.ReplaceExistingKeywords == keyset.ReplaceExistingKeywords);
							ReverseKeysetLookupExclusionList exclusions = ReverseKeysetLookupExclusion.GetReverseKeysetLookupExclusions(Session.DataSourceName);
							bool hasModifyingExclusion = false;
							if (!modifiesKeywords && exclusions != null && exclusions.Count > 0)
							{
								foreach (ReverseKeysetLookupExclusion exclusion in exclusions)
								{
									// Only exclusions for this keyset and this configuration's
									// sequence number count; one that allows modifying either the
									// primary or a secondary keyword drops the configuration.
									if (exclusion.KeysetID == keyset.ID && exclusion.ParentSequenceNumber == configuration.SequenceNumber)
									{
										if (!exclusion.NoModificationForPrimaryKeyword || !exclusion.NoModificationForSecondaryKeyword)
										{
											hasModifyingExclusion = true;
											break;
										}
									}
								}
							}
							if (!(modifiesKeywords || hasModifyingExclusion))
							{
								configuration.ExpansionType = ReverseKeysetExpansionFlag.Restricted;
								result.Add(configuration);
							}
						}
						else
						{
							configuration.ExpansionType = ReverseKeysetExpansionFlag.Standard;
							result.Add(configuration);
						}
					}
				}
			}
			else
			{
				result = RAFKSconfig;
			}
			return result;
		}

		/// <summary>
		/// Passes the supporter's cascading data set information, or null when there is no
		/// supporter.
		/// </summary>
		private void addContextInformationToKeywordTypeElement(Element targetElement, KeywordType kt, IKeywordTypeContainer typeId, ICascadingDataSetSupported supporter, ContainerType container, KeywordFetchOptions options)
		{
			addContextInformationToKeywordTypeElement(targetElement, kt, typeId, (IEnumerable<CascadingDataSetInfo>)(supporter != null ? supporter.CascadingDataSetInfos : null), container, options);
		}

		/// <summary>
		/// Writes the keyword types shared by all listed document or folder types as
		/// keywordGroupInformation, with the first type used for context information. Record types
		/// are taken from the first type's display keywords. A multi-instance record type present
		/// in every list is sent as a record. Otherwise each of its keyword types found in every
		/// type's list is sent flat and flagged SIKGMember. An empty ID list writes nothing.
		/// </summary>
		private void getKeywordTypesForKWContainerTypeList(List<long> kwContainerTypeIDList, ContainerType type, KeywordFetchOptions options)
		{
			if (kwContainerTypeIDList.Count == 0)
			{
				return;
			}
			List<KeywordRecordTypeList> recordTypeLists = new List<KeywordRecordTypeList>();
			List<KeywordTypeList> keywordTypeLists = new List<KeywordTypeList>();
			IKeywordTypeContainer typeContainer;
			CascadingDataSetInfoList cascadingDataSetInfos;
			if (type == ContainerType.CT_DOCUMENT)
			{
				DocumentTypeList documentTypes = new DocumentTypeList();
				foreach (long documentTypeId in kwContainerTypeIDList)
				{
					DocumentType documentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(documentTypeId);
					documentTypes.Add(documentType);
					recordTypeLists.Add(KeywordDisplayUtility.GetDisplayKeywords(documentType));
					keywordTypeLists.Add(documentType.KeywordTypes);
				}
				cascadingDataSetInfos = CascadingDataSet.ForDocumentTypes(documentTypes);
				typeContainer = documentTypes[0];
			}
			else if (type == ContainerType.CT_FOLDER)
			{
				FolderTypeList folderTypes = new FolderTypeList();
				foreach (long folderTypeId in kwContainerTypeIDList)
				{
					FolderType folderType = FolderType.GetFolderTypes(Session.DataSourceName).Find(folderTypeId);
					folderTypes.Add(folderType);
					recordTypeLists.Add(KeywordDisplayUtility.GetDisplayKeywords(folderType));
					keywordTypeLists.Add(folderType.KeywordTypes);
				}
				cascadingDataSetInfos = CascadingDataSet.ForFolderTypes(folderTypes);
				typeContainer = folderTypes[0];
			}
			else
			{
				throw new ApplicationException("Unexpected container type: " + type.ToString());
			}
			ElementList keywordGroupInformation = new ElementList("keywordRecord");
			foreach (KeywordRecordType recordType in recordTypeLists[0])
			{
				if (recordType.Type == KeywordStorageType.MultiInstance && checkAllListsContain(recordTypeLists, recordType))
				{
					Element recordElement = _keywordRecordTypeSerializer.CreateElement(recordType);
					ElementList recordKeywords = new ElementList("Keywords");
					foreach (KeywordType keywordType in recordType.KeywordTypes)
					{
						Element keywordElement = _keywordTypeSerializer.CreateElement(keywordType);
						addContextInformationToKeywordTypeElement(keywordElement, keywordType, typeContainer, (IEnumerable<CascadingDataSetInfo>)cascadingDataSetInfos, type, options);
						// A keyword not required for the first type is still marked required when
						// isKWRequired finds it required for any listed type. Example: required
						// only in the second of two document types gives requiredForRetrieval
						// true.
						if (!System.Convert.ToBoolean(keywordElement.GetProperty("requiredForRetrieval")) && isKWRequired(kwContainerTypeIDList, keywordTypeLists, keywordType, type))
						{
							keywordElement.SetProperty("requiredForRetrieval", true);
						}
						recordKeywords.Add(keywordElement);
					}
					recordElement.SetProperty("keywords", recordKeywords);
					keywordGroupInformation.Add(recordElement);
				}
				else
				{
					foreach (KeywordType keywordType in recordType.KeywordTypes)
					{
						if (checkAllListsContain(keywordTypeLists, keywordType))
						{
							Element keywordElement = _keywordTypeSerializer.CreateElement(keywordType);
							addContextInformationToKeywordTypeElement(keywordElement, keywordType, typeContainer, (IEnumerable<CascadingDataSetInfo>)cascadingDataSetInfos, type, options);
							if (!System.Convert.ToBoolean(keywordElement.GetProperty("requiredForRetrieval")) && isKWRequired(kwContainerTypeIDList, keywordTypeLists, keywordType, type))
							{
								keywordElement.SetProperty("requiredForRetrieval", true);
							}
							keywordElement.SetProperty("SIKGMember", true);
							keywordGroupInformation.Add(keywordElement);
						}
					}
				}
			}
			base.SoaResponse.AddParameter("keywordGroupInformation", keywordGroupInformation);
		}

		/// <summary>
		/// Checks each selected type in turn and stops at the first where any candidate list holds
		/// a keyword type with the same ID that is required for retrieval in that selected type.
		/// Returns false when no selected type requires it.
		/// </summary>
		private bool isKWRequired(List<long> selectedItems, List<KeywordTypeList> candidateLists, KeywordType kt, ContainerType type)
		{
			bool isRequired = false;
			foreach (long itemID in selectedItems)
			{
				if (type == ContainerType.CT_DOCUMENT)
				{
					DocumentType docType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(itemID);
					isRequired = candidateLists.Any((KeywordTypeList kwtl) => kwtl.Any((KeywordType kwt) => kwt.ID == kt.ID && kwt.RequiredForRetrieval(docType)));
				}
				else if (type == ContainerType.CT_FOLDER)
				{
					isRequired = candidateLists.Any((KeywordTypeList kwtl) => kwtl.Any((KeywordType kwt) => kwt.ID == kt.ID && kwt.RequiredForRetrieval(itemID)));
				}
				if (isRequired)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True only when every list contains the record type; All on an empty list is true, which
		/// the caller's empty-list guard avoids.
		/// </summary>
		private static bool checkAllListsContain(List<KeywordRecordTypeList> candidateLists, KeywordRecordType targetType)
		{
			return candidateLists.All((KeywordRecordTypeList list) => list.Contains(targetType));
		}

		/// <summary>
		/// Same rule for keyword types: present in every container type's keyword type list.
		/// </summary>
		private static bool checkAllListsContain(List<KeywordTypeList> candidateLists, KeywordType targetType)
		{
			return candidateLists.All((KeywordTypeList list) => list.Contains(targetType));
		}

		/// <summary>
		/// A positive document type ID checks the access restricted keywords privilege on that
		/// type; any other ID falls back to the client-wide privilege.
		/// </summary>
		private void addAccessRestrictedKeywordsInformation(long docTypeID)
		{
			if (docTypeID > 0L)
			{
				DocumentType documentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(docTypeID);
				base.SoaResponse.AddParameter("accessRestrictedKeywords", User.GetDocumentTypePrivileges(Session, DocumentPrivilege.DPRIV_ACCESS_RESTRICTED_KEYWORDS, documentType.ID));
				return;
			}
			base.SoaResponse.AddParameter("accessRestrictedKeywords", User.AccessPermissions(Session, ClientPrivilege.CPRIV_ACCESS_RESTRICTED_KEYWORDS));
		}

		/// <summary>
		/// Sends keysetID and the keyset's primary keyword type only when the document type has an
		/// autofill keyset (an ID other than 0).
		/// </summary>
		private void addDocumentTypeKeysetInfoToResponse(long docTypeID)
		{
			long autofillKeysetId = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(docTypeID).AutofillKeysetID;
			if (autofillKeysetId != 0L)
			{
				base.SoaResponse.AddParameter("keysetID", autofillKeysetId);
				Keyset keyset = Keyset.GetKeysets(Session.DataSourceName).Find(autofillKeysetId);
				base.SoaResponse.AddParameter("primaryKeywordTypeID", keyset.PrimaryKeywordTypeID);
			}
		}

		/// <summary>
		/// When the document type has an autofill keyset ID other than 0, the answer is that
		/// keyset's ReadOnlySecondaries. Otherwise the answer is whether any of its autofill
		/// keysets has read-only secondaries. Example: ID 0 and two keysets, one read-only, give
		/// true; no autofill keysets give false.
		/// </summary>
		private bool isReadOnlyAutofill(long docTypeID)
		{
			DocumentType documentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(docTypeID);
			bool hasReadOnlySecondaries = false;
			long autofillKeysetId = documentType.AutofillKeysetID;
			KeysetList autofillKeysets = documentType.AutofillKeysets;
			foreach (Keyset keyset in autofillKeysets)
			{
				hasReadOnlySecondaries = autofillKeysets.Any((Keyset ks) => ks.ReadOnlySecondaries);
			}
			if (autofillKeysetId != 0L)
			{
				return Keyset.GetKeysets(Session.DataSourceName).Find(autofillKeysetId).ReadOnlySecondaries;
			}
			return hasReadOnlySecondaries;
		}

		/// <summary>
		/// Tells the client whether multi-instance keyword groups of this document type expand
		/// automatically.
		/// </summary>
		private void addAutoExpandMikgToResponse(long docTypeID)
		{
			DocumentType documentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(docTypeID);
			base.SoaResponse.AddParameter("autoExpandMikgInstances", documentType.AutoExpandMIKG);
		}

		/// <summary>
		/// Tells the client whether all keywords of a multi-instance group must be filled for this
		/// document type.
		/// </summary>
		private void addCheckAllRequiredValuesInMikgToResponse(long docTypeID)
		{
			DocumentType documentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(docTypeID);
			base.SoaResponse.AddParameter("checkAllRequiredInMikg", documentType.Options.RequireAllMultiInstanceKeywordGroupKeywords);
		}

		/// <summary>
		/// Document types are asked with the type itself, folder types with their ID; any other
		/// container, such as a custom query, is never required.
		/// </summary>
		private bool isRequiredForRetrieval(KeywordType kt, IKeywordTypeContainer typeContainer, ContainerType container)
		{
			switch (container)
			{
				case ContainerType.CT_DOCUMENT:
					DocumentType documentType = typeContainer as DocumentType;
					return kt.RequiredForRetrieval(documentType);
				case ContainerType.CT_FOLDER:
					FolderType folderType = typeContainer as FolderType;
					return kt.RequiredForRetrieval(folderType.ID);
				default:
					return false;
			}
		}

		/// <summary>
		/// Follows the same dispatch as the retrieval check, for archival.
		/// </summary>
		private bool isRequiredForArchival(KeywordType kt, IKeywordTypeContainer typeContainer, ContainerType container)
		{
			switch (container)
			{
				case ContainerType.CT_DOCUMENT:
					DocumentType documentType = typeContainer as DocumentType;
					return kt.RequiredForArchival(documentType);
				case ContainerType.CT_FOLDER:
					FolderType folderType = typeContainer as FolderType;
					return kt.RequiredForArchival(folderType.ID);
				default:
					return false;
			}
		}

		/// <summary>
		/// Only document types can exclude a keyword from double blind indexing; folders and custom
		/// queries give false.
		/// </summary>
		private bool shouldExcludeFromDoubleBlindIndexing(KeywordType kt, IKeywordTypeContainer typeContainer, ContainerType container)
		{
			if (container == ContainerType.CT_DOCUMENT)
			{
				DocumentType documentType = typeContainer as DocumentType;
				return kt.ExcludeFromDoubleBlindIndexing(documentType);
			}
			return false;
		}

		/// <summary>
		/// As with double blind indexing, only document types can exclude a keyword from
		/// interactive data capture.
		/// </summary>
		private bool shouldExcludeFromInteractiveDataCapture(KeywordType kt, IKeywordTypeContainer typeContainer, ContainerType container)
		{
			if (container == ContainerType.CT_DOCUMENT)
			{
				DocumentType documentType = typeContainer as DocumentType;
				return kt.ExcludeFromInteractiveDataCapture(documentType);
			}
			return false;
		}

		/// <summary>
		/// Default values exist only for document types, resolved for the session; other containers
		/// get an empty string.
		/// </summary>
		private string defaultValue(KeywordType kt, IKeywordTypeContainer typeContainer, ContainerType container)
		{
			if (container != ContainerType.CT_DOCUMENT)
			{
				return string.Empty;
			}
			DocumentType documentType = typeContainer as DocumentType;
			return kt.DefaultValue(Session, documentType);
		}

		/// <summary>
		/// Builds a keyword from a client element, reading "value" and the optional
		/// "currencyFormat". The currency format is applied only to specific-currency keywords with
		/// a non-zero format ID. A ReadOnlyAFKS mark is recorded with the raw value before
		/// normalization and only when a list is supplied. The value is then set as the normalized
		/// string.
		/// </summary>
		private Keyword KeywordFromElement(KeywordType keywordType, Element element, List<ReadOnlyAFKSKeyword> readOnlyAFKS = null, string instanceID = "")
		{
			Keyword keyword = keywordType.CreateKeyword(Session);
			string value = element["value"].ToString();
			if (element.ContainsProperty("currencyFormat"))
			{
				long currencyFormatId = System.Convert.ToInt64(element["currencyFormat"]);
				if (keyword.DataType == KeywordDataType.SpecificCurrency && currencyFormatId != 0L)
				{
					keyword.CurrencyFormat = (CurrencyFormat)Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatId);
				}
			}
			if (readOnlyAFKS != null && element.ContainsProperty("ReadOnlyAFKS") && System.Convert.ToBoolean(element["ReadOnlyAFKS"]))
			{
				ReadOnlyAFKSKeyword readOnlyKeyword = new ReadOnlyAFKSKeyword
				{
					InstanceID = instanceID,
					KeywordTypeID = keyword.KeywordType.ID,
					Value = value
				};
				readOnlyAFKS.Add(readOnlyKeyword);
			}
			keyword.SetNormalizedString(value);
			return keyword;
		}

		/// <summary>
		/// Releases a keyword lock for a document or folder. Neither ID given adds lockReleased
		/// false and then throws. A loadable document or folder is unlocked normally, and the call
		/// returns at once, skipping the folder when the document was found. An ID that cannot be
		/// loaded is force unlocked by ID, and lockReleased reports the last such attempt.
		/// </summary>
		[ServiceMethod( "releaseKeywordLock" ), ServiceParameter( "documentID", false, ServiceParameterDirection.In ), ServiceParameter( "folderID", false, ServiceParameterDirection.In ), ServiceParameter( "lockReleased", false, ServiceParameterDirection.Out ) ]
		private void releaseKeywordLock()
		{
			long documentId = GetRequestProperty("documentID", 0L);
			long folderId = GetRequestProperty("folderID", 0L);
			bool lockReleased = false;
			if (documentId == 0L && folderId == 0L)
			{
				base.SoaResponse.AddParameter("lockReleased", lockReleased);
				throw new ArgumentException("documentID or folderID must be specified");
			}
			if (documentId != 0L)
			{
				Document document = Meldanix.Core.Canvas.DocumentHelper.GetDocument(Session, documentId, false);
				if (document != null)
				{
					releaseDocumentLock(document);
					return;
				}
				lockReleased = Document.TryForceUnlock(Session, documentId, LockTypes.KeywordLock);
			}
			if (folderId != 0L)
			{
				Folder folder = Folder.FromID(Session, folderId);
				if (folder != null)
				{
					releaseFolderLock(folder);
					return;
				}
				lockReleased = Folder.TryForceUnlock(Session, folderId, Folder.LockTypes.KeywordLock);
			}
			base.SoaResponse.AddParameter("lockReleased", lockReleased);
		}

		/// <summary>
		/// Reports the unlock result as the string "true" or "false", unlike the boolean sent by
		/// releaseKeywordLock itself.
		/// </summary>
		private void releaseDocumentLock(Document doc)
		{
			bool unlocked = doc.TryUnlock(LockTypes.KeywordLock);
			base.SoaResponse.AddParameter("lockReleased", unlocked ? "true" : "false");
		}

		/// <summary>
		/// Same string reporting for folders.
		/// </summary>
		private void releaseFolderLock(Folder fld)
		{
			bool unlocked = fld.TryUnlock(Folder.LockTypes.KeywordLock);
			base.SoaResponse.AddParameter("lockReleased", unlocked ? "true" : "false");
		}

		/// <summary>
		/// Turns keyset rows into elements for the user to pick from. Each row lists its keyword
		/// values, skipping types hidden for the session when a document type is given. Each row
		/// carries a keysetDataInstanceId: the row ID when positive, otherwise the record instance
		/// ID from KeysetUtility. This ID is what the client sends back as keysetDataInstanceId.
		/// </summary>
		private ElementList ElementListFromKeysetDataResults(KeysetDataList keysetDataList, DocumentType docType)
		{
			ElementList keysets = new ElementList("Keysets");
			foreach (KeysetData keysetData in keysetDataList)
			{
				Element keysetElement = new Element("KeysetElementCollection");
				ElementList keywordElements = new ElementList("Keywords");
				foreach (KeysetValue keysetValue in keysetData.KeysetValues)
				{
					if (docType == null || !docType.IsKeywordTypeHiddenForSession(Session, keysetValue.KeywordType))
					{
						Keyword keyword = keysetValue.CreateKeyword();
						Element keywordElement = new Element("keyword");
						keywordElement["ID"] = keyword.KeywordType.ID;
						keywordElement["label"] = keyword.KeywordType.NameLocalized;
						keywordElement["Value"] = keyword.GetLocalizedString();
						keywordElements.Add(keywordElement);
					}
				}
				keysetElement.Properties.Add("KeywordElementCollection", keywordElements);
				string instanceId;
				if (keysetData.ID > 0L)
				{
					instanceId = keysetData.ID.ToString();
				}
				else
				{
					instanceId = KeysetUtility.GetKeysetRecordInstanceID(keysetData);
				}
				keysetElement.Properties.Add("keysetDataInstanceId", instanceId);
				keysets.Add(keysetElement);
			}
			return keysets;
		}

		/// <summary>
		/// For an internal keyset the selected IDs are sorted by their numeric value, with
		/// non-numbers counting as 0. Example: ["10","2","x"] gives ["x","2","10"]. For an external
		/// keyset the result follows the order of the rows and drops IDs matching no row. Example:
		/// rows with record IDs a, b, c and a request of ["c","a","z"] give ["a","c"].
		/// </summary>
		private List<string> getInstanceIDs(Keyset keyset, string[] keysetDataInstanceIds, KeysetDataList keysetData)
		{
			List<string> instanceIds;
			if (!keyset.External)
			{
				instanceIds = keysetDataInstanceIds.OrderBy((string id) => int.TryParse(id, out int n) ? n : 0).ToList();
			}
			else
			{
				string[] recordInstanceIds = new string[keysetData.Count];
				int index = 0;
				foreach (KeysetData data in keysetData)
				{
					recordInstanceIds[index] = KeysetUtility.GetKeysetRecordInstanceID(data);
					index++;
				}
				string[] orderedIds = new string[recordInstanceIds.Length];
				foreach (string requestedId in keysetDataInstanceIds)
				{
					for (index = 0; index < recordInstanceIds.Length; index++)
					{
						if (requestedId == recordInstanceIds[index])
						{
							orderedIds[index] = requestedId;
							break;
						}
					}
				}
				instanceIds = new List<string>();
				foreach (string orderedId in orderedIds)
				{
					if (orderedId != null)
					{
						instanceIds.Add(orderedId);
					}
				}
			}
			return instanceIds;
		}

		/// <summary>
		/// One keyword the client marked ReadOnlyAFKS, keyed by keyword type and raw value;
		/// InstanceID is empty for keywords outside multi-instance records.
		/// </summary>
		private struct ReadOnlyAFKSKeyword
		{
			public string InstanceID { get; set; }

			public long KeywordTypeID { get; set; }

			public string Value { get; set; }
		}

		/// <summary>
		/// Filled only by getReadOnlySecondaryInfo. The keyset rows and primary keyword type are
		/// set only for a keyset with read-only secondaries, and the list only when the client
		/// marked keywords.
		/// </summary>
		private class ReadOnlySecondaryInfo
		{
			public long PrimaryKeywordTypeID { get; set; }

			public KeysetDataList KeySetDataList { get; set; }

			public List<ReadOnlyAFKSKeyword> ReadOnlyAFKSKeywords { get; set; }
		}

		/// <summary>
		/// Default builds a new object on every access, so callers may change it without affecting
		/// others. It fetches hidden keywords, skips reverse keyset lookups and uses context 0.
		/// </summary>
		private class KeywordFetchOptions
		{
			public bool FetchReverseKeysetLookups { get; set; }

			public KeywordDisplayContext KeywordDisplayContext { get; set; }

			public static KeywordFetchOptions Default
			{
				get
				{
					return new KeywordFetchOptions();
				}
			}

			public bool FetchHiddenKeywords { get; set; } = true;
		}

		/// <summary>
		/// Both IDs use -1 to mean not sent.
		/// </summary>
		private static class Constants
		{
			internal static class RequestDocumentTypeChange
			{
				internal const string Name = "RequestDocumentTypeChange";
				internal const string DocumentIdParam = "documentId";
				internal const string DocumentTypeIdParam = "documentTypeId";
				internal const string previousDocumentTypeIdParam = "previousDocumentTypeId";
				internal const string TokenParam = "token";
				internal const string EnableRestrictedKeywordsOverrideParam = "enableRestrictedKeywordsOverride";
				internal const string ReturnTokenParam = "returnToken";
				internal const long UnindexedDocumentId = -1L;
				internal const long UnknownDocumentTypeId = -1L;
			}
		}

		/// <summary>
		/// Chosen by getExpansionType from the number of matching rows and the selected instances;
		/// None sends the rows back for the user to choose.
		/// </summary>
		private enum keysetExpansionType
		{
			None = 0,
			Single = 1,
			AllMatches = 2,
			MultipleExpansions = 3
		}
	}
}

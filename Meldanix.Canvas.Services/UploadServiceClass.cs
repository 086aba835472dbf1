/*
 * Handles the remote calls behind document upload. It lists document types and file types,
 * receives streamed files into temp files, and stores them as new documents, revisions,
 * renditions, overwrites or page edits; it also reindexes documents and checks which revisions are
 * allowed. BeginUploadDocument binds each streamed file GUID to a temp file held in a per-session
 * StreamingUploadInfo, and CopyDocumentPageDataToTemp adds pages of stored documents to that same
 * object. EndUploadDocument then consumes those GUIDs, either as a plain PageDataList or by
 * replaying modifications through a DocumentEditor, and CleanUpTempFiles releases whatever is
 * left. Most calls accept a security override token whose privileges wrap the work.
 * EndUploadDocument also records each upload ID in a session cache map, so a repeated call with
 * the same ID gets an error code instead of a second save.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Web;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Direction = Meldanix.Services.ServiceParameterDirection;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.Document;
using DocumentTypeModel = Meldanix.Common.Core.Model.PlatterManagement.DocumentTypeModel;
using Meldanix.Common.Core.Model.DocumentSeparation;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Core;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Canvas;
using Meldanix.Core.License;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.PlatformRuntimeServices;
using FenteLor;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Registered as the "Core\Upload" service class of CanvasProvider. Each method marked
    /// ServiceMethod is an endpoint that reads its inputs from SoaRequest and writes its results to
    /// SoaResponse. Each field marked ServiceParameterSerializer is bound to a named output of a
    /// named method. State that outlives a single call is kept in the session cache, not in fields.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [ServiceClass(typeof(CanvasProvider), "Core\\Upload")]
    internal class UploadServiceClass : ServiceClassBase
    {
        /// <summary>
        /// Prefix of the per-upload keys in the session's miscellaneous cache map. For upload ID
        /// "abc" the key is "CanvasCoreUploadID_abc", and its bool value says whether
        /// EndUploadDocument has already run for that upload.
        /// </summary>
        private const string UPLOAD_DOCUMENT_KEY_PREFIX = "CanvasCoreUploadID_";
        // The session cache key of the temp files of streamed uploads.
        private const CacheKey CUSTOM_CACHE_KEY_STREAMEDFILE_LIST = CacheKey.StreamingUploadInfo;
        // Scripts of these hooks run beside those of a created or changed document; no source names
        // any, so none are added.
        private const ScriptHooks WorkflowHooks = 0;

        #region Keyword Validation

        /// <summary>
        /// Every call builds a new HashedKeywordDataCache over the session and the state store that
        /// the runtime services return for the session's auth context. A caller that needs the
        /// cache twice, such as validateKeywordHash, simply keeps the instance it got.
        /// </summary>
        private HashedKeywordDataCache GetKeywordDataCache()
        {
            var stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(Session.AsAuthContext()).StateStore;
            return new HashedKeywordDataCache(Session, stateStore);
        }

        #endregion

        #region Service Classes

        #region Document Type

        /// <summary>
        /// Serializes each group with its ID and its localized name under "Name" for the
        /// doctypegroups output.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentTypeGroups", "doctypegroups")]
        private static readonly ElementSerializer<DocumentTypeGroup> _docTypeGroupsSerializer =
            ElementSerializerFactory.BuildSerializer<DocumentTypeGroup>()
                                    .AddProperty("ID")
                                    .AddValue("Name", dtg => dtg.NameLocalized)
                                    .CreateSerializer();

        /// <summary>
        /// Serializes document types with ID, localized Name and the group ID under "GrpID", bound
        /// to the doctypes output.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentTypes", "doctypes")]
        private static readonly ElementSerializer<DocumentType> _docTypeSimpleSerializer =
            ElementSerializerFactory.BuildSerializer<DocumentType>()
                                    .AddProperty("ID")
                                    .AddValue("Name", dt => dt.NameLocalized)
                                    .AddValue("GrpID", dt => dt.DocumentTypeGroupID)
                                    .CreateSerializer();

        /// <summary>
        /// Returns the document type groups the session can see, optionally extended by one
        /// requested group. The session-scoped list is serialized first. When doctypegroupid names
        /// a group that is missing from it but present in the data source's full list, that group
        /// is appended. A zero ID, or an ID unknown to the data source, leaves the list unchanged.
        /// </summary>
        [ServiceMethod("GetDocumentTypeGroups")]
        [ServiceParameter("doctypegroupid", false, Direction.Input)]
        [ServiceParameter("doctypegroups", true, Direction.Output)]
        private void GetDocumentTypeGroups()
        {
            // A missing input defaults to 0, which turns off the extra lookup below.
            var docTypeGroupID = this.GetRequestProperty("doctypegroupid", 0L);
            var docTypeGroupsList = DocumentTypeGroup.GetDocumentTypeGroups(Session);
            var docTypeGroups = _docTypeGroupsSerializer.CreateElementList(docTypeGroupsList);

            // Add the document type group we are looking for, if it is in fact valid
            if (docTypeGroupID != 0 && docTypeGroupsList.Find(docTypeGroupID) == null)
            {
                // Looked up by data source name rather than by session, so the group is found even
                // though the session's own list left it out.
                var allGroups = DocumentTypeGroup.GetDocumentTypeGroups(Session.DataSourceName);
                var group = allGroups.Find(docTypeGroupID);
                if (group != null)
                {
                    // The collection type is set only in the case where an extra group is
                    // appended.
                    docTypeGroups.CollectionType = "DocumentTypeGroupCollection";
                    docTypeGroups.Add(_docTypeGroupsSerializer.CreateElement(group));
                }
            }

            // The response carries the serialized session groups, plus at most one appended group.
            this.SoaResponse.AddParameter("doctypegroups", docTypeGroups);
        }

        /// <summary>
        /// Maps a document type to the model sent to clients; a null input gives null.
        /// GetFileTypes(session) runs when the model is built. The Select that casts each allowed
        /// file type to long is deferred until WhiteListFileTypeIds is enumerated.
        /// </summary>
        private static DocumentTypeModel GenerateDocumentTypeModel(DocumentType documentType, Session session)
        {
            if (documentType == null)
            {
                return null;
            }
            else
            {
                return new DocumentTypeModel
                {
                    DocumentTypeId = documentType.ID,
                    FileTypeId = documentType.FileTypeID,
                    DocumentTypeGroupId = documentType.DocumentTypeGroupID,
                    DocumentTypeName = documentType.NameLocalized,
                    RespectCustomFileTypes = documentType.Options.RespectCustomFileTypes,
                    WhiteListFileTypeIds = documentType.GetFileTypes(session).Select(ft => (long)ft)
                };
            }
        }

        /// <summary>
        /// Applies the same mapping as GenerateDocumentTypeModel to each entry and materializes the
        /// result into a List. The result can therefore be enumerated more than once, as
        /// GetDocumentTypes does when it first adds the models and then filters them. A null list
        /// yields null.
        /// </summary>
        private static IEnumerable<DocumentTypeModel> GenerateEnumerableOfDocumentTypeModel(DocumentTypeList documentTypes, Session session)
        {
            if (documentTypes == null)
            {
                return null;
            }

            List<DocumentTypeModel> documentTypeModelList = new List<DocumentTypeModel>();
            foreach(DocumentType documentType in documentTypes)
            {
		        DocumentTypeModel documentTypeModel = new DocumentTypeModel
		        {
					DocumentTypeId = documentType.ID,
					FileTypeId = documentType.FileTypeID,
					DocumentTypeGroupId = documentType.DocumentTypeGroupID,
					DocumentTypeName = documentType.NameLocalized,
					RespectCustomFileTypes = documentType.Options.RespectCustomFileTypes,
					WhiteListFileTypeIds = documentType.GetFileTypes(session).Select(ft => (long)ft)
                };
                documentTypeModelList.Add(documentTypeModel);
            }
            return documentTypeModelList;
        }

        /// <summary>
        /// Returns the document types a client may choose, with every lookup inside a privilege
        /// override built from the optional token. Precedence: a nonzero doctypeid returns only
        /// that type. Otherwise a nonzero doctypegroupid returns that group's types for the
        /// session. Otherwise a token granting the document type collection returns every type in
        /// the data source. Otherwise the session's types are used. The always-include type is
        /// added if absent, the list is sorted by localized name, and the result is filtered by
        /// Create privilege unless doNotCheckCreatePrivilege is true.
        /// </summary>
        [ServiceMethod("GetDocumentTypes")]
        [ServiceParameter("doctypegroupid", false, Direction.Input, DefaultValue = "0")]
        [ServiceParameter("doctypeid", false, Direction.Input, DefaultValue = "0")]
        [ServiceParameter("alwaysincludedoctypeid", false, Direction.Input, DefaultValue = "0")]
        [ServiceParameter("doNotCheckCreatePrivilege", false, Direction.Input, DefaultValue = "false")]
        [ServiceParameter("securityOverrideToken", false, Direction.Input)]
        [ServiceParameter("doctypes", true, Direction.Output)]
        private void GetDocumentTypes()
        {
            var docTypeGroupID = Convert.ToInt64(this.SoaRequest["doctypegroupid"]);
            var docTypeID = Convert.ToInt64(this.SoaRequest["doctypeid"]);
            var alwaysIncludeDocTypeID = Convert.ToInt64(this.SoaRequest["alwaysincludedoctypeid"]);
            // Holds the doNotCheckCreatePrivilege input. True skips the Create-privilege filter at
            // the end; the declared default "false" keeps it.
            var doCreateCheck = Convert.ToBoolean(this.SoaRequest["doNotCheckCreatePrivilege"]);

            DocumentTypeList documentTypeList;
            // With no token, None is applied, so the override scope below overrides nothing.
            DocumentPrivilege overridePrivileges = DocumentPrivilege.None;
            bool hasDocTypeCollectionOverride = false;
            var overrideToken = this.GetRequestProperty("securityOverrideToken", string.Empty);
            if (!string.IsNullOrEmpty(overrideToken))
            {
                // The token is resolved for this data source, this user and this product as a
                // security-override context. Its document privileges and collection flags drive
                // both the override scope and the choice of list below.
                var retrievedToken = (SecurityOverrideContextData)CoreAccessTokenManager.GetAccessToken(this.Session.DataSourceName, overrideToken, this.Session.User.ID, CoreAccessTokenProduct.Canvas,
                                                                                            CoreAccessTokenType.SecurityOverrideContext)
                                                                               .ContextData;
                overridePrivileges = retrievedToken.DocumentPrivileges;
                hasDocTypeCollectionOverride = ((CollectionSecurityOverride)retrievedToken.CollectionOverrides).IsFlagSet(CollectionSecurityOverride.DocumentTypeCollection);
            }
            // The privileges from the token stay overridden for the whole using block, which
            // covers every branch below.
            using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(overridePrivileges))
            {
                // A specific document type bypasses group, collection, always-include and
                // Create-privilege handling. It is read from the data source rather than from the
                // session's list.
                if (docTypeID != 0)
                {
                    // get the document type by the provided ID
                    var overridenDocType = GenerateDocumentTypeModel(DocumentType.FromID(this.Session.DataSourceName, docTypeID), this.Session);
                    var overridenDocTypes = new ElementList();
                    overridenDocTypes.Add(overridenDocType.BackingElement);
                    // The response then holds exactly this one element, and the method returns
                    // without sorting.
                    this.SoaResponse.AddParameter("doctypes", overridenDocTypes);
                    return;
                }

                var docTypes = new ElementList();
                if (docTypeGroupID != 0)
                {
                    // get the document types corresponding to a given document type group
                    documentTypeList = DocumentTypeGroup
                        .GetDocumentTypeGroups(this.Session.DataSourceName)
                        .Find(docTypeGroupID)
                        .GetDocumentTypes(this.Session);
                }
                else if (hasDocTypeCollectionOverride)
                {
                    // get all document types as an override, if there is a valid user token provided of use in this call
                    documentTypeList = DocumentType.GetDocumentTypes(this.Session.DataSourceName);
                }
                else
                {
                    // get all document types associated with the session
                    documentTypeList = DocumentType.GetDocumentTypes(this.Session);
                }

                // Copied into a new list, so the addition and the sort below act on this copy
                // rather than on the list the lookup returned.
                var filteredDocType = new DocumentTypeList();
                filteredDocType.AddRange(documentTypeList);

                // Example: with alwaysincludedoctypeid 12 and type 12 not among the session's
                // types, type 12 is loaded from the data source and added. If FromID gives null,
                // the list is left as it was.
                if (alwaysIncludeDocTypeID != 0 && filteredDocType.Find(alwaysIncludeDocTypeID) == null)
                {
                    // ensure the provided docType is added to our list of document types
                    var docType = DocumentType.FromID(this.Session.DataSourceName, alwaysIncludeDocTypeID);
                    if (docType != null)
                    {
                        filteredDocType.Add(docType);
                    }
                }
                // Sorting happens before the models are built, so the output is ordered by
                // localized name, with the added type in its sorted place.
                filteredDocType.SortByNameLocalized();
                var filteredDocumentTypes = GenerateEnumerableOfDocumentTypeModel(filteredDocType, this.Session);

                // All models are added first. When the privilege filter below applies, it replaces
                // them.
                docTypes.AddRangeOfModels(filteredDocumentTypes);

                if (!doCreateCheck)
                {
                    // Where is lazy, so the per-type Create privilege check runs only when Replace
                    // enumerates it. The always-included type passes whatever the user's privilege
                    // on it.
                    var filterDocsByUsersPermission = filteredDocumentTypes.Where(x => x.DocumentTypeId == alwaysIncludeDocTypeID || User.GetDocumentTypePrivileges(this.Session, DocumentPrivilege.Create, x.DocumentTypeId));
                    docTypes.Replace(filterDocsByUsersPermission);
                }

                // Every path that reaches here answers with the models that survived the optional
                // filter.
                this.SoaResponse.AddParameter("doctypes", docTypes);
            }
        }

        [ServiceMethod("GetDocumentTypeInfo")]
        [ServiceParameter("docTypeId", true, Direction.Input)]
        [ServiceParameter("docTypeInfo", true, Direction.Output)]
        private void GetDocumentTypeInfo()
        {
            // docTypeId is required and is converted straight from the request.
            var docTypeID = Convert.ToInt64(this.SoaRequest["docTypeId"]);
            // Read from the data source, so no session or privilege filtering applies to this
            // single type.
            var docTypeInfo = GenerateDocumentTypeModel(DocumentType.FromID(this.Session.DataSourceName, docTypeID), this.Session);
            this.SoaResponse.AddParameter("docTypeInfo", docTypeInfo.BackingElement);
        }
        #endregion

        #region Revision
        /// <summary>
        /// Caps how many query results CheckRevisions looks at. The cap is applied before the
        /// excluded document is removed, so at most 100 candidates are ever returned.
        /// </summary>
        private const int CheckRevisionDocumentQueryMaximumThreshold = 100;
	#endregion

        #region File Type

        /// <summary>
        /// File types are serialized with ID, localized Name and Extension.
        /// </summary>
        [ServiceParameterSerializer("GetFileTypes", "filetypes")]
        private static readonly ElementSerializer<FileType> _fileTypeSerializer =
            ElementSerializerFactory.BuildSerializer<FileType>()
                                    .AddProperty("ID")
                                    .AddValue("Name", ft => ft.NameLocalized)
                                    .AddValue("Extension", ft => ft.Extension)
                                    .CreateSerializer();

        /// <summary>
        /// Lists the file types the data source offers for import.
        /// </summary>
        [ServiceMethod("GetFileTypes")]
        [ServiceParameter("filetypes", true, Direction.Output)]
        private void GetFileTypes()
        {
            // Serialized with _fileTypeSerializer as the filetypes output.
            this.SoaResponse.AddParameter("filetypes", _fileTypeSerializer.CreateElementList(FileType.GetFileTypesForImport(this.Session.DataSourceName)));
        }

        /// <summary>
        /// Resolves a client file extension to a file type ID. When DocTypeId is positive and that
        /// document type's own file type has the same extension, that file type is returned.
        /// Otherwise the data source's extension map is consulted, with the loaded document type
        /// passed along. If the map has nothing, 0 is returned.
        /// </summary>
        [ServiceMethod("GetFileTypeForExtension")]
        [ServiceParameter("extension", true, Direction.Input)]
        [ServiceParameter("DocTypeId", false, Direction.Input)]
        [ServiceParameter("filetypeID", true, Direction.Output)]

        /// <summary>
        /// Gets a filetype from an extension.
        /// </summary>
        private void GetFileTypeForExtension()
        {
            var ext = this.GetRequestProperty("extension", string.Empty);
            var docTypeId = this.GetRequestProperty("DocTypeId", 0L);

            DocumentType docType = null;

            // A positive ID loads the type from the data source; 0 or a negative ID skips straight
            // to the map lookup with a null type.
            if (docTypeId > 0)
            {
                docType = DocumentType.FromID(this.Session.DataSourceName, docTypeId);

                // Example: a type whose file type extension is stored as "pdf" becomes ".pdf" and
                // then matches a request of ".PDF". An extension that already starts with a dot is
                // kept as it is.
                string docTypeExt = docType.FileType.Extension;
                if (!docTypeExt.StartsWith("."))
                {
                    docTypeExt = string.Format(".{0}", docTypeExt);
                }

                // Hardcoded to .NET 4.x, so we can't use the appropriate Culture-sensitive comparers.
                if (docTypeExt.Equals(ext, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Answered through the response indexer, and the method returns without using
                    // the map.
                    this.SoaResponse["filetypeID"] = docType.FileTypeID;
                    return;
                }
            }

            // docType is null when no DocTypeId was sent; otherwise it is the loaded type whose
            // own extension did not match.
            ExtensionToFileTypeMimeType ftm = ExtensionToFileTypeMimeTypeMap.GetFileTypeToExtensionMimeType(this.Session.DataSourceName, ext, docType);

            // 0 is our "Unknown" file type
            this.SoaResponse.AddParameter("filetypeID", ftm != null ? ftm.FileTypeID : 0L);
        }
        #endregion

        #region Document Upload

        /// <summary>
        /// Passed as the second argument of CreateNewTempFile for every temp file that
        /// BeginUploadDocument creates.
        /// </summary>
        private const bool USE_ENCRYPTED_TEMPFILES = false;

        /// <summary>
        /// An object to encapsulate all of the streamed files that should be part of the streaming
        /// upload.
        /// </summary>
        private sealed class StreamingUploadInfo : IDisposable
        {
            #region Private Fields

            /// <summary>
            /// Holds the streamed file ids along with the temporary file storage.
            /// </summary>
            internal readonly Dictionary<Guid, TempFile> TempFiles = new Dictionary<Guid, TempFile>();

            /// <summary>
            /// Maps GUIDs issued by CopyDocumentPageDataToTemp to page data read from stored
            /// documents. An entry leaves when createDocumentEditor consumes it or CleanUpTempFiles
            /// removes it.
            /// </summary>
            internal readonly Dictionary<Guid, PageData> OnBasePageDataCache = new Dictionary<Guid, PageData>();

            /// <summary>
            /// Set on the first Dispose, so later calls do nothing.
            /// </summary>
            private bool _isDisposed;

            #endregion

            #region Public Methods

            /// <summary>
            /// Disposes every temp file and every cached page data still held. Entries already
            /// removed by getTempFileAndRemoveFromCache, getOnBasePageDataAndRemoveFromCache or
            /// CleanUpTempFiles are disposed on those paths instead. The dictionaries themselves
            /// are not cleared here.
            /// </summary>
            public void Dispose()
            {
                if (!this._isDisposed)
                {
                    this._isDisposed = true;
                    foreach (var file in this.TempFiles.Values)
                    {
                        file.Dispose();
                    }

                    foreach (var pageData in this.OnBasePageDataCache.Values)
                    {
                        pageData.Dispose();
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// First step of an upload: registers each streamed file the client is about to send.
        /// "files" is XML read with a serialization context built from the current HTTP request
        /// headers. "extensions" is a '|' separated list that is matched to the files by position.
        /// Each file gets a new temp file whose stream is linked to the streamed file in the stream
        /// pool, and the file's GUID is mapped to that temp file in the session's
        /// StreamingUploadInfo, where EndUploadDocument later finds it.
        /// </summary>
        [ServiceMethod("BeginUploadDocument")]
        [ServiceParameter("files", true, Direction.Input)]
        [ServiceParameter("extensions", true, Direction.Input)]
        [SuppressMessage("ReSharper", "CoVariantArrayConversion")]
        private void BeginUploadDocument()
        {
            var filesToUpload = this.GetRequestProperty("files", string.Empty);
            // Example: "pdf|tif" gives two extensions for two files; the first file's temp file is
            // created with "pdf" and the second with "tif".
            var fileExts = this.GetRequestProperty("extensions", string.Empty).Split('|');

            var streamedFileElements = new StreamedFileList();
            streamedFileElements.ReadXml(filesToUpload, SerializationContext.GetClientSerializationContext(HttpContext.Current.Request.Headers));

            // The count check is skipped when no files were parsed. Three files with two
            // extensions throw before any temp file is created.
            if (streamedFileElements.Count > 0 && streamedFileElements.Count != fileExts.Length)
            {
                throw new ArgumentOutOfRangeException("Extensions do not equal Uploaded Files");
            }

            int extIndex = 0;
            // The same session object that EndUploadDocument, CopyDocumentPageDataToTemp and
            // CleanUpTempFiles use.
            var streamingInfo = this.GetUploadedTempFiles();

            foreach (StreamedFile streamedFile in streamedFileElements)
            {
                // extIndex advances once per file, so the extensions must come in the same order
                // as the parsed files.
                var tempFile = CoreUtility.GetTempFileStorage(Session).CreateNewTempFile(fileExts[extIndex++], USE_ENCRYPTED_TEMPFILES);
                // Links the streamed file to the temp file's stream in the stream pool, before the
                // GUID is recorded.
                StreamService.AddStreamedFileToPool(streamedFile, tempFile.GetStream(false));

                // Dictionary.Add throws ArgumentException for a GUID already registered in this
                // session's object, and at that point the stream has already been added to the
                // pool.
                streamingInfo.TempFiles.Add(streamedFile.Id, tempFile);
            }
        }

        /// <summary>
        /// Checks the submitted keywords against the keyword data cached under the request's
        /// keywordGuid, and returns a new guid to the client under "keywordGuid". A bypass token
        /// skips every check and issues default data. Otherwise the restricted keyword data must
        /// validate for this document type, these keywords and this document ID. Every value of a
        /// processing-file-name keyword must also be one of the uploaded file names. Either failure
        /// throws InvalidOperationException.
        /// </summary>
        private void validateKeywordHash(DocumentType documentType,
            KeywordRecordList keywordRecordList,
            long documentID,
            string filenames)
        {
            string keywordCacheGuid = this.GetRequestProperty("keywordGuid", string.Empty);
            string newKeywordGuid = string.Empty;
            var cache = GetKeywordDataCache();

            bool isBypassKeywordValidationToken = cache.HasValidationBypassToken(keywordCacheGuid);

            if (isBypassKeywordValidationToken)
            {
                // Default data is stored with a null document type, and the checks below are
                // skipped entirely.
                this.SoaResponse.AddParameter("keywordGuid", cache.CreateAndStoreDefaultKeywordData(keywordCacheGuid, null));
                return;
            }

            TrackedKeywordData cachedKeywordData = null;

            // On success this call fills cachedKeywordData, which is read right after.
            if (!isBypassKeywordValidationToken
                && !cache.ValidateRestrictedKeywordData(keywordCacheGuid, documentType, keywordRecordList, documentID, out cachedKeywordData))
            {
                // This check and the file name check below throw the same message, so the client
                // cannot tell from the text which check failed.
                throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
            }

            if (cachedKeywordData.SpecialCachedKeywords.ProcessingFileNameKeywords.Count > 0)
            {
                // Example: with filenames "a.pdf;b.tif", a keyword value "B.TIF" is accepted and
                // "c.pdf" throws. Matching ignores case using the invariant culture.
                string[] fileNameArray = filenames.Split(';');
                foreach (var fnKeywordRecord in cachedKeywordData.SpecialCachedKeywords.ProcessingFileNameKeywords)
                {
                    foreach (var keywordValues in fnKeywordRecord.KeywordValues)
                    {
                        if (!fileNameArray.Contains(keywordValues.KeywordValue, StringComparer.InvariantCultureIgnoreCase))
                        {
                            throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
                        }
                    }
                }
            }

            // When the user option converts to true, the keyword cache restarts from the document
            // type's defaults for the next upload.
            if (Convert.ToBoolean(UserOption.GetOption(Session, "ClearKeysAfterUpload").Intoption))
            {
                // Initialize a new keyword cache whenever we are creating a brand new document from scratch
                newKeywordGuid = cache.CreateAndStoreDefaultKeywordData(keywordCacheGuid, documentType);
            }
            else
            {
                // If we don't clear the keywords afterwards, update the cache so that any modifications to the document and/or keywords will reset them anyways
                // (and also still require the AccessRestrictedKeyword privilege)
                newKeywordGuid = cache.CreateAndStoreRestrictedKeywordData(documentType, keywordRecordList, documentID);
                // The read-only processing-file-name keywords are cleared from the entry that was
                // just stored.
                cache.ClearReadOnlyProcessingFileNameKeywords(newKeywordGuid);
            }

            // Every path that does not throw adds a keywordGuid; the bypass path added its own one
            // earlier.
            this.SoaResponse.AddParameter("keywordGuid", newKeywordGuid);
        }

        // This method is  designed so that only one service call (either EndUploadDocument or ReindexDocument) will successfully execute
        // Subsequent calls that collide due to Canvas' upload bug, or mem-fault recovery mechanism
        // are designed to gracefully fail with an SUPPRESS_MULTI_PHASE_PREPARE_FAILURE code
        [ServiceMethod("EndUploadDocument")]
        [ServiceParameter("uploadId", true, Direction.Input)]
        [ServiceParameter("documenttypeid", false, Direction.Input)]
        [ServiceParameter("filetypeid", true, Direction.Input)]
        [ServiceParameter("comments", true, Direction.Input)]
        [ServiceParameter("documentid", true, Direction.Input)]
        [ServiceParameter("sourceDocumentID", false, Direction.Input)]
        [ServiceParameter("saveType", true, Direction.Input)]
        [ServiceParameter("keywords", false, Direction.Input)]
        [ServiceParameter("skipWorkflow", false, Direction.Input)]
        [ServiceParameter("documentDate", false, Direction.Input)]
        [ServiceParameter("modifications", false, Direction.Input)]
        [ServiceParameter("newNotes", false, Direction.Input)]
        [ServiceParameter("removedNotes", false, Direction.Input)]
        [ServiceParameter("filenames", false, Direction.Input)]
        [ServiceParameter("pageguids", false, Direction.Input)]
        [ServiceParameter("expectedBytes", false, Direction.Input)]
        [ServiceParameter("securityOverrideToken", false, Direction.Input)]
        [ServiceParameter("isMultiDoc", false, Direction.Input)]
        [ServiceParameter("keywordGuid", false, Direction.Input)]

        [ServiceParameter("returnToken", false, Direction.Output)]
        [ServiceParameter("documentid", true, Direction.Output)]
        [ServiceParameter("sourceDocumentID", false, Direction.Output)]
        [ServiceParameter("Scripts", false, Direction.Output)]
        [ServiceParameter("documentname", true, Direction.Output)]
        [ServiceParameter("lockFailed", false, Direction.Output)]
        [ServiceParameter("revisionid", true, Direction.Output)]
        [ServiceParameter("filetypeid", true, Direction.Output)]
        [ServiceParameter("deletedOriginal", false, Direction.Output)]
        [ServiceParameter("wfFailedMsg", false, Direction.Output)]
        [ServiceParameter("keywordGuid", false, Direction.Output)]
        [SuppressMessage("Microsoft.Performance", "CA1502")]
        private void EndUploadDocument()
        {
            // Finishes an upload by storing the streamed pages. After the optional token override
            // and the duplicate-upload guard, the work splits three ways. SaveRedactionBitmaps
            // with modifications replaces pages through an image editor. Other saves with
            // modifications replay them through a DocumentEditor, creating the document first when
            // documentid is 0. Without modifications, the listed page GUIDs become a PageDataList
            // that is stored according to saveType. Outputs are then read from the resulting
            // document, and the finally block unlocks, disposes consumed files and marks the
            // upload handled.
            var privileges = DocumentPrivilege.None;
            var overrideDocTypeCollection = false;

            var overrideToken = this.GetRequestProperty("securityOverrideToken", string.Empty);
            // null is different from string.Empty
            if (!string.IsNullOrEmpty(overrideToken))
            {
                // The token is resolved for this data source, user and product. Its document
                // privileges and its collection override flag are used further down.
                var retrievedToken = (SecurityOverrideContextData)CoreAccessTokenManager.GetAccessToken(this.Session.DataSourceName, overrideToken, this.Session.User.ID, CoreAccessTokenProduct.Canvas,
                                                                                        CoreAccessTokenType.SecurityOverrideContext)
                                                                              .ContextData;
                privileges = retrievedToken.DocumentPrivileges;
                overrideDocTypeCollection = ((CollectionSecurityOverride)retrievedToken.CollectionOverrides).IsFlagSet(CollectionSecurityOverride.DocumentTypeCollection);

                // With isMultiDoc, a new token is created from the same retrieved context data and
                // returned as returnToken.
                if (this.GetRequestProperty("isMultiDoc", false))
                {
                    var refreshedToken = CoreAccessTokenManager.CreateSecurityOverrideToken(this.Session.User.ID, this.Session.DataSourceName, retrievedToken);

                    this.SoaResponse.AddParameter("returnToken", refreshedToken);
                }
            }

            // Everything from here on, including the duplicate check, runs inside the token's
            // document-type privilege override.
            using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(privileges))
            {
                var uploadId = this.GetRequestProperty("uploadId", string.Empty);

                // A repeated call for an upload ID already marked handled returns zero IDs, an
                // empty name and the SUPPRESS_EXTRA_CALL_AFTER_INTERRUPT error without touching
                // any document. An empty uploadId never counts as handled.
                if (isUploadAlreadyHandled(uploadId))
                {
                    DiagnosticsLogger.WriteWarning("UploadServiceClass.EndUploadDocument() - IsHandled => SUPPRESS_EXTRA_CALL_AFTER_INTERRUPT");

                    this.SoaResponse.Error = new ServiceError("", "SUPPRESS_EXTRA_CALL_AFTER_INTERRUPT", "", "", "");
                    this.SoaResponse.AddParameter("documentid", 0L);
                    this.SoaResponse.AddParameter("revisionid", 0L);
                    this.SoaResponse.AddParameter("filetypeid", 0L);
                    this.SoaResponse.AddParameter("documentname", "");
                    return;
                }

                // declare this variable here so that we can unlock the item when the commit is finished
                bool lockGranted = false;
                // document is the target that all outputs are read from. sourceDoc is a second
                // load of the same ID, used for batch information; in the revision branch it is
                // replaced by the source document.
                Document document = null;
                Document sourceDoc = null;
				// Holds the temp files and page data this call consumes. They are disposed in
				// finally whatever the outcome.
				List<IDisposable> cleanupItems = new List<IDisposable>();

				// The per-session object filled by BeginUploadDocument and
				// CopyDocumentPageDataToTemp.
				StreamingUploadInfo streamingUploadInfo = this.GetUploadedTempFiles();

                try
                {
                    #region Setup variables from request

                    var docTypeID = this.GetRequestProperty("documenttypeid", 0L);
                    var documentID = this.GetRequestProperty("documentid", 0L);
                    var sourceDocumentID = this.GetRequestProperty("sourceDocumentID", 0L);
                    var fileTypeID = Convert.ToInt64(this.SoaRequest["filetypeid"]);
                    var keywords = this.SoaRequest.Parameters.AccessList("keywords") as ElementList;
                    var pageDataList = this.SoaRequest.Parameters.AccessList("pageguids") as ElementList;
                    var comments = this.GetRequestProperty("comments", string.Empty);
                    // saveType defaults to "Cancel", which matches none of the save branches
                    // below.
                    var saveType = this.GetRequestProperty("saveType", "Cancel");
                    var skipWF = this.GetRequestProperty("skipWorkflow", false);
                    var modificationList = this.SoaRequest.Parameters.AccessList("modifications") as ElementList;
                    var fileNames = this.GetRequestProperty("filenames", string.Empty);
                    // Zero turns off the byte-count check in the no-edits path.
                    var expectedBytes = this.GetRequestProperty("expectedBytes", 0L);

                    if (documentID > 0)
                    {
                        // The cached copy is dropped first, so both loads below read current data.
                        ItemCacher.RemoveDocument(this.Session, documentID);
                        document = DocumentHelper.GetDocument(this.Session, documentID, false, false);
                        sourceDoc = DocumentHelper.GetDocument(this.Session, documentID, false, false);
                    }

                    var scripts = (ScriptHookList)null;
                    // An existing document's own type is used unless it is the unindexed type, or
                    // a SaveAsNewDocument asks for a different type.
                    var docType = GetDocumentTypeForEndUpload(document, docTypeID, overrideDocTypeCollection, saveType);
                    var ft = FileType.GetFileTypesForSystem(this.Session.DataSourceName).Find(fileTypeID);

                    // Keywords are parsed against the resolved type, so the same element list can
                    // yield different records for different types.
                    var keywordRecordList = KeywordUtility.GetKeywordRecordListFromElementList(this.Session, docType, keywords, false);

                    // Saves that attach to another document validate keywords against
                    // sourceDocumentID; new documents, overwrites and redactions use documentID.
                    // Example: AppendAsNewRevision with documentid 40 and sourceDocumentID 55
                    // validates against 55.
                    var idToBeUsedByValidateUploadKeywordRecordList = (saveType.Equals("SaveAsRevision", StringComparison.InvariantCulture)
                         || saveType.Equals("AppendAsNewRevision", StringComparison.InvariantCulture)
                         || saveType.Equals("SaveAsRendition", StringComparison.InvariantCulture)
                         || saveType.Equals("AppendInPlace", StringComparison.InvariantCulture))
                         ? sourceDocumentID : documentID;
                    validateKeywordHash(docType, keywordRecordList, idToBeUsedByValidateUploadKeywordRecordList, fileNames);
                    // DateTime.MinValue stands for "no date sent", and the branches below then set
                    // no document date.
                    DateTime docDate = GetRequestProperty("documentDate", DateTime.MinValue);

                    #endregion

                    #region Document Edits (Multipage Viewer Changes)

                    // Redaction bitmaps take precedence over other edits. The helper picks revise,
                    // overwrite or new document from the document type's settings.
                    if (modificationList != null && modificationList.Count > 0 && saveType.Equals("SaveRedactionBitmaps", StringComparison.InvariantCulture))
                    {
                        bool isDeleteOriginalRendition = false;
                        var modifications = new ModelListBase<DocumentModificationInfo>(modificationList);
                        // The helper adds each consumed temp file to cleanupItems, so they are
                        // disposed with the rest in finally.
                        document = createDocumentEditorForRedactionBitmaps(documentID, fileTypeID, streamingUploadInfo, modifications, cleanupItems, comments, out isDeleteOriginalRendition);

                        // Tells the client whether the original document was deleted after the
                        // redacted result was saved.
                        this.SoaResponse.AddParameter("deletedOriginal", isDeleteOriginalRendition);
                    }
                    else if (modificationList != null && modificationList.Count > 0)
                    {
                        // newNotes and removedNotes are read from the request but are not used
                        // further in this method.
                        var newNotes = this.GetRequestElementList("newNotes");
                        var removedNotes = this.GetRequestElementList("removedNotes");

                        // Convert all of the modification information from C->U to a form that can be passed to a document editor.
                        var modifications = new ModelListBase<DocumentModificationInfo>(modificationList);
                        // Computed before the documentID check, so a saveType other than
                        // SaveAsNewDocument, SaveAsRevision or Overwrite throws here, even for a
                        // new document.
                        DocumentEditor.Action saveAction = convertToAction(saveType);
                        // With no document yet, pages copied from other documents are first
                        // gathered into a new document, and the remaining edits are then applied
                        // to it with a plain Save.
                        if (documentID == 0)
                        {
                            var docProps = new DocumentStorageProperties
                            {
                                KeywordProperties  = { KeywordRecords = keywordRecordList },
                                DocumentProperties = { DocumentType = docType, Comment = comments },
                                SystemProperties   = { FileType = ft }
                            };
                            if (docDate != DateTime.MinValue)
                            {
                                docProps.SystemProperties.DocumentDate = docDate;
                            }
                            document = createNewDocumentFromModifications(docProps, modifications);
                            // Later steps address the new document by this ID.
                            documentID = document.ID;

                            // the pages taken from other documents are already part of the new document
                            modifications = new ModelListBase<DocumentModificationInfo>(
                                modifications.Where(mod => mod.ModificationType != DocumentModificationType.AddPageDataFromOtherDocument));
                            saveAction = DocumentEditor.Action.Save;
                        }
                        // an archived batch document of a revisable, not read-only document type other than
                        // the unindexed document type is saved in place
                        else if (document != null && docType != null && docType != DocumentType.GetUnindexedDocumentType(Session) && document.BatchID > 0 && document.Status == DocumentStatus.Archived
                                && docType.Options.Revisable && !docType.Options.ReadOnly)
                        {
                            saveAction = DocumentEditor.Action.Save;
                        }

                        // Temp files used by the editor are taken out of the session dictionary
                        // and added to cleanupItems.
                        var de = createDocumentEditor(documentID, fileTypeID, saveAction, streamingUploadInfo, modifications, cleanupItems);
                        if (sourceDoc != null)
                        {
                            // Batch information of the document as it was loaded before the edit
                            // is copied onto the editor. sourceDoc is null for a new document, so
                            // this is skipped then.
                            BatchStorageUtility.ApplyBatchInformation(sourceDoc, de);
                        }

                        // execute sets the comment and, for SaveAsNew, copies the edited
                        // document's keywords to the new one before running the editor.
                        document = execute(de, comments, true).Document;

                        if (sourceDoc != null)
                        {
                            // Runs after the save, with both the earlier and the resulting
                            // document.
                            BatchStorageUtility.ProcessNewlyCreatedDocument(this.Session, sourceDoc, document);
                        }
                    }
                    #endregion

                    //document was not modified, so use uploaded pages to create a new revision/rendition
                    #region Document Without Edits
                    else
                    {
                        // The list is disposed when this block ends. The temp files behind its
                        // pages go into cleanupItems and are disposed in the outer finally.
                        using (PageDataList pageList = new PageDataList())
                        {
                            // Example: expectedBytes 5000 with pages of 2000 and 2500 bytes totals
                            // 4500 and throws the connection-interrupted message. A total of 5000
                            // or more passes.
                            bool enforceByteCountScan = expectedBytes > 0;

                            long actualBytes = 0;

                            foreach (Element pageInfo in pageDataList)
                            {
                                // Each element's "value" must be a GUID issued by
                                // BeginUploadDocument; Guid.Parse throws on any other text.
                                Guid pageId = Guid.Parse(((object)pageInfo["value"]).ToString());
                                TempFile pageFile = null;

                                // A GUID unknown to this session's object, or already consumed by
                                // an editor, stops the save before anything is stored.
                                if (!streamingUploadInfo.TempFiles.TryGetValue(pageId, out pageFile))
                                {
                                    throw new ArgumentException($"Upload failed because specified temp file GUID \"{pageId}\" was not found in cache.");
                                }

                                if (enforceByteCountScan)
                                {
                                    // Flushed before the length is read from the file on disk.
                                    pageFile.Flush();
                                    actualBytes += getFileLength(pageFile);
                                }

                                var tempFileStream = pageFile.GetStream(false);
                                // The page's extension comes from the temp file's path.
                                pageList.Add(new PageData(tempFileStream, Path.GetExtension(pageFile.FilePath)));
                                cleanupItems.Add(pageFile);
                            }

                            // Only a shortfall fails; more bytes than expected are accepted.
                            if (enforceByteCountScan && actualBytes < expectedBytes)
                            {
                                DiagnosticsLogger.WriteErrorMessage("UploadServiceClass.EndUploadDocument() - byte count mismatch!  (Expected {0}, received {1})", expectedBytes, actualBytes);
                                throw new InvalidOperationException(Strings.GetString("STR_RC_CONNECTION_INTERRUPTED"));
                            }

                            var storageProvider = new StorageProvider(this.Session);

                            // A new document gets the type, file type, date, comment, keywords and
                            // uploaded file names. Reference category validation is turned off for
                            // this store.
                            if (saveType.Equals("SaveAsNewDocument", StringComparison.InvariantCulture))
                            {
                                // first upload/execute
                                var docProps = new DocumentStorageProperties();
                                docProps.DocumentProperties.DocumentType = docType;
                                docProps.SystemProperties.FileType = ft;
                                if (docDate != DateTime.MinValue)
                                {
                                    docProps.SystemProperties.DocumentDate = docDate;
                                }
                                if (!string.IsNullOrEmpty(comments))
                                {
                                    docProps.DocumentProperties.Comment = comments;
                                }
                                docProps.KeywordProperties.KeywordRecords = keywordRecordList;
                                if (!string.IsNullOrEmpty(fileNames))
                                {
                                    var uploadedFileNames = fileNames.Split(';');
                                    // The names come from the same ';' separated list that
                                    // validateKeywordHash checked.
                                    docProps.SystemProperties.FilePaths.AddRange(uploadedFileNames);
                                }
                                if (sourceDoc != null)
                                {
                                    // Applies only when documentid pointed at an existing
                                    // document; its batch information goes onto the new document's
                                    // properties.
                                    BatchStorageUtility.ApplyBatchInformation(sourceDoc, docProps);
                                }
                                docProps.StorageOptions |= StorageOptions.DisableRefCategoryValidation;
                                document = storageProvider.StoreNewDocument(pageList, docProps);
                                if (sourceDoc != null && document != null)
                                {
                                    BatchStorageUtility.ProcessNewlyCreatedDocument(this.Session, sourceDoc, document);
                                }
                                // Only launch workflow if it was not skipped
                                if (!skipWF)
                                {
                                    // A TaskExecutionException from workflow is logged and
                                    // returned as wfFailedMsg, and the new document is kept.
                                    try
                                    {
                                        ServiceProvider
                                            .GetRequiredService<IWorkflowService>()
                                            .AddWorkItemToLifeCycles(Session, document);
                                    }
                                    catch (TaskExecutionException wfEx)
                                    {
                                        DiagnosticsLogger.WriteError(wfEx);
                                        this.SoaResponse.AddParameter("wfFailedMsg", wfEx.Message);
                                    }
                                }
                                // Uses the requested documenttypeid rather than the resolved type.
                                // Adding WorkflowHooks adds no flags.
                                scripts = DocumentType.GetScriptsByType(this.Session.DataSourceName, docTypeID, ScriptHooks.DocumentCreated | ScriptHooks.DocumentChanged | WorkflowHooks);
                            }
                            else
                            {
                                #region Additional/Alternative Upload/Execution Scenarios

                                // Obtain the document explicitly here if it was not retrieved at the beginning
                                if (document == null)
                                {
                                    document = DocumentHelper.GetDocument(this.Session, documentID, false, false);
                                }

                                try
                                {
                                    // lockGranted only decides whether finally releases the
                                    // InsertPages lock. The save below runs whether or not the
                                    // lock was granted, and a DocumentLockedException from it is
                                    // reported as lockFailed.
                                    DocumentLockStatus lockStatus;
                                    lockGranted = document.TryLock(LockTypes.InsertPages, out lockStatus);

                                    if (saveType.Equals("SaveAsRendition", StringComparison.InvariantCulture))
                                    {
                                        var props = new DocumentStorageProperties();
                                        props.DocumentProperties.Document = document;
                                        props.SystemProperties.FileType = ft;
                                        // Stores the uploaded pages as a rendition of document
                                        // with file type ft.
                                        storageProvider.StoreRendition(pageList, props);

                                        scripts = DocumentType.GetScriptsByType(this.Session.DataSourceName, docTypeID, ScriptHooks.FileAddedToDocument | ScriptHooks.DocumentChanged);
                                    }
                                    else if (saveType.Equals("SaveAsRevision", StringComparison.InvariantCulture))
                                    {
                                        // A per-document Modify override, or the user's Modify
                                        // privilege on the document's type, opens a Modify
                                        // override around the store.
                                        var docOverrideCheck = this.Session.Security.IsDocumentPrivilegeOverridden(documentID, DocumentPrivilege.Modify);
                                        IDisposable securityPrivilegeDisposer = null;
                                        try
                                        {
                                            if (docOverrideCheck || User.GetDocumentTypePrivileges(this.Session, DocumentPrivilege.Modify, document))
                                            {
                                                securityPrivilegeDisposer = this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Modify);
                                            }
                                            using (securityPrivilegeDisposer)
                                            {
                                                // pageList is empty when no page GUIDs were sent.
                                                if (pageList.Count == 0)
                                                {
                                                    // without any uploaded pages the revision is taken
                                                    // from the source document
                                                    if (sourceDocumentID <= 0)
                                                    {
                                                        throw new InvalidOperationException("Source Document ID does not exist.");
                                                    }
                                                    // sourceDoc now becomes the document named by
                                                    // sourceDocumentID. Its default rendition of the
                                                    // latest revision is stored as a new revision of
                                                    // document with the submitted keywords and comment,
                                                    // and the source's committed state is passed along.
                                                    sourceDoc = DocumentHelper.GetDocument(this.Session, sourceDocumentID, false, false);
                                                    var sourceRendition = sourceDoc.DefaultRenditionOfLatestRevision;
                                                    StorageHandler.StoreRenditionAsNewRevisionOfExistingDocument(this.Session, sourceRendition, document,
                                                                keywordRecordList, comments, sourceDoc.IsCommitted);
                                                }
                                                else
                                                {
                                                    var props = new DocumentStorageProperties();
                                                    props.DocumentProperties.Document = document;
                                                    props.SystemProperties.FileType = ft;
                                                    props.KeywordProperties.KeywordRecords = keywordRecordList;
                                                    if (!string.IsNullOrEmpty(comments))
                                                    {
                                                        props.DocumentProperties.Comment = comments;
                                                    }

                                                    storageProvider.StoreRevision(pageList, props);
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            securityPrivilegeDisposer?.Dispose();
                                        }

                                        scripts = DocumentType.GetScriptsByType(this.Session.DataSourceName, docTypeID, ScriptHooks.FileAddedToDocument | ScriptHooks.DocumentChanged);
                                    }
                                    else if (saveType.Equals("Overwrite", StringComparison.InvariantCulture))
                                    {
                                        // Overwrite replaces document's content and passes docType
                                        // with it. A ModifyOriginal override is opened when the
                                        // user has that privilege or it is overridden for this
                                        // document; otherwise the store runs under the normal
                                        // checks. This branch requests no scripts.
                                        var props = new DocumentStorageProperties();
                                        props.DocumentProperties.Document = document;
                                        props.DocumentProperties.DocumentType = docType;
                                        props.SystemProperties.FileType = ft;

                                        IDisposable securityPrivilegeDisposer =
                                            (User.GetDocumentTypePrivileges(this.Session, DocumentPrivilege.ModifyOriginal, document) ||
                                             this.Session.Security.IsDocumentPrivilegeOverridden(documentID, DocumentPrivilege.ModifyOriginal))
                                            ? this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ModifyOriginal)
                                            : null;
                                        using (securityPrivilegeDisposer)
                                        {
                                            storageProvider.StoreDocumentOverwrite(pageList, props);
                                        }
                                    }
                                    else if (saveType.Equals("AppendAsNewRevision", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // This is the mechanism for realizing appending new pages to existing documents.
                                        var props = new DocumentStorageProperties();
                                        // Unlike SaveAsRevision, no keyword records are passed
                                        // here, only the document, file type, comment and the
                                        // copy-parent-pages flag.
                                        props.DocumentProperties.Document = document;
                                        // Copy parent pages
                                        props.DocumentProperties.CopyParentPages = true;
                                        props.SystemProperties.FileType = ft;
                                        if (!string.IsNullOrEmpty(comments))
                                        {
                                            props.DocumentProperties.Comment = comments;
                                        }
                                        var docOverrideCheck = this.Session.Security.IsDocumentPrivilegeOverridden(documentID, DocumentPrivilege.Modify);
                                        IDisposable securityPrivilegeDisposer = null;
                                        try
                                        {
                                            // Same privilege rule as SaveAsRevision: a
                                            // per-document override or the type's Modify privilege
                                            // opens a Modify override.
                                            if (docOverrideCheck || User.GetDocumentTypePrivileges(this.Session, DocumentPrivilege.Modify, document))
                                            {
                                                securityPrivilegeDisposer = this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Modify);
                                            }
                                            using (securityPrivilegeDisposer)
                                            {
                                                storageProvider.StoreRevision(pageList, props);
                                            }
                                        }
                                        finally
                                        {
                                            securityPrivilegeDisposer?.Dispose();
                                        }
                                        scripts = DocumentType.GetScriptsByType(this.Session.DataSourceName, docTypeID, ScriptHooks.FileAddedToDocument | ScriptHooks.DocumentChanged);
                                    }
                                    else if (saveType.Equals("AppendInPlace", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // New pages go after the existing ones. With 4 pages and
                                        // two GUIDs, the modifications add pages at destinations 4
                                        // and 5. Elements with an empty value are skipped and use
                                        // no position.
                                        int pageCount;
                                        IDisposable securityPrivilegeDisposer =
                                            this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View, DocumentPrivilege.WorkOn);
                                        using (securityPrivilegeDisposer)
                                        {
                                            // Read under a View and WorkOn override.
                                            pageCount = document.DefaultRenditionOfLatestRevision.Pages.Count;
                                        }

                                        IList<DocumentModificationInfo> newModifications = new List<DocumentModificationInfo>();
                                        foreach (Element item in pageDataList)
                                        {
                                            var streamedFileID = ((object)item["value"]).ToString();
                                            if (!StringUtils.IsNullOrEmpty(streamedFileID))
                                            {
                                                var info = new DocumentModificationInfo
                                                {
                                                    ModificationType = DocumentModificationType.AddNewPage,
                                                    Destination = pageCount,
                                                    StreamedFileId = streamedFileID
                                                };
                                                pageCount++;
                                                newModifications.Add(info);
                                            }
                                        }
                                        // Saved in place with the Save action. Each listed temp
                                        // file is taken out of the session dictionary as it is
                                        // consumed.
                                        var editor = createDocumentEditor(documentID, fileTypeID, DocumentEditor.Action.Save,
                                                                          streamingUploadInfo, newModifications, cleanupItems);
                                        document = execute(editor, comments, true).Document;
                                        scripts = DocumentType.GetScriptsByType(this.Session.DataSourceName, docTypeID, ScriptHooks.FileAddedToDocument | ScriptHooks.DocumentChanged);
                                    }

                                    // Drops the cached copy, so later reads see the stored
                                    // changes.
                                    ItemCacher.RemoveDocument(this.Session, document.ID);
                                }
                                catch (DocumentLockedException)
                                {
                                    // A locked document is reported through lockFailed, and the
                                    // outputs below are still filled in from document.
                                    this.SoaResponse.AddParameter("lockFailed", true);
                                }

                                #endregion
                            }
                        }
                    }
                    #endregion

                    // Add ouput parameters
                    this.SoaResponse.AddParameter("documentid", document.ID);
                    // The revision ID is read under a View override, and the file type ID under
                    // View and WorkOn.
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
                    {
                        this.SoaResponse.AddParameter("revisionid", document.LatestRevision.ID);
                    }

                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View, DocumentPrivilege.WorkOn))
                    {
                        this.SoaResponse.AddParameter("filetypeid", document.DefaultRenditionOfLatestRevision.FileTypeID);
                    }
                    // Taken from the document after the save, so a new document reports its own
                    // name.
                    this.SoaResponse.AddParameter("documentname", document.NameLocalized);

                    // Scripts are returned only when a branch requested some and at least one
                    // exists for the type.
                    if (scripts != null && scripts.Count > 0)
                    {
                        this.SoaResponse.AddParameter("Scripts", _scriptHookSerializer.CreateElementList(scripts));
                    }
                    // sourceDocumentID is echoed back only when it is positive.
                    if (sourceDocumentID > 0)
                    {
                        this.SoaResponse.AddParameter("sourceDocumentID", sourceDocumentID);
                    }
                }
                finally
                {
                    // Unlocks only a lock that this call obtained.
                    if (lockGranted && document != null)
                    {
                        document.Unlock(LockTypes.InsertPages);
                    }
                    // Disposes every temp file and every page data the save consumed, on success
                    // and on failure alike.
                    foreach (var disposable in cleanupItems)
                    {
                        disposable.Dispose();
                    }
                    // Marked even when an exception escaped, so a later call with the same upload
                    // ID gets the suppression error instead of a second save.
                    setUploadHandled(uploadId);
                }
            }
        }

        /// <summary>
        /// Chooses the document type for EndUploadDocument. An existing document keeps its own type
        /// when no type ID was sent, when the ID equals its type, or when saveType is not exactly
        /// "SaveAsNewDocument", unless that type is the unindexed type. Otherwise a positive ID is
        /// looked up among the session's types, or among all types when the token grants the
        /// collection. With no ID, the unindexed type is returned. Example: a document of type 7
        /// with documenttypeid 9 resolves to 9 for SaveAsNewDocument and stays 7 for Overwrite.
        /// </summary>
        private DocumentType GetDocumentTypeForEndUpload(Document document, long documentTypeID, bool hasDocTypeCollectionOverride, string saveType)
        {
            if (document == null && documentTypeID <= 0)
            {
                // With neither a document nor a type there is nothing to choose from.
                throw new ArgumentException("You must specify either the document type or the document");
            }

            DocumentType docType = null;
            // Compared by reference below to decide whether an existing document's type may stand.
            var unindexedDocType = DocumentType.GetUnindexedDocumentType(Session);
            if (document != null)
            {
                docType = document.DocumentType;

                // If before the updates we have a certain documentType
                // And after the update, we mention the same document type
                // Let's not do anything based on DocumentType ID.
                if (documentTypeID <= 0
                    || docType.ID == documentTypeID
                    || !saveType.Equals("SaveAsNewDocument"))
                {
                    // An unindexed document falls through, so that a requested type can replace
                    // it.
                    if (docType != unindexedDocType)
                    {
                        return docType;
                    }
                }
            }

            if (documentTypeID > 0)
            {
                var allDocTypes = hasDocTypeCollectionOverride
                                        ? DocumentType.GetDocumentTypes(Session.DataSourceName)
                                        : DocumentType.GetDocumentTypes(Session);
                // There is no fallback to the unindexed type for an ID that the collection does
                // not contain.
                return allDocTypes.Find(documentTypeID);
            }

            else
            {
                return unindexedDocType;
            }
        }

        /// <summary>
        /// Reads the temp file's length from disk. An IOException is logged and counted as 0 bytes,
        /// which can make the byte-count check in EndUploadDocument fail.
        /// </summary>
        private static long getFileLength(TempFile file)
        {
            try
            {
                return new FileInfo(file.FilePath).Length;
            }
            catch (IOException e)
            {
                DiagnosticsLogger.WriteErrorMessage("Unable to obtain file length for {0}", file.FilePath);
                DiagnosticsLogger.WriteError(e);
                return 0;
            }
        }

        /// <summary>
        /// Convert a string truely representing an action to the appropriate <see cref="DocumentEditor.Action"/>.
        /// </summary>
        /// <param name="saveType">The string representation of an action</param>
        /// <returns>The appropriate <see cref="DocumentEditor.Action"/></returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If the string provided is not applicable to any known action
        /// </exception>
        private static DocumentEditor.Action convertToAction(string saveType)
        {
            // Only three save types map to editor actions. "AppendInPlace", for example, or the
            // default "Cancel", throws.
            switch (saveType)
            {
                case "SaveAsNewDocument":
                    return DocumentEditor.Action.SaveAsNew;

                case "SaveAsRevision":
                    return DocumentEditor.Action.Revise;

                case "Overwrite":
                    return DocumentEditor.Action.Save;

                default:
                    throw new ArgumentOutOfRangeException(string.Format("The specified save type '{0}' is not a valid DocumentEditor Action", saveType));
            }
        }

        #region PageData Caching For Document Modifications

        /// <summary>
        /// Copies the page data to temp and provides the GUID as the id of the temp file
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031")]
        [ServiceMethod("CopyDocumentPageDataToTemp")]
        [ServiceParameter("docID", true, Direction.Input)]
        [ServiceParameter("revID", false, Direction.Input)]
        [ServiceParameter("ftID", false, Direction.Input)]
        [ServiceParameter("pageID", true, Direction.Input)]
        [ServiceParameter("guid", true, Direction.Output)]
        public void CopyDocumentPageDataToTemp()
        {
            // Loads one page of a stored document's rendition and keeps it in the session's
            // page-data cache under a new GUID, which is returned as "guid". A later
            // AddPageDataFromOtherDocument modification whose StreamedFileId is that GUID consumes
            // it in createDocumentEditor; CleanUpTempFiles can release it instead.
            PageData onbasePageData = null;
            try
            {
                // serialized base object parameters
                var docId = this.GetRequestProperty("docID", 0L);
                // Defaults to -1 when absent, the same revision value the editor helpers in this
                // class pass.
                var revId = this.GetRequestProperty("revID", -1L);
                // Without ftID, the PDF rendition is used.
                var ftId = this.GetRequestProperty("ftID", (long)FileTypes.PdfPortableDocumentFormat);

                // The cached copy is dropped first, so the rendition lookup reads current data.
                ItemCacher.RemoveDocument(this.Session, docId);
                var rendition = DocumentHelper.GetRenditionFromIds(this.Session, docId, revId, ftId, false, false);

                var documentPageID = this.GetRequestProperty("pageID", 0L);

                var doDataProvider = new DocumentDataProvider(this.Session);
                var getPgp = new GetPageProperties();
                // Asks the data provider to back the page data with a file stream.
                getPgp.GeneralProperties.ForceToBackingFileStream = true;

                onbasePageData = doDataProvider.GetPage(rendition, documentPageID, getPgp);

                // Save off in cache
                var cachedGuid = Guid.NewGuid();
                // Kept in the same session object as the streamed temp files, so it stays there
                // until it is consumed, cleaned up or the object is disposed.
                GetUploadedTempFiles().OnBasePageDataCache.Add(cachedGuid, onbasePageData);

                this.SoaResponse.AddParameter("guid", cachedGuid.ToString());
            }
            catch
            {
                // On failure, the page data loaded so far is disposed before the exception is
                // rethrown.
                onbasePageData?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Deletes the temp files live on disk after they are no longer needed.
        /// This method should be called after all document operations using the
        /// temp data have been completed
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031")]
        [ServiceMethod("CleanUpTempFiles")]
        [ServiceParameter("pageGUIDs", true, Direction.Input)]
        public void CleanUpTempFiles()
        {
            // Releases the temp files and cached page data named by a list of GUIDs, and removes
            // them from the session object. Temp files are checked before the page-data cache.
            // GUIDs found in neither, including ones an editor already consumed, are ignored.
            // Guid.Parse throws on text that is not a GUID.
            var pageGuidList = this.SoaRequest.Parameters.AccessList("pageguids") as ElementList;

            var streamingUploadInfo = GetUploadedTempFiles();
            foreach (Element pageInfo in pageGuidList)
            {
                var pageId = Guid.Parse(((object)pageInfo["value"]).ToString());
                PageData onbasePage = null;

                TempFile pageFile = null;
                if (streamingUploadInfo.TempFiles.TryGetValue(pageId, out pageFile))
                {
                    pageFile.Dispose();
                    streamingUploadInfo.TempFiles.Remove(pageId);
                }
                else if (streamingUploadInfo.OnBasePageDataCache.TryGetValue(pageId, out onbasePage))
                {
                    onbasePage.Dispose();
                    streamingUploadInfo.OnBasePageDataCache.Remove(pageId);
                }
            }
        }

		#endregion

        /// <summary>
        /// A <see cref="Document"/> that does not exist cannot be edited and has to be constructed through an API that supports Feature tokens,
        /// which creates a new Document from scratch by way of a given <paramref name="storageProperties"/> and document <paramref name="modifications"/>.
        /// </summary>
        /// <param name="storageProperties">
        /// The <see cref="DocumentStorageProperties"/> to configure the attributes of the new document
        /// </param>
        /// <param name="modifications">
        /// The model objects containing document modification information used to
        /// convert the list of <see cref="PageData"/> into a new Document
        /// </param>
        /// <returns>The new Document created as an edit of the <paramref name="modifications"/></returns>
        private Document createNewDocumentFromModifications(DocumentStorageProperties storageProperties,
            IEnumerable<DocumentModificationInfo> modifications)
        {
            // Builds a new document from the AddPageDataFromOtherDocument modifications only;
            // every other type is ignored here. Each source rendition is loaded once per document
            // ID with the new document's file type. Its page is fetched with rotation and cropping
            // only, as raw image data when possible, and inserted at the modification's
            // destination. Audit entries collected along the way are pointed at the new document
            // and saved after the store.
            var auditList = new TransactionLogAuditEntryList();
            var storageProvider = new StorageProvider(this.Session);
            var doDataProvider = new DocumentDataProvider(this.Session);

            long batchId = 0;
            // With no qualifying modification, the document is stored with batch 0 and Committed
            // status.
            var docStatus = DocumentStatus.Committed;

            using (var newPageData = new PageDataList())
            {
                // Tracks all Renditions for which PageData is retrieved.

                var dictOfPageDataTargets = new Dictionary<long, Rendition>();
                foreach (DocumentModificationInfo modification in modifications.Where(modification => modification.ModificationType == DocumentModificationType.AddPageDataFromOtherDocument))
                {
                    Rendition docRendition;
                    if (!dictOfPageDataTargets.TryGetValue(modification.DocumentId, out docRendition))
                    {
                        docRendition = DocumentHelper.GetRenditionFromIds(this.Session, modification.DocumentId, (long)modification.RevisionId,
                                                                          storageProperties.SystemProperties.FileType.ID, false, false);
                        dictOfPageDataTargets[modification.DocumentId] = docRendition;
                    }

                    // Overwritten on each pass, so when sources differ, the last source document's
                    // batch and status win.
                    batchId = docRendition.Document.BatchID;
                    docStatus = docRendition.Document.Status;

                    var getPgp = new GetPageProperties();
                    // Rotation and cropping only, raw image data when possible.
                    getPgp.ImageProperties.RenderingStrategy = ImageRenderingStrategy.RotateAndCropOnly;
                    getPgp.ImageProperties.ReturnRawImageIfPossible = true;
                    var pageData = doDataProvider.GetPage(docRendition, modification.OriginalPageNumber, getPgp);
                    // The destination is applied to the list as built so far, so each destination
                    // must be a valid insert position at the time its modification is processed.
                    newPageData.Insert(modification.Destination, pageData);

                    // Source page numbers are reported one-based. The destination is the list
                    // count after this insert, for example 3 for the third page added.
                    var auditEntry = new DocModAddedPage
                    {
                        Session = Session,
                        SourceDocument = docRendition.Document,
                        SourcePageNumber = modification.OriginalPageNumber + 1,
                        DestinationPageNumber = newPageData.Count
                    };

                    auditList.Add(auditEntry);
                } // end all modifications

                // The batch and status collected above are applied just before the store.
                storageProperties.BatchProperties.BatchID = batchId;
                storageProperties.DocumentProperties.DocumentStatus = docStatus;

                var newDocument = storageProvider.StoreNewDocument(newPageData, storageProperties);

                // Fix-up the logging within inner "DocModAddedPage" audit entries - they all should use the newly-created document
                auditList.OfType<StandardDocumentLogItem>().Action(log => { log.Document = newDocument; });

                // Save any transaction log events that occurred previously
                auditList.Save(this.Session.DataSourceName);

                // As a result of StoreNewDocument calls, must ensure that any totally new Document instances
                // are added to security map list of key tokens to verify
                if (docStatus == DocumentStatus.Archived)
                {
                    var verifyScope = this.Session.Security.OverrideDocumentPrivilegeChecks(newDocument.ID, DocumentPrivilege.ViewOriginal);
                    this.Session.Security.AddKeyToSecurityMapList(verifyScope);
                }

                return newDocument;
            }
        }

        private Document createDocumentEditorForRedactionBitmaps(long documentId, long fileTypeId, StreamingUploadInfo streamingUploadInfo,
            IEnumerable<DocumentModificationInfo> modifications, List<IDisposable> cleanupItems, string comments, out bool isDeleteOriginalRendition)
        {
            ItemCacher.RemoveDocument(this.Session, documentId);
            var originalDocumentRendition = DocumentHelper.GetRenditionFromIds(this.Session, documentId, -1, fileTypeId, false, false);
            var originalDocument = originalDocumentRendition.Document;
            ImageDocumentEditor page;
            // SaveAsNew is the starting action and is kept only in the final branch.
            DocumentEditor.Action action = DocumentEditor.Action.SaveAsNew;
            var docType = originalDocumentRendition.Document.DocumentType;
            isDeleteOriginalRendition = false;

            // A type whose RedactedDocumentTypeID equals -1 saves the redaction as a revision of
            // the same document.
            if (docType.RedactedDocumentTypeID == -1)
            {
                // always save redaction on revision
                action = DocumentEditor.Action.Revise;
                page = originalDocumentRendition.GetDocumentEditor(action, true) as ImageDocumentEditor;
            }
            else if (docType.Options.OverwriteOriginalRendition)
            {
                // always save redaction on original rendition
                if (originalDocumentRendition.FileType.DisplayType != DisplayType.Image && originalDocumentRendition.FileType.FileTypeID != FileTypes.LooseImage)
                {
                    // Overwriting in place requires a rendition whose display type is Image, or a
                    // loose image file type; anything else throws before any page is touched.
                    throw new InvalidOperationException($"Can only overwrite document with redaction if it is Image File Format. Document ID {originalDocumentRendition.ID}");
                }
                action = DocumentEditor.Action.Save;
                page = originalDocumentRendition.GetDocumentEditor(action, true) as ImageDocumentEditor;
            }
            else
            {
                page = originalDocumentRendition.GetDocumentEditor(action, true) as ImageDocumentEditor;
                // The new document gets the redacted document type, and the type's
                // DeleteOriginalRendition option decides the deletion further down.
                page.DocumentProperties.DocumentType = docType.RedactedDocumentType;
                // save redaction on new document of the redacted document type
                isDeleteOriginalRendition = docType.Options.DeleteOriginalRendition;
                if (originalDocument != null)
                {
                    // Batch information of the original document is copied onto the editor.
                    BatchStorageUtility.ApplyBatchInformation(originalDocument, page);
                }
            }

            foreach (var mod in modifications)
            {
                // only need to handle Items needing streamed file id
                var pageFile = getTempFileAndRemoveFromCache(mod, streamingUploadInfo);
                var pdStream = pageFile.GetStream(false);
                var pd = new PageData(pdStream, Path.GetExtension(pageFile.FilePath));
                // Every modification is treated as a page replacement at its destination, whatever
                // its ModificationType.
                page.ReplacePage(mod.Destination, pd);
                cleanupItems.Add(pageFile);
            }

            // Logging is turned off on the editor, and the DocModBurnRedactionBitmaps entry below
            // is written explicitly.
            page.SystemProperties.AllowLogging = false;
            var newDocument = execute(page, comments, true).Document;

            // Batch follow-up runs only when a new document was created.
            if (page.StorageAction == DocumentEditor.Action.SaveAsNew && originalDocument != null && newDocument != null)
            {
                BatchStorageUtility.ProcessNewlyCreatedDocument(this.Session, originalDocument, newDocument);
            }

            // delete original rendition when applicable
            if (isDeleteOriginalRendition)
            {
                // Deletes the original document under a Delete and Create privilege override.
                using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Delete | DocumentPrivilege.Create))
                {
                    originalDocumentRendition.Document.Delete();
                }
            }

            // Write an audit entry to signify the bitmap buring action taking place
            var burnEntry = AuditEntry.NewEntry<DocModBurnRedactionBitmaps>(this.Session);
            burnEntry.Document = newDocument;
            burnEntry.Save();
            return newDocument;
        }

        /// <summary>
        /// A <see cref="Document"/> that already exists can have its rendition edited through a number of different actions, as defined
        /// in <see cref="SaveType"/>, with some of those actions requiring interaction with the <see cref="DocumentEditor"/>.
        /// <para> As the <see cref="Document"/> already exists, this method constructs a <see cref="DocumentEditor"/> that specifically
        /// targets a certain <see cref="FileType"/> Rendition, and executes a series of document edits to match those provided in
        /// <paramref name="modifications"/>. This does not properly handle the creation of a new Document,</para>
        /// </summary>
        private DocumentEditor createDocumentEditor(long documentId, long fileTypeId, DocumentEditor.Action action, StreamingUploadInfo streamingUploadInfo,
            IEnumerable<DocumentModificationInfo> modifications, List<IDisposable> cleanupItems)
        {
            // Opens an editor on the document's rendition of the given file type and applies the
            // modifications in order. Page-level operations go through the PageBasedDocumentEditor
            // cast, and ReplacePage additionally needs an ImageDocumentEditor. Added and replaced
            // pages come from temp files taken out of the session dictionary, and pages from other
            // documents come from the page-data cache. All of these are added to cleanupItems.
            // Unknown modification types are skipped.
            ItemCacher.RemoveDocument(this.Session, documentId);
            var docRendition = DocumentHelper.GetRenditionFromIds(this.Session, documentId, -1, fileTypeId, false, false);
            // Revision -1 selects the rendition, the same value
            // createDocumentEditorForRedactionBitmaps passes.
            var page = docRendition.GetDocumentEditor(action, true);

            // The modifications are applied in the order in which they were provided by the client.
            var page2 = page as PageBasedDocumentEditor;

            foreach (var mod in modifications)
            {
                switch (mod.ModificationType)
                {
                    case DocumentModificationType.AddNewPage:
                        var pageFile1 = getTempFileAndRemoveFromCache(mod, streamingUploadInfo);
                        var pdStream1 = pageFile1.GetStream(false);
                        var pd1 = new PageData(pdStream1, Path.GetExtension(pageFile1.FilePath));
                        // The page source and the source document travel with the page data into
                        // the editor.
                        pd1.GeneralProperties.PageDataSource = mod.PageDataSource;
                        pd1.GeneralProperties.SourceDocument = docRendition.Document;
                        page2.AddPage(mod.Destination, pd1);
                        cleanupItems.Add(pageFile1);
                        page = page2;
                        break;
                    case DocumentModificationType.ReplacePage:
                        var pageFile2 = getTempFileAndRemoveFromCache(mod, streamingUploadInfo);
                        var pdStream2 = pageFile2.GetStream(false);
                        var pd2 = new PageData(pdStream2, Path.GetExtension(pageFile2.FilePath));
                        pd2.GeneralProperties.PageDataSource = mod.PageDataSource;
                        pd2.GeneralProperties.SourceDocument = docRendition.Document;
                        // Replacement works only through the image editor interface.
                        var imagedPage = page2 as ImageDocumentEditor;
                        imagedPage.ReplacePage(mod.Destination, pd2);
                        cleanupItems.Add(pageFile2);
                        page = imagedPage;
                        break;
                    case DocumentModificationType.AddPageDataFromOtherDocument:
                        // When StreamedFileId is empty or equals Guid.Empty's text, the page is
                        // added from docRendition at its original page number instead of from the
                        // cache.
                        if (StringUtils.IsNullOrEmpty(mod.StreamedFileId) || mod.StreamedFileId == Guid.Empty.ToString())
                        {
                            page2.AddPage(docRendition, mod.OriginalPageNumber, mod.Destination, true);
                        }
                        else
                        {
                            // A GUID issued by CopyDocumentPageDataToTemp. It is removed from the
                            // cache, so each cached page can be used only once.
                            PageData existingPageData = getOnBasePageDataAndRemoveFromCache(mod, streamingUploadInfo);
                            existingPageData.GeneralProperties.SourceDocument = docRendition.Document;
                            page2.AddPage(mod.Destination, existingPageData);
                            cleanupItems.Add(existingPageData);
                        }
                        break;
                    case DocumentModificationType.DeletePage:
                        page2.RemovePage(mod.PageNumber);
                        page = page2;
                        break;
                    case DocumentModificationType.MovePage:
                        page2.MovePage(mod.Origin, mod.Destination);
                        page = page2;
                        break;
                    case DocumentModificationType.RotatePage:
                        page2.SetPageRotation(mod.PageNumber, mod.Rotation);
                        page = page2;
                        break;
                    case DocumentModificationType.FlipPage:
                        page2.SetPageFlip(mod.PageNumber, mod.Flip);
                        page = page2;
                        break;
                } // end switch
            }     // end all modifications

            // Returns the same editor instance; the reassignments above only changed the static
            // type held in page.
            return page;
        }

        /// <summary>
        /// Takes the temp file for a modification's StreamedFileId out of the session dictionary.
        /// new Guid throws FormatException on malformed text, and an unknown GUID throws
        /// ArgumentOutOfRangeException that names the destination. A second modification with the
        /// same GUID therefore fails.
        /// </summary>
        private static TempFile getTempFileAndRemoveFromCache(DocumentModificationInfo mod, StreamingUploadInfo streamingUploadInfo)
        {
            var pageId = new Guid(mod.StreamedFileId);
            TempFile pageFile;
            if (!streamingUploadInfo.TempFiles.TryGetValue(pageId, out pageFile))
            {
                throw new ArgumentOutOfRangeException($"Document Modification Add Page: Streamed file '{mod.StreamedFileId}' not found (page destination: '{mod.Destination}')");
            }
            streamingUploadInfo.TempFiles.Remove(pageId);
            return pageFile;
        }

        /// <summary>
        /// Same contract as getTempFileAndRemoveFromCache, applied to page data cached by
        /// CopyDocumentPageDataToTemp.
        /// </summary>
        private static PageData getOnBasePageDataAndRemoveFromCache(DocumentModificationInfo mod, StreamingUploadInfo streamingUploadInfo)
        {
            var guid = new Guid(mod.StreamedFileId);
            PageData pageData;
            if (!streamingUploadInfo.OnBasePageDataCache.TryGetValue(guid, out pageData))
            {
                throw new ArgumentOutOfRangeException($"Document Modification Add OnBasePage Page: Cached file '{mod.StreamedFileId}' not found (page destination: '{mod.Destination}')");
            }
            streamingUploadInfo.OnBasePageDataCache.Remove(guid);
            return pageData;
        }

        /// <summary>
        /// Sets the comment, and copies keywords from the edited rendition's document when the
        /// editor creates a new document and the flag is set. It then runs the editor and returns
        /// the rendition it produced. Every caller in this class passes true.
        /// </summary>
        private Rendition execute(DocumentEditor editor, string comment, bool copyKeywordsToNewDocument)
        {
            editor.DocumentProperties.Comment = comment;
	        if (copyKeywordsToNewDocument && editor.StorageAction == DocumentEditor.Action.SaveAsNew)
	        {
		        editor.KeywordProperties.KeywordRecords = editor.DocumentProperties.Rendition.Document.KeywordRecords;
	        }
	        return editor.Execute();
        }

        /// <summary>
        /// Reports whether EndUploadDocument already ran for uploadId in this session. Empty IDs
        /// are never treated as handled. The first lookup stores false for the key, creating the
        /// miscellaneous cache map when the session has none.
        /// </summary>
        private bool isUploadAlreadyHandled(string uploadId)
        {
            if (StringUtils.IsNullOrEmpty(uploadId))
            {
                return false;
            }

            string cacheKey = UPLOAD_DOCUMENT_KEY_PREFIX + uploadId;

            var defaultValue = false;
            var cacheMap = default(CacheMap);

            if (this.Session.Cache.TryGetItem(CacheKey.MiscellaneousServiceClass, out cacheMap) == true)
            {
                if (cacheMap.TryGetValue(cacheKey, out defaultValue) == false)
                {
                    // Registers the key as not yet handled.
                    cacheMap.Add(cacheKey, defaultValue);
                }

                return defaultValue;
            }

            cacheMap = new CacheMap();
            cacheMap.Add(cacheKey, defaultValue);
            this.Session.Cache.AddItem(CacheKey.MiscellaneousServiceClass, cacheMap);
            return defaultValue;
        }

        /// <summary>
        /// Marks uploadId as handled by storing true under its key. An existing entry is
        /// overwritten with true, and a missing map is created holding just this key.
        /// </summary>
        private void setUploadHandled(string uploadId)
        {
            string cacheKey =UPLOAD_DOCUMENT_KEY_PREFIX + uploadId;

            var cacheMap = default(CacheMap);

            if (this.Session.Cache.TryGetItem(CacheKey.MiscellaneousServiceClass, out cacheMap) == true)
            {
                cacheMap.AddOrUpdate(cacheKey, true, (string cachekey, object value) => { return true; });
                return;
            }

            cacheMap = new CacheMap();
            cacheMap.TryAdd(cacheKey, true);
            this.Session.Cache.AddItem(CacheKey.MiscellaneousServiceClass, cacheMap);
        }

        /// <summary>
        /// Returns the session's StreamingUploadInfo, creating and caching an empty one on first
        /// use. All upload methods here share this one object.
        /// </summary>
        private StreamingUploadInfo GetUploadedTempFiles()
        {
            StreamingUploadInfo streamingUploadInfo = null;
            if (!this.Session.Cache.TryGetItem(CUSTOM_CACHE_KEY_STREAMEDFILE_LIST, out streamingUploadInfo))
            {
                streamingUploadInfo = new StreamingUploadInfo();
                this.Session.Cache.AddItem(CUSTOM_CACHE_KEY_STREAMEDFILE_LIST, streamingUploadInfo);
            }

            return streamingUploadInfo;
        }

		/// <summary>
		/// Changes a stored document's indexing, or moves its content onto a parent document,
		/// according to saveType; documenttypeid must be at least 1. After the optional token
		/// override and restricted-keyword validation, a DocumentIndexing lock is tried. Revision
		/// saves store the document's rendition as a new revision of parentDocId, rendition saves
		/// add it to the parent, and Reindex or SaveAsNewDocument rewrite type, keywords, date,
		/// comment and possibly file type. Any other saveType changes nothing.
		/// </summary>
		[ServiceMethod("ReindexDocument")]
        [ServiceParameter("documenttypeid", true, Direction.Input)]
        [ServiceParameter("comments", true, Direction.Input)]
        [ServiceParameter("documentid", true, Direction.Input)]
        [ServiceParameter("saveType", true, Direction.Input)]
        [ServiceParameter("keywords", false, Direction.Input)]
        [ServiceParameter("documentDate", false, Direction.Input)]
        [ServiceParameter("filetypeid", false, Direction.Input)]
        [ServiceParameter("originalfiletypeid", false, Direction.Input)]
        [ServiceParameter("revisionid", false, Direction.Input)]
        [ServiceParameter("parentDocId", false, Direction.Input)]
        [ServiceParameter("securityOverrideToken", false, Direction.Input)]
        [ServiceParameter("keywordGuid", false, Direction.Input)]

        [ServiceParameter("documentid", true, Direction.Output)]
        [ServiceParameter("reindexPostArchiveScripts", false, Direction.Output)]
        [ServiceParameter("lockFailed", false, Direction.Output)]
        [SuppressMessage("UniqueResourceProject", "")]
        private void ReindexDocument()
        {
            var privileges = DocumentPrivilege.None;
            bool overrideDocTypeCollection = false;

            long documentTypeID = Convert.ToInt64(this.SoaRequest["documenttypeid"]);
            if (documentTypeID < 1)
            {
                // Example: 0 or a negative ID fails before any token or document is read.
                throw new ArgumentException(string.Format("Invalid document type ID {0}.  Reindex failed.", documentTypeID));
            }

            var keywordCacheGuid = this.GetRequestProperty("keywordGuid", string.Empty);
            var overrideToken = this.GetRequestProperty("securityOverrideToken", string.Empty);

            // Unlike EndUploadDocument and CheckRevisions, no refreshed token is returned here.
            if (!string.IsNullOrEmpty(overrideToken))
            {
                var retrievedToken = (SecurityOverrideContextData)CoreAccessTokenManager.GetAccessToken(this.Session.DataSourceName, overrideToken, this.Session.User.ID, CoreAccessTokenProduct.Canvas,
                                                                                            CoreAccessTokenType.SecurityOverrideContext)
                                                                                   .ContextData;
                privileges = retrievedToken.DocumentPrivileges;
                overrideDocTypeCollection = ((CollectionSecurityOverride)retrievedToken.CollectionOverrides).IsFlagSet(CollectionSecurityOverride.DocumentTypeCollection);
            }

            using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(privileges))
            {
                bool lockGranted = false;
                Document document = null;

                try
                {
                    var keywords = this.SoaRequest.Parameters.AccessList("keywords") as ElementList;
                    long documentID = GetRequestProperty("documentid", 0L);
                    var comments = GetRequestProperty("comments", string.Empty);

                    var saveType = GetRequestProperty("saveType", "Cancel");
                    var originalFileTypeID = GetRequestProperty("originalfiletypeid", (long)0L);
                    var revisionID = GetRequestProperty("revisionid", (long)0L);
                    // Defaults to -1, which StoreReIndexAsRevision rejects.
                    var parentDocID = GetRequestProperty("parentDocId", -1L);
                    var fileTypeID = GetRequestProperty("filetypeid", (long)0L);
                    DocumentType currentdocumentType;
                    if (overrideDocTypeCollection)
                    {
                        // Searches all types when the token grants the collection, otherwise the
                        // session's types.
                        currentdocumentType = DocumentType.GetDocumentTypes(this.Session.DataSourceName).Find(documentTypeID);
                    }
                    else
                    {
                        currentdocumentType = DocumentType.GetDocumentTypes(this.Session).Find(documentTypeID);
                    }

                    document = DocumentHelper.GetDocument(this.Session, documentID, false, false);
                    // Without documentDate, the document keeps its current date.
                    var docDate = this.GetRequestProperty("documentDate", document.DocumentDate);

                    var keywordRecordList = KeywordUtility.GetKeywordRecordListFromElementList(this.Session, currentdocumentType, keywords, false);

                    // Unlike EndUploadDocument, no bypass token or file name check applies, and no
                    // new keywordGuid is returned.
                    if (!GetKeywordDataCache().ValidateRestrictedKeywordData(keywordCacheGuid, currentdocumentType, keywordRecordList, document.ID))
                    {
                        throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
                    }

                    var storageProvider = new StorageProvider(this.Session);
                    DocumentLockStatus lockStatus;
                    lockGranted = document.TryLock(LockTypes.DocumentIndexing, out lockStatus);
                    // A lock already held by this session counts as success. lockGranted then
                    // stays false, so finally leaves that lock in place.
                    if (!lockGranted && lockStatus.Status != DocumentLock.LockedBySession)
                    {
                        // When another holder has the lock, nothing is stored, but documentid is
                        // still returned below.
                        this.SoaResponse.AddParameter("lockFailed", true);
                    }
                    else
                    {
                        var isRevision = saveType.Equals("SaveAsRevision", StringComparison.InvariantCulture);
                        var isRevisionAppend = saveType.Equals("AppendAsNewRevision", StringComparison.InvariantCulture);
                        var isReindex = saveType.Equals("Reindex", StringComparison.InvariantCulture);
                        var isSaveAsNew = saveType.Equals("SaveAsNewDocument", StringComparison.InvariantCulture);
                        var isRendition = saveType.Equals("SaveAsRendition", StringComparison.InvariantCulture);
                        var isRenditionAppend = saveType.Equals("AppendInPlace", StringComparison.InvariantCulture);
                        if (isRevision || isRevisionAppend)
                        {
                            // Both revision forms store this document's content into the document
                            // named by parentDocID; the append form uses its PDF rendition.
                            StoreReIndexAsRevision(document, parentDocID, keywordRecordList, comments, isRevisionAppend);
                        }
                        else if (isRendition)
                        {
                            var props = new DocumentStorageProperties();
                            props.DocumentProperties.Document = document;
                            props.SystemProperties.FileType = FileType.FromID(this.Session.DataSourceName, fileTypeID);

                            Document parent = DocumentHelper.GetDocument(this.Session, parentDocID, false, false);

                            // The parent's keywords are cloned and passed along with this
                            // document's default rendition.
                            var tempKeywordRecordList = (KeywordRecordList)parent.KeywordRecords.Clone();

                            StorageHandler.StoreRenditionToAnExistingDocument(this.Session, document.DefaultRenditionOfLatestRevision, parent, tempKeywordRecordList,
                                comments, true, true);
                        }
                        else if (isRenditionAppend)
                        {
                            var parent = DocumentHelper.GetDocument(this.Session, parentDocID, false, false);
                            // Pages of this document's PDF rendition of the latest revision are
                            // appended onto the parent.
                            StorageHandler.OverwriteRenditionAppendingPages(this.Session, document.LatestRevision.Renditions.Find((long)FileTypes.PdfPortableDocumentFormat), parent, true);
                        }
                        else if (isReindex || isSaveAsNew)
                        {
                            var props = new DocumentStorageProperties();
                            props.DocumentProperties.Document = document;
                            props.DocumentProperties.DocumentType = currentdocumentType;

                            props.SystemProperties.FileType = FileType.FromID(this.Session.DataSourceName, fileTypeID);
                            // Example: original file type 2 and filetypeid 16 mark a file type
                            // change that uses revision revisionid's rendition of type 2. A
                            // filetypeid of 0, or one equal to the original, keeps the file type.
                            if (fileTypeID > 0 && originalFileTypeID != fileTypeID)
                            {
                                props.DocumentProperties.ChangeFileType = true;
                                using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
                                {
                                    props.DocumentProperties.Rendition = document.Revisions[revisionID].Renditions[originalFileTypeID];
                                }
                                props.SystemProperties.FileType = FileType.FromID(this.Session.DataSourceName, fileTypeID);
                            }

                            props.KeywordProperties.KeywordRecords = keywordRecordList;
                            props.DocumentProperties.Comment = comments;
                            props.SystemProperties.DocumentDate = docDate;
                            // Hidden keywords are passed as explicitly supplied.
                            props.KeywordProperties.HiddenKeywordsAreExplicit = true;

                            document = storageProvider.ReindexDocument(props);
                            // Post-archive reindexing scripts are looked up for the document's
                            // type after reindexing.
                            var scripts = DocumentType.GetScriptsByType(this.Session.DataSourceName, document.DocumentTypeID, ScriptHooks.PostArchiveReindexing);
                            if (scripts != null && scripts.Count > 0)
                            {
                                this.SoaResponse.AddParameter("reindexPostArchiveScripts", _scriptHookSerializer.CreateElementList(scripts));
                            }
                        }
                    }
                    this.SoaResponse.AddParameter("documentid", document.ID);
                    // Drops the cached copy, so later reads see the reindexed state.
                    ItemCacher.RemoveDocument(this.Session, document.ID);
                }
                finally
                {
                    if (lockGranted && document != null)
                    {
                        document.Unlock(LockTypes.DocumentIndexing);
                    }
                }
            }
        }

        /// <summary>
        /// Stores reindex as a rendition revision.
        /// </summary>
        /// <param name="sourceDocument">The source document to store.</param>
        /// <param name="parentDocId">The document Id to store the revision under.</param>
        /// <param name="keywords">The keyword records to use in reindexing.</param>
        /// <param name="comment">The reindex comment to use.</param>
        /// <param name="appendPages"> True to append pages.</param>
        private void StoreReIndexAsRevision(Document sourceDocument, long parentDocId, KeywordRecordList keywords, string comment, bool appendPages = false)
        {
            // Parent IDs of 0 or below are rejected before anything is loaded; the default -1 from
            // ReindexDocument ends up here.
            if (parentDocId <= 0)
            {
                throw new ArgumentException("Parent document ID must be a valid Document ID.  Reindex failed.");
            }
            Document parent = Document.FromID(this.Session, parentDocId);
            Rendition sourcePgp;
            using (
                this.Session.Security.OverrideDocumentTypePrivilegeChecks(
                    new List<DocumentPrivilege>() { DocumentPrivilege.View, DocumentPrivilege.WorkOn }))
            {
                // Appending needs the PDF rendition of the latest revision; otherwise the default
                // rendition is used. Both are read under View and WorkOn overrides.
                sourcePgp = appendPages ? sourceDocument.LatestRevision.Renditions.Find((long)FileTypes.PdfPortableDocumentFormat) : sourceDocument.DefaultRenditionOfLatestRevision;
            }

            if (sourcePgp == null)
            {
                throw new InvalidOperationException("no rendition found for the source document.  Reindex failed.");
            }

            if (appendPages)
            {
                // The parent's committed state is passed in both forms.
                StorageHandler.AppendRenditionAsNewRevisionOfExistingDocument(this.Session, parent, sourcePgp,
                                                                              keywords, comment, parent.IsCommitted);
                return;
            }
            StorageHandler.StoreRenditionAsNewRevisionOfExistingDocument(this.Session, sourcePgp, parent, keywords, comment, parent.IsCommitted);
        }
		#endregion

        /// <summary>
        /// Returns basic properties of one document. When the lookup returns null, nothing is added
        /// to the response. The file type ID is read under View and WorkOn overrides, and batchid
        /// is sent only for documents that belong to a batch.
        /// </summary>
        [ServiceMethod("GetDocumentInfo")]
        [ServiceParameter("documentid", true, Direction.Input)]
        [ServiceParameter("documentname", true, Direction.Output)]
        [ServiceParameter("documenttypeid", true, Direction.Output)]
        [ServiceParameter("documenttypegroupid", true, Direction.Output)]
        [ServiceParameter("documentdate", true, Direction.Output)]
        [ServiceParameter("fileType", true, Direction.Output)]
        [ServiceParameter("IsReadOnly", true, Direction.Output)]
        [ServiceParameter("batchid", false, Direction.Output)]
        [ServiceParameter("displaytypeid", true, Direction.Output)]
        private void GetDocumentInfo()
        {
            //Get params
            var documentId = GetRequestProperty("documentid", 0L);
            var currentDocument = DocumentHelper.GetDocument(this.Session, documentId, false, false);

            if (currentDocument == null)
                return;

            this.SoaResponse.AddParameter("documentname", currentDocument.Name);
            this.SoaResponse.AddParameter("documenttypeid", currentDocument.DocumentTypeID);
            this.SoaResponse.AddParameter("documenttypegroupid", currentDocument.DocumentTypeGroupID);
            this.SoaResponse.AddParameter("documentdate", currentDocument.DocumentDate);
            using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View, DocumentPrivilege.WorkOn))
            {
                this.SoaResponse.AddParameter("fileType", currentDocument.DefaultRenditionOfLatestRevision.FileType.ID);
            }
            this.SoaResponse.AddParameter("displaytypeid", (long)currentDocument.DefaultRenditionOfLatestRevision.FileType.DisplayType);
            this.SoaResponse.AddParameter("IsReadOnly", currentDocument.DocumentType.Options.ReadOnly);

            if (currentDocument.BatchID > 0)
            {
                this.SoaResponse.AddParameter("batchid", currentDocument.BatchID);
            }
        }

        /// <summary>
        /// Per-call values for the state-aware lambdas of _documentSerializer, filled by
        /// checkRevisions from the type's options and the requested file type.
        /// </summary>
        private class CheckRevisionsSerializationState
        {
            public long NewFileTypeID { get; set; }

            public bool AllowRevisions { get; set; }
            public bool AllowRenditions { get; set; }

            public bool AllowAppendPages { get; set; }
        }

        /// <summary>
        /// Serializes candidate documents for CheckRevisions. The Can... values read their
        /// permissions from the CheckRevisionsSerializationState passed in as state.
        /// </summary>
        [ServiceParameterSerializer("CheckRevisions", "documents")]
        private static readonly ElementSerializer<Document> _documentSerializer =
            ElementSerializerFactory.BuildSerializer<Document>()
                .AddProperty("ID")
                .AddProperty("Name")
                .AddProperty("DocumentDate")
                .AddProperty("LatestRevisionID")
                .AddValue("LatestRevisionFileTypeID", d => d.DefaultRenditionOfLatestRevision.FileTypeID)
                .AddValue("CreatedBy", d =>
            {
                // Empty when the creating user cannot be found.
                var ui = UserInfo.FromID(d.Session, d.UserID);
                return ui == null ? String.Empty : ui.DisplayName;
            })
                .AddValue("CanCreateRevision", (d, state) =>
            {
                var serializationState = state as CheckRevisionsSerializationState;
                return serializationState.AllowRevisions;
            })
                .AddValue("CanCreateAppendRevision", (d, state) =>
            {
                // An append revision needs revisions allowed, with both the new file type and the
                // current default rendition being PDF. The rendition is read under View and WorkOn
                // overrides.
                var serializationState = state as CheckRevisionsSerializationState;

                ISecurityOverride security = d.Session.Security;
                using (security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.View, DocumentPrivilege.WorkOn }))
                {
                    return serializationState.AllowRevisions
                           && serializationState.NewFileTypeID == (long)FileTypes.PdfPortableDocumentFormat
                           && d.DefaultRenditionOfLatestRevision.FileTypeID == (long)FileTypes.PdfPortableDocumentFormat;
                }
            })
                .AddValue("CanCreateRendition", (d, state) =>
            {
                // A rendition may be added when renditions are allowed and the latest revision has
                // no rendition of the new file type, or only a new one.
                var serializationState = state as CheckRevisionsSerializationState;
                using (d.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
                {
                    return serializationState.AllowRenditions && (d.LatestRevision.Renditions
                                                                      .Find(serializationState.NewFileTypeID) == null ||
                                                                  d.LatestRevision.Renditions.Find(
                                                                      serializationState.NewFileTypeID).IsNew);
                }
            })
                .AddValue("IsLocked", d =>
            {
                // Counts as locked when the document is checked out or holds any of the listed
                // page-edit lock types.
                return CheckOutItemPersistent.IsDocumentCheckedOut(d.Session, d.ID) || d.IsLocked(LockTypes.InsertPages | LockTypes.MoveAnnotations | LockTypes.MovePages
                                                                    | LockTypes.BurnAnnotations | LockTypes.BurnRedactions | LockTypes.DeletePages);
            })
                .AddValue("IsLockedByDifferentUserOrSession", d =>
            {
                // item has a lock if it is checked out or Locked by the SDK
                // in this method, we want to show true if it is locked by another session
                LockManager lockManager = new LockManager(d.Session);
                // Probes the DocumentSave lock; a lock owned by this session does not count.
                LockableItem lockableItem = new LockableItem(d.Session, d);
                lockableItem.LockType = Meldanix.Common.Core.LockType.DocumentSave;
                LockableItem retrievedItem;
                return (CheckOutItemPersistent.IsDocumentCheckedOut(d.Session, d.ID)
                        || ((lockManager.IsLocked(lockableItem, out retrievedItem))
                            && retrievedItem.LockStatus != Meldanix.Common.Core.LockStatus.Owned));
            })
                .AddValue("CanAppend", (d, state) =>
            {
                // Changing the existing rendition in place needs a non-revisable, writable type, a
                // new file type that displays as an image, and a latest-revision rendition of that
                // type that is not new.
                var serializationState = state as CheckRevisionsSerializationState;
                var ft = FileType.GetFileTypesForSystem(d.Session).Find(serializationState.NewFileTypeID);
                return !d.DocumentType.Options.Revisable
                                && !d.DocumentType.Options.ReadOnly
                                && ft.DisplayType == DisplayType.Image
                                && !(d.GetRenditionForLatestRevision(ft).IsNew);
            })
            .CreateSerializer();

        /// <summary>
        /// Reports the revision options of a document type. Each flag builds on the one before:
        /// revisable needs canUserCreateRevision, comments need revisable, and required or
        /// first-revision-free comments need comments allowed. A type that is not found makes every
        /// flag false.
        /// </summary>
        [ServiceMethod("GetRevisionInfo")]
        [ServiceParameter("docTypeId", false, Direction.Input)]
        [ServiceParameter("readonly", true, Direction.Output)]
        [ServiceParameter("revisable", true, Direction.Output)]
        [ServiceParameter("allowComments", true, Direction.Output)]
        [ServiceParameter("requireComments", true, Direction.Output)]
        [ServiceParameter("noInitialComments", true, Direction.Output)]
        private void GetRevisionInfo()
        {
            long docTypeID = this.GetRequestProperty("docTypeId", 0L);
            var docType = DocumentType.FromID(this.Session, docTypeID);
            var readOnly = docType != null && docType.Options.ReadOnly;
            var revisable = canUserCreateRevision(docTypeID) && docType != null && docType.Options.Revisable;
            var allowComments = revisable && docType != null && !docType.Options.DisableComments;
            var requireComments = allowComments && docType != null && docType.Options.ForceComment;
            var noInitialComments = allowComments && docType != null && docType.Options.SaveFirstRevisionNoComment;
            this.SoaResponse.AddParameter("readonly", readOnly);
            this.SoaResponse.AddParameter("revisable", revisable);
            this.SoaResponse.AddParameter("allowComments", allowComments);
            this.SoaResponse.AddParameter("requireComments", requireComments);
            this.SoaResponse.AddParameter("noInitialComments", noInitialComments);
        }

        /// <summary>
        /// Returns true only when the OfflineWork product license is accessible; then an override
        /// or the user's Modify privilege on the type is enough. Example: without that license,
        /// hasOverride true still returns false.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1820")]
        private bool canUserCreateRevision(long docTypeId, bool hasOverride = false)
        {
            if (LicenseManager.GetLicenseManager(this.Session.DataSourceName).IsProductLicenseAccessible(this.Session, ProductType.OfflineWork))
            {
                return hasOverride || PermissionHelper.HasTypePrivilege(this.Session, typeof(DocumentPrivilege).FullName, DocumentPrivilege.Modify.ToString(), docTypeId);
            }

            return false;
        }

        /// <summary>
        /// Collects the IDs of the type's keyword types that are marked for the unique-document
        /// check. Returns null rather than an empty set when none are marked.
        /// </summary>
        private HashSet<long> getKwdsUniquelyIdentifyingADocument(DocumentType docType)
        {
            HashSet<long> uniqueIDs = new HashSet<long>();

            foreach (KeywordType kwdType in docType.KeywordTypes)
            {
                if (kwdType.ForUniqueDocumentCheck(docType))
                {
                    uniqueIDs.Add(kwdType.ID);
                }
            }

            return uniqueIDs.Count > 0 ? uniqueIDs : null;
        }

        /// <summary>
        /// A null set means no keyword type is marked, so every keyword takes part in the query;
        /// otherwise only keywords of marked types do. Example: with marked types {4}, keywords of
        /// types 4 and 9 query on type 4 only.
        /// </summary>
        private bool includeKwdInExistingDocQry(HashSet<long> uniqueDocKwds, Keyword kwd)
        {
            return uniqueDocKwds == null ? true : uniqueDocKwds.Contains(kwd.KeywordType.ID);
        }

        /// <summary>
        /// Tells the client how a file may be stored against existing documents of a type, and
        /// which candidates qualify. The type comes from documenttypeid or, failing that, from
        /// documentid. When allowCreation holds, only the given document is serialized. Otherwise a
        /// query over the type with the submitted keywords finds up to 100 candidates, then drops
        /// the excluded document and any that canAlterDocument rejects. The revision, rendition,
        /// comment, creation and append flags are always returned.
        /// </summary>
        [ServiceMethod("CheckRevisions")]
        [ServiceParameter("documenttypeid", false, Direction.Input)]
        [ServiceParameter("documentid", false, Direction.Input)]
        [ServiceParameter("filetypeid", true, Direction.Input)]
        [ServiceParameter("keywords", true, Direction.Input)]
        [ServiceParameter("isInWorkflow", false, Direction.Input, DefaultValue = "false")]
        [ServiceParameter("excludedDocumentId", false, Direction.Input)]
        [ServiceParameter("securityOverrideToken", false, Direction.Input)]
        [ServiceParameter("returnToken", false, Direction.Output)]
        [ServiceParameter("documents", true, Direction.Output)]
        [ServiceParameter("canModifyOriginal", true, Direction.Output)]
        [ServiceParameter("revisable", true, Direction.Output)]
        [ServiceParameter("renditionable", true, Direction.Output)]
        [ServiceParameter("allowAppendingPages", true, Direction.Output)]
        [ServiceParameter("allowComments", true, Direction.Output)]
        [ServiceParameter("requireComments", true, Direction.Output)]
        [ServiceParameter("noCommentsOnFirstRevision", true, Direction.Output)]
        [ServiceParameter("assumeRevision", true, Direction.Output)]
        [ServiceParameter("canCreate", true, Direction.Output)]
        [SuppressMessage("UniqueResourceProject", "")]
        [SuppressMessage("Microsoft.Performance", "CA1820")]
        private void checkRevisions()
        {
            var docTypeID = GetRequestProperty("documenttypeid", 0L);

            var documentID = GetRequestProperty("documentid", 0L);
            var newFileTypeID = Convert.ToInt64(this.SoaRequest["filetypeid"]);
            var isInWorkflow = GetRequestProperty("isInWorkflow", false);
            var excludeDocumentId = GetRequestProperty("excludedDocumentId", 0L);
            var keywords = this.SoaRequest.Parameters.AccessList("keywords") as ElementList;

            var canUserModifyOrig = false;
            var canUserCreateRev = false;
            var canUserCreate = false;
            var privileges = DocumentPrivilege.None;
            var overrideDocTypeCollection = false;

            var overrideToken = GetRequestProperty("securityOverrideToken", string.Empty);

            // null is different from string.Empty
            if (!string.IsNullOrEmpty(overrideToken))
            {
                var retrievedToken = (SecurityOverrideContextData)CoreAccessTokenManager.GetAccessToken(this.Session.DataSourceName, overrideToken, this.Session.User.ID, CoreAccessTokenProduct.Canvas,
                                                                                        CoreAccessTokenType.SecurityOverrideContext)
                                                                                        .ContextData;
                privileges = retrievedToken.DocumentPrivileges;
                overrideDocTypeCollection = ((CollectionSecurityOverride)retrievedToken.CollectionOverrides).IsFlagSet(CollectionSecurityOverride.DocumentTypeCollection);
                // Unlike EndUploadDocument, a refreshed token is returned whenever a token was
                // sent, copying its document privileges, collection overrides and session
                // overrides.
                var refreshedToken = CoreAccessTokenManager.CreateSecurityOverrideToken(this.Session.User.ID, this.Session.DataSourceName, new SecurityOverrideContextData
                {
                    DocumentPrivileges = retrievedToken.DocumentPrivileges,
                    CollectionOverrides = retrievedToken.CollectionOverrides,
                    SessionOverrides = retrievedToken.SessionOverrides,
                });
                this.SoaResponse.AddParameter("returnToken", refreshedToken);
            }

            using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(privileges))
            {
                // Without a type, the document's type is used; with neither, the call throws.
                if (docTypeID == 0)
                {
                    if (documentID != 0)
                    {
                        ItemCacher.RemoveDocument(this.Session, documentID);
                        docTypeID = Meldanix.Core.Canvas.DocumentHelper.GetDocument(this.Session, documentID, false, false).DocumentTypeID;
                    }
                    else
                    {
                        throw new ArgumentException("You must specify either the document type or the document");
                    }
                }

                // Per-document overrides from the token can grant ModifyOriginal, Modify and
                // Create for this document even when the type's privileges do not.
                if (documentID > 0)
                {
                    var overrideSecurityCheck = this.Session.Security;
                    canUserModifyOrig = overrideSecurityCheck.IsDocumentPrivilegeOverridden(documentID, DocumentPrivilege.ModifyOriginal);
                    canUserCreateRev = overrideSecurityCheck.IsDocumentPrivilegeOverridden(documentID, DocumentPrivilege.Modify);
                    canUserCreate = overrideSecurityCheck.IsDocumentPrivilegeOverridden(documentID, DocumentPrivilege.Create);
                }

                var docType = DocumentType.FromID(this.Session.DataSourceName, docTypeID);
                // Example: a type with CreateNewDocument set and both Revisable and Renditionable
                // clear sets allowCreation and takes the single-document branch below.
                var allowCreation = docType.Options.CreateNewDocument && !docType.Options.Revisable && !docType.Options.Renditionable;
                // Needs the type's AllowModifyOriginal revision flag, plus either the type
                // privilege or a per-document override.
                var canModifyOrig = docType.RawRevisionFlags.IsFlagSet(RevisionFlags.AllowModifyOriginal) && (PermissionHelper.HasTypePrivilege(this.Session, typeof(DocumentPrivilege).FullName, DocumentPrivilege.ModifyOriginal.ToString(), docTypeID) || canUserModifyOrig);

                // Documents in workflow skip the license and privilege check, but the type must
                // still be revisable.
                var revisable = (canUserCreateRevision(docType.ID, canUserCreateRev) || isInWorkflow) && docType.Options.Revisable;
                var renditionable = docType.Options.Renditionable;
                var canAppendPages = docType.Options.AllowAppendingPages;

                var documents = new ElementList("Documents");

                if ((documentID > 0 && !(docTypeID > 0)) || allowCreation)
                {
                    // When this branch is entered through allowCreation, revisable and
                    // renditionable are both false, so only canAppendPages can open it.
                    if (revisable || renditionable || canAppendPages)
                    {
                        var doc = DocumentHelper.GetDocument(this.Session, documentID, false, false);
                        CheckRevisionsSerializationState st = new CheckRevisionsSerializationState();

                        st.AllowRevisions = revisable;
                        st.AllowRenditions = renditionable;
                        st.AllowAppendPages = canAppendPages;
                        st.NewFileTypeID = newFileTypeID;

                        if (doc != null)
                        {
                            var docElement = _documentSerializer.CreateElement(doc, st);
                            documents.Add(docElement);
                        }
                    }
                }
                else
                {
                    DocumentQuery query = new Meldanix.Core.DocumentQuery(this.Session);

                    // Keywords are added to the query only when some kind of change is possible.
                    // Otherwise the query stays empty, and no documents are returned.
                    if (revisable || renditionable || canAppendPages || docType.GetDocumentTypePrivilege(this.Session, DocumentPrivilege.ModifyOriginal))
                    {
                        var isUniquelyDeterminedKwds = getKwdsUniquelyIdentifyingADocument(docType);
                        // In workflow, or with a collection override, the type is added without
                        // query security checks.
                        if (isInWorkflow || overrideDocTypeCollection)
                        {
                            using (Session.Security.OverrideDocumentQuerySecurityChecks())
                            {
                                query.AddDocumentType(docType);
                            }
                        }
                        else
                        {
                            query.AddDocumentType(docType);
                        }

                        // The lookup is kept out of query history.
                        query.AddToHistory = false;
                        query.ConsumeQuery = false;

                        //Need to add groups as record types
                        foreach (Element kwd in keywords)
                        {
                            // Grouped keywords become one keyword record for GroupID. A group with
                            // no includable keyword adds nothing.
                            if (kwd.Properties.Contains("GroupID"))
                            {
                                List<Keyword> keywordList = new List<Keyword>();
                                var groupElems = new List<Element>((ElementList)kwd["keywords"]);

                                foreach (Element groupElem in groupElems)
                                {
                                    Keyword tempKwd = KeywordUtility.GetKeywordFromElement(this.Session, groupElem, false);
                                    if (includeKwdInExistingDocQry(isUniquelyDeterminedKwds, tempKwd))
                                    {
                                        keywordList.Add(tempKwd);
                                    }
                                }

                                if (keywordList.Count > 0)
                                {
                                    Meldanix.Core.QueryRecord kwdRec = new Meldanix.Core.QueryRecord(this.Session, Convert.ToInt64(kwd["GroupID"]), KeyQueryType.KeywordRecord);
                                    foreach (var tempKwd in keywordList)
                                    {
                                        kwdRec.AddKeyword(tempKwd);
                                    }
                                    query.AddKeywordRecord(kwdRec);
                                }
                            }
                            else
                            {
                                Keyword tempKwd = KeywordUtility.GetKeywordFromElement(this.Session, kwd, false);
                                if (includeKwdInExistingDocQry(isUniquelyDeterminedKwds, tempKwd))
                                {
                                    query.AddKeyword(tempKwd);
                                }
                            }
                        }
                    }

                    // Without any keyword or record the query is not run, and documents stays the
                    // empty list created above.
                    if (query.QueryKeywords.Count > 0 || query.QueryRecords.Count > 0)
                    {
                        CheckRevisionsSerializationState st = new CheckRevisionsSerializationState
                        {
                            AllowRevisions = revisable,
                            AllowRenditions = renditionable,
                            AllowAppendPages = canAppendPages,
                            NewFileTypeID = newFileTypeID
                        };

                        // Results are read under View and WorkOn overrides, and disposed with the
                        // using block.
                        using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.View, DocumentPrivilege.WorkOn }))
                        using (DocumentResults results = query.Execute())
                        {
                            // Take runs before Where, so the excluded document still uses one of
                            // the 100 slots. For example, 150 matches with the excluded one among
                            // the first 100 yield 99.
                            var matchedDocs = results.Cast<Document>().Select(document => document).Take(CheckRevisionDocumentQueryMaximumThreshold)
                                                     .Where(d => d.ID != excludeDocumentId).ToList();
                            var docsToRemove = new List<Document>();

                            var newFileType = FileType.GetFileTypesForSystem(this.Session).Find(st.NewFileTypeID);
                            foreach (var d in matchedDocs)
                            {
                                if (!canAlterDocument(st, newFileType, d))
                                {
                                    docsToRemove.Add(d);
                                }
                            }

                            matchedDocs.RemoveRange(docsToRemove);
                            // Every document is serialized with the same state, so its Can...
                            // values reflect the type-level permissions computed above.
                            documents = _documentSerializer.CreateElementList(matchedDocs, st);
                        }
                    }
                }

                // Creation needs the type's Create privilege or a per-document Create override.
                var canCreate = User.GetDocumentTypePrivileges(this.Session, DocumentPrivilege.Create, docTypeID) || canUserCreate;
                var allowComments = revisable && !docType.Options.DisableComments;

                this.SoaResponse.AddParameter("documents", documents);
                this.SoaResponse.AddParameter("revisable", revisable);
                this.SoaResponse.AddParameter("renditionable", renditionable);
                this.SoaResponse.AddParameter("canModifyOriginal", canModifyOrig);
                this.SoaResponse.AddParameter("allowComments", allowComments);
                this.SoaResponse.AddParameter("requireComments", allowComments && docType.Options.ForceComment);
                this.SoaResponse.AddParameter("noCommentsOnFirstRevision", allowComments && docType.Options.SaveFirstRevisionNoComment);
                this.SoaResponse.AddParameter("canCreate", canCreate);
                // assumeRevision is true only for revisable types with AssumeNewRevision set.
                this.SoaResponse.AddParameter("assumeRevision", revisable && docType.Options.AssumeNewRevision);
                this.SoaResponse.AddParameter("allowAppendingPages", canAppendPages);
            }
        }

        /// <summary>
        /// Keeps a candidate when any of four checks pass: a rendition of the new file type can be
        /// added, the existing image rendition can be changed in place, revisions are allowed, or a
        /// PDF append revision is possible. Revisions being allowed is enough on its own, so every
        /// candidate is kept for revisable types. The non-short-circuit | means every check, with
        /// its privilege-overridden reads, runs for each document.
        /// </summary>
        private bool canAlterDocument(CheckRevisionsSerializationState state, FileType ft, Document document)
        {
            bool addRendition = false;
            using (document.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
            {
                // True when renditions are allowed and the latest revision has no rendition of the
                // new file type; read under a View override.
                addRendition = state.AllowRenditions &&
                             (document.LatestRevision.Renditions.Find(state.NewFileTypeID) == null);
            }

            bool alterExisting = !document.DocumentType.Options.Revisable && !document.DocumentType.Options.ReadOnly && ft.DisplayType == DisplayType.Image
                                && !document.GetRenditionForLatestRevision(ft).IsNew;

            bool modifyRendition = state.AllowRevisions;

            bool appendPg = false;
            using (document.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.WorkOn))
            {
                // Read under a WorkOn override; both the new file type and the current default
                // rendition must be PDF.
                appendPg = state.AllowRevisions && state.NewFileTypeID == (long)FileTypes.PdfPortableDocumentFormat
                           && document.DefaultRenditionOfLatestRevision.FileTypeID == (long)FileTypes.PdfPortableDocumentFormat;
            }
            return alterExisting | modifyRendition | addRendition | appendPg;
        }

        /// <summary>
        /// Shared by ReindexDocument's reindexPostArchiveScripts output and EndUploadDocument's
        /// Scripts output. Its properties are renamed to ID, Type and SeqNum.
        /// </summary>
        [ServiceParameterSerializer("ReindexDocument", "reindexPostArchiveScripts")]
        [ServiceParameterSerializer("EndUploadDocument", "Scripts")]
        private static readonly ElementSerializer<ScriptHook> _scriptHookSerializer = ElementSerializerFactory.BuildSerializer<ScriptHook>()
            .AddProperty("UnityOperatorID").RenameTo("ID")
            .AddProperty("KeyKeyType").RenameTo("Type")
            .AddProperty("SequenceNumber").RenameTo("SeqNum")
            .CreateSerializer();

        #endregion
    }
}
